/*
 * Lists one day's vehicle meter readings for the logged-in user's company. It fetches them from a
 * web service on a worker thread and binds them to a list view on the UI thread. Initial_View puts
 * the login date in the date field and clicks search in code, so the list loads on open. The full
 * result is kept in _att_list, and each change to the search box rebuilds a name-filtered copy in
 * _att_list_sv with a new adapter. Refresh clears the image cache and runs the same search again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using BO;
using FFImageLoading;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Vehicle_Meter_View_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        LT_Adapter_Listview_Vehicle_View adapter;
        /// <summary>
        /// _att_list holds the last full server result, and _att_list_sv holds the filtered subset
        /// the search box last produced.
        /// </summary>
        List<LT_Vehicle_BO> _att_list;
        List<LT_Vehicle_BO> _att_list_sv;
        SearchView sv_user;
        TextView tv_date, tv_user;
        ListView lv_user;
        Button btn_search, btn_refresh;
        int Option;
        private DatePickerFragment dialog;
        bool _is_searching;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Common_List_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.toolbar_title).Text = "Vehicle Meter Reading View";
            lv_user = FindViewById<ListView>(Resource.Id.listview);
            tv_user = FindViewById<TextView>(Resource.Id.tv_user_name);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            btn_refresh = FindViewById<Button>(Resource.Id.btn_refresh);
            sv_user = FindViewById<SearchView>(Resource.Id.sv_user);
            sv_user.SetQueryHint("Search By User Name");
            // Fires on every keystroke, including when the box is cleared.
            sv_user.QueryTextChange += SearchView_QueryTextChange;
            RelativeLayout ll = FindViewById<RelativeLayout>(Resource.Id.linearLayout_Main);
            ll.RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar_view));
                TextInfo tm_info = new CultureInfo("en-US", false).TextInfo;
                tm_info.ToTitleCase(FindViewById<TextView>(Resource.Id.toolbar_title).Text);
            }
            catch (Exception) { }
        }
        private void HandleEvents()
        {
            btn_search.Click += Btn_user_report_Click;
            btn_refresh.Click += btn_refresh_Click;


            // Tapping the date opens the picker with option 1. The new date only takes effect when
            // search or refresh is pressed.
            tv_date.Click += (s, m) => { ShowDatePickerDialog(tv_date, 1); };
        }
        private void Initial_View()
        {
            try
            {
                // Setting the login date first and then clicking search in code loads that day's
                // list as the screen opens.
                tv_date.Text = _me._login_date;
                btn_search.PerformClick();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Filters the full list by a case-insensitive substring of _nm, skipping null entries.
        /// Text "ab" keeps any entry whose _nm contains "AB", "Ab" or "ab".
        /// </summary>
        List<LT_Vehicle_BO> FindInsideHadithsList(string text)
        {
            List<LT_Vehicle_BO> _newHadithslist = new List<LT_Vehicle_BO>();
            try
            {
                // This assigns a reference, not a copy, so an empty query returns the same list
                // object as _att_list.
                _newHadithslist = _att_list;
                List<LT_Vehicle_BO> filteredNames = new List<LT_Vehicle_BO>();
                if (text != null && (text.Length > 0))
                {
                    foreach (LT_Vehicle_BO names in _newHadithslist)
                    {
                        if (names != null)
                        {
                            text = text.ToLower();
                            // An entry with a null _nm throws here, and the catch then returns the
                            // whole unfiltered list.
                            if (names._nm.ToLower().Contains(text))
                            {
                                filteredNames.Add(names);
                            }
                        }
                    }
                    return filteredNames;
                }
            }
            catch { }
            // Reached for null or empty text, or after an exception. Before the first load
            // _att_list is null, so the result is null.
            return _newHadithslist;
        }
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _is_searching = false;
                // Only the flag uses the trimmed text; the filter gets it untrimmed, so a query of
                // a single space still filters on a space.
                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }
                _att_list_sv = FindInsideHadithsList(e.NewText);
                // A new adapter is built on each change, passing 3 where the full load passes 2.
                adapter = new LT_Adapter_Listview_Vehicle_View(this, Resource.Layout.LT_Layout_Listview_Vehicle_View, _att_list_sv, 3);
                lv_user.Adapter = adapter;
                tv_user.Text = "Total Record(s) : " + _att_list_sv.Count.ToString();
                lv_user.NestedScrollingEnabled = true;


            }
            catch (Exception ex) { }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception) { }
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        private void btn_refresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Invalidates every FFImageLoading cache, so the search that follows reloads
                // images instead of reusing cached ones.
                ImageService.Instance.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.All);
                btn_search.PerformClick();

            }
            catch (Exception) { }
        }
        private void Btn_user_report_Click(object sender, EventArgs e)
        {
            try
            {
                // The from and to dates are both the shown date, so the request covers one day.
                // The other filters are "0", _op is "4", and String.Format passes the date text
                // through as displayed.
                LT_Vehicle_BO _vbo = new LT_Vehicle_BO()
                {
                    _frd = String.Format(tv_date.Text.Trim(), "yyyy-MM-dd"),
                    _tod = String.Format(tv_date.Text.Trim(), "yyyy-MM-dd"),
                    _dept = "0",
                    _loc = "0",
                    _suid = "0",
                    _uid = _me._uid.ToString(),
                    _cc = _me._cc.ToString(),
                    _ref = "0",
                    _type = "0",
                    _op = "4"
                };
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                    {
                        try
                        {
                            // Replaces the full list even while a search query is active; the
                            // filter is not reapplied until the query text changes again.
                            _att_list = await new LT_WebService_Access().Get_Lt_Vehicle_Info(_vbo);
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (_att_list != null)
                                    {
                                        adapter = new LT_Adapter_Listview_Vehicle_View(this, Resource.Layout.LT_Layout_Listview_Vehicle_View, _att_list, 2);
                                        lv_user.Adapter = adapter;
                                        lv_user.NestedScrollingEnabled = true;
                                    }
                                    // Count is read outside the null check, so a null result
                                    // throws, the catch swallows it and the count label keeps its
                                    // old text.
                                    tv_user.Text = "Total Record(s) : " + _att_list.Count.ToString();
                                }
                                catch (Exception) { }
                            });

                        }
                        catch (Exception ex) { }
                        // Closes the progress dialog whether or not the fetch succeeded.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch
                {
                }
            }
            catch (Exception ex) { }
        }
    }
}
