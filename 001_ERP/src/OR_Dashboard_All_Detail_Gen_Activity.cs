/*
 * Loads the same dashboard detail rows as the officer screen and shows them read-only in one list,
 * choosing the row layout by the dashboard item's _op. OnCreate reads the item from the intent,
 * binds the title and list, then fetches on a background thread. For _op "15" each row is
 * converted to a product row before binding, and any other value binds the raw rows to the
 * customer dashboard adapter. The list height is then set by MyCommon_BLL from the screen height
 * in dp.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using System.Threading;
using BO;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]

    public class OR_Dashboard_All_Detail_Gen_Activity : Activity
    {
        /// <summary>
        /// Used only when _op is "15", for product rows built from the fetched data.
        /// </summary>
        OR_Adapter_Listview_Product adapter_officer;
        /// <summary>
        /// Used for every other _op, over the raw detail rows.
        /// </summary>
        LT_Adapter_Listview_Customer_Dashboard adapter_customer;
        LT_Dashboard_Single_BO _dash_bo_single = new LT_Dashboard_Single_BO();

        ListView listView_product;


        List<OR_Dashboard_Detail_BO> _list_db = new List<OR_Dashboard_Detail_BO>();
        List<OR_Dashboard_Detail_BO> _list_current = new List<OR_Dashboard_Detail_BO>();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Dashboard_Gen_Detail);
            // Deserialized before FindViews, which reads its _title for the header.
            _dash_bo_single = JsonConvert.DeserializeObject<LT_Dashboard_Single_BO>(Intent.GetStringExtra("LT_Dashboard_Single_BO"));

            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            try
            {
                FindViewById<TextView>(Resource.Id.tv_page_title).Text = _dash_bo_single._title;
                listView_product = FindViewById<ListView>(Resource.Id.listview_dashboard);

                ((RelativeLayout)FindViewById<RelativeLayout>(Resource.Id.layout_main_head)).RequestFocus();
            }
            catch (Exception)
            {
            }
            try
            {
                LinearLayout ll_head_color = FindViewById<LinearLayout>(Resource.Id.layout_head);
                MyTheme mythemp = new MyTheme();
                mythemp.Set_Actionbar_Background_Color(ll_head_color);
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {

        }

        private async void Initial_View()
        {
            try
            {
                Populate_Listview();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Fetches off the UI thread and binds on it through RunOnUiThread; an exception inside the
        /// update is swallowed and leaves the list empty.
        /// </summary>
        private async void Populate_Listview()
        {
            try
            {
                MyCommon_BLL mycommon = new MyCommon_BLL();
                Android.App.ProgressDialog prodialog = mycommon.Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    new Thread(async delegate ()
                    {


                        try
                        {
                            OR_Product_BO pbo;
                            // The whole dashboard item is sent as the query.
                            _list_db = await new LT_WebService_Access().Get_OR_Dashboard_All_Detail(_dash_bo_single);
                            _list_current = _list_db;
                            List<OR_Product_BO> _pbo = new List<OR_Product_BO>();
                            pbo = new OR_Product_BO();
                            // _op is compared as a string, so only the exact text "15" selects the
                            // product layout.
                            if (_dash_bo_single._op == 15.ToString())
                            {
                                foreach (OR_Dashboard_Detail_BO bo in _list_db)
                                {
                                    pbo = new OR_Product_BO();
                                    // Field mapping: _id fills _tnm, _nm fills _pnm and _dg fills
                                    // _unm, while Convert_Decimal_Value turns _sal and _col into
                                    // quantity and rate.
                                    pbo._tnm = bo._id;
                                    pbo._pnm = bo._nm;
                                    pbo._unm = bo._dg;
                                    pbo._qty = new MyCommon_BLL().Convert_Decimal_Value(bo._sal);
                                    pbo._rate = new MyCommon_BLL().Convert_Decimal_Value(bo._col);
                                    _pbo.Add(pbo);
                                }
                            }
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (_dash_bo_single._op == 15.ToString())
                                    {
                                        adapter_officer = new OR_Adapter_Listview_Product(this, Resource.Layout.OR_Adapter_Listview_Product, _pbo, 3);
                                        listView_product.Adapter = adapter_officer;
                                    }
                                    else
                                    {
                                        adapter_customer = new LT_Adapter_Listview_Customer_Dashboard(this, Resource.Layout.LT_Adapter_Listview_Customer_Dashboard, _list_db, 1);
                                        listView_product.Adapter = adapter_customer;
                                    }
                                    // Screen height in density-independent pixels, passed with the
                                    // list to setListViewHeightBasedOnChildren; for example, 1920
                                    // px at density 3.0 gives 640.
                                    int dh = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                                    new MyCommon_BLL().setListViewHeightBasedOnChildren(listView_product, dh);
                                    listView_product.NestedScrollingEnabled = true;
                                }
                                catch
                                {

                                }
                            });
                        }
                        catch
                        {

                        }
                        // Reached whether the fetch succeeded or threw, so the loading dialog
                        // closes either way.
                        prodialog.Dismiss();
                    }).Start();

                }
                catch
                {

                }

            }
            catch (Exception)
            {
            }
        }
    }
}
