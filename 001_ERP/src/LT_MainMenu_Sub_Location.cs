/*
 * Shows the location submenu. It sets the signed-in user's photo, finds seven cards, tints them
 * and their labels with the current theme, and maps each card to a location screen. FindViews must
 * run before HandleEvents, because the handlers are attached to the card fields it assigns.
 * Several cards share a target activity and differ only by an "option" extra: the UI screen gets
 * int 1 or 2, and the report screen gets an enum name as a string.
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
    /// Handling orientation and screen-size changes here stops Android from recreating the activity
    /// on rotation, so the views are found and wired once.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Location_Activity : Activity
    {
        CardView cv_last_loc_map, cv_last_loc_view, cv_loc_history, cv_loc_report, cv_loc_offinfo, cv_current_loc, cv_service;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Location);

            FindViews();
            HandleEvents();

        }

        /// <summary>
        /// Looks up views in the layout set in OnCreate, so it has to run after SetContentView. The
        /// theme pass at its end uses the fields assigned above.
        /// </summary>
        void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_login_user));

            cv_last_loc_map = FindViewById<CardView>(Resource.Id.cv_last_loc_map);
            cv_last_loc_view = FindViewById<CardView>(Resource.Id.cv_last_loc_view);
            cv_loc_history = FindViewById<CardView>(Resource.Id.cv_loc_history);
            cv_loc_report = FindViewById<CardView>(Resource.Id.cv_loc_report);
            cv_service = FindViewById<CardView>(Resource.Id.cv_service);

            cv_loc_offinfo = FindViewById<CardView>(Resource.Id.cv_loc_offinfo);
            cv_current_loc = FindViewById<CardView>(Resource.Id.cv_current_loc);

            Customize_Theme_Apply();
        }

        /// <summary>
        /// Each card gets exactly one handler. Calling this twice would add a second subscription,
        /// and every tap would start the screen twice.
        /// </summary>
        void HandleEvents()
        {
            cv_last_loc_map.Click += Cv_last_loc_map_Click;
            cv_last_loc_view.Click += Cv_last_loc_view_Click;
            cv_loc_history.Click += Cv_loc_history_Click;
            cv_loc_report.Click += Cv_loc_report_Click;
            cv_service.Click += cv_service_Click;

            cv_loc_offinfo.Click += Cv_loc_offinfo_Click;
            cv_current_loc.Click += Cv_current_loc_Click;

        }

        public void Customize_Theme_Apply()
        {
            // The label views are looked up by id here rather than kept in fields. Any exception
            // is discarded, which ends the styling at that point without stopping the activity.
            try
            {
                new MyTheme().Set_Top_Window_Color(this);

                new MyTheme().Set_CardView_Menu_Color(cv_last_loc_map);
                new MyTheme().Set_CardView_Menu_Color(cv_last_loc_view);
                new MyTheme().Set_CardView_Menu_Color(cv_loc_history);
                new MyTheme().Set_CardView_Menu_Color(cv_loc_report);
                new MyTheme().Set_CardView_Menu_Color(cv_loc_offinfo);
                new MyTheme().Set_CardView_Menu_Color(cv_current_loc);
                new MyTheme().Set_CardView_Menu_Color(cv_service);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_current_loc_map));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_current_loc));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_current_loc_update));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_track_back));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_location_report));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_service_menu));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_track_back_service));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_loc_offinfo));
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_top));
            }
            catch (Exception ex)
            { }
        }


        private void Cv_last_loc_map_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Current_Location_Activity));
            this.StartActivity(intent);
        }

        private void Cv_last_loc_view_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Current_Location_UI_Activity));
            // Option 1 here and option 2 in the next handler pick two modes of the same UI
            // activity through an int extra.
            intent.PutExtra("option", 1);
            this.StartActivity(intent);
        }

        private void Cv_loc_history_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Current_Location_UI_Activity));
            intent.PutExtra("option", 2);
            this.StartActivity(intent);
        }

        private void Cv_current_loc_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Current_Location_Update_Activity));
            this.StartActivity(intent);
        }

        private void Cv_loc_offinfo_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // Reuses the report activity from the attendance menu. Here it is selected by the
            // location_service_off enum name, passed as a string.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.location_service_off.ToString());
            this.StartActivity(intent);
        }

        private void Cv_loc_report_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Location_History_Activity));
            // The history activity receives option 1 as an int extra, so it must be read with the
            // int getter.
            intent.PutExtra("option", 1);
            this.StartActivity(intent);
        }

        private void cv_service_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Service_Check_Activity));
            this.StartActivity(intent);
        }
    }
}
