/*
 * Shows a searchable list of users fetched from a web service and passes the tapped user on to a
 * screen chosen by the "option" extra. OnCreate reads that extra and the signed-in user's record.
 * Populate_ListView then loads every user on a background thread and shows the first page of 25
 * rows on the UI thread. Scrolling to the bottom calls Load_ListView_MoreItems, which appends the
 * next page to _list_user_current, the list the adapter shows. Typing in the search box filters
 * _list_user into _list_user_sv and resets the paging, so later pages come from the filtered list
 * while _is_searching is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using ERP;
using ERP;
using ERP;
using ERP;
using ERP;
using Newtonsoft.Json;
using System.Threading;
using static Android.App.DatePickerDialog;
using static System.Net.Mime.MediaTypeNames;
namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_User_Search_Activity : Activity
    {
        Spinner spinner_user;
        SearchView sv_user;
        ListView lv_user;
        /// <summary>
        /// Bound to lv_user. It is recreated on every load and search, and the scroll handler tells
        /// it when rows are appended.
        /// </summary>
        LT_Adapter_User adapter_listview;
        /// <summary>
        /// Signed-in user's own record from the local database. Its _cc and _uid form the web
        /// service request in Populate_ListView.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Full result of the last web service call. Search and unfiltered paging both read from
        /// it.
        /// </summary>
        List<LT_User_BO> _list_user = new List<LT_User_BO>();
        /// <summary>
        /// Rows currently handed to the adapter. It grows page by page, and listView_ItemClick
        /// indexes into it by list position.
        /// </summary>
        List<LT_User_BO> _list_user_current = new List<LT_User_BO>();
        /// <summary>
        /// Matches from the last search. Paging reads from this list while _is_searching is true.
        /// </summary>
        List<LT_User_BO> _list_user_sv = new List<LT_User_BO>();
        private TextView tv_company;
        /// <summary>
        /// Caller's mode. "1", "2" and "4" open permission screens, "3" returns the tapped user to
        /// the caller, and "6" opens user setup. It also picks the toolbar title and the adapter
        /// mode.
        /// </summary>
        string _option = "0";


        // Infinite Scroll
        private bool _can_load_more_items { get; set; }
        /// <summary>
        /// True while the search text has non-blank characters, so Load_ListView_MoreItems pages
        /// through _list_user_sv instead of _list_user.
        /// </summary>
        private bool _is_searching;
        private readonly object _scrollLockObject = new object();
        /// <summary>
        /// Index in the source list where the next page starts. After each load it is set to the
        /// number of rows already shown.
        /// </summary>
        private int _current_page_value { get; set; }
        private int _items_per_page = 25;
        /// <summary>
        /// Held true while a page is being appended, so the scroll handler does not start a second
        /// load.
        /// </summary>
        private bool _is_busy { get; set; }

        /// <summary>
        /// FindViews must run first: Initial_View and HandleEvents use lv_user, sv_user and
        /// tv_company, which it assigns.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lt_user_all_info);
            FindViews();
            Initial_View();
            HandleEvents();


        }
        private void FindViews()
        {
            try
            {
                // Loaded before anything else because Populate_ListView builds its request from
                // _me._cc and _me._uid.
                _me = new DataBase().LT_User_Own_Info_Select();

                _option = Intent.GetStringExtra("option");

                FindViewById<TextView>(Resource.Id.toolbar_tv_title).Text = "USER PERMISSION SELECT";

                // Options 3 and 6 are the officer-selection modes, so they get their own title.
                if (_option == "3" || _option == "6")
                {
                    FindViewById<TextView>(Resource.Id.toolbar_tv_title).Text = "OFFICER INFORMATION";

                }
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.toolbar_iv));
                lv_user = FindViewById<ListView>(Resource.Id.lv_user);
                tv_company = FindViewById<TextView>(Resource.Id.toolbar_tv_sub_title);
                sv_user = FindViewById<SearchView>(Resource.Id.sv_user);
                sv_user.SetQueryHint("Search By User Name");
                // Gives focus to the rvCk layout so the search box does not hold the initial
                // focus.
                FindViewById<RelativeLayout>(Resource.Id.rvCk).RequestFocus();
            }
            catch (Exception ex)
            {

            }
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.toolbar));
                var ti = new CultureInfo("en-US", false).TextInfo;
                ti.ToTitleCase(FindViewById<TextView>(Resource.Id.toolbar_tv_title).Text);
            }
            catch (Exception ex)
            {

            }

        }
        private void Initial_View()
        {
            Populate_ListView();
        }
        private void HandleEvents()
        {
            try
            {
                sv_user.QueryTextChange += SearchView_QueryTextChange;
                lv_user.ItemClick += listView_ItemClick;
                lv_user.Scroll += KeepScrollingInfinitely;
            }
            catch (Exception ex)
            {

            }

        }

        #region=========== VIEW Events ===========
        /// <summary>
        /// The last row is visible when first + visible &gt;= total. For example, first 15, visible
        /// 10 and total 25 gives 25 &gt;= 25, so the next page is appended. The list is then
        /// notified and redrawn so the new rows appear.
        /// </summary>
        private void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            lock (_scrollLockObject)
            {

                if (args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount)
                {
                    if (_can_load_more_items && !_is_busy)
                    {
                        _is_busy = true;
                        Load_ListView_MoreItems(_items_per_page);
                        adapter_listview.NotifyDataSetChanged();
                        lv_user.InvalidateViews();
                    }
                }
            }
        }
        /// <summary>
        /// The tapped position indexes _list_user_current. When no rows have been paged into it,
        /// the position is looked up in _list_user instead.
        /// </summary>
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (_option == "1")
                {
                    var ent_1 = new Intent(this, typeof(LT_Permission_Department_Activity));
                    var _item = _list_user_current.Count == 0 ? _list_user[e.Position] : _list_user_current[e.Position];
                    ent_1.PutExtra("_id", _item._id);
                    ent_1.PutExtra("_name", _item._fn + " | " + _item._id);
                    ent_1.PutExtra("_u_desig_n", _item._dgn);
                    ent_1.PutExtra("_u_dept_n", _item._dtn);
                    ent_1.PutExtra("_u_loc_n", _item._ln);
                    StartActivity(ent_1);
                }
                else if (_option == "2")
                {
                    var ent_1 = new Intent(this, typeof(LT_Permission_Location_Activity));
                    var _item = _list_user_current.Count == 0 ? _list_user[e.Position] : _list_user_current[e.Position];
                    ent_1.PutExtra("_id", _item._id);
                    ent_1.PutExtra("_name", _item._fn + " | " + _item._id);
                    ent_1.PutExtra("_u_desig_n", _item._dgn);
                    ent_1.PutExtra("_u_dept_n", _item._dtn);
                    ent_1.PutExtra("_u_loc_n", _item._ln);
                    StartActivity(ent_1);
                }
                else if (_option == "3")
                {

                    // Mode 3 returns the tapped user as JSON under "user_object" in an Ok result
                    // and closes this screen.
                    BO.LT_User_BO _item = _list_user_current.Count == 0 ? _list_user[e.Position] : _list_user_current[e.Position];
                    var ent_1 = new Intent(this, typeof(LT_User_Setup_Activity));
                    ent_1.PutExtra("user_object", JsonConvert.SerializeObject(_item));
                    SetResult(Result.Ok, ent_1);
                    Finish();
                }
                if (_option == "4")
                {
                    var ent_1 = new Intent(this, typeof(LT_Permission_User_Activity));
                    var _item = _list_user_current.Count == 0 ? _list_user[e.Position] : _list_user_current[e.Position];
                    ent_1.PutExtra("_id", _item._id);
                    ent_1.PutExtra("_name", _item._fn + " | " + _item._id);
                    ent_1.PutExtra("_u_desig_n", _item._dgn);
                    ent_1.PutExtra("_u_dept_n", _item._dtn);
                    ent_1.PutExtra("_u_loc_n", _item._ln);
                    // LT_Permission_User_Activity is opened with its own option set to "2".
                    ent_1.PutExtra("option", "2");
                    StartActivity(ent_1);

                }
                else if (_option == "6")
                {

                    BO.LT_User_BO _item = _list_user_current.Count == 0 ? _list_user[e.Position] : _list_user_current[e.Position];
                    var ent_1 = new Intent(this, typeof(LT_User_Setup_Activity));
                    ent_1.PutExtra("user_object", JsonConvert.SerializeObject(_item));
                    ent_1.PutExtra("option", "6");
                    // Request code 6 is the one OnActivityResult checks, so an Ok result from
                    // setup reloads the user list.
                    StartActivityForResult(ent_1, 6);

                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion


        /// <summary>
        /// Each change restarts paging from an empty list. For example, if 40 of 60 users match,
        /// the first 25 matches are shown and scrolling adds the remaining 15. If only 10 match,
        /// all 10 are shown at once and paging is switched off.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _is_searching = false;
                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }

                _list_user_sv = FindInsideHadithsList(e.NewText);

                _current_page_value = 0;
                _list_user_current = new List<LT_User_BO>();

                // A result of exactly 25 matches takes the else branch and is shown in full
                // without paging.
                if (_list_user_sv.Count > _items_per_page)
                {
                    Load_ListView_MoreItems(_items_per_page);
                }
                else
                {
                    _can_load_more_items = false;
                    // The adapter gets the same list instance as _list_user_sv.
                    _list_user_current = _list_user_sv;
                }
                if (_option == "3")
                {
                    adapter_listview = new LT_Adapter_User(this, Resource.Layout.lt_runtime_hr_administration_user_row, _list_user_current, 3);

                }
                else if (_option == "6")
                {
                    adapter_listview = new LT_Adapter_User(this, Resource.Layout.lt_runtime_hr_administration_user_row, _list_user_current, 6);

                }
                else
                {
                    adapter_listview = new LT_Adapter_User(this, Resource.Layout.lt_runtime_hr_administration_user_row, _list_user_current, 1);

                }
                
                lv_user.Adapter = adapter_listview;
                // Shows the number of all matches, not only the rows on screen.
                tv_company.Text = "Total Users : " + _list_user_sv.Count;
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Only an Ok result for request 6, sent by user setup, triggers a full reload. Other
        /// results are ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (resultCode == Result.Ok && requestCode == 6)
                {
                    Populate_ListView();
                }
            }
            catch (Exception ex)
            {
             
            }
        }

        /// <summary>
        /// Keeps users whose "_fn _id" text contains the query, ignoring case. For example, _fn
        /// "Rahim Khan" with _id "1024" gives "rahim khan 1024", which matches the query "KHAN 10".
        /// Null entries are skipped. A null or empty query, or an exception, returns the _list_user
        /// instance itself rather than a copy.
        /// </summary>
        private List<LT_User_BO> FindInsideHadithsList(string text)
        {
            List<LT_User_BO> _list_arabic = new List<LT_User_BO>();
            try
            {
                _list_arabic = _list_user;

                List<LT_User_BO> results_2 = new List<LT_User_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (LT_User_BO _hadiths in _list_arabic)
                    {
                        if (_hadiths != null)
                        {
                            string _value = _hadiths._fn + " " + _hadiths._id;
                            text = text.ToLower();
                            _value = _value.ToLower();
                            if (_value.Contains(text) == true)
                            {
                                results_2.Add(_hadiths);
                            }
                        }
                    }
                    return results_2;
                }
            }
            catch
            {
                ////do nothing
            }
            return _list_arabic;
        }

        #region=========== Private Functions ===========       



        /// <summary>
        /// A progress dialog covers the fetch. A background thread calls the web service and resets
        /// paging. The first page and the adapter are then built on the UI thread, because views
        /// may only be changed there.
        /// </summary>
        private void Populate_ListView()
        {
            try
            {
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this,"Loading...");
                try
                {
                   
                    prodialog.Show();
                    Thread t = new Thread(async delegate ()
                    {
                        try
                        {
                            var _u = new BO.LT_User_BO();
                            // Request for the company code from _me, with department and location
                            // "0", the signed-in user's id and _op 1. The reply replaces
                            // _list_user.
                            _u._cc = _me._cc.ToString();
                            _u._dept = "0";
                            _u._loc = "0";
                            _u._id = _me._uid;
                            _u._op = 1;
                            _list_user = new LT_WebService_Access().Get_Lt_User_Info(_u);
                            try
                            {
                                // Resets paging so the first Load_ListView_MoreItems call starts
                                // at index 0 and reads from the full list.
                                _current_page_value = 0;
                                _list_user_current = new List<LT_User_BO>();
                                _is_searching = false;
                            }
                            catch (Exception ex)
                            {
                            }
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (_list_user != null)
                                    {
                                        // ----------Infinite Scroll -------------

                                        Load_ListView_MoreItems(_items_per_page);
                                        // Adapter mode follows the option: 3 and 6 pass through,
                                        // and every other option uses mode 1.
                                        if (_option == "3")
                                        {
                                            adapter_listview = new LT_Adapter_User(this, Resource.Layout.lt_runtime_hr_administration_user_row, _list_user_current, 3);
                                        }
                                        else if (_option == "6")
                                        {
                                            adapter_listview = new LT_Adapter_User(this, Resource.Layout.lt_runtime_hr_administration_user_row, _list_user_current, 6);
                                        }
                                        else
                                        {
                                            adapter_listview = new LT_Adapter_User(this, Resource.Layout.lt_runtime_hr_administration_user_row, _list_user_current, 1);
                                        }
                                        lv_user.Adapter = adapter_listview;
                                    }
                                    // A toast is shown when the first page is empty, that is, when
                                    // the service returned no users.
                                    if (_list_user_current.Count == 0)
                                    {
                                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                    }
                                    // Counts the full fetched list, not just the first page.
                                    tv_company.Text = "Total officers : " + _list_user.Count;
                                    adapter_listview.NotifyDataSetChanged();
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch (Exception ex)
                                {

                                }
                            });
                        }
                        catch
                        {
                        }
                        // Reached after the UI work is queued or after the fetch fails, so the
                        // dialog is closed in both cases.
                        prodialog.Dismiss();
                    });
                    t.Start();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Appends up to _item_per_page rows from the source list, starting at _current_page_value.
        /// For example, with 60 users and 25 per page: the first call adds rows 0–24; the second
        /// adds rows 25–49; the third adds 50–59, then reaches index 60, turns paging off and sets
        /// the start to 60. With exactly 50 users, the third call adds nothing and only turns
        /// paging off.
        /// </summary>
        public void Load_ListView_MoreItems(int _item_per_page)
        {
            //------------Infinite Scroll Implementation ------------
            _is_busy = true;
            if (!_is_searching)
            {
                for (int _po = _current_page_value; _po < _current_page_value + _item_per_page; _po++)
                {
                    if (_po < _list_user.Count)
                    {
                        _list_user_current.Add(_list_user[_po]);
                    }
                    else
                    {
                        _can_load_more_items = false;
                        // The next start is set to the number of rows already shown, so any later
                        // call resumes after them.
                        _current_page_value = _list_user_current.Count;
                        _is_busy = false;
                        return;
                    }
                }
            }
            else
            {
                for (int _po = _current_page_value; _po < _current_page_value + _item_per_page; _po++)
                {
                    if (_po < _list_user_sv.Count)
                    {
                        _list_user_current.Add(_list_user_sv[_po]);
                    }
                    else
                    {
                        _can_load_more_items = false;
                        _current_page_value = _list_user_current.Count;
                        _is_busy = false;
                        return;
                    }
                }
            }
            // A full page was added and more rows may remain, so the next scroll to the bottom
            // tries again.
            _can_load_more_items = true;
            _current_page_value = _list_user_current.Count;
            _is_busy = false;
        }
        #endregion
    }
   
}
