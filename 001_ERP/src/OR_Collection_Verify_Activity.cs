/*
 * Lists the logged-in user's collections between two dates and lets the user open one from the
 * list. OnCreate finds the views, attaches handlers and sets default dates. The search button runs
 * Populate_ListView, which fetches rows from the web service on a worker thread and binds them on
 * the UI thread. _list_collection holds the full fetch, while _list_collection_current holds what
 * the list shows: either that same list or a filtered copy built by Find_From_List from the search
 * text. An OK result from the entry screen removes the tapped row from the shown list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading;
using ERP;
using BO;
using Java.Lang;
using Java.Util;
using System.Web;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Serialization;
using System.Net.Http.Headers;

namespace ERP
{
    [Activity(Label = "Collection Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Collection_Verify_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the user record read from the local database; it supplies the
        /// company code, the user id and the default login date.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        TextView tv_fr_date, tv_to_date;
        DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Tells UpdateDisplay which field the open picker writes to: 1 for the from date, 2 for
        /// the to date.
        /// </summary>
        int Option;

        Button btn_search;
        SpinnerAdapterCommon adapter;
        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        /// <summary>
        /// Every row from the last fetch; search filtering always starts from this list.
        /// </summary>
        List<Collection_View_BO> _list_collection = new List<Collection_View_BO>();
        /// <summary>
        /// Rows bound to the list view. Item positions and _row_index refer to this list, not to
        /// _list_collection.
        /// </summary>
        List<Collection_View_BO> _list_collection_current = new List<Collection_View_BO>();
        OR_Adapter_Collection adapter_listview;
        bool IsInitial = true;
        /// <summary>
        /// Position of the tapped row, kept so that OnActivityResult can remove that row when the
        /// entry screen returns.
        /// </summary>
        int _row_index;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.or_CollectionVerify_layout);
            // FindViews must run first, because HandleEvents and Initial_View both use the view
            // fields it assigns.
            FindViews();
            HandleEvents();
            Initial_View();
        }
        void FindViews()
        {
            
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.textView_Caption).Text = "Collection Status";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.textView_total_page);
            tv_fr_date = FindViewById<TextView>(Resource.Id.textView_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.textView_to_date);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_sales_order = FindViewById<ListView>(Resource.Id.listView_1);
            sv_search_list = FindViewById<SearchView>(Resource.Id.searchview_list);
            var width = FindViewById<RelativeLayout>(Resource.Id.layout_focus);

            // The search box stays hidden until a fetch returns at least one row.
            this.sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or ref. no");
            width.RequestFocus();

            try
            {
                MyTheme my_theme = new MyTheme();
                my_theme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.layout_1));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.textView_Caption).Text);
            }
            catch (System.Exception ex)
            { }
        }
        void Initial_View()
        {
            try
            {
                // Both fields start at the login date, so the first search covers that single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (System.Exception ex)
            { }
        }
        void Initial_List()
        {
            btn_search.PerformClick();
        }
        void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += (a, c) => { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += (a, c) => { ShowDatePickerDialog(tv_to_date, 2); };
                btn_search.Click += Btn_show_Click;
                lv_sales_order.ItemClick += listView_item_ItemClick;

                sv_search_list.QueryTextChange += SearchView_prdSearch_QueryTextChange;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (System.Exception ex)
            { }
        }

        void ShowDatePickerDialog(TextView tv_control, int local_option) // DatePicker
        {
            // An empty field opens the picker at today. Otherwise the field text is parsed, so it
            // must hold a date that Convert.ToDateTime accepts, such as the yyyy-MM-dd text that
            // UpdateDisplay writes.
            if (tv_control.Text == "") dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            else dialog = new DatePickerFragment(this, System.Convert.ToDateTime(tv_control.Text), this);
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android months are zero-based, so a monthOfYear of 0 becomes month 1 here.
            DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(date);
        }
        void UpdateDisplay(DateTime selectedDate)
        {
            // The date is written as yyyy-MM-dd. Any Option other than 1 or 2 writes it to both
            // fields.
            if (Option == 1) tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else if (Option == 2) tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        void listView_item_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                _row_index = e.Position;
                // Indexes _list_collection_current because that is the list the adapter shows,
                // whether or not it is filtered.
                Collection_View_BO bo = _list_collection_current[e.Position];

                Intent intent = new Intent(this, typeof(OR_CollectionEntry_Activity));
                intent.PutExtra("refno", bo._ref);
                intent.PutExtra("option", "2");
                // Request code 102 is what OnActivityResult matches before removing the saved row.
                StartActivityForResult(intent, 102);


            }
            catch (System.Exception ex)
            {

            }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) // Reload to List 
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // -1 is Android's RESULT_OK. Any other result or request code leaves the list
            // untouched.
            if ((int)(resultCode) == -1 && requestCode == 102)
            {
                try
                {
                    // When no search text is active, both list fields refer to the same list, so
                    // this also removes the row from _list_collection. The view is rebound with a
                    // new adapter rather than notified of the change.
                    _list_collection_current.RemoveAt(_row_index);
                    adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.or_CollectionVerify_layout_listview, _list_collection_current,1);
                    lv_sales_order.Adapter = adapter_listview;
                    // Only the count is rewritten here, so the amount part of the label shown
                    // after a fetch is dropped.
                    tv_lb_pending_status.Text = "Total : " + _list_collection_current.Count.ToString();
                    if (_list_collection.Count == 0)
                    {
                        this.sv_search_list.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        this.sv_search_list.Visibility = ViewStates.Visible;
                    }
                    lv_sales_order.NestedScrollingEnabled = true;
                }
                catch (System.Exception ex) { }
            }
        }
        private void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Clearing the search text gives back _list_collection itself, which restores
                // every row.
                _list_collection_current = Find_From_List(e.NewText, _list_collection);
                adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.or_CollectionVerify_layout_listview, _list_collection_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                tv_lb_pending_status.Text ="Total : "+ _list_collection_current.Count.ToString();
                lv_sales_order.NestedScrollingEnabled = true;
            }
            catch
            {}
        }
        /// <summary>
        /// Builds the request from the two date fields and stops with a message if the to date is
        /// before the from date. It then shows a progress dialog and loads the rows in the
        /// background.
        /// </summary>
        async void Populate_ListView()
        {
            Collection_BO bo = new Collection_BO();
            try
            {
                bo._c_code = _me._cc;
                bo._uid = _me._uid;
                bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text))) 
                { new MyMessageForm().Information_Message(this, "To date cannot less than from date."); return; }

                // Location, customer, entry user and the two other ids are all sent as "0",
                // together with operation code 3.
                bo._l_id = "0";
                bo._cid = "0";
                bo._entry_by = "0";
                bo._cs_id = "0";
                bo._cm_id = "0";

                bo._op = 3;
            }
            catch (System.Exception ex) { }
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                (prodialog).Show();

                // The web call runs off the UI thread. The views are then updated through
                // RunOnUiThread, because Android only allows view changes on that thread.
                new System.Threading.Thread(async () =>
                {
                    try
                    {
                        _list_collection = await new LT_WebService_Access().Get_Collection_Customer(bo);
                        // Both fields now refer to the same list, so any earlier search filter is
                        // discarded.
                        _list_collection_current = _list_collection;


                        RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.or_CollectionVerify_layout_listview, _list_collection, 2);
                                lv_sales_order.Adapter = adapter_listview;

                                if (_list_collection.Count == 0) { new MyMessageForm().Information_Message_Toast(this, "No record found."); }

                                if(_list_collection.Count == 0)
                                {
                                    this.sv_search_list.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    this.sv_search_list.Visibility = ViewStates.Visible;
                                }

                                decimal _amt = 0;

                                // Sums each row's _amt text through Convert_Decimal_Value. For
                                // example, rows of 100 and 250.5 give 350.5, which N2 shows as
                                // 350.50, with group separators that follow the current culture.
                                for (int i = 0; i < _list_collection_current.Count; i++) 
                                {
                                    _amt = _amt + new MyCommon_BLL().Convert_Decimal_Value(_list_collection_current[i]._amt);
                                }
                                tv_lb_pending_status.Text = "Total : " + _list_collection_current.Count.ToString() +", Amount : "+_amt.ToString("N2");
                                lv_sales_order.NestedScrollingEnabled = true;
                            }
                            catch (System.Exception ex) { }
                        });

                    }
                    catch (System.Exception ex) { }
                    // Sits outside the inner try, so the dialog is closed even when the fetch
                    // throws.
                    prodialog.Dismiss();

                }).Start();

            }
            catch (System.Exception ex) { }
        }
        /// <summary>
        /// Keeps the rows whose name followed by reference contains the text, ignoring case. For
        /// example, "AB" matches a row with name "Abc" and ref "R1", since "abcr1" contains "ab".
        /// Null rows are skipped. Null or empty text, or an exception, returns pending_list itself.
        /// </summary>
        private List<Collection_View_BO> Find_From_List(string text, List<Collection_View_BO> pending_list)
        {
            List<Collection_View_BO> list_pending = new List<Collection_View_BO>();
            try
            {
                if (text != null && text.Length > 0)
                {
                    foreach (Collection_View_BO _pending in pending_list)
                    {
                        if (_pending != null)
                        {
                            text = text.ToLower();
                            if (((_pending._nm + _pending._ref).ToLower()).Contains(text)) { list_pending.Add(_pending); }
                        }
                    }
                    return list_pending;
                }
            }
            catch (System.Exception ex) { }
            return pending_list;
        }
    }
}
