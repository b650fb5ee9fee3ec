/*
 * Runs a dashboard filter screen with department, location and officer spinners and a date field.
 * Picking a department reloads the locations and then the users, and picking a location reloads
 * the users. The view-officer button fetches current location info for the chosen filters from a
 * web service on a background thread and lists the users it returns; the search view then filters
 * that cached result by name or user id. Tapping a row or the dashboard button packs the filters
 * into a dashboard object, serialises it to JSON and opens a detail activity. IsInitial keeps the
 * spinner handlers idle until Initial_View has filled every spinner.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using BO;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ERP
{
    /// <summary>
    /// Declaring orientation and screen-size changes here means rotation does not recreate the
    /// activity, so the loaded lists and the spinner selections survive it.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Dashboard_Main_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Defination
        Button btn_view_officer, btn_view_dashboard;
        private LT_Adapter_Listview_CurrLoc adapter_listview;
        SpinnerAdapterCommon adapter;
        Spinner spinner_department, spinner_location, spinner_user;
        SearchView sv_user;
        /// <summary>
        /// Each list holds the entries bound to the matching spinner, and handlers read it by
        /// SelectedItemPosition, so a list must always be the one that spinner was last loaded
        /// with.
        /// </summary>
        List<Master_BO> list_department, list_location, list_user;
        /// <summary>
        /// The logged-in user's own record from the local database; it supplies the login date, uid
        /// and cc that requests and dashboard objects carry.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();

        ListView lv_curr_user;
        TextView tv_total_items, tv_date;

        /// <summary>
        /// Full result of the last web fetch; the search view filters against this list.
        /// </summary>
        List<LT_User_Location_Info_BO> _ulist = new List<LT_User_Location_Info_BO>();
        /// <summary>
        /// What the list view currently shows; row clicks index into it, so it must match the bound
        /// adapter.
        /// </summary>
        List<LT_User_Location_Info_BO> _list_user_current = new List<LT_User_Location_Info_BO>();

        /// <summary>
        /// Stays true until Initial_View finishes, so ItemSelected events raised while the spinners
        /// are first bound do not trigger reloads.
        /// </summary>
        private bool IsInitial = true;
        private bool IsVisible = true;

        /// <summary>
        /// Option records which field the picker was opened for; it is set before the dialog shows
        /// so that OnDateSet, through UpdateDisplay, knows where to write.
        /// </summary>
        private DatePickerFragment dialog;
        private int Option;
        private string _option = "";
        #endregion

        #region On Create
        /// <summary>
        /// FindViews must run first, because HandleEvents subscribes to the views it finds and
        /// Initial_View fills them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Dashboard_Main);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            try
            {
                // Loaded before anything else because Initial_View reads the login date from it
                // and every request later reads uid and cc.
                _me = new DataBase().LT_User_Own_Info_Select();

                FindViewById<TextView>(Resource.Id.tv_login_user).Text = "DASHBOARD";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_menus_head));
                spinner_department = FindViewById<Spinner>(Resource.Id.sp_department);
                spinner_location = FindViewById<Spinner>(Resource.Id.sp_location);
                spinner_user = FindViewById<Spinner>(Resource.Id.sp_user);
                sv_user = FindViewById<SearchView>(Resource.Id.sv_user_search);
                sv_user.SetQueryHint("Search By officer name or user name");

                btn_view_officer = FindViewById<Button>(Resource.Id.btn_view_officer);
                btn_view_dashboard = FindViewById<Button>(Resource.Id.btn_view_dashboard);
                lv_curr_user = FindViewById<ListView>(Resource.Id.lv_curr_user);
                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
                tv_date = FindViewById<TextView>(Resource.Id.tv_date);
                // The search view and the total label stay hidden until a fetch returns data.
                sv_user.Visibility = ViewStates.Gone;
                tv_total_items.Visibility = ViewStates.Gone;
                // Gives focus to the page layout so that no input view holds it when the screen
                // opens.
                FindViewById<RelativeLayout>(Resource.Id.rl_page).RequestFocus();
            }
            catch (Exception exc)
            {
            }
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_actionbar));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                string text = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_login_user).Text);
            }
            catch (Exception exc) { }
        }

        private void HandleEvents()
        {
            try
            {
                btn_view_officer.Click += new EventHandler(btn_view_officer_OnClick);
                spinner_department.ItemSelected += new EventHandler<Spinner.ItemSelectedEventArgs>(Spinner_Department_ItemSelected);
                spinner_location.ItemSelected += new EventHandler<Spinner.ItemSelectedEventArgs>(Spinner_Location_ItemSelected);
                lv_curr_user.ItemClick += Lv_curr_user_ItemClick;
                btn_view_dashboard.Click += new EventHandler(btn_view_dashboard_Click);
                // Option 1 marks the picker as editing tv_date.
                tv_date.Click += delegate { ShowDatePickerDialog(tv_date, 1); };
                sv_user.QueryTextChange += SearchView_QueryTextChange;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Initial View
        private void Initial_View()
        {
            try
            {
                // The date field starts as the user's login date; the picker later parses this
                // text.
                tv_date.Text = _me._login_date;

                // department
                new LT_Load_Spinner().LT_Load_Department_With_All(this, spinner_department);
                // The department list is re-read here because spinner positions are mapped to it,
                // so its order must match what was just loaded into the spinner.
                list_department = new TempDatabase_Update().Get_Department_List_With_All();

                // location
                string dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(dept_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                // The same list_location object is kept and bound, so spinner positions index
                // straight into it.
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                // user
                list_user = new TempDatabase_Update().Get_Officer_List_With_All();
                new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);

                // Cleared last, so if any step above throws, the flag stays true and both spinner
                // handlers keep returning early.
                IsInitial = false;
            }
            catch (Exception)
            { }
        }
        #endregion

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // When the text is empty, FindInsideHadithsList returns _ulist itself, so clearing
                // the search restores the full fetched list.
                _list_user_current = FindInsideHadithsList(e.NewText);
                if (_list_user_current != null)
                {
                    adapter_listview = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.OR_User_List_Items, _list_user_current, 2);
                    lv_curr_user.Adapter = adapter_listview;
                    // The count comes from the list view, which means it counts the entries of the
                    // adapter just bound.
                    tv_total_items.Text = "List of User, Total [" + lv_curr_user.Count.ToString() + "]";
                    tv_total_items.Visibility = ViewStates.Visible;
                }
                lv_curr_user.NestedScrollingEnabled = true;

            }
            catch (Exception)
            {
            }
        }

        #region Date Picker
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // With no date set, the picker opens on today; otherwise the text is parsed with
            // Convert.ToDateTime, which reads the yyyy-MM-dd form that UpdateDisplay writes.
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
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker reports months from zero, so 1 is added; monthOfYear 0 becomes month 1,
            // January.
            DateTime selected = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selected);
        }

        private void UpdateDisplay(DateTime selectedDate)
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
        #endregion

        #region Button Click

        private void Spinner_Department_ItemSelected(object sender, Spinner.ItemSelectedEventArgs e)
        {
            try
            {
                // Skipped during set-up so that binding the department spinner does not reload
                // locations before the other lists exist.
                if (IsInitial) { return; }
                // location
                string dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(dept_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);
                Load_User();
            }
            catch { }
        }
        private void Spinner_Location_ItemSelected(object sender, Spinner.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial) { return; }
                Load_User();
            }
            catch { }
        }

        /// <summary>
        /// Queries the users for the currently selected department and location pair, and keeps the
        /// returned list so the user spinner's positions map onto it.
        /// </summary>
        private void Load_User()
        {
            try
            {
                if (!IsInitial)
                {
                    string dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                    string loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                    list_user = new MyCommon_BLL().LT_Get_User(dept_code, loc_code);
                    list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
                    new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                }
            }
            catch { }
        }

        /// <summary>
        /// Populate_ListView returns once its worker thread has started, so this await completes
        /// before any data arrives.
        /// </summary>
        private async void btn_view_officer_OnClick(object sender, EventArgs eventArgs)
        {
            await Populate_ListView();
        }

        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Reads from _list_user_current rather than _ulist, so the tapped position refers
                // to the filtered list that is on screen.
                LT_User_Location_Info_BO ns_info1 = _list_user_current.Count == 0 ? _list_user_current[e.Position] : _list_user_current[e.Position];
                LT_Dashboard_Single_BO _drf = new LT_Dashboard_Single_BO();
                // The single date is used as both the from and the to date, so the dashboard
                // covers one day.
                _drf._frd = tv_date.Text;
                _drf._tod = tv_date.Text;
                _drf._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                _drf._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                // The tapped user's id is sent; the overall dashboard button sends "0" here.
                _drf._suid = ns_info1._user_id;
                _drf._uid = _me._uid.ToString();
                _drf._cc = _me._cc.ToString();
                _drf._op = "1";
                Intent SeeDetails = new Intent(this, typeof(OR_Dashboard_Single_Activity));
                // Both target activities receive their payload under the same extra key.
                SeeDetails.PutExtra("OR_Dashboard_All_BO", JsonConvert.SerializeObject(_drf));
                StartActivity(SeeDetails);
            }
            catch (Exception ) { }
        }

        private void btn_view_dashboard_Click(object sender, EventArgs e)
        {
            try
            {
                LT_Dashboard_Single_BO _drf = new LT_Dashboard_Single_BO();
                _drf._frd = tv_date.Text;
                _drf._tod = tv_date.Text;
                _drf._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                _drf._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                // "0" is sent in this field in place of a specific user id.
                _drf._suid = "0";
                _drf._uid = _me._uid.ToString();
                _drf._cc = _me._cc.ToString();
                _drf._op = "1";

                Intent SeeDetails = new Intent(this, typeof(OR_Dashboard_All_Activity));
                SeeDetails.PutExtra("OR_Dashboard_All_BO", JsonConvert.SerializeObject(_drf));
                StartActivity(SeeDetails);
            }
            catch (Exception) { }
        }



        /// <summary>
        /// Matches case-insensitively when the text is a substring of full name, a space, then user
        /// id; for example, the query "12" keeps every node whose user id contains 12. Null nodes
        /// are skipped.
        /// </summary>
        private List<LT_User_Location_Info_BO> FindInsideHadithsList(string text)
        {
            List<LT_User_Location_Info_BO> list = new List<LT_User_Location_Info_BO>();
            try
            {
                list = _ulist;
                List<LT_User_Location_Info_BO> CodesFound = new List<LT_User_Location_Info_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (LT_User_Location_Info_BO node in list)
                    {
                        if (node != null)
                        {
                            text = text.ToLower();
                            if ((node._full_name + " " + node._user_id ).ToLower().Contains(text))
                            {
                                CodesFound.Add(node);
                            }
                        }
                    }
                    return CodesFound;
                }
            }
            catch { }
            // Reached when the text is null or empty, or when filtering throws, and returns the
            // _ulist reference unfiltered.
            return list;
        }

        #endregion

        #region Populate List View

        /// <summary>
        /// Shows a progress dialog, then on a new thread builds the request from the current
        /// spinner selections, awaits the web service and stores the result before posting the list
        /// update to the UI thread.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                var p = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

                try
                {
                    p.Show();
                    System.Threading.Thread t = new System.Threading.Thread(async () =>
                      {
                          try
                          {
                              // The request carries the user's uid and cc, the selected department
                              // and location codes, and the selected user's code in _eby, with _op
                              // fixed at 1.
                              LT_User_BO ns_info = new LT_User_BO();
                              ns_info._id = _me._uid.ToString();
                              ns_info._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                              ns_info._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                              ns_info._eby = list_user[spinner_user.SelectedItemPosition]._Code;
                              ns_info._cc = _me._cc;
                              ns_info._op = 1;

                              _ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(ns_info);
                              // Both fields point at the same fetched list, so row clicks index
                              // into the full result until a search narrows it.
                              _list_user_current = _ulist;
                              // Adapters and view properties must be changed on the UI thread, so
                              // the binding is posted here from the worker thread.
                              RunOnUiThread(() =>
                              {
                                  try
                                  {
                                      if (_ulist != null)
                                      {
                                          adapter_listview = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.OR_User_List_Items, _ulist, 2);
                                          lv_curr_user.Adapter = adapter_listview;
                                          tv_total_items.Text = "List of User, Total [" + lv_curr_user.Count.ToString() + "]";
                                          tv_total_items.Visibility = ViewStates.Visible;
                                          // The search view appears only after a fetch returns a
                                          // list to filter.
                                          sv_user.Visibility = ViewStates.Visible;
                                      }

                                      if (_ulist.Count == 0)
                                      {
                                          sv_user.Visibility = ViewStates.Gone;
                                          // An empty result hides the search view again and tells
                                          // the user that no records were found.
                                          new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                      }
                                      lv_curr_user.NestedScrollingEnabled = true;
                                  }
                                  catch (Exception)
                                  {
                                  }

                              });
                          }
                          catch (Exception)
                          {
                          }
                          // Runs after the UI update has been queued, including when the fetch
                          // itself threw.
                          p.Dismiss();
                      });
                    t.Start();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception exc)
            {
            }
        }



        // Populate data sync
        private void Populate_ListView_Sync()
        {
            try
            {
                // Performs the same binding and empty-result handling as the UI step of
                // Populate_ListView, using whatever _ulist currently holds.
                if (_ulist != null)
                {
                    adapter_listview = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.OR_User_List_Items, _ulist, 2);
                    lv_curr_user.Adapter = adapter_listview;
                    tv_total_items.Text = "List of User, Total [" + lv_curr_user.Count.ToString() + "]";
                    tv_total_items.Visibility = ViewStates.Visible;
                    sv_user.Visibility = ViewStates.Visible;
                }

                if (_ulist.Count == 0)
                {
                    sv_user.Visibility = ViewStates.Gone;
                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                }
                lv_curr_user.NestedScrollingEnabled = true;
            }
            catch (Exception exc)
            {
            }
        }
        #endregion
    }
}
