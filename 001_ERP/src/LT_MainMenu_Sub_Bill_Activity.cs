/*
 * Bill submenu screen with two cards: bill entry opens LT_Bill_Entry_Activity, and bill report
 * opens LT_Attendance_Report_Activity with an "option" extra set to the bill_report name.
 * FindViews binds the cards and applies the theme before HandleEvents attaches the click handlers.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = (Android.Content.PM.ConfigChanges.ScreenSize |
                                          Android.Content.PM.ConfigChanges.Orientation))]
    public class LT_MainMenu_Sub_Bill_Activity : Activity
    {
        CardView cv_bill_entry, cv_bill_report;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_main_menu_bill);
            FindViews();
            HandleEvents();

        }
        private void FindViews()
        {
            MyCommon_BLL _myCommon_bll = new MyCommon_BLL();
            _myCommon_bll.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.ivUserProfile));
            cv_bill_entry = FindViewById<CardView>(Resource.Id.cv_bill_entry);
            cv_bill_report = FindViewById<CardView>(Resource.Id.cv_bill_report);
            // Runs after both cards are found because the theme step colours them.
            Customize_Theme_Apply();
        }
        /// <summary>
        /// Colours the window, both cards, three menu labels and the background. An exception stops
        /// the remaining steps, and the screen keeps its layout colours for those.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_CardView_Menu_Color(cv_bill_entry);
                new MyTheme().Set_CardView_Menu_Color(cv_bill_report);
                
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_bill_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.textView16));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_bill_report));

                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.bg_lay));

            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
            cv_bill_entry.Click += cv_bill_entry_Click;
            cv_bill_report.Click += cv_bill_report_Click;
        }
        private void cv_bill_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Bill_Entry_Activity));
            this.StartActivity(intent);
        }
        private void cv_bill_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // The option is passed as the enum name string, not as an int, so the report screen
            // must read it with a string getter.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.bill_report.ToString());
            this.StartActivity(intent);
        }
    }
}
