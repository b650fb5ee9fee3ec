/*
 * Builds a location history report screen. The user picks department, location, user, report name,
 * output format and a date range, and a button sends these to the web service and opens the
 * returned report file. OnCreate runs FindViews, HandleEvents and Initial_View in that order,
 * since handlers need the looked-up views and Initial_View needs the spinners. A spinner selection
 * becomes a code by indexing its backing list with the spinner position, so each list must keep
 * the same order as its spinner's items. Both date fields share one picker callback, and the
 * Option field tells it which field to fill.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;
using Android.Content.PM;
using System.Threading;
using System.Collections.Generic;
using System;
using FFImageLoading.Views;
using FFImageLoading;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Locations;
using System.Globalization;
using Android.Runtime;
using Android.Content;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Location_History_Activity : Activity,DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Signed-in user's record. FindViews replaces it with the local database copy, and it
        /// supplies the login date, user id and _cc sent with the report.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private Button btn_get_report;
        private LT_Adapter_Listview_CurrLoc adapter_listview;
        private SpinnerAdapterCommon adapter;
        private Spinner spinner_department, spinner_location, spinner_user, spinner_rpt_type, spinner_rpt_format;
        /// <summary>
        /// Backing lists for the spinners. Code reads list[spinner.SelectedItemPosition], so a list
        /// ordered differently from its spinner gives the wrong codes, and a shorter one throws an
        /// index exception.
        /// </summary>
        private List<BO.Master_BO> list_department, list_location, list_user, list_report_type, list_report_format;
        private TextView tv_fr_date, tv_to_date;
        /// <summary>
        /// True until Initial_View has loaded the spinners. The ItemSelected handlers return early
        /// while it is set, so filling spinners during setup does not trigger reloads.
        /// </summary>
        private bool IsInitial = true;
        private bool IsVisible = true;
        private DatePickerFragment dialog;
        /// <summary>
        /// Option records which date field the open picker belongs to: 1 is from, 2 is to, and any
        /// other value means both. _option is read from the "option" intent extra and defaults to
        /// 1.
        /// </summary>
        private int Option, _option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.lt_location_lat_lng_view);
            FindViews();
            HandleEvents();
            Initial_View();
            _option = Intent.GetIntExtra("option", 1); 
        }

        private void FindViews()
        {
            try {
                // The signed-in user is loaded first because Initial_View later reads its login
                // date.
                _me = new DataBase().LT_User_Own_Info_Select();

                FindViewById<TextView>(Resource.Id.textView_title).Text = "HISTORY REPORT";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imagev_user));

                spinner_department = FindViewById<Spinner>(Resource.Id.spinner_department);
                spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
                spinner_user = FindViewById<Spinner>(Resource.Id.spinner_user);
                spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
                spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);

                tv_fr_date = FindViewById<TextView>(Resource.Id.tv_from_date);
                tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);

                btn_get_report = FindViewById<Button>(Resource.Id.btn_get_report);

                FindViewById<RelativeLayout>(Resource.Id.rlout_main).RequestFocus();

                // Action bar colouring has its own try, so an exception there is swallowed and the
                // views found above stay assigned.
                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.action_bar));
                    TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                    string text = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.textView_title).Text);
                }
                catch (Exception ex)
                {
                }


            }
            catch (Exception ex){}            
        }

        private void HandleEvents()
        {
            try {
                // Each date field passes its own option number so OnDateSet knows which field to
                // write.
                tv_fr_date.Click += (sender, e) => { ShowDatePickerDialog(tv_fr_date,1); }; 
                tv_to_date.Click += (sender, e) => { ShowDatePickerDialog(tv_to_date, 2); }; 

                btn_get_report.Click += btn_view_report_OnClick;

                spinner_department.ItemSelected += Spinner_Department_ItemSelected;
                spinner_location.ItemSelected += Spinner_Location_ItemSelected;
            }
            catch (Exception ex){}
        }

        private void Initial_View() 
        {
            try {
                // Load Department
                new LT_Load_Spinner().LT_Load_Department_With_All(this, spinner_department);
                // One call fills the department spinner and a separate call fetches its backing
                // list; both must give the same order for position lookups to match.
                list_department = new TempDatabase_Update().Get_Department_List_With_All();

                // Load Location
                string dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(dept_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                // Load User
                list_user = new TempDatabase_Update().Get_Officer_List_With_All();
                new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);

                // Load Format
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                list_report_format = new TempDatabase_Update().Get_Report_Format_List();

                // Load Report Name
                list_report_type = new MyCommon_BLL().LT_Get_Report_Info("1");
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);

                // Cleared only after every spinner is loaded. An exception above leaves it true,
                // and the change handlers then stay inert.
                IsInitial = false;

                // Both dates start at the login date, so a first report covers a single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception ex){}            
        }
        

        private void ShowDatePickerDialog(TextView tv_control,int local_option)
        {
            // An empty field opens the picker at the current date; otherwise the yyyy-MM-dd text
            // written by UpdateDisplay is parsed to set the picker's start.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Set before Show because the callback carries no reference to the tapped field and
            // routes the date by this value.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android's DatePicker months are zero-based, so monthOfYear 0 becomes month 1
            // (January).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {            
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// A department change reloads locations for the new department code, then reloads users
        /// for the department and location pair.
        /// </summary>
        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try {
                if (IsInitial) { return; }

                // Load Location
                string dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(dept_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);


                // Load_User reads the location spinner's position right after that spinner has
                // been given a new list.
                Load_User();
            }catch{}
            
        }

        private void Spinner_Location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try {
                if (IsInitial) { return; }
                Load_User();
            } catch {}            
        }

        /// <summary>
        /// Guarded by IsInitial again, so a call made during setup does nothing.
        /// </summary>
        private void Load_User()
        {
            try {
                if (!IsInitial) {
                    string dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                    string loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                    // Users are fetched for the department and location codes currently selected.
                    list_user = new MyCommon_BLL().LT_Get_User(dept_code, loc_code);
                    list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
                    new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                }                
            }catch{}
        }

        private void btn_view_report_OnClick(object sender, EventArgs eventArgs)
        {
            try {
                BO.Report_BO rbo = new BO.Report_BO();

                BO.Result_BO sbo = new BO.Result_BO();

                BO.LT_Report_BO bo = new BO.LT_Report_BO();

                bo._from_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

                // A positive difference means from is after to: from the 2nd and to the 1st gives
                // +1440 minutes and stops with a message. Equal dates give 0 and pass.
                if (DateTime.Parse(bo._from_date).Subtract(DateTime.Parse(bo._to_date)).TotalMinutes > 0)
                {
                    new MyMessageForm().Information_Message(this, "To Time cannot less than From time. Please enter valid time.");
                    return;
                }

                // Codes are taken by spinner position from the backing lists. The report name
                // comes from the report list's _Name_One.
                bo._dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                bo._loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                bo._sub_user_id = list_user[spinner_user.SelectedItemPosition]._Code;
                bo._report_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                // The format list is fetched again here and indexed by the format spinner's
                // position.
                bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();

                // A case-insensitive match on the report file name sets _option to 5, 6 or 7. Any
                // other name leaves _option unchanged.
                if (bo._report_file_name.ToUpper().Trim() == "Lt_User_Location_Area_Wise".ToUpper()) { bo._option = 5; }
            else if (bo._report_file_name.ToUpper().Trim() == "Lt_User_Location_SubArea_Wise".ToUpper()) { bo._option = 6; }
            else if (bo._report_file_name.ToUpper().Trim() == "Lt_User_Location_Detail_Wise".ToUpper()) {bo._option = 7;}

                // The dialog is shown on the UI thread before the worker starts. The finally below
                // dismisses it whether the work succeeds or fails.
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                // The web call and Show_Report run on a new thread so the UI thread stays free;
                // every UI change from here goes through RunOnUiThread.
                new Thread(async () => {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Location_Info(bo);
                        // Show_Report receives the returned file bytes,
                        // MyStatic_Class._Report_Name, the chosen format and this activity. Its
                        // Result_BO reports success or carries a message.
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);

                        for (int i = 0; i < 5; i++) { await Task.Delay(1); }
                        // A failed result shows its message as a toast. Exceptions thrown in this
                        // thread are swallowed without any message.
                        if (!sbo._Result) { RunOnUiThread(() => new MyMessageForm().Information_Message_Toast(this, sbo._Message)); }
                    }
                    catch (Exception) { }
                    finally
                    {
                        RunOnUiThread(() => prodialog.Dismiss());
                    }
                }).Start();

            }
            catch (Exception ex){}                        
        }

    }
}
