/*
 * Shows a fixed menu screen with the action bar hidden, a custom top bar label, the signed-in
 * user's picture, the stored top bar color and a clients label. Tapping that label opens a fixed
 * web address through a view intent.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using BO;
using static Android.Provider.DocumentsContract;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class Dedicated_App_Activity : Activity
    {
        private TextView tv_clients;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The platform action bar is hidden so only the layout's own top bar (lnav_top_bar) is
            // visible.
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            // FindViews must follow SetContentView because every lookup depends on the inflated
            // layout, and HandleEvents relies on the tv_clients field that FindViews sets.
            SetContentView(Resource.Layout.dedicatedapp_activity);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.topbar_label).Text = "Dedicated Menu";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.login_user_imgv_profile));
            tv_clients = FindViewById<TextView>(Resource.Id.clients_textView);
            // Theme coloring is wrapped so any exception is ignored and the screen still opens.
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lnav_top_bar));
                var textInfo = new CultureInfo("en-US", false).TextInfo;
                string stringValue = textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.topbar_label).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            tv_clients.Click += Imgv_rating_Click;
        }

        private void Imgv_rating_Click(object sender, EventArgs e)
        {
            string urlAddress = "https://play.google.com/store/apps/developer?id=braremex-ltd&hl=en";
            try
            {
                var uri = Android.Net.Uri.Parse(urlAddress);
                var intent = new Intent(Intent.ActionView,uri);
                // NewTask starts the handling activity in its own task rather than on top of this
                // one.
                intent.AddFlags(ActivityFlags.NewTask);
                // An exception, such as no app able to handle the address, is caught, so the tap
                // then does nothing.
                StartActivity(intent);
            }
            catch (Exception ex)
            {
            }
        }

    }
}
