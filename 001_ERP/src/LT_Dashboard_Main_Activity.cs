/*
 * Shows a dashboard screen where the user narrows officers by department, location and user
 * spinners, picks a date, and loads current location records from a web service into a searchable
 * list. OnCreate runs FindViews, HandleEvents and Initial_View in that order, so views exist
 * before handlers attach, and the spinners are filled while IsInitial keeps the selection handlers
 * idle. Changing the department reloads locations and users, and changing the location reloads
 * users. The view-officer button fetches records on a background thread and binds them on the UI
 * thread. The search box filters those records in memory, and tapping a row or the dashboard
 * button starts another activity with JSON-serialized extras.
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

namespace ERP
{
    /// <summary>
    /// Because orientation and screen size changes are declared as handled, rotating the device
    /// does not recreate the activity, so the loaded lists and spinner choices in the fields below
    /// survive a rotation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Dashboard_Main_Activity : Activity,DatePickerDialog.IOnDateSetListener
    {
        Button btn_view_officer;
        Button btn_view_dashboard;
        LT_Adapter_Listview_CurrLoc adapter_listview;
        SpinnerAdapterCommon adapter;
        Spinner spinner_department,spinner_location, spinner_user;
        SearchView sv_user;
        List<Master_BO> list_department=new List<Master_BO>();
        List<Master_BO> list_location = new List<Master_BO>();
        List<Master_BO> list_user = new List<Master_BO>();
        /// <summary>
        /// Read from the local database in FindViews; it supplies the initial date text and the
        /// values copied into every request this screen builds.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        ListView lv_curr_user;
        TextView tv_total_items,tv_date;
        /// <summary>
        /// Holds the full result of the last web service load; searches always filter from this
        /// list.
        /// </summary>
        List<LT_User_Location_Info_BO> _ulist = new List<LT_User_Location_Info_BO>();
        DatePickerFragment dialog;
        /// <summary>
        /// Set by ShowDatePickerDialog before the dialog opens and read by UpdateDisplay once a
        /// date is chosen; only the value 1 is passed here.
        /// </summary>
        int Option;
        /// <summary>
        /// Holds whatever the list view currently shows, either the full result or a search subset,
        /// so row positions from a tap index into it.
        /// </summary>
        List<LT_User_Location_Info_BO> _list_user_current = new List<LT_User_Location_Info_BO> ();
        /// <summary>
        /// While true, both spinner selection handlers and Load_User do nothing, so filling the
        /// spinners during Initial_View does not trigger reloads.
        /// </summary>
        bool IsInitial = true;
        bool IsVisible = true;
        string _option = "";
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(ERP.Resource.Layout.LT_Dashboard_Main);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        void FindViews()
        {
            // Any exception ends the method silently, which leaves the remaining view fields
            // unassigned.
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(ERP.Resource.Id.toolbar_tv_title).Text = "DASHBOARD";

                new MyCommon_BLL().Set_Login_User_Image (FindViewById<ImageView> (ERP.Resource.Id.iv_main_image));

                this.spinner_department = FindViewById<Spinner>(Resource.Id.spinner_department_all);
                this.spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location_all);
                this.spinner_user = FindViewById<Spinner>(Resource.Id.spinner_user);
                this.sv_user = FindViewById<SearchView>(Resource.Id.sv_user);
                this.sv_user.SetQueryHint("Search By officer name or user name");
                btn_view_officer = FindViewById<Button>(Resource.Id.btn_view_officer);
                btn_view_dashboard = FindViewById<Button>(Resource.Id.btn_view_dashboard);

                lv_curr_user = FindViewById<ListView>(Resource.Id.lv_curr_user);
                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
                tv_date= FindViewById<TextView>(Resource.Id.tv_date);

                // The search box and the total label stay hidden until a load returns records.
                this.sv_user.Visibility = ViewStates.Gone;
                this.tv_total_items.Visibility = ViewStates.Gone;
                FindViewById<RelativeLayout>(Resource.Id.rl_air_plane_Screen).RequestFocus();
                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.top_bar));

                    CultureInfo cult = new CultureInfo("en-US", false);
                    TextInfo textInfo = cult.TextInfo;
                    textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.toolbar_tv_title).Text);
                }
                catch (Exception ex)
                { }

            }
            catch (Exception ex)
            { }
        }
        void HandleEvents()
        {
            try
            {
                this.btn_view_officer .Click += btn_view_officer_OnClick;
                this.spinner_department.ItemSelected += Spinner_Department_ItemSelected;
                this.spinner_location.ItemSelected += Spinner_Location_ItemSelected;
                this.lv_curr_user.ItemClick += Lv_curr_user_ItemClick;
                this.btn_view_dashboard.Click += btn_view_dashboard_Click;
                
                // Tapping the date text opens the picker with option 1, which writes the chosen
                // date back into the same text view.
                tv_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_date, 1);
                };
                
                sv_user.QueryTextChange += SearchView_QueryTextChange;
            }
            catch (Exception ex)
            { }
        }
        void Initial_View()
        {
            try
            {
                this.tv_date.Text = _me._login_date;
                new LT_Load_Spinner().LT_Load_Department_With_All(this,spinner_department);
                list_department = new TempDatabase_Update().Get_Department_List_With_All();
                // Spinner positions must line up with list order, because the code is read from
                // the list at the spinner's selected position.
                string dept = list_department[spinner_department.SelectedItemPosition]._Code;

                list_location = new MyCommon_BLL().LT_Get_Location (dept);
                list_location = new MyCommon_BLL ().Master_Object_With_All (list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);


                list_user = new TempDatabase_Update().Get_Officer_List_With_All();
                new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);

                // Reached only when every step above succeeds; if one throws, IsInitial stays true
                // and the selection handlers keep returning early.
                IsInitial = false;
            }
            catch (Exception ex)
            { }
        }


        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {

            try
            {
                // Empty or null text yields the full _ulist, so clearing the search restores every
                // record.
                _list_user_current = FindInsideHadithsList(e.NewText);
                if (_list_user_current != null)
                {
                    this.adapter_listview = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.LT_Dashboard_List_Row, _list_user_current, 2);
                    this.lv_curr_user.Adapter = this.adapter_listview;
                    this.tv_total_items.Text = "List of User, Total [" + this.lv_curr_user.Count.ToString() + "]";
                    this.tv_total_items.Visibility = ViewStates.Visible ;
                }
                this.lv_curr_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {}
        }
        /// <summary>
        /// Opens the picker at today's date when the text is empty, otherwise at the date already
        /// shown.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control,int local_option)
        {
       
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                // Convert.ToDateTime parses with the current culture; the yyyy-MM-dd text that
                // UpdateDisplay writes parses back correctly.
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Stored before Show so that OnDateSet, which the fragment calls back on this
            // activity, can tell which field to update.
            this.Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so a monthOfYear of 0 becomes month 1, January.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate );
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (this.Option == 1)
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
       }

        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial)
                {
                    return;
                }
                string dept = list_department[spinner_department.SelectedItemPosition]._Code;

                list_location = new MyCommon_BLL().LT_Get_Location(dept);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                // Users are reloaded from the department and the freshly bound location list, both
                // read at their spinners' current positions.
                Load_User();
            }
            catch
            {}
        }
        private void Spinner_Location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial)
                {
                    return;
                }
                Load_User();
            }
         
            catch
            {}
        }
        /// <summary>
        /// Fetches users for the selected department and location code pair and passes the result
        /// through Master_Object_With_All before rebinding the user spinner.
        /// </summary>
        void Load_User()
        {
            try
            {
                if (!IsInitial)
                {
                    string dept = list_department[spinner_department.SelectedItemPosition]._Code;
                    string loc = list_location[spinner_location.SelectedItemPosition]._Code;
                    list_user = new MyCommon_BLL().LT_Get_User(dept, loc);
                    list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
                    new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                }
            }
            catch
            { }
        }
       
        /// <summary>
        /// No await runs in this method's own body, so the returned task completes as soon as the
        /// thread is started, not when the data arrives.
        /// </summary>
        async System.Threading.Tasks.Task Populate_ListView()
        {
            try
            {
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The request is built and awaited on a new thread so the network call does
                    // not block the UI thread, while the progress dialog stays visible.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            LT_User_BO _bo = new LT_User_BO();
                            _bo._id = this._me._uid.ToString();
                            _bo._dept  = this.list_department[spinner_department.SelectedItemPosition]._Code;
                            _bo._loc  = this.list_location[spinner_location.SelectedItemPosition]._Code;
                            _bo._eby = this.list_user[spinner_user.SelectedItemPosition]._Code;
                            _bo._cc = this._me._cc ;
                            _bo._op = 1;

                            // The request takes the department and location codes, the user
                            // spinner's code as _eby, _op set to 1, and values from _me.
                            this._ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current (_bo);
                            // Both fields point at the same list, so the shown list starts as the
                            // full result and later searches filter from it.
                            this._list_user_current = this._ulist;
                            // List, label and search box updates are marshalled back to the UI
                            // thread because views may only be touched there.
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (this._ulist != null)
                                    {
                                        this.adapter_listview = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.LT_Dashboard_List_Row, this._ulist, 2);
                                        this.lv_curr_user.Adapter = this.adapter_listview;
                                        this.tv_total_items.Text = "List of User, Total [" + this.lv_curr_user.Count.ToString() + "]";
                                        this.tv_total_items.Visibility = ViewStates.Visible;
                                        this.sv_user.Visibility = ViewStates.Visible;
                                    }
                                    // An empty result hides the search box again and shows a toast
                                    // instead of an empty list.
                                    if (this._ulist.Count == 0)
                                    {
                                        this.sv_user.Visibility = ViewStates.Gone;
                                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                    }
                                    this.lv_curr_user.NestedScrollingEnabled = true;
                                }
                                catch (Exception ex)
                                { }
                            });
                        }
                        catch (Exception ex)
                        {
                        }
                        // Runs after both success and a swallowed failure, so the loading dialog
                        // closes either way.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            { }
        }
        async void btn_view_officer_OnClick(object sender, EventArgs eventArgs)
        {

            await  Populate_ListView();
        }
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
             // The tap position indexes _list_user_current, which matches the adapter after a
             // search because both are set to the same filtered list.
             LT_User_Location_Info_BO _bo = this._list_user_current.Count == 0 ? this._list_user_current[e.Position] : this._list_user_current[e.Position];



               
                LT_User_BO _user = new LT_User_BO();
                _user._id = _bo._user_id;
                _user._nm = _bo._full_name;
                _user._dtn = _bo._dept_name;
                _user._dgn = _bo._desig_name;

                _user._ln = _bo._loc_name;
                _user._des = _bo._desig_name;
                _user._dept = _bo._dept_name;
                _user._loc = _bo._loc_name;


                Intent intent = new Intent(this, typeof(LT_Dashboard_Single_Activity));
                // The selected row is copied into an LT_User_BO and passed as JSON under the key
                // LT_User_BO, together with the date and option extras.
                intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                // The single shown date is sent as both the from and the to date, so the next
                // screen covers one day.
                intent.PutExtra("fr_date", this.tv_date.Text);
                intent.PutExtra("to_date", this.tv_date.Text);

                intent.PutExtra("option", "1");
                StartActivity(intent);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Opens the all-users dashboard for the selected department, location and date, sending
        /// _suid as "0" and _op as "1" in a JSON extra.
        /// </summary>
        void btn_view_dashboard_Click(object sender, EventArgs e)
        {
            try
            {
                LT_Dashboard_Single_BO _bo_all = new LT_Dashboard_Single_BO();
                _bo_all._frd = this.tv_date.Text;
                _bo_all._tod = this.tv_date.Text;
                _bo_all._dept = this.list_department[spinner_department.SelectedItemPosition]._Code;
                _bo_all._loc = this.list_location[spinner_location.SelectedItemPosition]._Code;
                _bo_all._suid = "0";
                _bo_all._uid = this._me._uid.ToString();
                _bo_all._cc = this._me._cc.ToString();
                _bo_all._op = "1";
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_bo_all));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returns the records of _ulist whose full name and user id, joined by a space, contain
        /// the search text, ignoring case.
        /// </summary>
        List<LT_User_Location_Info_BO> FindInsideHadithsList(string text)
        {
            List<LT_User_Location_Info_BO> temp = new List<LT_User_Location_Info_BO>();
            try
            {
                temp = this._ulist ;

                var newList = new List<LT_User_Location_Info_BO>();

                if (text != null && text.Length > 0)
                {
                    foreach (LT_User_Location_Info_BO hadith in temp)
                        if (hadith != null)
                        {
                            // The text is lowered inside the loop, so it is lowered again for each
                            // record, with the same result.
                            text = text.ToLower();
                            // For example, a record with full name "Field Officer" and id "42"
                            // gives "field officer 42", which matches the search "ICER 4" once
                            // both are lowered.
                            if ((hadith._full_name + " " + hadith._user_id).ToLower().Contains(text))
                            {
                                newList.Add(hadith);
                            }
                        }

                    return newList;
                }
            }
            catch
            { }
            // Reached for empty or null text, or after an exception, and returns whatever temp
            // holds at that point.
            return temp;
        }
        public LT_Dashboard_Main_Activity()
        {
        }
    }
}
