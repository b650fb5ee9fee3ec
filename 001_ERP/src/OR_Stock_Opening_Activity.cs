/*
 * Lets a user enter opening stock quantities per product for a chosen warehouse and send them to a
 * web service. OnCreate wires the views, events and first load; Populate_ListView fetches the
 * product list for the selected warehouse on a worker thread into _list_all, and the search box
 * filters that list into _list_current for display. Tapping a row opens a quantity dialog that
 * writes straight into the matching _list_all item. After confirmation, the send button serializes
 * every item of _list_all, not only the filtered ones, to XML and posts it from a worker thread.
 * Both network paths post their view updates back with RunOnUiThread.
 */
using Android.App;
using Android.Content.PM;
using BO;
using ERP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP
{
    /// <summary>
    /// Listing ScreenSize and Orientation in ConfigurationChanges stops Android from recreating the
    /// activity on rotation, so loaded lists and entered quantities stay in memory.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class OR_Stock_Opening_Activity : Activity
    {
        Android.Widget.Button btn_send;
        Android.Widget.Spinner spinner_warehouse;
        /// <summary>
        /// FindViews replaces this with the stored user record; its _cc and _uid go into both the
        /// load request and the send request.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        LT_Adapter_Listview_Product_Opening adapter_listview;
        Android.Widget.ListView lv_visit;
        List<Master_BO> list_warehouse;
        /// <summary>
        /// _list_all is where quantities are stored. _list_current is the displayed subset and
        /// holds the same item objects, so an edit made through either list shows in both.
        /// </summary>
        List<OR_Product_BO> _list_all = new List<OR_Product_BO>();
        List<OR_Product_BO> _list_current = new List<OR_Product_BO>();
        Android.Widget.TextView tv_total;
        Android.Widget.SearchView sv_customer;
        LT_User_BO? _user = new LT_User_BO();
        int Option;
        int _option = 1;
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            this.SetContentView(Resource.Layout.Activity_OR_Stock_Opening);
            // FindViews must run first, because HandleEvents and Initial_View both use the view
            // fields it assigns.
            this.FindViews();
            this.HandleEvents();
            this.Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            this.FindViewById<Android.Widget.TextView>(Resource.Id.ah_tv_header_title).Text = "Opening Stock";
            this.tv_total = this.FindViewById<Android.Widget.TextView>(Resource.Id.ah_tv_total);
            this.sv_customer = this.FindViewById<Android.Widget.SearchView>(Resource.Id.c_sv_search);
            this.spinner_warehouse = this.FindViewById<Android.Widget.Spinner>(Resource.Id.ah_Spinner_warehouse);
            this.btn_send = this.FindViewById<Android.Widget.Button>(Resource.Id.ah_fb_done);
            this.btn_send.Visibility = Android.Views.ViewStates.Visible;
            this.lv_visit = this.FindViewById<Android.Widget.ListView>(Resource.Id.ah_lv_body);
            this.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.ah_rl_top).RequestFocus();
            try
            {
                MyTheme _myTheme = new MyTheme();
                _myTheme.Set_Actionbar_Background_Color(this.FindViewById<Android.Widget.LinearLayout>(Resource.Id.ah_ll_ActionBarColor));

                string header_text = new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(this.FindViewById<Android.Widget.TextView>(Resource.Id.ah_tv_header_title).Text);
            }
            catch (System.Exception) { }
        }
        private void HandleEvents()
        {
            this.sv_customer.QueryTextChange += SearchView_QueryTextChange;
            this.spinner_warehouse.ItemSelected += spinner_supplier_ItemSelected;
            this.btn_send.Click += this.btn_send_Click;
            this.lv_visit.ItemClick += this.listView_item_ItemClick;
        }
        private void Initial_View()
        {
            try
            {
                // list_warehouse and the spinner are filled by separate calls. Later code reads
                // list_warehouse at the spinner's SelectedItemPosition, so both must list
                // warehouses in the same order.
                list_warehouse = new TempDatabase_Update().Get_Warehouse_List();
                new LT_Load_Spinner().LT_Load_Warehouse(this, this.spinner_warehouse);
                // This call is not awaited, because Populate_ListView only starts a worker thread
                // and returns.
                this.Populate_ListView();

            }
            catch (Exception)
            {

            }
        }
        private void listView_item_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Opens a quantity editor for the tapped row, starting from the row's displayed
                // tv_qty text.
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                var inflater = this.LayoutInflater;
                Android.Views.View view = inflater.Inflate(Resource.Layout.Input_Dialog, null);
                Android.Widget.Button btn_ok = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_yes);
                Android.Widget.Button btn_cancel = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_no);
                Android.Widget.Button btn_increment = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_plus);
                Android.Widget.Button btn_decrement = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_minus);
                Android.Widget.EditText et_input = view.FindViewById<Android.Widget.EditText>(Resource.Id.et_input);
                et_input.Text = e.View.FindViewById<Android.Widget.TextView>(Resource.Id.tv_qty).Text;
                builder.SetView(view);
                Android.App.AlertDialog ad = builder.Create();
                ad.Show();
                // These handlers run after this method has returned, so the surrounding try does
                // not catch their exceptions. Plus and minus parse the current text with
                // Convert_Decimal_Value and step by one, so "5" becomes "6" or "4".
                btn_increment.Click += (object a, EventArgs c) =>
                {
                    et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) + 1).ToString();
                };
                btn_decrement.Click += (object a, EventArgs c) =>
                {
                    et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) - 1).ToString();
                };
                // OK matches the row's tv_prdid text against _pid in _list_all and stores the
                // parsed quantity there. It then sets the row's text, so the screen matches the
                // data without rebuilding the adapter.
                btn_ok.Click += (object a, EventArgs c) =>
                {
                    string _prdid = e.View.FindViewById<Android.Widget.TextView>(Resource.Id.tv_prdid).Text;
                    _list_all.Where(x => x._pid == _prdid).FirstOrDefault()._qty = new MyCommon_BLL().Convert_Decimal_Value(et_input.Text);
                    ad.Dismiss();
                    e.View.FindViewById<Android.Widget.TextView>(Resource.Id.tv_qty).Text = et_input.Text;
                };
                btn_cancel.Click += (object a, EventArgs c) =>
                {
                    ad.Dismiss();
                };

            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Asks for confirmation before sending. Yes disables itself before dismissing, so the same
        /// dialog cannot start a second send.
        /// </summary>
        private async void btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                var inflater = this.LayoutInflater;
                Android.Views.View view = inflater.Inflate(Resource.Layout.Custom_Confirmation, null);
                Android.Widget.Button btn_yes = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_yes);
                Android.Widget.Button btn_no = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_no);
                Android.Widget.TextView tv_header_text = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_header_text);
                Android.Widget.TextView tv_title = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_title);
                tv_header_text.Text = "Send Info";
                tv_title.Text = "Do you want to send ?";
                builder.SetView(view);
                Android.App.AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += (object a, EventArgs c) =>
                {
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    this.Set_Opening_Ins_Upd_Del();
                };
                btn_no.Click += (object a, EventArgs c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Shows the progress dialog on the UI thread, then runs Send on a new thread, so the web
        /// call runs off the UI thread. Send is responsible for dismissing the dialog.
        /// </summary>
        async void Set_Opening_Ins_Upd_Del()
        {
            try
            {
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending...");
                try
                {
                    prodialog.Show();
                    new Thread(new ThreadStart(() => this.Send(prodialog))).Start();
                }
                catch { }
            }
            catch (Exception) { }
        }
        async void Send(Android.App.ProgressDialog prodialog)
        {
            try
            {
                try
                {
                    OR_Product_BO bo = new OR_Product_BO();
                    bo._cc = _me._cc;
                    bo._uid = _me._uid;
                    bo._op = 1;
                    // The warehouse code is taken from the spinner's selection at send time, not
                    // at the time the list was loaded.
                    bo._tid = this.list_warehouse[this.spinner_warehouse.SelectedItemPosition]._Code;
                    DataTable dt = new DataTable();
                    dt.Columns.Add(new DataColumn("_id"));
                    dt.Columns.Add(new DataColumn("_qty"));
                    // Adds one row per item in _list_all, whatever the search filter shows.
                    // Rows.Add(1) creates the row with a placeholder in its first column, which
                    // the next line overwrites. For example, P1 with quantity 3 and P2 with
                    // quantity 0 give the rows (P1,3) and (P2,0).
                    for (int i = 0; i < this._list_all.Count; i++)
                    {
                        dt.Rows.Add(1);
                        dt.Rows[i]["_id"] = this._list_all[i]._pid;
                        dt.Rows[i]["_qty"] = this._list_all[i]._qty;
                    }
                    bo._xml = new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
                    // When the XML equals MyStatic_Class.Default_Xml_String, no request is made.
                    // The dialog is dismissed here because the return skips the dismissal at the
                    // end.
                    if (bo._xml == MyStatic_Class.Default_Xml_String)
                    {
                        this.RunOnUiThread(() => new MyMessageForm().Succesfull_Message(this, "No record found."));
                        prodialog.Dismiss();
                        return;
                    }
                    Result_BO rbo = new Result_BO();
                    rbo = await new LT_WebService_Access().Set_Stock_Opening(bo);
                    // Success and failure both show the service's message through the same call.
                    if (rbo._Result)
                    {
                        this.RunOnUiThread(() => new MyMessageForm().Succesfull_Message(this, rbo._Message));
                    }
                    else
                    {
                        this.RunOnUiThread(() => new MyMessageForm().Succesfull_Message(this, rbo._Message));
                    }
                }
                catch (Exception)
                {

                }
                // This line is also reached after any failure caught by the inner catch, so the
                // progress dialog closes even when building the request or the web call throws.
                prodialog.Dismiss();
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// On each text change, builds a new adapter from the filtered list and updates the total
        /// count.
        /// </summary>
        void SearchView_QueryTextChange(object sender, Android.Widget.SearchView.QueryTextChangeEventArgs e)
        {

            try
            {
                this._list_current = FindInsideHadithsList(e.NewText);
                if (this._list_current != null)
                {
                    this.adapter_listview = new LT_Adapter_Listview_Product_Opening(
                                    this,
                                    Resource.Layout.Row_List_AH_Stock,
                                    this._list_current,
                                    1);
                }

                this.lv_visit.Adapter = this.adapter_listview;
                this.tv_total.Text = "Total Product : " + this._list_current.Count.ToString();
                this.lv_visit.NestedScrollingEnabled = true;

            }
            catch (Exception) { }



        }
        /// <summary>
        /// Returns _list_all itself, not a copy, when the text is null or empty, or when an
        /// exception occurs. Otherwise it lowercases the text and keeps items whose name and id,
        /// joined by a space, contain it. For example, "ab" matches name "Tablet" with id "P12"
        /// because "tablet p12" contains "ab". Null items are skipped.
        /// </summary>
        List<OR_Product_BO> FindInsideHadithsList(string text)
        {
            List<OR_Product_BO> lstFilterd = new List<OR_Product_BO>();
            {
                lstFilterd = this._list_all;
            }
            try
            {

                List<OR_Product_BO> NameListResult = new List<OR_Product_BO>();

                if (text != null && text.Length > 0)
                {
                    foreach (OR_Product_BO name in lstFilterd)
                    {
                        if (name != null)
                        {
                            text = text.ToLower();
                            if ((name._pnm + " " + name._pid).ToLower().Contains(text))
                            {
                                NameListResult.Add(name);
                            }
                        }
                    }
                    return NameListResult;
                }
            }
            catch { }
            return lstFilterd;
        }
        /// <summary>
        /// Builds the load request with _pid "0" and the selected warehouse code, shows a progress
        /// dialog and fetches on a new thread. It returns Task but contains no await, so it
        /// finishes as soon as the thread starts.
        /// </summary>
        async Task Populate_ListView()
        {
            try
            {
                OR_Product_BO? bo = new OR_Product_BO();
                bo._uid = _me._uid.ToString();
                bo._cc = _me._cc.ToString();
                bo._pid = "0";
                bo._op = 1;
                bo._tid = this.list_warehouse[this.spinner_warehouse.SelectedItemPosition]._Code;
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    new Thread(new ThreadStart(() => this.Populate_ListView_(bo, prodialog))).Start();
                }
                catch { }
            }
            catch (Exception) { }
        }
        async void Populate_ListView_(OR_Product_BO bo, Android.App.ProgressDialog prodialog)
        {
            try
            {
                try
                {
                    // Runs on the worker thread. Both lists are set to the same result, so after a
                    // reload every product is shown, whatever text is in the search box.
                    this._list_all = await new LT_WebService_Access().Get_Stock_Opening(bo);
                    this._list_current = this._list_all;
                    // View changes are posted to the UI thread. The progress dialog is dismissed
                    // below, which can happen before this posted work runs.
                    this.RunOnUiThread(() =>
                    {
                        try
                        {
                            if (this._list_all != null)
                            {
                                this.adapter_listview = new LT_Adapter_Listview_Product_Opening(
                                                this,
                                                Resource.Layout.Row_List_AH_Stock,
                                                this._list_all,
                                                1);
                                this.lv_visit.Adapter = this.adapter_listview;
                            }
                            // If the service returned null, Count throws here and the catch skips
                            // the rest of the update.
                            if (this._list_all.Count == 0)
                            {
                                new MyMessageForm().Information_Message_Toast(this, "No record found.");
                            }
                            this.tv_total.Text = "Total Product : " + this._list_all.Count.ToString();
                            this.lv_visit.NestedScrollingEnabled = true;
                        }
                        catch (Exception)
                        {

                        }
                    });
                }
                catch (Exception) { }
                prodialog.Dismiss();
            }
            catch (Exception)
            { }
        }
        private bool isloading = false;
        /// <summary>
        /// Initial_View already loads the list for the first warehouse, so the first selection
        /// event only sets isloading. Each later selection reloads _list_all for the newly chosen
        /// warehouse, which replaces any quantities that have not been sent.
        /// </summary>
        private async void spinner_supplier_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (this.isloading)
            {
                await this.Populate_ListView();
            }
            this.isloading = true;
        }

    }
}
