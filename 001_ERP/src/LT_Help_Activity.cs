/*
 * Shows the help screen: it loads the help layout, hides the action bar, sets the title bar text
 * to "HELP MENU", shows the signed-in user's image and applies the theme colour to the title bar.
 */
using Android.App;
using Android.OS;
using System;
using System.Globalization;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Help_Activity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_lt_help);
            FindViews();
            HandleEvents();
        }
        /// <summary>
        /// The title and user image are set outside the try, so a failure there reaches OnCreate,
        /// while a theme failure is swallowed.
        /// </summary>
        private void FindViews()
        {
            Android.Widget.TextView title_txt = FindViewById<Android.Widget.TextView>(Resource.Id.main_title_bar_id);
            title_txt.Text = "HELP MENU";
            Android.Widget.ImageView img = FindViewById<Android.Widget.ImageView>(Resource.Id.main_title_bar_back_id);
            new MyCommon_BLL().Set_Login_User_Image(img);
            try
            {
                MyTheme mytheme = new MyTheme();
                Android.Widget.LinearLayout lyt_base = FindViewById<Android.Widget.LinearLayout>(Resource.Id.main_title_bar_base_id);
                mytheme.Set_Actionbar_Background_Color(lyt_base);
                string convert = title_txt.Text;
                var cultureInfo = new System.Globalization.CultureInfo("en-US");
                cultureInfo.TextInfo.ToTitleCase(convert);
            }
            catch (Exception ex)
            { }
        }
        private void HandleEvents()
        { }
    }
}
