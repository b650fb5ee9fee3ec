/*
 * Lists users with check boxes for assignment, starting from the shared
 * MyStatic_Class._lt_user_basic_all list and showing only rows whose _ha flag is false.
 * Populate_ListView collects those rows into _user_un_assigned and shows them all at once. The
 * "all" check box sets _ha on each of them and rebinds the list. Searching filters the full list
 * by name into _list_user_sv and shows it 25 rows at a time through Load_ListView_MoreItems, which
 * the scroll handler also calls. Pressing back returns an Ok result with option 1 to the caller.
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

using static Android.App.DatePickerDialog;
using static System.Net.Mime.MediaTypeNames;
namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_User_Search_Assign_Activity : Activity
    {
        Spinner spinner_user;
        SearchView sv_user;
        ListView lv_user;
        /// <summary>
        /// Holds the shared static list itself, so _ha changes made here are made on the same
        /// objects that list holds.
        /// </summary>
        List<LT_User_Basic_BO> _list_user = new List<LT_User_Basic_BO>();
        /// <summary>
        /// Rows currently handed to the adapter. It is replaced on each search and when the "all"
        /// box changes.
        /// </summary>
        List<LT_User_Basic_BO> _list_user_current = new List<LT_User_Basic_BO>();
        List<LT_User_Basic_BO> _list_user_sv = new List<LT_User_Basic_BO>();
        CheckBox chk_box_all;
        LT_Adapter_User_Search_Assign adapter_listview;
        TextView tv_total;
        /// <summary>
        /// Users whose _ha was false when the screen opened. The first view and the select-all box
        /// both work on this list.
        /// </summary>
        List<LT_User_Basic_BO> _user_un_assigned = new List<LT_User_Basic_BO>();
        string _view_call_option = "0";



        // Infinite Scroll
        private bool _can_load_more_items { get; set; }
        private bool _is_searching;
        private readonly object _scrollLockObject = new object();
        private int _current_page_value { get; set; }
        private int _items_per_page = 25;
        private bool _is_busy { get; set; }

        /// <summary>
        /// _list_user is set after FindViews and before Initial_View, because Populate_ListView
        /// reads it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(2131493059);
            FindViews();
            _list_user = MyStatic_Class._lt_user_basic_all;
            Initial_View();
            HandleEvents();


        }
        private void FindViews()
        {
            try
            {
                FindViewById<TextView>(Resource.Id.toolbar_tv_title).Text = "USER ASSIGN";

                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.toolbar_iv));
                lv_user = FindViewById<ListView>(Resource.Id.lv_user);
                sv_user = FindViewById<SearchView>(Resource.Id.sv_user);
                tv_total = FindViewById<TextView>(Resource.Id.tv_ts_us_total);
                sv_user.SetQueryHint("Search By User Name");
                _view_call_option = Intent.GetStringExtra("option");
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_box_all);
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
                chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
                lv_user.Scroll += KeepScrollingInfinitely;
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Sets _ha on every initially unassigned row to match the box, turns paging off and
        /// rebinds the full unassigned list. Any search results on screen are replaced by that
        /// list.
        /// </summary>
        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (_user_un_assigned != null)
                {
                    foreach (var item in _user_un_assigned)
                    {
                        item._ha = chk_box_all.Checked;
                    }
                    _can_load_more_items = false;
                    _list_user_current = _user_un_assigned;
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.lt_task_submission_user_checkbox_row, _user_un_assigned, 1);
                    lv_user.Adapter = adapter_listview;
                }
            }
            catch (Exception ex)
            {

            }
        }

        #region=========== VIEW Events ===========
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
                
        }
        #endregion
        /// <summary>
        /// Appends the next page once the last row is visible, for example when first 15 + visible
        /// 10 &gt;= total 25. _is_busy and the lock keep a second load from starting during one.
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
        /// Back does not simply close the screen: it sets an Ok result carrying option 1 for the
        /// caller, then finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                var ent_2 = new Intent(this, typeof(LT_Task_Assign_Activity));
                ent_2.PutExtra("option", 1);
                SetResult(Result.Ok, ent_2);
                Finish();

            }
            catch
            {
                ////do nothing
            }
        }

        /// <summary>
        /// Filters the full list, including users already marked with _ha, and restarts paging.
        /// More than 25 matches are shown 25 at a time, and 25 or fewer are shown at once with
        /// paging off.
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
                _list_user_current = new List<LT_User_Basic_BO>();

                if (_list_user_sv.Count > _items_per_page)
                {
                    Load_ListView_MoreItems(_items_per_page);
                }
                else
                {
                    _can_load_more_items = false;
                    _list_user_current = _list_user_sv;
                }
                if (_list_user_current != null)
                {
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.lt_task_submission_user_checkbox_row, _list_user_current, 1);
                    lv_user.Adapter = adapter_listview;
                }
                // Reports the number of all matches, not only the rows on screen.
                tv_total.Text = "Total Users : " + _list_user_sv.Count;
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps users whose _nm contains the query, ignoring case. For example, "Karim" matches
        /// "ARI". Null entries are skipped. A null or empty query, or an exception, returns the
        /// _list_user instance itself.
        /// </summary>
        private List<LT_User_Basic_BO> FindInsideHadithsList(string text)
        {
            List<LT_User_Basic_BO> _list_arabic = new List<LT_User_Basic_BO>();
            try
            {
                _list_arabic = _list_user;

                List<LT_User_Basic_BO> results_2 = new List<LT_User_Basic_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (LT_User_Basic_BO _hadiths in _list_arabic)
                    {
                        if (_hadiths != null)
                        {
                            string _value = _hadiths._nm;
                            if (_value.ToLower().Contains(text.ToLower()) == true)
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
        /// Collects users with _ha false into _user_un_assigned and shows all of them without
        /// paging, since _can_load_more_items starts false. The toast and the total both use the
        /// full list's count, not the unassigned count.
        /// </summary>
        private void Populate_ListView()
        {
            try
            {
                if (_list_user != null)
                {
                    foreach (var item in _list_user)
                    {
                        if (item._ha == false)
                        {
                            _user_un_assigned.Add(item);
                        }
                    }
                    _list_user_current = _user_un_assigned;
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.lt_task_submission_user_checkbox_row, _user_un_assigned, 1);
                    lv_user.Adapter = adapter_listview;
                    if (_list_user.Count == 0)
                    {
                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                    }
                    tv_total.Text = "Total officers : " + _list_user.Count;
                    lv_user.NestedScrollingEnabled = true;
    
                }
               
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Same paging as the search screen. For example, with 30 matches and 25 per page, the
        /// first call adds rows 0–24 and leaves paging on. The second adds 25–29, reaches index 30,
        /// turns paging off and sets the next start to 30.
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
            // A whole page was added, so another scroll to the bottom may load more.
            _can_load_more_items = true;
            _current_page_value = _list_user_current.Count;
            _is_busy = false;
        }
        #endregion
    }
   
}
