/*
 * Shows a web page in a WebView, using a URL and title passed in as the "_url" and "_title"
 * extras. OnCreate reads the extras before FindViews, because FindViews writes the title to the
 * header. Initial_View then enables JavaScript, keeps link navigation inside the view, loads the
 * URL and turns on zoom controls and always-visible scrollbars.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Content.PM;
using Android;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Locations;

using Newtonsoft.Json;

using BO;
using Android.App;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using BO;
using BO;
using BO;

using Android.Webkit;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Show_WebView_Activity : Activity
    {
        WebView my_webview;

        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        string _url = "";
        string _title = "";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Show_WebView_Activity);

            // get url and title from previous activity
            _url = Intent.GetStringExtra("_url");
            // A missing extra leaves _title null, and the header then shows no text.
            _title = Intent.GetStringExtra("_title");
            FindViews();

            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.txt_page_title).Text = _title;

            my_webview = FindViewById<WebView>(Resource.Id.my_webview);
            FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();
        }

        private void HandleEvents()
        {
        }

        

        private void Btn_edit_Click(object sender, EventArgs e)
        {
        }
        private void Initial_View()
        {
            try
            {
                my_webview.Settings.JavaScriptEnabled = true;
                // With a plain WebViewClient, links open inside this WebView instead of being
                // handed to an external browser.
                my_webview.SetWebViewClient(new Android.Webkit.WebViewClient());
                my_webview.LoadUrl(_url);

                my_webview.Settings.JavaScriptEnabled = true;
                // Built-in zoom controls take effect only together with SetSupportZoom(true) on
                // the next line.
                my_webview.Settings.BuiltInZoomControls = true;
                my_webview.Settings.SetSupportZoom(true);
                my_webview.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
                // Scrollbars sit outside the content and stay visible instead of fading out.
                my_webview.ScrollbarFadingEnabled = false;
            }
            catch (System.Exception)
            {
            }
        }
    }
}
