/*
 * Shows the to-do menu, a screen of six cards that each open a different task screen. OnCreate
 * hides the action bar, inflates the layout, and then calls FindViews, which binds the cards and
 * applies the theme. It then calls HandleEvents, which attaches one click handler to each card.
 * Every handler builds an Intent for another activity and starts it. Some handlers add an "option"
 * extra that tells a shared target screen which mode or report to show.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using ERP;
using BO;
using ERP;
using ERP;
using System;


namespace ERP
{
    /// <summary>
    /// Orientation and ScreenSize are declared as handled changes, so rotating the device does not
    /// recreate the activity, and OnCreate and the click wiring run once per launch.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_ToDo_Activity : Activity
    {
        /// <summary>
        /// Each card is assigned in FindViews and gets exactly one handler in HandleEvents; all six
        /// are null until FindViews has run.
        /// </summary>
        CardView cv_task_assign, cv_task_feedback, cv_feedback_status, cv_task_report, cv_mytask, cv_mytask_report;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_ToDo);
            // FindViews must run before HandleEvents because the handlers attach to the card
            // fields it assigns; reversing the two calls would dereference null fields.
            FindViews();
            HandleEvents();
        }

        #region "Essential"

        private void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgv_user_icon));
            cv_task_assign = FindViewById<CardView>(Resource.Id.cv_task_assign);
            cv_task_feedback = FindViewById<CardView>(Resource.Id.cv_task_feedback);
            cv_feedback_status = FindViewById<CardView>(Resource.Id.cv_feedback_status);
            cv_task_report = FindViewById<CardView>(Resource.Id.cv_task_report);
            cv_mytask = FindViewById<CardView>(Resource.Id.cv_mytask);
            cv_mytask_report = FindViewById<CardView>(Resource.Id.cv_mytask_report);

            // The theme runs last because it colors the card fields assigned just above.
            Customize_Theme_Apply();

        }
        #region "Appearence"

        public void Customize_Theme_Apply()
        {
            // An exception in any theme call is caught and ignored, so the remaining calls are
            // skipped but the menu still opens using the layout's own colors.
            try
            {

                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_CardView_Menu_Color(cv_task_assign);
                new MyTheme().Set_CardView_Menu_Color(cv_task_feedback);
                new MyTheme().Set_CardView_Menu_Color(cv_feedback_status);
                new MyTheme().Set_CardView_Menu_Color(cv_task_report);
                new MyTheme().Set_CardView_Menu_Color(cv_mytask);
                new MyTheme().Set_CardView_Menu_Color(cv_mytask_report);


                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_task_assign));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_mytask));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_mytask_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_task_feedback));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_feedback_status));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_task_report));

                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.baclgr));


            }
            catch (Exception ex)
            {

            }
        }

        #endregion

        private void HandleEvents()
        {
            cv_task_assign.Click += cv_task_assign_Click;
            cv_task_feedback.Click += cv_task_feedback_Click;
            cv_feedback_status.Click += cv_feedback_status_Click;
            cv_task_report.Click += cv_task_report_Click;
            cv_mytask.Click += cv_mytask_Click;
            cv_mytask_report.Click += cv_mytask_report_Click;
        }

        #endregion



        #region "Buttons Events"

        private void cv_task_assign_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Task_Assign_Activity));
            StartActivity(intent);
        }
        private void cv_task_feedback_Click(object sender, EventArgs e)
        {

            Intent intent = new Intent(this, typeof(LT_Task_Feedback_Search_Activity));
            StartActivity(intent);
        }
        private void cv_feedback_status_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Task_Assign_Search_Activity));
            // This extra is an integer, so the receiver must read "option" as an int. The report
            // handlers below pass strings under the same key.
            intent.PutExtra("option", 2);
            StartActivity(intent);
        }

        private void cv_task_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // Both report cards open the same report activity. Only the enum member's name, passed
            // as a string, tells it which report to build: task_repot here, task_report_own for
            // the own-task card.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.task_repot.ToString());
            StartActivity(intent);
        }
        #endregion

        private void cv_mytask_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Task_Own_Activity));
            StartActivity(intent);
        }

        private void cv_mytask_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // The receiver tells this report apart from the task report above only by the option
            // string.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.task_report_own.ToString());
            StartActivity(intent);
        }
    }
}
