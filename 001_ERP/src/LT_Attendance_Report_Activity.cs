/*
 * Runs a report screen where the user picks department, location, user, report type, report format
 * and a date range, then either lists users' current location info or downloads a report and opens
 * it. OnCreate calls FindViews to bind the views and set the header from the "option" intent
 * extra, then HandleEvents to attach handlers, then Initial_View to fill the spinners and default
 * dates. The option string kept in _option picks the header, the report-info code used to fill the
 * report-type spinner, and which web service call fetches the report. Choosing a department
 * reloads locations and users, and choosing a location reloads users. Both the list load and the
 * report download run on a new thread and send UI changes back through RunOnUiThread.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Content.PM;
using Android.Content;
using System.Threading.Tasks;
using System.Globalization;
using Newtonsoft.Json;

namespace ERP
{

    /// <summary>
    /// Because orientation and screen-size changes are declared here, rotating the device does not
    /// recreate the activity, so the loaded lists, _option and IsInitial survive rotation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]

    public class LT_Attendance_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {

        /// <summary>
        /// btn_get_location loads the list view, btn_attendance_report downloads a report, and
        /// btn_hide toggles the lout_top filter panel.
        /// </summary>
        Button btn_get_location, btn_attendance_report,btn_hide;
        LinearLayout lout_top;

        LT_Adapter_Listview_CurrLoc adapter_listview;

        SpinnerAdapterCommon adapter;
        /// <summary>
        /// Each spinner is read by SelectedItemPosition and that index is used on the matching list
        /// below, so every list must hold its rows in the same order the spinner shows them.
        /// </summary>
        Spinner spinner_department, spinner_location, spinner_user, spinner_rpt_format, spinner_rpt_type;
        List<BO.Master_BO> list_department, list_location, list_user, list_report_type, list_report_format;
        ListView lv_curr_user;
        /// <summary>
        /// Logged-in user's own info: its login date seeds both date fields, and its _uid and _cc
        /// are sent with every request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Rows from the last Populate_ListView call; list-view click positions index into it, so
        /// it must be the list bound to lv_curr_user.
        /// </summary>
        List<BO.LT_User_Location_Info_BO> _ulist = new List<BO.LT_User_Location_Info_BO>();
        TextView tv_total_items, tv_fr_date, tv_to_date, tv_rpt_type;
        /// <summary>
        /// Stays true until Initial_View has loaded every spinner; while true, the department and
        /// location handlers return without reloading anything.
        /// </summary>
        bool IsInitial=true;
        bool IsVisible = true;

        /// <summary>
        /// Raw "option" extra compared against MyEnum.LT_Activity_Options names; if it matches none
        /// of them, no header or report-type branch runs.
        /// </summary>
        string _option="";

        DatePickerFragment dialog;
        /// <summary>
        /// Tells UpdateDisplay which field the picked date goes to: 1 for the from date, 2 for the
        /// to date, any other value for both.
        /// </summary>
        int Option;

        /// <summary>
        /// The order matters: views must be bound before handlers are attached, and the spinners
        /// must exist before Initial_View fills them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The built-in action bar is hidden; llout_header in the layout serves as the header
            // and is colored in FindViews.
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.layout_lt_attendance_report);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        void FindViews()
        {
            // Loaded before the views so _me is ready when Initial_View sets the dates and when
            // later requests read the user id and cc.
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgView_user_pic));

            spinner_department = FindViewById<Spinner>(Resource.Id.spinner_department);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_user = FindViewById<Spinner>(Resource.Id.spinner_user);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);

            btn_get_location = FindViewById<Button>(Resource.Id.btn_get_location);
            btn_attendance_report = FindViewById<Button>(Resource.Id.btn_attendance_report);
            btn_hide = FindViewById<Button>(Resource.Id.btn_hide);
            lout_top = FindViewById<LinearLayout>(Resource.Id.lout_top);

            lv_curr_user = FindViewById<ListView>(Resource.Id.lv_location_info);
            tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            tv_rpt_type = FindViewById<TextView>(Resource.Id.tv_rpt_type);
            tv_total_items.Visibility = ViewStates.Gone; //visible only after populate action.

            // GetStringExtra gives null when the extra is absent, and then none of the branches
            // below match.
            _option = Intent.GetStringExtra("option");

            // Each branch sets the header text; only the travelling option shows the report-type
            // spinner and label, while visit, bill and collection leave them as the layout defines
            // them.
            if (_option == MyEnum.LT_Activity_Options.attendance.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "ATTENDANCE REPORT";
                spinner_rpt_type.Visibility = ViewStates.Gone;
                tv_rpt_type.Visibility = ViewStates.Gone;
            }
            else if (_option == MyEnum.LT_Activity_Options.location_service_off.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "LOCATION SERVICE OFF REPORT";
                spinner_rpt_type.Visibility = ViewStates.Gone;
                tv_rpt_type.Visibility = ViewStates.Gone;
            }
            else if (_option == MyEnum.LT_Activity_Options.travellling.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "TRAVELLING REPORT";
                spinner_rpt_type.Visibility = ViewStates.Visible;
                tv_rpt_type.Visibility = ViewStates.Visible;
            }
            else if (_option == MyEnum.LT_Activity_Options.task_repot.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "TASK REPORT";
                spinner_rpt_type.Visibility = ViewStates.Gone;
                tv_rpt_type.Visibility = ViewStates.Gone;
            }
            else if (_option == MyEnum.LT_Activity_Options.task_report_own.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "MY TASK REPORT";
                spinner_rpt_type.Visibility = ViewStates.Gone;
                tv_rpt_type.Visibility = ViewStates.Gone;
            }
            else if (_option == MyEnum.LT_Activity_Options.visit_report.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "VISIT REPORT";
            }
            else if (_option == MyEnum.LT_Activity_Options.tour_report.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "TOUR REPORT";
                spinner_rpt_type.Visibility = ViewStates.Gone;
                tv_rpt_type.Visibility = ViewStates.Gone;
            }
            else if (_option == MyEnum.LT_Activity_Options.bill_report.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "BILL REPORT";
            }
            else if (_option == MyEnum.LT_Activity_Options.vehicle_report.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "VEHICLE METER REPORT";
                spinner_rpt_type.Visibility = ViewStates.Gone;
                tv_rpt_type.Visibility = ViewStates.Gone;
            }
            else if (_option == MyEnum.LT_Activity_Options.collection_report.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "COLLECTION REPORT";
            }
            else if (_option == MyEnum.LT_Activity_Options.leave_report.ToString())
            {
                FindViewById<TextView>(Resource.Id.tv_header).Text = "LEAVE REPORT";
                spinner_rpt_type.Visibility = ViewStates.Gone;
                tv_rpt_type.Visibility = ViewStates.Gone;
            }



            // Focus goes to the root layout so the screen does not open with focus on one of its
            // child views.
            FindViewById<RelativeLayout>(Resource.Id.rlay_root).RequestFocus();

            // Errors while theming the header are swallowed so they cannot stop the screen from
            // opening.
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.llout_header));

                //Get title in string format.
                var title_string = new CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_header).Text);

            }
            catch (Exception) { }

        }

        /// <summary>
        /// The from and to date fields open the same picker and differ only by the target number
        /// they pass.
        /// </summary>
        void HandleEvents()
        {
            btn_hide.Click += Btn_hide_Click;
            btn_get_location.Click += btn_get_location_OnClick;
            spinner_department.ItemSelected += Spinner_Department_ItemSelected;
            spinner_location.ItemSelected += Spinner_Location_ItemSelected;
            lv_curr_user.ItemClick += Lv_curr_user_ItemClick;
            btn_attendance_report.Click += Btn_attendance_report_Click;

            // Target 1 makes UpdateDisplay write into tv_fr_date, and target 2 into tv_to_date.
            tv_fr_date.Click += (a, c) => { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += (a, c) => { ShowDatePickerDialog(tv_to_date, 2); };
        }

        /// <summary>
        /// The department spinner is loaded first so its current position can give the department
        /// code that filters the locations. Each list is fetched separately from the adapter that
        /// fills its spinner, so the two sources must return rows in the same order.
        /// </summary>
        void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().LT_Load_Department_With_All(this, spinner_department);

                list_department = new TempDatabase_Update().Get_Department_List_With_All();

                // Right after loading, the selected position is the spinner's current item; an
                // empty department list throws here, the catch swallows it, and IsInitial then
                // stays true.
                string _dept = list_department[spinner_department.SelectedItemPosition]._Code;

                list_location = new MyCommon_BLL().LT_Get_Location(_dept);
                // Passed through Master_Object_With_All, the same way the handlers below do it, so
                // this list and the spinner loaded from it stay aligned.
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                list_user = new TempDatabase_Update().Get_Officer_List_With_All();
                new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);

                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                list_report_format = new TempDatabase_Update().Get_Report_Format_List();

                // Each option maps to its own code string given to LT_Get_Report_Info; with no
                // match list_report_type stays null, and the report button later fails inside its
                // try block.
                if (_option == MyEnum.LT_Activity_Options.attendance.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("2");
                }
                else if (_option == MyEnum.LT_Activity_Options.location_service_off.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("3");
                }
                else if (_option == MyEnum.LT_Activity_Options.travellling.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("4");
                }
                else if (_option == MyEnum.LT_Activity_Options.task_repot.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("5");
                }
                else if (_option == MyEnum.LT_Activity_Options.task_report_own.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("6");
                }
                else if (_option == MyEnum.LT_Activity_Options.visit_report.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("8");
                }
                else if (_option == MyEnum.LT_Activity_Options.tour_report.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("9");
                }
                else if (_option == MyEnum.LT_Activity_Options.bill_report.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("10");
                }
                else if (_option == MyEnum.LT_Activity_Options.vehicle_report.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("11");
                }
                else if (_option == MyEnum.LT_Activity_Options.collection_report.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("12");
                }
                else if (_option == MyEnum.LT_Activity_Options.leave_report.ToString())
                {
                    list_report_type = new MyCommon_BLL().LT_Get_Report_Info("13");
                }
               
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);

                // Cleared only after every spinner is loaded; if any step above throws, it stays
                // true and the department and location handlers keep returning early.
                IsInitial = false;

                // Both dates start at the login date; ShowDatePickerDialog later parses this text
                // with Convert.ToDateTime.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;


            }
            catch (Exception) { }
        }

        /// <summary>
        /// Toggles the filter panel and swaps the button image to match: "show" while the panel is
        /// hidden, "eye_small" while it is visible.
        /// </summary>
        private void Btn_hide_Click(object sender, EventArgs e)
        {
            if (lout_top.Visibility == ViewStates.Visible)
            {
                lout_top.Visibility = ViewStates.Gone;
                btn_hide.SetBackgroundResource(Resource.Drawable.show);
            }
            else
            {
                lout_top.Visibility = ViewStates.Visible;
                btn_hide.SetBackgroundResource(Resource.Drawable.eye_small);
            }
        }

        /// <summary>
        /// An empty field opens the picker at today's date, otherwise at the date parsed from the
        /// field's text. The target is saved in Option before the picker is shown so OnDateSet
        /// knows which field to update.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control,int local_option)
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

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)

        {
            // The picker's month is zero-based, so 1 is added; a monthOfYear of 0 becomes month 1.
            DateTime selectedDate = new DateTime(year, (monthOfYear + 1), dayOfMonth);

            UpdateDisplay(selectedDate);

        }

        /// <summary>
        /// Dates are written as zero-padded year-month-day text, which is the form later parsed for
        /// validation and sent in requests.
        /// </summary>
        void UpdateDisplay(DateTime selectedDate)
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
        /// A new department changes which locations exist, so the location list and its spinner are
        /// rebuilt first and then the users are reloaded for the new department and location pair.
        /// </summary>
        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial)
                {
                    return;
                }

                //Get Location
                string _dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(_dept_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                //Get User
                Load_User();
            }
            catch { }

        }


        /// <summary>
        /// A new location only narrows the user list, so the departments and locations stay as they
        /// are.
        /// </summary>
        private void Spinner_Location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial)
                {
                    return;
                }

                //Get User
                Load_User();
            }
            catch { }
        }

        /// <summary>
        /// Reads both codes from the lists at the spinners' current positions, so list_location
        /// must already match the location spinner, as the department handler makes sure before
        /// calling this.
        /// </summary>
        void Load_User()
        {
            try
            {
                if (IsInitial == false)
                {
                    string _dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                    string _loc_code = list_location[spinner_location.SelectedItemPosition]._Code;

                    list_user = new MyCommon_BLL().LT_Get_User(_dept_code, _loc_code);
                    list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
                    new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                }
            }
            catch { }
        }


        /// <summary>
        /// Populate_ListView returns as soon as its worker thread is started, so this await does
        /// not wait for the data to arrive.
        /// </summary>
        private async void btn_get_location_OnClick(object sender, EventArgs eventArgs)
        {
            await Populate_ListView();
        }


        /// <summary>
        /// Turns the tapped row into an LT_User_BO, serializes it to JSON and opens
        /// LT_Attendance_UI_Activity with it, the two date texts and the current option.
        /// </summary>
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                //Get value from the list view.
                BO.LT_User_Location_Info_BO bo = _ulist.Count == 0
                                    ? _ulist[e.Position]
                                    : _ulist[e.Position];

                //Convert to User BO.
                BO.LT_User_BO ubo = new BO.LT_User_BO();
                ubo._id = bo._user_id;
                ubo._nm = bo._full_name;
                ubo._dtn = bo._dept_name;
                ubo._dgn = bo._desig_name;
                ubo._ln = bo._loc_name;

                //Start UI activity.
                var i = new Intent(this, typeof(LT_Attendance_UI_Activity));
                i.PutExtra("LT_User_BO", JsonConvert.SerializeObject(ubo));
                // The trimmed date text is itself the format string, so the "yyyy-MM-dd" argument
                // is not inserted and the date goes through as shown in the field.
                i.PutExtra("fr_date", string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd"));
                i.PutExtra("to_date", string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd"));
                i.PutExtra("option",_option);
                StartActivity(i);
            }
            catch (Exception){}
        }


        /// <summary>
        /// Builds an LT_Report_BO from the date fields and spinner selections, checks that the
        /// dates are in order, then on a worker thread calls the web service chosen by _option and
        /// opens the returned file or shows the failure message.
        /// </summary>
        private void Btn_attendance_report_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Result_BO res_bo = new BO.Result_BO();
                BO.Report_BO rep_bo = new BO.Report_BO();
                BO.LT_Report_BO bo = new BO.LT_Report_BO();
                bo._from_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

                // Subtracting the to date from the from date gives a positive day count only when
                // the from date is later; from the 10th to the 8th gives 2, so it is rejected,
                // while the same day gives 0 and passes. Text that cannot be parsed throws into
                // the outer catch and nothing happens.
                if (DateTime.Parse(bo._from_date).Subtract(DateTime.Parse(bo._to_date)).Days > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than From date. Please enter valid date.");
                    return;
                }

                bo._dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                bo._loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                bo._sub_user_id = list_user[spinner_user.SelectedItemPosition]._Code;
                // The report file name comes from the selected report-type row, so this needs
                // list_report_type to have been filled for the current option.
                bo._report_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                // The format list is fetched again here and indexed by the format spinner's
                // position, which relies on it matching the order used to load that spinner.
                bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();
                // Default option value: the attendance, location-service-off and travelling calls
                // keep 2, while the branches below set 5, 2, 3 or 6, 3 or 4 for their own reports.
                bo._option = 2;

                //Start progress dialog.
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The web call and report opening run on a separate thread so the UI stays
                // responsive; every message box is sent back through RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                try
                {
                    if (_option == MyEnum.LT_Activity_Options.attendance.ToString())
                    {
                        rep_bo = new LT_WebService_Access().Report_Get_User_Attendance_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.location_service_off.ToString())
                    {
                        rep_bo = new LT_WebService_Access().Get_Lt_Location_Service_OFF_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.travellling.ToString())
                    {
                        rep_bo = new LT_WebService_Access().Get_Lt_Travelling_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.task_repot.ToString())
                    {
                        bo._option = 5;
                        rep_bo = new LT_WebService_Access().Get_Lt_Task_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.task_report_own.ToString())
                    {
                        bo._option = 2;
                        rep_bo = new LT_WebService_Access().Get_Lt_Task_Own_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.visit_report.ToString())
                    {
                        bo._option = 3;
                        // For the visit report, a selected report-type row with code "5" raises
                        // the option from 3 to 6.
                        if (list_report_type[spinner_rpt_type.SelectedItemPosition]._Code == "5")
                        { bo._option = 6; }

                        rep_bo = new LT_WebService_Access().Get_Lt_Customer_Visit_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.tour_report.ToString())
                    {
                        bo._option = 3;
                        rep_bo = new LT_WebService_Access().Get_Lt_Tour_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.bill_report.ToString())
                    {
                        bo._option = 3;
                        rep_bo = new LT_WebService_Access().Get_Lt_Bill_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.vehicle_report.ToString())
                    {
                        bo._option = 3;
                        rep_bo = new LT_WebService_Access().Get_Lt_Vehicle_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.collection_report.ToString())
                    {
                        bo._option = 3;
                        rep_bo = new LT_WebService_Access().Get_Lt_Collection_Report(bo);
                    }
                    else if (_option == MyEnum.LT_Activity_Options.leave_report.ToString())
                    {
                        bo._option = 4;
                        rep_bo = new LT_WebService_Access().Get_Leave_Report(bo);
                    }

                    // On success the report bytes go to Show_Report; otherwise the service's own
                    // message is shown to the user.
                    if (rep_bo._res_status)
                    {
                        // Show_Report gets the file bytes, the shared report name, the chosen
                        // format code and this activity, and its result is checked so that a
                        // failure to open is also reported.
                        res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);

                        if (!res_bo._Result)
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, res_bo._Message);
                            });
                        }
                    }
                    else if (!rep_bo._res_status)
                    {
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, rep_bo._res_message);
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the service call or Show_Report is shown as its message
                    // text instead of crashing the worker thread.
                    RunOnUiThread(() =>
                    {
                        new MyMessageForm().Information_Message(this, ex.Message);
                    });
                }

                    //Dismiss progress dialog.
                    prodialog.Dismiss();

                })).Start();
            }
            catch (Exception){}
        }

        /// <summary>
        /// Builds an LT_User_BO with op 1 from the current filters, fetches current location info
        /// for the matching users, and binds the rows to lv_curr_user with a total count.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                prodialog.Show();
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        BO.LT_User_BO bo = new BO.LT_User_BO();
                        bo._id = _me._uid.ToString();
                        // The filter codes are read from the spinner positions at the moment the
                        // worker thread runs.
                        bo._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                        bo._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                        bo._eby = list_user[spinner_user.SelectedItemPosition]._Code;

                        bo._cc = _me._cc;
                        bo._op = 1;

                        // Whatever follows this await, including the dismissal of the dialog, runs
                        // only after the service call finishes.
                        List<BO.LT_User_Location_Info_BO> ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(bo);
                        // Stored in the field so later row clicks index into the same rows the new
                        // adapter shows.
                        _ulist = ulist;

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_ulist != null)
                                {
                                    // A fresh adapter replaces the old one on each load; for three
                                    // rows the label reads "List of User, Total [3]".
                                    adapter_listview = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.listview_lt_curr_loc, _ulist, 2);
                                    lv_curr_user.Adapter = adapter_listview;
                                    tv_total_items.Text = "List of User, Total [" + lv_curr_user.Count.ToString() + "]";
                                    tv_total_items.Visibility = ViewStates.Visible;
                                }

                                // An empty result leaves an empty list with a zero total and adds
                                // a short toast.
                                if (_ulist.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }

                                // Lets the list view scroll inside a scrolling parent.
                                lv_curr_user.NestedScrollingEnabled = true;
                            }
                            catch (Exception) { }
                        });

                    }
                    catch (Exception) { }

                    //Dismiss progress dialog.
                    prodialog.Dismiss();

                })).Start();

            }
            catch (Exception){}
        }


    }
}
