/*
 * Lets the user pick a customer from a list filtered by location, officer, type and status, loaded
 * either from the local database (offline button) or from the web service, which also refills the
 * local table (server button). Both loads build a filter from the four spinner selections and the
 * stored own-user record, replace _list_customer, reset paging and show the first 25 rows through
 * the adapter. Typing in the search view narrows _list_customer into _list_customer_sv.
 * Load_ListView_MoreItems pages rows into _list_customer_current, from whichever list
 * _is_searching selects, and scrolling to the bottom appends the next page. Tapping a row returns
 * the customer as JSON to the caller or opens a detail screen, depending on the "option" extra.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using Newtonsoft.Json;
using System.Threading;
using Android.Content.PM;
using BO;
using System.Globalization;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Search_Activity : Activity
    {
        #region Data Members
        /// <summary>
        /// Signed-in user's record, read from the local database in FindViews; its _cc and _uid go
        /// into every filter, and its _has_access_mm chooses the adapter option.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Full result of the latest offline or server load; the search handler filters against
        /// this list.
        /// </summary>
        List<BO.LT_Customer_BO> _list_customer = new List<BO.LT_Customer_BO>();
        /// <summary>
        /// Rows actually shown; the adapter is built over this list instance, so paging appends to
        /// it and NotifyDataSetChanged shows the new rows.
        /// </summary>
        List<BO.LT_Customer_BO> _list_customer_current = new List<BO.LT_Customer_BO>();
        /// <summary>
        /// Search matches taken from _list_customer; paging reads from here instead of
        /// _list_customer while _is_searching is true.
        /// </summary>
        List<BO.LT_Customer_BO> _list_customer_sv = new List<BO.LT_Customer_BO>();
        DataBase db = new DataBase();

        LT_Adapter_Listview_Customer adapter_listview;
        ListView lv_customer;
        TextView tv_total;
        SearchView sv_customer;

        /// <summary>
        /// Copy of the "option" intent extra: 1 or 3 returns the picked customer to the caller, 2
        /// opens the detail screen.
        /// </summary>
        int _option = 0;
        /// <summary>
        /// Passed to the adapter; set to 2 when _me._has_access_mm is "1" and not set back
        /// afterwards.
        /// </summary>
        int _adapter_option = 1;

        readonly object _scrollLockObject = new object();
        bool _is_searching = false;
        int _items_per_page = 25;

        /// <summary>
        /// Set to true only after a full page was appended, so the scroll handler stops asking once
        /// the source list runs out; it starts false, so nothing pages before the first load.
        /// </summary>
        Boolean _can_load_more_items { get; set; }
        /// <summary>
        /// Index of the next source row to page in; after each page it equals the count of
        /// _list_customer_current.
        /// </summary>
        int _current_page_value { get; set; }
        /// <summary>
        /// Keeps the scroll handler from starting another page while one is being appended.
        /// </summary>
        bool _is_busy { get; set; }

        Spinner spinner_location, spinner_offier, spinner_type, spinner_status;

        /// <summary>
        /// Indexed by spinner SelectedItemPosition when the filter is built, so each list must hold
        /// the same entries in the same order as its spinner.
        /// </summary>
        List<BO.Master_BO> _location = new List<BO.Master_BO>();
        List<BO.Master_BO> _officer = new List<BO.Master_BO>();
        List<BO.Master_BO> _cust_type = new List<BO.Master_BO>();
        List<BO.Master_BO> _status = new List<BO.Master_BO>();

        Button btn_search, btn_search_server;

        #endregion

        #region Constructor
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_816_Customer_Search);
            FindViews();
            // Defaults to 1 when the caller passes no "option".
            _option = Intent.GetIntExtra("option", 1);
            HandleEvents();
            Initial_View();
        }
        #endregion

        #region Find Views
        void FindViews()
        {
            // Loaded first because the filter builders and adapter choice read _me later.
            _me = new DataBase().LT_User_Own_Info_Select();

            var tv_title = FindViewById<TextView>(Resource.Id.tv_title);
            tv_title.Text = "CUSTOMER LIST";

            lv_customer = FindViewById<ListView>(Resource.Id.lv_usr);
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);

            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_offier = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_type = FindViewById<Spinner>(Resource.Id.spinner_type);
            spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);

            btn_search = FindViewById<Button>(Resource.Id.btn_ok);
            btn_search_server = FindViewById<Button>(Resource.Id.btn_ok_all);

            sv_customer = FindViewById<SearchView>(Resource.Id.sv);
            sv_customer.SetQueryHint("Search By Customer Name or Mobile Number");

            var search_layout = FindViewById<RelativeLayout>(Resource.Id.searchLayout);
            search_layout.RequestFocus();
            // Theming is wrapped so that a failure there does not stop the rest of the screen
            // setup.
            try
            {
                MyTheme _mythm = new MyTheme();
                _mythm.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.LinearActionbarOption1Screen));
                TextInfo info = new CultureInfo("en-US", false).TextInfo;
                string Screen_Title = info.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_title).Text);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Handle Events
        void HandleEvents()
        {
            lv_customer.ItemClick += Lv_curr_user_ItemClick;
            // Scrolling drives the paging in KeepScrollingInfinitely.
            lv_customer.Scroll += KeepScrollingInfinitely;

            btn_search.Click += Btn_search_Click;
            btn_search_server.Click += btn_search_server_Click;
            Apply_SearchView();
        }

        void Btn_search_Click(object sender, EventArgs e)
        {
            // Offline path: reads customers from the local database only.
            Populate_ListView_OFFLine();
        }
        void btn_search_server_Click(object sender, EventArgs e)
        {
            // Server path: fetches from the web service and refreshes the local table.
            Populate_ListView();
        }
        #endregion

        #region Initial_View
        void Initial_View()
        {
            // The _Code of the entry at each spinner's selected position becomes a filter value.
            _location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
            _officer = new TempDatabase_Update().Get_Officer_List_With_All();
            _status = new TempDatabase_Update().Get_Status_List_With_All();
            _cust_type = new TempDatabase_Update().Get_Customer_Type_List_With_All();

            new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
            new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_offier, _officer);
            new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_status, _status);
            new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_type, _cust_type);
        }

        #endregion

        #region KeepScrollingInfinitely
        void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            lock (_scrollLockObject)
            {
                // True once the last visible row reaches the end of the loaded rows; for example,
                // first visible 10 plus 15 visible rows against 25 total gives 25 >= 25, so rows
                // 25 to 49 are appended.
                if (args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount && _can_load_more_items && !_is_busy)
                {
                    // user has scrolled to the end of the list, lets get more items......
                    _is_busy = true;
                    Load_ListView_MoreItems(_items_per_page);
                    adapter_listview.NotifyDataSetChanged();
                    lv_customer.InvalidateViews();


                }
            }

        }
        #endregion

        #region SearchView_QueryTextChange
        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Only non-blank text switches paging to the search list; blank text still runs
                // the filter, and an empty Contains matches every row.
                _is_searching = false;
                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }


                _list_customer_sv = FindInsideHadithsList(e.NewText);
                // Paging restarts from row 0 over a fresh list, so results of the previous query
                // are not kept.
                _current_page_value = 0;
                _list_customer_current = new List<BO.LT_Customer_BO>();
                // With more than one page of matches only the first 25 are shown and paging stays
                // on; for example, 30 matches show 25 and a scroll adds 5, while 10 matches are
                // shown at once with paging off.
                if (_list_customer_sv.Count > _items_per_page)
                {
                    Load_ListView_MoreItems(_items_per_page);
                }
                else
                {
                    _can_load_more_items = false;
                    _list_customer_current = _list_customer_sv;
                }


                // A new adapter is built on every text change, because _list_customer_current is
                // now a different list instance.
                adapter_listview = new LT_Adapter_Listview_Customer(this, Resource.Layout.LT_817_Customer_Search_List, _list_customer_current, _adapter_option);
                lv_customer.Adapter = adapter_listview;
                adapter_listview.NotifyDataSetChanged();
                lv_customer.InvalidateViews();

                // Shows the number of matches, not the number of rows paged in so far.
                tv_total.Text = "Total Customer : " + _list_customer_sv.Count.ToString();

                lv_customer.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region Lv_curr_user_ItemClick
        void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Customer_BO _customer_bao = new BO.LT_Customer_BO();
                // Position indexes _list_customer_current, the same list the adapter shows.
                _customer_bao = _list_customer_current[e.Position];
                if (_option == 1 || _option == 3)
                {
                    var view_intent = new Android.Content.Intent(this, typeof(LT_Customer_Entry_Activity));
                    view_intent.PutExtra("LT_Customer_BO", JsonConvert.SerializeObject(_customer_bao));
                    view_intent.PutExtra("option", _option);
                    SetResult(Result.Ok, view_intent);
                    Finish();
                }
                else if (_option == 2)
                {
                    var view_intent = new Android.Content.Intent(this, typeof(LT_Customer_Detail_Activity));
                    view_intent.PutExtra("LT_Customer_BO", JsonConvert.SerializeObject(_customer_bao));
                    // The detail screen always gets option 1, whatever this screen was opened
                    // with.
                    view_intent.PutExtra("option", 1);
                    StartActivity(view_intent);
                }
            }
            catch (Exception ex)
            {


            }
        }
        #endregion

        #region FindInsideHadithsList
        /// <summary>
        /// Keeps customers whose _cnm, _cmo and _cid, joined with spaces and lower-cased, contain
        /// the lower-cased text; for example, "017" keeps any row whose joined string holds "017".
        /// On an exception the unfiltered _list_customer is returned.
        /// </summary>
        List<BO.LT_Customer_BO> FindInsideHadithsList(string text)
        {
            List<BO.LT_Customer_BO> temp_list = new List<BO.LT_Customer_BO>();
            List<BO.LT_Customer_BO> _catview = new List<BO.LT_Customer_BO>();
            // Refers to the same list object as _list_customer; no copy is made.
            temp_list = _list_customer;
            try
            {
                return _catview = temp_list.Where(i => (i._cnm + " " + i._cmo + " " + i._cid).ToLower()
                                                     .Contains(text.ToLower()))
                                           .ToList();
            }

            catch
            {

            }
            return temp_list;
        }
        #endregion

        #region Populate_ListView_OFFLine
        async void Populate_ListView_OFFLine()
        {
            try
            {
                // Filter built from the own-user record and the code of each selected spinner
                // entry, the same way as in the server path.
                BO.LT_Customer_BO _customer_bao = new BO.LT_Customer_BO();
                _customer_bao._op = "4";
                _customer_bao._cc = _me._cc;
                _customer_bao._uid = _me._uid;
                _customer_bao._oid = _officer[spinner_offier.SelectedItemPosition]._Code;
                _customer_bao._cid = "0";
                _customer_bao._lid = _location[spinner_location.SelectedItemPosition]._Code;
                _customer_bao._st = _status[spinner_status.SelectedItemPosition]._Code;
                _customer_bao._ctype = _cust_type[spinner_type.SelectedItemPosition]._Code;

                _list_customer = db.LT_Customer_BO_Select(_customer_bao);
                _is_searching = false;
                try
                {
                    // Empties the shown list and rewinds paging so the first page starts at row 0
                    // of the new load.
                    _list_customer_current.Clear();
                    _current_page_value = 0;
                }
                catch
                {

                }
                if (_me._has_access_mm == "1")
                {
                    _adapter_option = 2;
                }
                if (_list_customer != null)
                {
                    // Appends the first page before the adapter is created over
                    // _list_customer_current.
                    Load_ListView_MoreItems(_items_per_page);
                    adapter_listview = new LT_Adapter_Listview_Customer(this, Resource.Layout.LT_817_Customer_Search_List, _list_customer_current, _adapter_option);
                    lv_customer.Adapter = adapter_listview;
                }
                if (_list_customer.Count == 0)
                {
                    MyMessageForm MyMF = new MyMessageForm();
                    MyMF.Information_Message_Toast(this, "No record found.");
                }
                // Total counts the whole loaded list, not only the rows shown.
                tv_total.Text = "Total Customer : " + _list_customer.Count.ToString();

                lv_customer.NestedScrollingEnabled = true;

            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Populate_ListView
        async void Populate_ListView()
        {
            // Shown on the UI thread before the worker starts, and closed by the worker at its
            // end.
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The web call and database refresh run on a separate thread so the screen stays
                // responsive; view changes are passed back through RunOnUiThread.
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        BO.LT_Customer_BO _customer_bao = new BO.LT_Customer_BO();
                        _customer_bao._op = "4";
                        _customer_bao._cc = _me._cc;
                        _customer_bao._uid = _me._uid;
                        _customer_bao._oid = _officer[spinner_offier.SelectedItemPosition]._Code;
                        _customer_bao._cid = "0";
                        _customer_bao._lid = _location[spinner_location.SelectedItemPosition]._Code;
                        _customer_bao._st = _status[spinner_status.SelectedItemPosition]._Code;
                        _customer_bao._ctype = _cust_type[spinner_type.SelectedItemPosition]._Code;

                        // The result replaces _list_customer, which the search and the offline
                        // display read afterwards.
                        _list_customer = await new LT_WebService_Access().Get_Lt_Customer_Info_New(_customer_bao);
                        try
                        {
                            // Recreates the local cache from this result: the table is ensured,
                            // emptied, then filled, so a later offline search sees only this set.
                            // A failure here is ignored, and the fetched list is still shown.
                            db.LT_Customer_BO_CreateTable();
                            db.LT_Customer_BO_Delete_All();
                            db.LT_Customer_BO_Insert(_list_customer);
                        }
                        catch (Exception ex)
                        {

                        }
                        try
                        {
                            _list_customer_current.Clear();
                            _current_page_value = 0;
                            _is_searching = false;
                        }
                        catch
                        {

                        }
                        if (_me._has_access_mm == "1")
                        {
                            _adapter_option = 2;
                        }
                        // Adapter and view changes have to run on the UI thread.
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_customer != null)
                                {
                                    Load_ListView_MoreItems(_items_per_page);
                                    adapter_listview = new LT_Adapter_Listview_Customer(this, Resource.Layout.LT_817_Customer_Search_List, _list_customer_current, _adapter_option);
                                    lv_customer.Adapter = adapter_listview;
                                }
                                if (_list_customer.Count == 0)
                                {
                                    MyMessageForm MyMF = new MyMessageForm();
                                    MyMF.Information_Message_Toast(this, "No record found.");
                                }
                                tv_total.Text = "Total Customer : " + _list_customer.Count.ToString();

                                lv_customer.NestedScrollingEnabled = true;
                            }
                            catch
                            {

                            }
                        });
                    }
                    catch (Exception ex)
                    {
                    }
                    // Placed after the try, so the dialog closes even when the load throws.
                    prodialog.Dismiss();

                })).Start();

            }
            catch
            {

            }

        }
        #endregion

        #region Load_ListView_MoreItems
        /// <summary>
        /// Appends up to _item_per_page rows, starting at _current_page_value, from _list_customer
        /// or _list_customer_sv as _is_searching selects. Example with 60 rows: the first call adds
        /// 0 to 24, the second 25 to 49, and the third adds 50 to 59, reaches index 60, turns
        /// paging off and sets the index to 60. With exactly 50 rows, the third call adds nothing
        /// and only turns paging off.
        /// </summary>
        public void Load_ListView_MoreItems(int _item_per_page)
        {
            _is_busy = true;
            if (_is_searching == false)
            {
                for (int s = _current_page_value; s < (_current_page_value + _item_per_page); s++)
                {
                    if (s < _list_customer.Count)
                    {
                        _list_customer_current.Add(_list_customer[s]);
                    }
                    else
                    {
                        // Source ran out before the page was full, so later scrolls stop
                        // requesting rows.
                        _can_load_more_items = false;
                        _current_page_value = _list_customer_current.Count;
                        _is_busy = false;
                        return;
                    }

                }
            }
            else
            {
                for (int s = _current_page_value; s < (_current_page_value + _item_per_page); s++)
                {
                    if (s < _list_customer_sv.Count)
                    {
                        _list_customer_current.Add(_list_customer_sv[s]);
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
            // A full page fitted, so more rows may follow; the next call starts at the new count.
            _can_load_more_items = true;
            _current_page_value = _list_customer_current.Count;
            _is_busy = false;
        }


        #endregion

        #region Apply_SearchView
        void Apply_SearchView()
        {
            try
            {
                //Attach the event handler
                sv_customer.QueryTextChange += SearchView_QueryTextChange;
                // Built-in list text filtering stays off because SearchView_QueryTextChange does
                // the filtering.
                lv_customer.TextFilterEnabled = false;
                sv_customer.SetIconifiedByDefault(false);
                sv_customer.SubmitButtonEnabled = true;
                // Runs after FindViews, so this hint replaces the one set there.
                sv_customer.SetQueryHint("Search by name, mobile number");
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        public bool OnQueryTextSubmit(string query)
        {
            return false;
        }
    }
}
