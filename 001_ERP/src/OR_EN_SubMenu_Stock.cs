/*
 * Shows the stock submenu, three themed cards that open opening-stock entry, the opening-stock
 * report and the stock report. Setup follows the same order as the purchase submenu: hide the
 * action bar, inflate the layout, bind and theme the cards in FindViews, then wire clicks in
 * HandleEvents, which relies on the card fields already being set. These intents carry no extras.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BO;
using Newtonsoft.Json;

using AndroidX.CardView.Widget;
using System;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = (ConfigChanges)(ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class OR_SubMenu_Stock_Activity : Activity
    {
        /// <summary>
        /// Assigned once in FindViews. HandleEvents dereferences them outside any try, so a layout
        /// missing one of these ids would throw there.
        /// </summary>
        private CardView cv_opening_stock, cv_opening_report, cv_stock_report;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Submenu_Stock);

            FindViews();
            HandleEvents();
        }
        private void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_menu_logo));
            cv_opening_stock = FindViewById<CardView>(Resource.Id.cv_opening_stock);
            cv_opening_report= FindViewById<CardView>(Resource.Id.cv_opening_stock_report);
            cv_stock_report = FindViewById<CardView>(Resource.Id.cv_stock_report);
            Customize_Theme_Apply();
        }
        /// <summary>
        /// Colours the window, background, cards and labels. The catch swallows any failure, so an
        /// exception from one MyTheme call skips the remaining steps but does not stop OnCreate.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.submenu_linear));

                new MyTheme().Set_CardView_Menu_Color(cv_opening_stock);
                new MyTheme().Set_CardView_Menu_Color(cv_opening_report);
                new MyTheme().Set_CardView_Menu_Color(cv_stock_report);


                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_opening_stock));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_opening_stock_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_stock_report));
            }
            catch (System.Exception)
            {
            }
        }
        private void HandleEvents()
        {
            cv_opening_stock.Click += new System.EventHandler(cv_opening_stock_Click);
            // The opening-report card is bound from the cv_opening_stock_report layout id, and its
            // handler is named after that id.
            cv_opening_report.Click += new System.EventHandler(cv_opening_stock_report_Click);
            cv_stock_report.Click += new System.EventHandler(cv_stock_report_Click);
        }
        private void cv_opening_stock_Click(object sender, System.EventArgs e)
        {
            // Each handler only starts its activity, with no extras and no result expected, so
            // this menu stays on the back stack underneath it.
            Intent intent = new Intent(this, typeof(OR_Stock_Opening_Activity));
            StartActivity(intent);
        }
        private void cv_opening_stock_report_Click(object sender, System.EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Stock_Opening_Report_Activity));
            StartActivity(intent);
        }
        private void cv_stock_report_Click(object sender, System.EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Stock_Report_Activity));
            StartActivity(intent);
        }        
    }
}
