/*
 * Displays an information screen: it hides the action bar, loads its layout, and sets the shared
 * header's title text and the signed-in user's image, registering no event handlers.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using BO;
using Android.OS;
using Android.Graphics;
using Android.Locations;
using static Android.Widget.AdapterView;
using Android.Net;
using System.Timers;
using Android.Views;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Software_Company_Info_Activity : Activity
    {
        #region Global Variable....

        #endregion

        #region Activity Overrides...
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Software_Company_Info_Layout);
            // Runs the same setup order as the app's other screens, view setup before event
            // wiring.
            FindViews();
            HandleEvents();
        }

        #region FindViews, Initial Rehaters and User Define Function...
        private void FindViews()
        {
            // Sets the title in the shared header and loads the signed-in user's photo into the
            // header image view.
            this.FindViewById<TextView>(Resource.Id.navigation_text).Text = "DRAROLIN Info";
            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.header_imgView));
        }
        private void HandleEvents()
        {

        }
        #endregion
        #endregion
    }
}
