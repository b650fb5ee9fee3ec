/*
 * Shows the tour submenu with two cards. One opens the tour entry screen, and the other opens the
 * shared report activity in its tour mode. OnCreate loads the layout, FindViews sets the user
 * photo, finds both cards and themes them, and HandleEvents then subscribes the clicks, which
 * needs those fields already set.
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
    /// Rotation and screen-size changes are handled in place, so the activity is not recreated.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Tour_Activity : Activity
    {
        CardView cv_tour_entry, cv_tour_report;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Tour);

            FindViews();
            HandleEvents();

        }

        void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_login_user));

            cv_tour_entry = FindViewById<CardView>(Resource.Id.cv_tour_entry);
            cv_tour_report = FindViewById<CardView>(Resource.Id.cv_tour_report);
            Customize_Theme_Apply();
        }

        public void Customize_Theme_Apply()
        {
            // Exceptions are discarded, so a failing call skips the remaining styling but leaves
            // the menu usable.
            try
            {
                new MyTheme().Set_Top_Window_Color(this);

                new MyTheme().Set_CardView_Menu_Color(cv_tour_entry);
                new MyTheme().Set_CardView_Menu_Color(cv_tour_report);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_current_loc_map));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_tour_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_tour_report));
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_top));
            }
            catch (Exception ex)
            { }
        }

        void HandleEvents()
        {
            cv_tour_entry.Click += cv_tour_entry_Click;
            cv_tour_report.Click += cv_tour_report_Click;

        }

        private void cv_tour_entry_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Tour_Entry_Activity));
            this.StartActivity(intent);
        }

        private void cv_tour_report_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // The tour_report enum name, passed as a string, puts the report activity into tour
            // mode. The attendance and location menus use the same approach with their own names.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.tour_report.ToString());
            this.StartActivity(intent);
        }
    }
}
