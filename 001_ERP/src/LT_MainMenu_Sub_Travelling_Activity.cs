/*
 * Shows the travelling menu with two cards: one opens the travel entry screen and the other opens
 * the shared report screen set to travel mode. OnCreate inflates the layout, binds and themes the
 * cards in FindViews, and then wires the clicks in HandleEvents.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using ERP;
using System;


namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Travelling_Activity : Activity
    {
        /// <summary>
        /// Both cards are null until FindViews assigns them, so HandleEvents has to run after it.
        /// </summary>
        CardView cv_entry, cv_report;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Travelling);
            FindViews();
            HandleEvents();
        }



        #region "Essential"

        private void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgv_user_icon));
            cv_entry = FindViewById<CardView>(Resource.Id.cv_entry);
            cv_report = FindViewById<CardView>(Resource.Id.cv_report);

            Customize_Theme_Apply();

        }



        #region "Appearence"

        public void Customize_Theme_Apply()
        {
            // Errors in theming are caught and ignored, so a failed call leaves the remaining
            // views with their layout colors.
            try
            {

                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_CardView_Menu_Color(cv_entry);
                new MyTheme().Set_CardView_Menu_Color(cv_report);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_cv_entry));
                // This text view has no matching card field; it is looked up only to color its
                // font.
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_cv_view));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_cv_report));

                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.baclgr));


            }
            catch (Exception ex)
            {

            }
        }

        private void HandleEvents()
        {
            cv_entry.Click += Cv_entry_Click;
            cv_report.Click += Cv_report_Click;
        }


        #endregion

        #endregion


        #region "Buttons Events"

        private void Cv_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Travelling_Activity));
            StartActivity(intent);

        }


        private void Cv_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // This is the same report activity the to-do menu uses. The option string travellling
            // selects the travel report; the entry card passes no extra.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.travellling.ToString());
            StartActivity(intent);
        }



        #endregion
    }
}
