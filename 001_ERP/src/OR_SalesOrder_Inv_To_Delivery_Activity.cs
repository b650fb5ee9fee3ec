/*
 * Lists sales orders waiting to move from invoice to delivery and hands each one to
 * OR_SalesOrder_Activity. On create, the views are wired and the search button is clicked in code,
 * so the web service fetch in Populate_ListView runs at once and fills order_list. Typing in the
 * search view narrows that list through Find_From_List into order_list_current. Tapping a row
 * records its index in order_list and opens the order with request code 103. A successful result
 * drops that row and redraws the filtered list.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ERP
{
    [Activity(Label = "Sales Order Status",
  ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Inv_To_Delivery_Activity : Activity
    {

        Button btn_search;
        SpinnerAdapterCommon adapter;
        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        /// <summary>
        /// Full result of the last fetch; both the search filter and the row removal after a
        /// finished order start from this list.
        /// </summary>
        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        /// <summary>
        /// What the list view shows after a search or a removal; it is rebuilt from order_list each
        /// time rather than edited in place.
        /// </summary>
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();
        OR_Adapter_Sales_Order adapter_listview;
        bool IsInitial = true;
        /// <summary>
        /// Index in order_list of the row last opened, set by the item click and read by
        /// OnActivityResult to remove that row.
        /// </summary>
        private int _row_index;
        LT_User_Access_BO _me = new LT_User_Access_BO();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Order_Invoice_To_Delivery_Layout);
            // FindViews must run before HandleEvents and Initial_View, since both use the view
            // fields it assigns; the layout is the same one OR_SalesOrder_To_Invoice_Activity
            // loads.
            FindViews();
            HandleEvents();
            Initial_View();
        }

        void FindViews()
        {
            // Reads the logged-in user's record; its _cc and _uid fields go into the request
            // Populate_ListView sends.
            _me = (new DataBase()).LT_User_Own_Info_Select();
            (FindViewById<TextView>(Resource.Id.tv_title_bar)).Text = "Invoice To Delivery";


            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);

            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);

            RelativeLayout rl_parent = FindViewById<RelativeLayout>(Resource.Id.rl_parent);


            // The search view stays hidden until a fetch returns at least one order.
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or salesid");
            rl_parent.RequestFocus();
            try
            {

                MyTheme MyTheme = new MyTheme();
                var ll_title_bg = FindViewById<LinearLayout>(Resource.Id.ll_title_bg);
                MyTheme.Set_Actionbar_Background_Color(ll_title_bg);

                System.Globalization.CultureInfo cultureinfo = new System.Globalization.CultureInfo("en-US");
                string msg = cultureinfo.TextInfo.ToTitleCase((FindViewById<TextView>(Resource.Id.tv_title_bar)).Text);
            }
            catch (Exception ex)
            {

            }

        }

        void Initial_View()
        {
            try
            {

                // Clicking in code sends the first load through the same handler a manual press
                // uses, so startup and refresh share one path.
                btn_search.PerformClick();
            }
            catch (Exception ex)
            {

            }
        }

        void Initial_List()
        {
        }



        void HandleEvents()
        {
            try
            {

                btn_search.Click += Btn_show_Click;
                sv_search_list.QueryTextChange += SearchView_prdSearch_QueryTextChange;
                lv_sales_order.ItemClick += listView_item_ItemClick;
            }
            catch (Exception ex)
            {


            }
        }



        void Btn_show_Click(System.Object sender, System.EventArgs e)
        {
            Populate_ListView();
        }

        void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The adapter shows the orders matching the current query, so the tapped position
                // is resolved against the same filter of order_list; an empty query returns
                // order_list itself and the position maps directly.
                Sales_Order_View_BO _bo = Find_From_List(sv_search_list.Query, order_list)[e.Position];
                // IndexOf finds the first equal entry, which is the row OnActivityResult later
                // removes.
                _row_index = order_list.IndexOf(_bo);
                Intent i = new Intent(this, typeof(OR_SalesOrder_Activity));
                i.PutExtra("sales_id", _bo._sid);
                i.PutExtra("option", MyEnum.Order.delivery_pending.ToString());
                // Request code 103 is the only one OnActivityResult acts on.
                StartActivityForResult(i, 103);
            }
            catch (Exception ex)
            {


            }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only a successful return from the order screen opened by the item click removes a
            // row; a cancel leaves the list as it was.
            if (resultCode == Result.Ok && requestCode == 103)
            {
                try
                {
                    // The processed order leaves the pending list, and filtering again keeps the
                    // current search in effect. With 5 orders and the one at index 2 done,
                    // order_list drops to 4 and the total shows how many of those match.
                    order_list.RemoveAt(_row_index);
                    order_list_current = Find_From_List(sv_search_list.Query, order_list);
                    adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_SalesOrder_Report_Listview_Control2, order_list_current, 2);
                    lv_sales_order.Adapter = adapter_listview;
                    tv_lb_pending_status.Text = "Total : " + order_list_current.Count;
                }
                catch (Exception ex)
                {
                }
            }
        }

        void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Each keystroke filters the full order_list afresh, so deleting characters widens
                // the result again.
                order_list_current = Find_From_List(e.NewText, order_list);

                // This adapter gets 1 as its last argument, while the fetch and removal paths pass
                // 2.
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_SalesOrder_Report_Listview_Control2, order_list_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                tv_lb_pending_status.Text = "Total : " + order_list_current.Count;
            }
            catch
            {

            }
        }

        private async void Populate_ListView()
        {


            Sales_BO bo = new Sales_BO();

            bo._c_code = _me._cc;
            bo._User_Id = _me._uid;
            bo._From_Date = "";
            bo._To_Date = "";
            bo._cid = "0";
            bo._entry_by = "0";
            bo._loc_id = "0";
            bo._status_code = "0";
            // Operation code 13 is what separates this request from the one
            // OR_SalesOrder_To_Invoice_Activity sends, which sets 12 with the same empty dates and
            // "0" codes.
            bo._op = 13;




            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The service call runs on a separate thread; view changes are posted back through
                // RunOnUiThread because Android views may only be changed on the UI thread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        order_list = new LT_WebService_Access().Get_Sales_Order_Customer(bo);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // Binds every fetched order unfiltered, whatever text the search
                                // view holds.
                                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_SalesOrder_Report_Listview_Control2, order_list, 2);
                                lv_sales_order.Adapter = adapter_listview;

                                if (order_list.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }
                                // An empty result hides the search view, leaving nothing to
                                // filter; any result shows it.
                                if (order_list.Count == 0)
                                {
                                    sv_search_list.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    sv_search_list.Visibility = ViewStates.Visible;
                                }
                                tv_lb_pending_status.Text = "Total : " + order_list.Count;

                            }
                            catch (Exception ex)
                            {
                            }
                        });

                    }
                    catch (Exception e)
                    {

                    }
                    // Sits after the try/catch, so the dialog is dismissed whether or not the
                    // fetch threw.
                    prodialog.Dismiss();

                })).Start();
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Returns the orders whose customer name followed by sales id contains text, ignoring
        /// case. A null or empty text, or an exception, returns pending_list itself rather than a
        /// copy. The two fields are joined with nothing between them, so text "rsso1" matches _cnm
        /// "Abc Traders" with _sid "SO12", because "abc tradersso12" contains it.
        /// </summary>
        List<Sales_Order_View_BO> Find_From_List(string text, List<Sales_Order_View_BO> pending_list)
        {
            List<Sales_Order_View_BO> _sales_find_list = new List<Sales_Order_View_BO>();
            try
            {
                if (text != null)
                {
                    if (text.Length > 0)
                    {
                        foreach (Sales_Order_View_BO item in pending_list)
                        {
                            // Null entries are skipped, so they never appear in a filtered result,
                            // though an empty query keeps them.
                            if (item != null)
                            {
                                text = text.ToLower();
                                String item_str = item._cnm + item._sid;
                                item_str = item_str.ToLower();
                                if (item_str.Contains(text))
                                {
                                    _sales_find_list.Add(item);
                                }

                            }
                        }
                        return _sales_find_list;
                    }
                }


            }
            catch (Exception ex)
            {


            }
            return pending_list;
        }
    }
}
