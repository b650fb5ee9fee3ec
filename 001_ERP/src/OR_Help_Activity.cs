/*
 * Shows the help screen: hides the action bar, inflates or_help_activity, titles the toolbar "HELP
 * MENU" and passes the toolbar image view to MyCommon_BLL.Set_Login_User_Image.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Help_Activity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.or_help_activity);

            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.tv_toolbar_title).Text = "HELP MENU";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_toolbar));
        }

        private void HandleEvents()
        {

        }
    }
}
