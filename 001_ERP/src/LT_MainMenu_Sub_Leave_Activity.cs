/*
 * Leave sub-menu whose five cards open the leave entry, approval, report, holiday and weekend
 * screens. FindViews loads the signed-in user from the local database, hides the approval, holiday
 * and weekend cards unless the user's _isadmin value converts to true, and then applies the theme
 * colours. HandleEvents wires each card to a handler that starts its target activity. Hidden cards
 * can't be tapped, so non-admins can't reach those three screens from this menu.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using System;
using Xamarin.Essentials;

namespace ERP
{
    [Activity(Label = " ", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Leave_Activity : Activity
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_leave_entry;
        CardView cv_leave_approval;
        CardView cv_leave_report;
        CardView cv_holiday;
        CardView cv_weekend;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lt_mainmenu_sub_leave);

            FindViews();
            HandleEvents();
        }

        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.head_img));

            this.cv_leave_entry = FindViewById<CardView>(Resource.Id.cv_leave_entry);
            this.cv_leave_report = FindViewById<CardView>(Resource.Id.cv_leave_report);
            this.cv_leave_approval = FindViewById<CardView>(Resource.Id.cv_leave_approval);

            this.cv_holiday = FindViewById<CardView>(Resource.Id.cv_holiday);
            this.cv_weekend = FindViewById<CardView>(Resource.Id.cv_weekend);

            // The three admin cards start out Gone, which also removes their space from the
            // layout; only the admin check below makes them visible again.
            cv_leave_approval.Visibility = Android.Views.ViewStates.Gone;
            cv_holiday.Visibility = Android.Views.ViewStates.Gone;
            cv_weekend.Visibility = Android.Views.ViewStates.Gone;

            if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
            {
                cv_leave_approval.Visibility = Android.Views.ViewStates.Visible;
                cv_holiday.Visibility = Android.Views.ViewStates.Visible;
                cv_weekend.Visibility = Android.Views.ViewStates.Visible;
            }

            // Runs after the cards are found, because the theme calls colour those card fields.
            Customize_Theme_Apply();
        }

        /// <summary>
        /// Colours the window top, all five cards (hidden ones included), the six menu labels and
        /// the main layout. An error in any call skips the rest, and the menu shows with whatever
        /// colours were set by then.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);

                new MyTheme().Set_CardView_Menu_Color(this.cv_leave_entry);
                new MyTheme().Set_CardView_Menu_Color(this.cv_leave_report);
                new MyTheme().Set_CardView_Menu_Color(this.cv_leave_approval);
                new MyTheme().Set_CardView_Menu_Color(this.cv_holiday);
                new MyTheme().Set_CardView_Menu_Color(this.cv_weekend);

                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_leave_entry));
                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_leave_report));
                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_leave_approval));

                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_holiday));
                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_holiday_list));
                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_weekend));

                new MyTheme().Set_Background_Color(this.FindViewById<LinearLayout>(Resource.Id.group_main));
            }
            catch (Exception ex)
            {

            }
        }



        /// <summary>
        /// Must run after FindViews, which assigns the card fields these handlers are attached to.
        /// </summary>
        void HandleEvents()
        {
            this.cv_leave_entry.Click += cv_leave_entry_Click;
            this.cv_leave_approval.Click += cv_leave_approval_Click;
            this.cv_leave_report.Click += cv_leave_report_Click;
            this.cv_holiday.Click += cv_holiday_Click;
            this.cv_weekend.Click += cv_weekend_Click;
        }

        private void cv_leave_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Leave_Entry_Activity));
            StartActivity(intent);
        }

        private void cv_leave_approval_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Leave_Pending_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// An enum's ToString gives the member name, so the "option" extra is the string
        /// "leave_report".
        /// </summary>
        private void cv_leave_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            intent.PutExtra("option", MyEnum.LT_Activity_Options.leave_report.ToString());
            StartActivity(intent);
        }
        private void cv_holiday_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Holiday_Setup_Activity));
            StartActivity(intent);
        }

        private void cv_weekend_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Weekend_Setup_Activity));
            StartActivity(intent);
        }
    }
}
