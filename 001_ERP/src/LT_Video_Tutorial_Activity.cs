/*
 * Shows a list of app tutorial videos fetched from the web service and opens the tapped one on
 * YouTube. The fetch runs on a background thread behind a progress dialog, and the adapter is
 * bound on the UI thread to _lists, the same list the click handler indexes by row position.
 * Opening tries the YouTube app first and falls back to the web page.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using System.Globalization;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Video_Tutorial_Activity : Activity
    {
        Adapter_Listview_Video_Tutorial _adapter;
        ListView lv_product;
        /// <summary>
        /// Replaced by the web service result; rows and clicks both index into it.
        /// </summary>
        System.Collections.Generic.List<BO.App_Tutorial_BO> _lists = new System.Collections.Generic.List<BO.App_Tutorial_BO>();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.lt_video_tutorial_activity);

            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {

            FindViewById<TextView>(Resource.Id.tv_toolbar_title).Text = "VIDEO TUTORIAL";
            lv_product = FindViewById<ListView>(Resource.Id.lv_product);

            try
            {
                // Theming failures are swallowed so the screen still opens.
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ly_toolbar));

                CultureInfo cu = new CultureInfo("en-US", false);
                TextInfo t = cu.TextInfo;
                string _s = t.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_toolbar_title).Text.ToString());
            }
            catch (System.Exception ex) { }
        }

        private void HandleEvents()
        {
            lv_product.ItemClick += listView_ItemClick;
        }

        private void Initial_View()
        {
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                prodialog.Show();
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        System.Collections.Generic.List<BO.App_Tutorial_BO> _out = await new LT_WebService_Access().Get_App_Tutorial();
                        _lists = _out;

                        RunOnUiThread(() =>
                       {
                           try
                           {
                               _adapter = new Adapter_Listview_Video_Tutorial(
                                   this,
                                   Resource.Layout.lt_video_tutorial_listview_row,
                                   _lists,
                                   1);

                               lv_product.Adapter = _adapter;
                           }
                           catch (System.Exception ex) { }
                       });
                    }
                    catch (System.Exception ex) { }

                    // Runs whether the fetch succeeded or threw, since the catch above swallows
                    // errors; on failure the list gets no adapter.
                    prodialog.Dismiss();

                })).Start();
            }
            catch
            {
            }
        }

        private async void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.App_Tutorial_BO _item = new BO.App_Tutorial_BO();
                // The row position indexes _lists, so this relies on the adapter showing that list
                // in order.
                _item = _lists[e.Position];
                watchYoutubeVideo(_item._link);
            }

            catch (System.Exception ex) { }

        }

        public void watchYoutubeVideo(string id)
        {
            var appIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("vnd.youtube:" + id));
            var webIntent = new Intent(Intent.ActionView,
                    Android.Net.Uri.Parse("http://www.youtube.com/watch?v=" + id));
            try
            {
                StartActivity(appIntent);
            }
            catch (ActivityNotFoundException ex)
            {
                StartActivity(webIntent);
            }
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

        }

    }
}
