/*
 * Shows the permission submenu with two cards that both open the user search screen, passing the
 * string "1" or "4" as the "option" extra to pick its mode. OnCreate loads the layout. FindViews
 * then sets the user photo, finds the cards and themes them, and only after that does HandleEvents
 * subscribe the clicks to the cards it found.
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
    /// Rotation and screen-size changes are handled in place, so the activity is not recreated and
    /// its handlers are not wired again.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Permission_Activity : Activity
    {
        CardView cv_permission, cv_copyto;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Permission);

            FindViews();
            HandleEvents();

        }

        void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_login_user));

            cv_permission = FindViewById<CardView>(Resource.Id.cv_permission);
            cv_copyto = FindViewById<CardView>(Resource.Id.cv_copyto);

            Customize_Theme_Apply();
        }

        public void Customize_Theme_Apply()
        {
            // Exceptions are discarded, so a failing call stops the remaining styling without
            // keeping the menu from opening.
            try
            {
                new MyTheme().Set_Top_Window_Color(this);


                new MyTheme().Set_CardView_Menu_Color(cv_permission);
                new MyTheme().Set_CardView_Menu_Color(cv_copyto);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_current_loc_map));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_permission));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_copyto));
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_top));
            }
            catch (Exception ex)
            { }
        }

        void HandleEvents()
        {
            cv_permission.Click += cv_permission_Click;
            cv_copyto.Click += cv_copyto_Click;

        }

        private void cv_permission_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_User_Search_Activity));
            // The option here is a string extra, not the int used in the attendance and location
            // menus, so it must be read with the string getter.
            intent.PutExtra("option", "1");
            this.StartActivity(intent);
        }

        private void cv_copyto_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_User_Search_Activity));
            intent.PutExtra("option", "4");
            this.StartActivity(intent);
        }

    }
}
