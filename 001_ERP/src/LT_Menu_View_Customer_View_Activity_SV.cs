/*
 * Lets the user pick a customer from a paged, searchable list and hands that choice back to the
 * calling activity as a result. The list is filled either from db (search button) or from the web
 * service filtered by four spinners (server button), and the server result also replaces the copy
 * in db. Both paths reset the shared paging state and bind the first 25 items. Scrolling to the
 * bottom appends the next 25, and typing in the search view filters the loaded list in memory and
 * restarts paging on the matches. Tapping a row serializes that customer to JSON and finishes with
 * Result.Ok.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android;
using Android.Media;
using Android.Views;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Android.Views.InputMethods;
using static Android.Widget.SearchView;
using System.Globalization;
using BO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Search_View_Activity : Activity
    {
        #region--------------Variables---------------

        /// <summary>
        /// Current user's record, reloaded in FindViews; its _cc and _uid go into the server
        /// request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Full result of the last load, local or server; the in-memory search filters this list.
        /// </summary>
        List<BO.LT_Customer_View_BO> _list_customer = new List<BO.LT_Customer_View_BO>();
        /// <summary>
        /// Items appended so far and the list object the adapter is bound to, so a clicked row
        /// position indexes into it. After each append pass its count becomes the next paging
        /// offset.
        /// </summary>
        private List<BO.LT_Customer_View_BO> _list_customer_current = new List<BO.LT_Customer_View_BO>();
        /// <summary>
        /// Matches for the current search text; the paging source while _is_searching is true.
        /// </summary>
        private List<BO.LT_Customer_View_BO> _list_customer_sv = new List<BO.LT_Customer_View_BO>();
        DataBase db = new DataBase();

        LT_Adapter_Listview_Customer_Short adapter_listview;
        ListView lv_customer;
        TextView tv_total;
        SearchView sv_customer;

        /// <summary>
        /// Populate_ListView indexes these lists by each spinner's SelectedItemPosition, so each
        /// list must keep the same order as its spinner's items.
        /// </summary>
        private List<BO.Master_BO> _location = new List<BO.Master_BO>();
        private List<BO.Master_BO> _officer = new List<BO.Master_BO>();
        private List<BO.Master_BO> _status = new List<BO.Master_BO>();
        private List<BO.Master_BO> _cust_type = new List<BO.Master_BO>();

        Spinner spinner_location, spinner_offier, spinner_type, spinner_status;
        Button btn_search, btn_search_server;
        /// <summary>
        /// Taken from the "option" extra, passed to every adapter and returned with the chosen
        /// customer.
        /// </summary>
        int _option = 0;

        /// <summary>
        /// Serializes the scroll handler so one bottom-of-list event appends one page at a time.
        /// </summary>
        private readonly object _scrollLockObject = new object();
        /// <summary>
        /// Starts false, so scroll events load nothing until a load has filled a full page.
        /// </summary>
        private bool _can_load_more_items { get; set; }
        /// <summary>
        /// An item offset, not a page number; reset to 0 whenever the bound list is emptied or
        /// replaced.
        /// </summary>
        private int _current_page_value { get; set; }
        private bool _is_busy { get; set; }
        private int _items_per_page = 25;
        /// <summary>
        /// Chooses the paging source: _list_customer_sv when true, _list_customer when false.
        /// </summary>
        bool _is_searching = false;
        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Customer_View_Activity_SV);

            FindViews();

            // Defaults to 1 when the caller passed no "option" extra.
            _option = Intent.GetIntExtra("option", 1);

            HandleEvents();

            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_toolbar_title).Text = "CUSTOMER LIST";

            lv_customer = FindViewById<ListView>(Resource.Id.lv_customer);
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);


            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_offier = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
            spinner_type = FindViewById<Spinner>(Resource.Id.spinner_type);

            btn_search = FindViewById<Button>(Resource.Id.btnSearch);
            btn_search_server = FindViewById<Button>(Resource.Id.btn_search_server);

            sv_customer = FindViewById<SearchView>(Resource.Id.sv_customer);
            sv_customer.SetQueryHint("Search By Customer Name or Mobile Number");
            FindViewById<RelativeLayout>(Resource.Id.rootLayout).RequestFocus();
            try
            {
                // Theming failures are swallowed so the screen still opens.
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ly_toolbar));

                CultureInfo cu = new CultureInfo("en-US", false);
                TextInfo t = cu.TextInfo;
                string _s = t.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_toolbar_title).Text.ToString());
            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            sv_customer.QueryTextChange += SearchView_QueryTextChange;
            lv_customer.ItemClick += Lv_curr_user_ItemClick;
            // Scroll events drive page-by-page loading through KeepScrollingInfinitely.
            lv_customer.Scroll += KeepScrollingInfinitely;
            btn_search.Click += Btn_search_Click;
            btn_search_server.Click += btn_search_server_Click;
        }

        private void Initial_View()
        {
            // These lists are kept for lookup by spinner position; the officer, status and type
            // spinners are built from these same lists, while the location spinner is filled by
            // its own loader.
            _location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
            _officer = new TempDatabase_Update().Get_Officer_List_With_All();
            _status = new TempDatabase_Update().Get_Status_List_With_All();
            _cust_type = new TempDatabase_Update().Get_Customer_Type_List_With_All();


            new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
            new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_offier, _officer);
            new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_status, _status);
            new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_type, _cust_type);
        }

        private void Btn_search_Click(object sender, EventArgs e)
        {
            Populate_ListView_OFFLine();
        }

        private void btn_search_server_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        #region----------------Method-----------------

        /// <summary>
        /// Reloads _list_customer from db, resets paging and binds a fresh adapter over the first
        /// page. The total shows the full count even though only one page is bound at first, e.g.
        /// 60 customers shows "Total Customer : 60" with rows 0–24 listed.
        /// </summary>
        async void Populate_ListView_OFFLine()
        {
            try
            {
                BO.LT_Customer_View_BO _temp = new BO.LT_Customer_View_BO();

                _list_customer = db.LT_Customer_View_BO_Select(_temp);

                try
                {
                    // Paging is reset with _is_searching false so appends start at offset 0 from
                    // the full list rather than from old search matches.
                    _list_customer_current.Clear();
                    _current_page_value = 0;
                    _is_searching = false;
                }
                catch (Exception ex) { }

                if (_list_customer != null)
                {
                    // Fills _list_customer_current before the adapter is created over that same
                    // list object.
                    Load_ListView_MoreItems(_items_per_page);

                    adapter_listview = new LT_Adapter_Listview_Customer_Short(
                        this,
                        Resource.Layout.lt_listview_row_customer_short,
                        _list_customer_current,
                         _option);

                    lv_customer.Adapter = adapter_listview;
                }

                // An empty result still binds an empty adapter, then shows the toast.
                if (_list_customer.Count == 0)
                {
                    new MyMessageForm().Information_Message_Toast(
                        this,
                        "No record found.");
                }

                tv_total.Text = "Total Customer : " + _list_customer.Count.ToString();
                lv_customer.NestedScrollingEnabled = true;
            }
            catch (Exception ex) {
            }
        }

        /// <summary>
        /// Appends the next page once the last visible row reaches the end of the bound rows.
        /// Example: 25 rows bound, first visible 18 and 7 visible gives 25 &gt;= 25, so rows 25–49
        /// are appended. The adapter holds _list_customer_current, so NotifyDataSetChanged shows
        /// the new rows without rebinding.
        /// </summary>
        void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            lock (_scrollLockObject)
            {
                if (args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount && _can_load_more_items && !_is_busy)
                {
                    // Marks a load in progress; Load_ListView_MoreItems clears it again when it
                    // returns.
                    _is_busy = true;

                    Load_ListView_MoreItems(_items_per_page);

                    adapter_listview.NotifyDataSetChanged();
                    lv_customer.InvalidateViews();
                }
            }
        }

        /// <summary>
        /// Rebuilds the bound list on every change of search text. Non-blank text switches paging
        /// to the matches; more than 25 matches are paged like the full list, otherwise all matches
        /// are bound at once and scrolling loads nothing more. The total counts the matches.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, QueryTextChangeEventArgs e)
        {
            try
            {
                _is_searching = false;

                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }

                // Filtering uses the untrimmed text, while the blank check above uses the trimmed
                // one.
                _list_customer_sv = FindInsideHadithsList(e.NewText);

                _current_page_value = 0;
                // Replaced rather than cleared: after an empty query with 25 or fewer customers,
                // the bound list is _list_customer itself, and Clear() would wipe it.
                _list_customer_current = new List<BO.LT_Customer_View_BO>();

                if (_list_customer_sv.Count > _items_per_page)
                {
                    Load_ListView_MoreItems(_items_per_page);
                }
                else
                {
                    _can_load_more_items = false;
                    // Binds the match list object directly; with empty text that is _list_customer
                    // itself, since FindInsideHadithsList returns it unfiltered.
                    _list_customer_current = _list_customer_sv;
                }

                adapter_listview = new LT_Adapter_Listview_Customer_Short(
                    this,
                    Resource.Layout.lt_listview_row_customer_short,
                    _list_customer_current,
                     _option);

                lv_customer.Adapter = adapter_listview;

                adapter_listview.NotifyDataSetChanged();
                lv_customer.InvalidateViews();

                tv_total.Text = "Total Customer : " + _list_customer_sv.Count.ToString();
                lv_customer.NestedScrollingEnabled = true;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The row position indexes _list_customer_current, the list the adapter shows. The intent
        /// only carries result data through SetResult and is not started here.
        /// </summary>
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Customer_View_BO _customer = new BO.LT_Customer_View_BO();
                _customer = _list_customer_current[e.Position];

                Intent _myintent = new Intent(this, typeof(LT_Customer_Entry_Activity));
                _myintent.PutExtra("LT_Customer_BO", JsonConvert.SerializeObject(_customer));
                _myintent.PutExtra("option", _option);
                SetResult(Result.Ok, _myintent);
                Finish();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Returns the customers whose _cnm and _cid text contains the query, ignoring case. Null
        /// or empty text returns _list_customer itself, not a copy, and so does a failure inside
        /// the loop. Example: "AB" is lowered to "ab"; an item with _cnm "Abc" and _cid "12" builds
        /// "abc abc 12", which contains it. Fields are joined with spaces, so "c a" can match
        /// across a join.
        /// </summary>
        private List<BO.LT_Customer_View_BO> FindInsideHadithsList(String text)
        {
            List<BO.LT_Customer_View_BO> _temp_list = new List<BO.LT_Customer_View_BO>();
            _temp_list = _list_customer;

            try
            {
                List<BO.LT_Customer_View_BO> _list_new = new List<BO.LT_Customer_View_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (BO.LT_Customer_View_BO item in _temp_list)
                    {
                        // Null entries are skipped, never matched.
                        if (item != null)
                        {
                            text = text.ToLower();

                            string _info = item._cnm + " " + item._cnm + " " + item._cid;

                            if (_info.ToLower().Contains(text))
                            {
                                _list_new.Add(item);
                            }
                        }
                    }
                    return _list_new;
                }
            }
            catch
            {

            }
            return _temp_list;
        }


        /// <summary>
        /// Fetches customers for the selected location, officer, status and type on a background
        /// thread behind a progress dialog. The result replaces _list_customer and the rows stored
        /// in db, then the first page is bound on the UI thread.
        /// </summary>
        private async void Populate_ListView()
        {
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                prodialog.Show();
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        BO.LT_Customer_BO _param_bo = new BO.LT_Customer_BO();
                        _param_bo._op = "3";
                        _param_bo._cc = _me._cc;
                        _param_bo._uid = _me._uid;
                        // Each selected position picks the _Code from the matching master list
                        // loaded in Initial_View.
                        _param_bo._oid = _officer[spinner_offier.SelectedItemPosition]._Code;

                        _param_bo._cid = "0";
                        _param_bo._lid = _location[spinner_location.SelectedItemPosition]._Code;
                        _param_bo._st = _status[spinner_status.SelectedItemPosition]._Code;
                        _param_bo._ctype = _cust_type[spinner_type.SelectedItemPosition]._Code;

                        List<BO.LT_Customer_View_BO> _temp_value = await new LT_WebService_Access().Get_Lt_Customer_Short_Info(_param_bo);

                        _list_customer = _temp_value;

                        try
                        {
                            // The stored table is emptied and refilled with this result, so a
                            // later offline load reads it; a storage failure is swallowed and the
                            // list is still shown.
                            db.LT_Customer_View_BO_CreateTable();
                            db.LT_Customer_View_BO_Delete_All();
                            db.LT_Customer_View_BO_Insert(_list_customer);
                        }
                        catch (Exception ex) { }

                        try
                        {
                            _list_customer_current.Clear();
                            _current_page_value = 0;
                            _is_searching = false;
                        }
                        catch (Exception ex) { }


                        // Views are only touched on the UI thread; paging state was already reset
                        // above, before this runs.
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_customer != null)
                                {
                                    Load_ListView_MoreItems(_items_per_page);

                                    adapter_listview = new LT_Adapter_Listview_Customer_Short(
                                        this,
                                        Resource.Layout.lt_listview_row_customer_short,
                                        _list_customer_current,
                                        _option);

                                    lv_customer.Adapter = adapter_listview;
                                }
                                if (_list_customer.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(
                                        this,
                                        "No record found.");
                                }

                                tv_total.Text = "Total Customer : " + _list_customer.Count.ToString();
                                lv_customer.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex) { }
                        });
                    }
                    catch (Exception ex) { }

                    // Runs whether the fetch succeeded or threw, since the catch above swallows
                    // the error.
                    prodialog.Dismiss();

                })).Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends up to _item_per_page items from the current source to _list_customer_current,
        /// starting at _current_page_value. Running short of a full page clears
        /// _can_load_more_items. Example with 60 customers and 25 per page: calls one and two add
        /// 0–24 and 25–49, leaving the flag true; call three adds 50–59, hits i = 60 and clears it.
        /// With exactly 50, call two fills a whole page, so a third call adds nothing and only then
        /// clears the flag.
        /// </summary>
        public void Load_ListView_MoreItems(int _item_per_page)
        {
            _is_busy = true;

            if (!_is_searching)
            {
                for (int i = _current_page_value; i < (_current_page_value + _item_per_page); i++)
                {
                    if (i < _list_customer.Count)
                    {
                        _list_customer_current.Add(_list_customer[i]);
                    }
                    else
                    {
                        _can_load_more_items = false;
                        // The offset becomes the bound count, e.g. 60 after the short last page.
                        _current_page_value = _list_customer_current.Count;
                        _is_busy = false;
                        return;
                    }
                }
            }
            else
            {

                for (int i = _current_page_value; i < (_current_page_value + _item_per_page); i++)
                {
                    if (i < _list_customer_sv.Count)
                    {
                        _list_customer_current.Add(_list_customer_sv[i]);
                    }
                    else
                    {
                        _can_load_more_items = false;
                        _current_page_value = _list_customer_current.Count;
                        _is_busy = false;
                        return;
                    }
                }
            }

            _can_load_more_items = true;
            _current_page_value = _list_customer_current.Count;
            _is_busy = false;
        }

        #endregion
    }
}
