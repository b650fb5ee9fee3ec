/*
 * Profile sub-menu with three cards: one opens the own-user setup screen, and two open the profile
 * search screen in different modes. FindViews loads the signed-in user, hides the GPS-edit card
 * unless _isadmin converts to true, and applies the theme colours. HandleEvents then wires the
 * clicks.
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
    public class LT_MainMenu_Sub_Profile_Activity : Activity
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_bill_entry;
        CardView cv_bill_report;
        private CardView cv_gps_edit;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lt_mainmenu_sub_profile);

            FindViews();
            HandleEvents();
        }

        /// <summary>
        /// Must run before HandleEvents, which attaches handlers to the card fields assigned here.
        /// </summary>
        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.head_img));

            this.cv_bill_entry = FindViewById<CardView>(Resource.Id.cv_bill_entry);
            this.cv_bill_report = FindViewById<CardView>(Resource.Id.cv_bill_report);
            this.cv_gps_edit = FindViewById<CardView>(Resource.Id.cv_gps_edit);

            // Gone by default, so only admins can see or tap the GPS-edit card.
            cv_gps_edit.Visibility = Android.Views.ViewStates.Gone;

            if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
            {
                cv_gps_edit.Visibility = Android.Views.ViewStates.Visible;
            }

            Customize_Theme_Apply();

        }

        /// <summary>
        /// Colours the window top, the three cards, their labels and the main layout. An error
        /// skips the remaining calls but leaves the screen open.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);

                new MyTheme().Set_CardView_Menu_Color(this.cv_bill_entry);
                new MyTheme().Set_CardView_Menu_Color(this.cv_bill_report);
                new MyTheme().Set_CardView_Menu_Color(this.cv_gps_edit);

                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_bill_entry));
                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_bill_report));
                new MyTheme().Set_Menu_Font_Color(this.FindViewById<TextView>(Resource.Id.tv_gps_edit));

                new MyTheme().Set_Background_Color(this.FindViewById<LinearLayout>(Resource.Id.group_main));
            }
            catch (Exception ex)
            {

            }
        }



        void HandleEvents()
        {
            this.cv_bill_entry.Click += cv_bill_entry_Click;
            this.cv_bill_report.Click += cv_bill_report_Click;
            this.cv_gps_edit.Click += cv_gps_edit_Click;
        }

        /// <summary>
        /// Starts the own-user setup screen with no extras.
        /// </summary>
        private void cv_bill_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Setup_Own_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// This card and the GPS-edit card both open LT_User_Profile_Search_Activity. The string
        /// "option" extra, "1" here and "2" for GPS edit, is the only thing that tells the two
        /// launches apart.
        /// </summary>
        private void cv_bill_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Profile_Search_Activity));
            intent.PutExtra("option", "1");
            StartActivity(intent);
        }

        private void cv_gps_edit_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Profile_Search_Activity));
            intent.PutExtra("option", "2");
            StartActivity(intent);
        }
    }
}
