/*
 * Shows the miscellaneous submenu. After setting the user photo and finding six cards, it themes
 * them and attaches one handler to each. Three cards open in-app screens. The share and rate cards
 * both use the app link held in MyStatic_Class, and the reload card clears FFImageLoading's disk
 * cache so that user photos are fetched again. FindViews has to run before HandleEvents because
 * the subscriptions use the fields it sets.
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
    /// Handling orientation and screen-size changes keeps the activity alive across rotation, so
    /// OnCreate does not run again.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Other_Activity : Activity
    {
        CardView cv_share, cv_rate, cv_profile, cv_call, cv_help, cv_image_reload;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Other);

            FindViews();
            HandleEvents();

        }

        /// <summary>
        /// Must run after SetContentView in OnCreate, because every lookup searches the layout set
        /// there.
        /// </summary>
        void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_login_user));

            cv_share = FindViewById<CardView>(Resource.Id.cv_share);
            cv_rate = FindViewById<CardView>(Resource.Id.cv_rate);
            cv_profile = FindViewById<CardView>(Resource.Id.cv_profile);

            cv_call = FindViewById<CardView>(Resource.Id.cv_call);

            cv_image_reload = FindViewById<CardView>(Resource.Id.cv_image_reload);

            cv_help = FindViewById<CardView>(Resource.Id.cv_help);

            Customize_Theme_Apply();
        }

        public void Customize_Theme_Apply()
        {
            // Label views are looked up by id here. Any exception is discarded, so a failing call
            // skips the rest of the styling but the menu still opens.
            try
            {
                new MyTheme().Set_Top_Window_Color(this);


                new MyTheme().Set_CardView_Menu_Color(cv_share);
                new MyTheme().Set_CardView_Menu_Color(cv_rate);
                new MyTheme().Set_CardView_Menu_Color(cv_profile);

                new MyTheme().Set_CardView_Menu_Color(cv_call);
                new MyTheme().Set_CardView_Menu_Color(cv_image_reload);

                new MyTheme().Set_CardView_Menu_Color(cv_help);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_current_loc_map));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_rate));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_share));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_profile));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_phone));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_check));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_help));

                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_top));
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Handler names do not follow the card names: the call card uses Lout_Phonebook_Click, the
        /// image-reload card uses cv_check_Click, and the share card uses Cv_Click.
        /// </summary>
        void HandleEvents()
        {
            cv_share.Click += Cv_Click;
            cv_rate.Click += Cv_rate_Click;
            cv_profile.Click += Cv_profile_Click;
            cv_call.Click += Lout_Phonebook_Click;
            cv_image_reload.Click += cv_check_Click;
            cv_help.Click += Cv_help_Click;

        }

        private void Cv_help_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Video_Tutorial_Activity));
            this.StartActivity(intent);
        }

        private void cv_check_Click(object sender, EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so the confirmation below appears as soon as
                // clearing starts rather than when it finishes.
                ImageService.Instance.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.Disk);
                new MyMessageForm().Information_Message(this, "Your all users photo has reloaded successfully.");
            }
            catch (Exception ex)
            { }
        }

        private void Lout_Phonebook_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Call_Officer_Activity));
            this.StartActivity(intent);
        }

        private void Cv_profile_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_User_Setup_Own_Activity));
            this.StartActivity(intent);
        }

        private void Cv_rate_Click(object sender, EventArgs e)
        {
            string url = MyStatic_Class._Apps_Link;

            try
            {
                // Opens the link with whichever app handles a view action for that URI. If no app
                // does, StartActivity throws and the catch ends the tap without a message.
                Intent i = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                i.AddFlags(ActivityFlags.NewTask);
                this.StartActivity(i);
            }
            catch (Exception ex) { }
        }

        private void Cv_Click(object sender, EventArgs e)
        {

            try
            {
                // Builds a plain-text send intent with a fixed subject and the app link as its
                // body.
                Intent sendIntent = new Intent();
                sendIntent.SetAction(Intent.ActionSend);
                sendIntent.SetType("text/plain");
                sendIntent.PutExtra(Intent.ExtraSubject, "Sales Team Tracker");
                sendIntent.PutExtra(Intent.ExtraText, MyStatic_Class._Apps_Link);
                // The chooser makes Android list every app that accepts the share, instead of
                // going straight to a default app.
                this.StartActivity(Intent.CreateChooser(sendIntent, "Share using"));
            }
            catch (Exception ex)
            { }

        }
    }
}
