/*
 * Shows the setup submenu. After setting the user photo, it finds eleven cards, tints them and the
 * label views with the current theme, and routes each card to a setup, report or search screen.
 * OnCreate runs FindViews before HandleEvents because each subscription uses a field that
 * FindViews assigns. Screens that serve more than one card, or that need a mode, get an "option"
 * extra: the user report screen takes int 1 or 2, the user search screen takes the string "1" or
 * "6", company setup takes int 2, and the permission admin screen takes the string "4".
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using ERP;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using AndroidX.CardView.Widget;
using BO;
using Android;
using Android.Net;
using Android.Widget;
using System;
using Android.Views.InputMethods;
using FFImageLoading;
using System.Timers;

namespace ERP
{
    /// <summary>
    /// Handling orientation and screen-size changes stops Android from recreating the activity on
    /// rotation, so the eleven subscriptions are made once per launch.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Setup_Activity : Activity
    {
        CardView cv_department, cv_location, cv_designation, cv_officer, cv_report, cv_company, cv_theme;
        CardView cv_permission, cv_copyto, cv_permission_report, cv_officer_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Setup);

            FindViews();
            HandleEvents();

        }

        /// <summary>
        /// The lookups depend on the layout set in OnCreate, so this must run after SetContentView.
        /// Styling runs last because it takes the fields assigned here.
        /// </summary>
        void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_login_user));

            cv_department = FindViewById<CardView>(Resource.Id.cv_department);
            cv_location = FindViewById<CardView>(Resource.Id.cv_location);
            cv_designation = FindViewById<CardView>(Resource.Id.cv_designation);
            cv_officer = FindViewById<CardView>(Resource.Id.cv_officer);
            cv_report = FindViewById<CardView>(Resource.Id.cv_report);
            cv_theme = FindViewById<CardView>(Resource.Id.cv_theme);
            cv_company = FindViewById<CardView>(Resource.Id.cv_company);

            cv_permission = FindViewById<CardView>(Resource.Id.cv_permission);
            cv_copyto = FindViewById<CardView>(Resource.Id.cv_copyto);
            cv_permission_report = FindViewById<CardView>(Resource.Id.cv_permission_report);
            cv_officer_view = FindViewById<CardView>(Resource.Id.cv_officer_view);

            Customize_Theme_Apply();
        }

        public void Customize_Theme_Apply()
        {
            // Exceptions are caught and discarded. If one styling call fails, the later ones are
            // skipped, but the menu still opens.
            try
            {
                new MyTheme().Set_Top_Window_Color(this);

                new MyTheme().Set_CardView_Menu_Color(cv_department);
                new MyTheme().Set_CardView_Menu_Color(cv_location);
                new MyTheme().Set_CardView_Menu_Color(cv_designation);
                new MyTheme().Set_CardView_Menu_Color(cv_officer);
                new MyTheme().Set_CardView_Menu_Color(cv_report);
                new MyTheme().Set_CardView_Menu_Color(cv_theme);
                new MyTheme().Set_CardView_Menu_Color(cv_company);


                new MyTheme().Set_CardView_Menu_Color(cv_permission);
                new MyTheme().Set_CardView_Menu_Color(cv_copyto);
                new MyTheme().Set_CardView_Menu_Color(cv_permission_report);
                new MyTheme().Set_CardView_Menu_Color(cv_officer_view);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_department));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_location));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_designation));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_officer));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_remove));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_permission));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_permission_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_copyto));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_location_resort));

                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_top));
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Each of the eleven cards gets one handler. Subscribing again would stack handlers and
        /// start two screens per tap.
        /// </summary>
        void HandleEvents()
        {
            cv_department.Click += cv_department_Click;
            cv_location.Click += cv_location_Click;
            cv_designation.Click += cv_designation_Click;
            cv_officer.Click += cv_officer_Click;
            cv_report.Click += cv_report_Click;
            cv_permission_report.Click += cv_permission_report_Click;
            cv_company.Click += cv_company_Click;
            cv_permission.Click += cv_permission_Click;
            cv_copyto.Click += cv_copyto_Click;

            cv_theme.Click += cv_theme_Click;
            cv_officer_view.Click += cv_officer_view_Click;
        }

        private void cv_officer_view_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_User_Search_Activity));
            // The string option "6" selects a mode of the user search screen. The permission card
            // below opens the same screen with "1".
            intent.PutExtra("option", "6");
            this.StartActivity(intent);
        }

        private void cv_theme_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Theme_Activity));
            this.StartActivity(intent);
        }

        private void cv_department_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Department_Setup_Activity));
            this.StartActivity(intent);
        }

        private void cv_location_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Location_Setup_Activity));
            this.StartActivity(intent);
        }

        private void cv_designation_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Designation_Setup_Activity));
            this.StartActivity(intent);
        }

        private void cv_officer_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_User_Setup_Activity));
            this.StartActivity(intent);
        }

        private void cv_report_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_User_Report_Activity));
            // The int option 1 here and 2 in the permission report handler tell the report screen
            // which of these two cards opened it.
            intent.PutExtra("option", 1);
            this.StartActivity(intent);
        }

        private void cv_permission_report_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_User_Report_Activity));
            intent.PutExtra("option", 2);
            this.StartActivity(intent);
        }

        private void cv_company_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Company_Setup_Activity));
            // Company setup receives the int 2 as its option, so it must be read with the int
            // getter.
            intent.PutExtra("option", 2);
            this.StartActivity(intent);
        }

        private void cv_permission_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_User_Search_Activity));
            // Same target and string value as the permission card in the permission submenu, so
            // both cards open the same search mode.
            intent.PutExtra("option", "1");
            this.StartActivity(intent);
        }

        private void cv_copyto_Click(object sender, EventArgs e)
        {
            // Passes "4" as a string extra to the permission admin screen.
            var intent = new Intent(this, typeof(LT_Permission_Admin_Activity));
            intent.PutExtra("option", "4");
            this.StartActivity(intent);
        }
    }
}
