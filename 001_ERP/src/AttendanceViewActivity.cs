/*
 * Two attendance screens share this file, and each loads the signed-in user's record from the
 * local database before doing anything else. The view activity asks the web service for one date's
 * attendance on a background thread. It shows the rows in a list that the search box filters by
 * name. Picking a date only rewrites the date text, so the list reloads on the next search or
 * refresh click. The setup activity reads one company setting into two radio buttons. After a
 * yes/no prompt it sends the chosen value back and, on success, also saves it locally.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using ERP;
using System.Collections.Generic;
using FFImageLoading;
using FFImageLoading.Cache;
using System.Threading;
using ERP;


namespace ERP
{
    /// <summary>
    /// These configuration-change flags keep the activity instance alive on rotation, so the
    /// fetched list and typed search text are not rebuilt or refetched.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Attendance_View_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {

        /// <summary>
        /// Replaced in FindViews by the locally stored user record; its _login_date, _uid and _cc
        /// feed the default date and every request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        LT_Adapter_Listview_Attendance_View adapter;
        /// <summary>
        /// Holds the full server result; every search filters from this list, so shortening or
        /// clearing the query brings rows back.
        /// </summary>
        List<BO.LT_User_Attendance_BO> _att_list;
        /// <summary>
        /// Holds the filtered rows shown while searching; it is rebuilt on each query change.
        /// </summary>
        List<BO.LT_User_Attendance_BO> _att_list_sv;

        SearchView sv_user;
        TextView tv_date;
        TextView tv_user;
        ListView lv_user;
        Button btn_search;
        Button btn_refresh;
        /// <summary>
        /// Remembers which field opened the date dialog; ShowDatePickerDialog sets it and
        /// UpdateDisplay reads it.
        /// </summary>
        int Option;
        DatePickerFragment dialog;

        /// <summary>
        /// Set to true when the trimmed query is non-empty; the shown code only writes it.
        /// </summary>
        bool _is_searching = false;

        /// <summary>
        /// Order matters: FindViews assigns the fields, HandleEvents attaches the search handler,
        /// and then Initial_View clicks search, so the first load only fires once the handler
        /// exists.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // Create your application here
            SetContentView(Resource.Layout.RPT_Attendance_View);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // Loaded before any view work so that Initial_View and the search click can read the
            // login date and ids.
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView tv_title = FindViewById<TextView>(Resource.Id.dashboardToolbarTitle);
            tv_title.Text = "Attendance View";


            lv_user = FindViewById<ListView>(Resource.Id.aiaModelListView);
            tv_user = FindViewById<TextView>(Resource.Id.tv_user);

            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            btn_refresh = FindViewById<Button>(Resource.Id.btn_refresh);

            sv_user = FindViewById<SearchView>(Resource.Id.sv_users);
            sv_user.SetQueryHint("Search By User Name");
            // The query handler is attached here, so filtering is live as soon as the views exist.
            sv_user.QueryTextChange += SearchView_QueryTextChange;


            RelativeLayout rLayout = FindViewById<RelativeLayout>(Resource.Id.main_view);
            // Moving focus to the root layout keeps the search view from taking focus when the
            // screen opens.
            rLayout.RequestFocus();



            try
            {
                MyTheme myTheme = new MyTheme();
                myTheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.aiaCommonToolbar));
                System.Globalization.TextInfo textInfo =
                    new System.Globalization.CultureInfo("en-US", false).TextInfo;
                textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.dashboardToolbarTitle).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            btn_search.Click += Btn_user_report_Click;
            btn_refresh.Click += btn_refresh_Click;
            

            tv_date.Click += delegate
            {
                ShowDatePickerDialog(tv_date, 1);
            };
        }

        private void Initial_View()
        {
            try
            {
                // The login date is the default report date, and the simulated click runs the
                // first fetch for it.
                tv_date.Text = _me._login_date;
                btn_search.PerformClick();

            }
            catch (Exception ex)
            {
            }
        }



        /// <summary>
        /// Does a case-insensitive substring match on _nm. For example, "ali" matches both "Ali
        /// Khan" and "Khalid". Null items are skipped. Null or empty text returns _att_list itself
        /// rather than a copy. If an exception occurs mid-loop, the catch falls through and the
        /// full list is returned instead of the partial matches.
        /// </summary>
        private List<BO.LT_User_Attendance_BO> FindInsideHadithsList(string text)
        {
            List<BO.LT_User_Attendance_BO> hadith_list = new List<BO.LT_User_Attendance_BO>();
            try
            {
                hadith_list = _att_list;
                List<BO.LT_User_Attendance_BO> filter_list = new List<BO.LT_User_Attendance_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (BO.LT_User_Attendance_BO item in hadith_list)
                    {
                        if (item != null)
                        {
                            // Lowering is repeated on each pass, but it gives the same string
                            // every time.
                            text = text.ToLower();
                            if (item._nm.ToLower().Contains(text))
                            {
                                filter_list.Add(item);
                            }
                        }
                    }
                    return filter_list;
                }
            }
            catch
            {

            }
            return hadith_list;
        }

        /// <summary>
        /// Runs on every keystroke and replaces the adapter each time. Mode 3 is used here, while
        /// the full load in Btn_user_report_Click uses mode 2. The label counts only the filtered
        /// rows.
        /// </summary>
        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _is_searching = false;
                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }

                _att_list_sv = FindInsideHadithsList(e.NewText);
                adapter = new LT_Adapter_Listview_Attendance_View(this, Resource.Layout.RPT_Attendance_View, _att_list_sv, 3);

                lv_user.Adapter = adapter;
                tv_user.Text = "Total Officers : " + _att_list_sv.Count.ToString();
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception er)
            {
            }
        }

        /// <summary>
        /// Seeds the picker with the field's current date, or today if the field is empty. Text
        /// written by UpdateDisplay as "yyyy-MM-dd" parses back through Convert.ToDateTime. A text
        /// that does not parse is caught, and no dialog opens. Option is stored before showing so
        /// OnDateSet knows which field to fill.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, (DateTime)DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, (DateTime)Convert.ToDateTime(tv_control.Text), this);
                }
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex)
            {

            }
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        // Listener for the date dialog: when a user picks a date it updates the date text field.
        {
            // DatePicker months are zero-based, so monthOfYear 0 becomes January and 11 becomes
            // December.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        /// <summary>
        /// Both branches write the same "yyyy-MM-dd" text to tv_date. Changing the date does not
        /// reload the list by itself.
        /// </summary>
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

        private void btn_refresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears every FFImageLoading cache level so images load again, then reruns the
                // same fetch.
                ImageService.Instance.InvalidateCacheAsync(CacheType.All);
                btn_search.PerformClick();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Asks for a one-day report by using the same date as start and end. Department, location
        /// and sub-user are all set to "0", and the option is 3. The user id and company code come
        /// from _me.
        /// </summary>
        private void Btn_user_report_Click(object sender, EventArgs e)
        {
            try
            {

                BO.LT_Report_BO bo = new BO.LT_Report_BO();
                bo._from_date = tv_date.Text.ToString();
                bo._to_date = tv_date.Text.ToString();
                bo._dept_code = "0";
                bo._loc_code = "0";
                bo._sub_user_id = "0";
                bo._report_file_name = "";
                bo._report_format = "";
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();
                bo._option = 3;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The web call runs on a new thread so the progress dialog stays responsive.
                    // List and label changes go through RunOnUiThread because Android views may
                    // only be touched on the UI thread.
                    new Thread(async () =>
                    {

                        try
                        {
                            _att_list = new LT_WebService_Access().Get_Lt_User_Attendance_Info(bo);

                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A null result keeps whatever adapter was already shown.
                                    if (_att_list != null)
                                    {
                                        adapter = new LT_Adapter_Listview_Attendance_View(this, Resource.Layout.RPT_Attendance_View, _att_list, 2);

                                        lv_user.Adapter = adapter;
                                        lv_user.NestedScrollingEnabled = true;
                                    }
                                    tv_user.Text = "Total Officers : " + _att_list.Count.ToString();
                                }
                                catch (Exception ex)
                                {

                                }
                            });
                        }
                        catch (Exception ex)
                        {
                        }
                        // This is reached whether the fetch succeeded or threw, because the
                        // fetch's exceptions are caught just above, so the progress dialog always
                        // closes.
                        prodialog.Dismiss();
                    }).Start();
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



    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Attendance_Setup_Activity : Activity
    {
        /// <summary>
        /// Filled from the local database in FindViews; _uid and _cc identify the user and company
        /// in both web calls.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        RadioButton radio_need;
        RadioButton radio_no_need;
        Button btn_send;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // Create your application here
            SetContentView(Resource.Layout.LT_Attendance_Setup);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            TextView tv_title = FindViewById<TextView>(Resource.Id.dashboardToolbarTitle);
            tv_title.Text = "Photo Upload Option";
            // Shows the signed-in user's picture in the toolbar logo.
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.logo_img));

            radio_need = FindViewById<RadioButton>(Resource.Id.radioNeed);
            radio_no_need = FindViewById<RadioButton>(Resource.Id.radioNoNeed);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);

            btn_send.Visibility = ViewStates.Visible;
            


            RelativeLayout rLayout = FindViewById<RelativeLayout>(Resource.Id.main_view);
            rLayout.RequestFocus();



            try
            {
                MyTheme myTheme = new MyTheme();
                myTheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.aiaCommonToolbar));
                System.Globalization.TextInfo textInfo =
                    new System.Globalization.CultureInfo("en-US", false).TextInfo;
                textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.dashboardToolbarTitle).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
            
        }

        private void Initial_View()
        {
            try
            {
                // Populate_Info is async void, so OnCreate returns before the setting arrives, and
                // the radios stay unchecked until then.
                Populate_Info();

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The Yes button dismisses the prompt and sends; No only dismisses it. Nothing is sent
        /// without confirmation.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send?").Create();
                ad.Show();
                //-----Save------------
                ad.FindViewById<Button>(Resource.Id.iaaPopUpRequestIDYesbtn).Click += delegate
                {
                    ad.Dismiss();
                    Set_Company_Setup_Ins_Upd_Del();
                };
                //----Cancel ---
                ad.FindViewById<Button>(Resource.Id.iaaPopUpRequestIDNobtn).Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }

   

        /// <summary>
        /// Option "3" selects the setting. Only the exact string "True" checks radio_need; any
        /// other value checks radio_no_need. A failed call leaves both unchecked.
        /// </summary>
        private async void Populate_Info()
        {
            try
            {
                BO.Company_Setup_BO bo = new BO.Company_Setup_BO();
                bo._user_id = _me._uid;
                bo._c_code = _me._cc.ToString();
                bo._option = 3.ToString();

                bo = await new LT_WebService_Access().Get_Company_Setup(bo);
                if (bo._value == "True")
                {
                    radio_need.Checked = true;
                }
                else
                {
                    radio_no_need.Checked = true;
                }


            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends "1" or "0" from radio_need. Only a successful result also writes the same flag to
        /// the local user record; otherwise the server message is shown as information.
        /// </summary>
        private async void Set_Company_Setup_Ins_Upd_Del()
        {
            try
            {

                BO.Company_Setup_BO bo = new BO.Company_Setup_BO();
                bo._user_id = _me._uid;
                bo._c_code = _me._cc.ToString();
                bo._value = (radio_need.Checked) ? "1" : "0";
                bo._option = 3.ToString();

                BO.Result_BO result_bo = new BO.Result_BO();
                result_bo = await new LT_WebService_Access().Set_Company_Setup(bo);

                if (result_bo._Result)
                {
                    BO.LT_User_Access_BO access_bo2 = new BO.LT_User_Access_BO();
                    access_bo2._attendance_image = (radio_need.Checked) ? "1": "0";
                    DataBase db = new DataBase();
                    db.LT_User_Access_BO_Update_Attendance_Image(access_bo2);


                    new MyMessageForm().Succesfull_Message(this, result_bo._Message);

                }
                else
                {
                    new MyMessageForm().Information_Message(this, result_bo._Message);
                }

            }
            catch (Exception ex)
            {
            }
        }



    }

}
