/*
 * Shows the attendance submenu. It loads the signed-in user's record from the local database,
 * finds the five menu cards, tints them with the current theme and wires each card to open an
 * attendance screen. OnCreate runs FindViews before HandleEvents because the click handlers are
 * attached to card fields that FindViews assigns; in the other order they would be null. The user
 * record decides whether the setup card is shown. The two entry cards reuse one send screen and
 * are told apart by an "option" int extra.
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
    /// Declaring orientation and screen-size changes as handled stops Android from recreating the
    /// activity on rotation, so OnCreate and the handler wiring run once per launch.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Attendance_Activity : Activity
    {
        /// <summary>
        /// Holds the signed-in user's record. This default instance is replaced in FindViews, and
        /// only its admin flag is read in this class.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        CardView cv_entry, cv_entry_in, cv_view, cv_report, cv_setup;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Attendance);

            FindViews();
            HandleEvents();

        }

        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_login_user));

            cv_entry = FindViewById<CardView>(Resource.Id.cv_entry);
            cv_entry_in = FindViewById<CardView>(Resource.Id.cv_entry_in);
            cv_view = FindViewById<CardView>(Resource.Id.cv_view);
            cv_report = FindViewById<CardView>(Resource.Id.cv_report);
            cv_setup = FindViewById<CardView>(Resource.Id.cv_setup);

            // Only admins get the setup card forced visible. For everyone else the card keeps
            // whatever visibility the layout resource gives it.
            if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
            {
                cv_setup.Visibility = ViewStates.Visible;
            }

            // Runs after every card field is assigned, because the styling calls take those fields
            // as arguments.
            Customize_Theme_Apply();
        }

        void HandleEvents()
        {
            cv_entry.Click += Cv_entry_Click;
            cv_entry_in.Click += Cv_entry_in_Click;
            cv_report.Click += Cv_report_Click;
            cv_view.Click += cv_view_Click;
            cv_setup.Click += cv_setup_Click;
        }

        public void Customize_Theme_Apply()
        {
            // Exceptions are caught and discarded. A failing call therefore skips the styling
            // calls after it, but the menu still opens.
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_top));

                new MyTheme().Set_CardView_Menu_Color(cv_entry);
                new MyTheme().Set_CardView_Menu_Color(cv_entry_in);
                new MyTheme().Set_CardView_Menu_Color(cv_report);
                new MyTheme().Set_CardView_Menu_Color(cv_view);
                new MyTheme().Set_CardView_Menu_Color(cv_setup);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_entry_in));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_view));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_setup));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_tour_detail));
            }
            catch (Exception ex)
            { }
        }


        private void Cv_entry_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Attendacne_Send_Activity));
            // Option 2 here and option 1 in the next handler open the same send screen. The value
            // is stored as an int extra, so it must be read back with the int getter.
            intent.PutExtra("option", 2);
            this.StartActivity(intent);
        }

        private void Cv_entry_in_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Attendacne_Send_Activity));
            intent.PutExtra("option", 1);
            this.StartActivity(intent);
        }

        private void cv_view_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Attendance_View_Activity));
            this.StartActivity(intent);
        }

        private void cv_setup_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Attendance_Setup_Activity));
            this.StartActivity(intent);
        }

        private void Cv_report_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // The report screen gets the enum member's name as a string extra, for example
            // "attendance". The location and tour submenus open the same report activity with
            // their own enum names.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.attendance.ToString());
            this.StartActivity(intent);
        }
    }
}
