/*
 * Lists the customer visits for one date chosen by the user, with live filtering by customer name.
 * On open it loads the current user, puts their login date in the date label and triggers the
 * search button. That search fetches the visits for the single day on a background thread and
 * binds them to the list through LT_Adapter_Listview_Customer_Visit. Tapping the date opens a
 * picker that rewrites the label as yyyy-MM-dd. Typing in the search box rebuilds the adapter from
 * the last fetched list, and refresh clears the image cache before searching again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Util;
using BO;
using FFImageLoading;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_OnDate_View_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// _list_customer_visit holds the last server result, and _list_customer_visit_sv is the
        /// name-filtered subset shown after search text changes.
        /// </summary>
        private List<BO.LT_Visit_BO> _list_customer_visit = new List<BO.LT_Visit_BO>();
        private List<BO.LT_Visit_BO> _list_customer_visit_sv = new List<BO.LT_Visit_BO>();

        private LT_Adapter_Listview_Customer_Visit adapter;
        private SearchView sv_user;
        private TextView tv_date;
        private TextView tv_user;
        private ListView lv_user;
        private Button btn_search;
        private Button btn_refresh;

        /// <summary>
        /// Read from the "option" extra in OnCreate, with 2 as the default when the extra is
        /// absent, and passed unchanged to every adapter built here.
        /// </summary>
        private int _from_option = 2;
        /// <summary>
        /// Set by ShowDatePickerDialog so that UpdateDisplay knows which control asked; the only
        /// caller here passes 1.
        /// </summary>
        private int Option;
        private DatePickerFragment dialog;
        private bool _is_searching = false;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.lt_customer_visit_onDate_view_activity);
            // The extra must be read before Initial_View triggers the first search, because that
            // search builds its adapter with _from_option.
            _from_option = Intent.GetIntExtra("option", 2);
            FindViews();
            HandleEvents();
            Initial_View();

        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.topbar_label).Text = "Visit View";
            lv_user = FindViewById<ListView>(Resource.Id.collection_listview);
            tv_user = FindViewById<TextView>(Resource.Id.user_name_textView);
            tv_date = FindViewById<TextView>(Resource.Id.date_textView);
            btn_search = FindViewById<Button>(Resource.Id.btnSearch);
            btn_refresh = FindViewById<Button>(Resource.Id.btnRefresh);

            sv_user = FindViewById<SearchView>(Resource.Id.product_search_sv);
            sv_user.SetQueryHint("Search By Customer Name");
            sv_user.QueryTextChange += new EventHandler<SearchView.QueryTextChangeEventArgs>(SearchView_QueryTextChange);

            FindViewById<RelativeLayout>(Resource.Id.hr_main_layout).RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lnav_top_bar));
                var textInfo = new CultureInfo("en-US", false).TextInfo;
                string stringValue = textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.topbar_label).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            btn_search.Click += Btn_user_report_Click;
            btn_refresh.Click += btn_refresh_Click;
            tv_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_date, 1);
            };
        }

        private void Initial_View()
        {
            try
            {
                tv_date.Text = _me._login_date;
                // PerformClick runs Btn_user_report_Click at once, so the list loads for the login
                // date without any user action.
                btn_search.PerformClick();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the whole last-fetched list for null or empty text. Otherwise it returns a new
        /// list of visits whose _cnm contains the text, ignoring case, so "mart" matches "City
        /// Mart". A visit with a null _cnm throws, and the catch then returns the unfiltered list.
        /// </summary>
        private List<BO.LT_Visit_BO> FindInsideHadithsList(string text)
        {
            List<BO.LT_Visit_BO> list = new List<BO.LT_Visit_BO>();
            try
            {
                // Only the reference is assigned, so the empty-text branch hands back the very
                // list object that was last fetched, not a copy.
                list = _list_customer_visit;

                List<BO.LT_Visit_BO> _list = new List<BO.LT_Visit_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (BO.LT_Visit_BO _bo in list)
                    {
                        if (_bo != null)
                        {
                            text = text.ToLower();
                            if (_bo._cnm.ToLower().Contains(text))
                            {
                                _list.Add(_bo);
                            }
                        }
                    }
                    return _list;
                }
                else
                {
                    return list;
                }
            }
            catch
            {
            }
            return list;
        }
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _is_searching = false;

                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }

                _list_customer_visit_sv = FindInsideHadithsList(e.NewText);

                // A new adapter is built on every text change over the filtered list, and the
                // count shows that subset's size, so 3 matches out of 10 visits reads "Total
                // Visits : 3".
                adapter = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.lt_customer_visit_list_invoice_new, _list_customer_visit_sv, _from_option);
                lv_user.Adapter = adapter;
                tv_user.Text = "Total Visits : " + _list_customer_visit_sv.Count.ToString();
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                // An empty label opens the picker at today. Otherwise the text is parsed with
                // Convert.ToDateTime under the current culture, and a parse failure is caught, so
                // no picker appears.
                if (tv_control.Text == "")
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex)
            {
            }
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, hence the +1: monthOfYear 0 becomes month 1,
            // January.
            DateTime selectedDate = new DateTime(year, (monthOfYear + 1), dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                // The yyyy-MM-dd text is what the search sends as both _frd and _tod, and what
                // ShowDatePickerDialog parses back.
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
                // Every FFImageLoading cache type is invalidated, then the same search as the
                // search button runs.
                ImageService.Instance.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.All);
                btn_search.PerformClick();
            }
            catch (Exception ex)
            {
            }
        }

        private async void Btn_user_report_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_Visit_BO _vbo = new BO.LT_Visit_BO();
                // The from and to dates are the same label value, so the request covers a single
                // day. _dept, _loc, _suid and _ref are sent as "0", and _op as "3".
                _vbo._frd = tv_date.Text.ToString();
                _vbo._tod = tv_date.Text.ToString();
                _vbo._dept = "0";
                _vbo._loc = "0";
                _vbo._suid = "0";

                _vbo._uid = _me._uid.ToString();
                _vbo._cc = _me._cc.ToString();
                _vbo._ref = "0";
                _vbo._op = 3.ToString();

                Android.App.ProgressDialog _prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    _prodialog.Show();
                    // The service call runs on a separate thread, and the adapter swap happens in
                    // RunOnUiThread because the list view may only be changed on the UI thread.
                    // The loaded list replaces _list_customer_visit, so later name searches filter
                    // this result.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                    {
                        try
                        {
                            _list_customer_visit = await new LT_WebService_Access().Get_Lt_Customer_Visit_Info(_vbo);
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (_list_customer_visit != null)
                                    {
                                        adapter = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.lt_customer_visit_list_invoice_new, _list_customer_visit, _from_option);
                                        lv_user.Adapter = adapter;
                                    }
                                    tv_user.Text = "Total Visits : " + _list_customer_visit.Count.ToString();
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch (Exception ex)
                                {

                                }
                            });
                        }
                        catch (Exception ex)
                        {
                        }
                        // Dismiss runs after the call, whether the call succeeded or failed.
                        _prodialog.Dismiss();
                    })).Start();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
            }
        }

    }
}
