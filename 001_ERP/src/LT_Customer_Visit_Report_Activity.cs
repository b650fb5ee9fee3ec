/*
 * Builds a customer visit report screen with spinners for department, location, user, customer,
 * visit type, report type and output format, plus a from/to date pair. Initial_View fills every
 * spinner from local lists and keeps each list in a field, because later handlers turn a spinner's
 * SelectedItemPosition back into a _Code by indexing the matching list. Changing the department
 * reloads locations and users, and changing the location reloads users, but only after IsInitial
 * has been cleared. One button fetches current user locations into a list view whose rows open
 * LT_Attendance_UI_Activity. Another checks the dates and requests a report file that MyCommon_BLL
 * shows. Both network paths run on a new thread and return to the UI through RunOnUiThread.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Globalization;
using BO;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        Button btn_get_location, btn_attendance_report;

        /// <summary>
        /// Logged-in user, read from the local database in FindViews. Its _uid and _cc go into
        /// every request, and its _login_date gives the default dates.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Rows last returned by the location query. The list view adapter and the row click
        /// handler both index into this list by position.
        /// </summary>
        List<LT_User_Location_Info_BO> _ulist = new List<LT_User_Location_Info_BO>();
        LT_Adapter_Listview_CurrLoc adapter_listview;

        /// <summary>
        /// True while Initial_View fills the spinners, so the department and location handlers
        /// return early instead of reloading lists. It is cleared only after every spinner has
        /// loaded, so if Initial_View throws before that point it stays true.
        /// </summary>
        bool IsInitial = true;
        SpinnerAdapterCommon adapter;

        Spinner spinner_department, spinner_location, spinner_user, spinner_rpt_format, spinner_rpt_type, spinner_customer, spinner_comm_type;
        /// <summary>
        /// Each list is kept in the same order as its spinner's items, so
        /// list[spinner.SelectedItemPosition]._Code gives the code of the chosen entry.
        /// </summary>
        List<Master_BO> list_department, list_location, list_user, list_report_type, list_report_format, list_customer, list_visit_type;

        Button btn_hide;
        LinearLayout lout_top;
        ListView lv_curr_user;
        TextView tv_total_items, tv_fr_date, tv_to_date, tv_rpt_type;

        DatePickerFragment dialog;
        /// <summary>
        /// Tells UpdateDisplay which date field the open picker writes to: 1 means from, 2 means
        /// to.
        /// </summary>
        int Option;

        bool IsVisible = true;
        /// <summary>
        /// Value of the "option" intent extra, passed on unchanged to LT_Attendance_UI_Activity.
        /// </summary>
        string _option = "";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.attendance_and_traking_details_activity);
            FindViews();
            HandleEvents();
            Initial_View();
        }


        private void FindViews()
        {
            _me = new ERP.DataBase().LT_User_Own_Info_Select();
            new ERP.MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.activity_image_cropImageView));

            spinner_department = FindViewById<Spinner>(Resource.Id.LT_att_spin_dept);
            spinner_location = FindViewById<Spinner>(Resource.Id.LT_att_spin_location);
            // The user and customer spinners are bound to these two ids. In the report request
            // their codes go to _sub_user_id and _desig_code.
            spinner_user = FindViewById<Spinner>(Resource.Id.LT_att_spin_cust);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.LT_att_spin_rpt_type);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.LT_att_spin_out_format);
            spinner_customer = FindViewById<Spinner>(Resource.Id.LT_att_spin_cust_desig);
            spinner_comm_type = FindViewById<Spinner>(Resource.Id.LT_att_spin_other);

            btn_hide = FindViewById<Button>(Resource.Id.LT_att_btn_hide);
            lout_top = FindViewById<LinearLayout>(Resource.Id.LT_att_lout_top);

            btn_get_location = FindViewById<Button>(Resource.Id.LT_attendance_btn_get_loc);
            btn_attendance_report = FindViewById<Button>(Resource.Id.LT_att_btn_rpt);
            lv_curr_user = FindViewById<ListView>(Resource.Id.LT_att_lv_curr_user);
            tv_total_items = FindViewById<TextView>(Resource.Id.tv_no_of_pictures);
            tv_fr_date = FindViewById<TextView>(Resource.Id.LT_att_btn_from);
            tv_to_date = FindViewById<TextView>(Resource.Id.LT_att_btn_to);
            tv_rpt_type = FindViewById<TextView>(Resource.Id.LT_att_btn_rptt);
            // Stays hidden until a location query returns a list; it then shows the row count.
            tv_total_items.Visibility = ViewStates.Gone;

            _option = Intent.GetStringExtra("option");
            FindViewById<TextView>(Resource.Id.activity_txt_title).Text = "VISIT REPORT";
            FindViewById<RelativeLayout>(Resource.Id.LT_LI_relative_clear_focus).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.LT_LI_lout_toolbar));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                string ddd = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.activity_txt_title).Text);
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
            btn_hide.Click += Btn_hide_Click;
            btn_get_location.Click += btn_get_location_OnClick;
            spinner_department.ItemSelected += Spinner_Department_ItemSelected;
            spinner_location.ItemSelected += Spinner_Location_ItemSelected;
            lv_curr_user.ItemClick += Lv_curr_user_ItemClick;
            btn_attendance_report.Click += Btn_attendance_report_Click;
            // Both date fields share one picker path. The number tells UpdateDisplay which field
            // receives the chosen date.
            tv_fr_date.Click += delegate {
                ShowDatePickerDialog(tv_fr_date, 1);
            };
            tv_to_date.Click += delegate {
                ShowDatePickerDialog(tv_to_date, 2);
            };
        }

        /// <summary>
        /// Toggles the filter panel and swaps the arrow image to match: down when the panel is
        /// hidden, up when it is shown.
        /// </summary>
        private void Btn_hide_Click(object sender, EventArgs e)
        {
            if (lout_top.Visibility == ViewStates.Visible)
            {
                lout_top.Visibility = ViewStates.Gone;
                btn_hide.SetBackgroundResource(Resource.Drawable.down_ar);
            }
            else
            {
                lout_top.Visibility = ViewStates.Visible;
                btn_hide.SetBackgroundResource(Resource.Drawable.up_ar);
            }
        }

        private void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().LT_Load_Department_With_All(this, spinner_department);
                list_department = new TempDatabase_Update().Get_Department_List_With_All();

                // The department spinner is loaded first. Its selected position right after
                // loading picks the department whose locations are loaded next.
                string st_dept = list_department[spinner_department.SelectedItemPosition]._Code;

                list_location = new MyCommon_BLL().LT_Get_Location(st_dept);
                // The location list passes through Master_Object_With_All before binding, the same
                // two steps the department handler uses.
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                // At start the user spinner gets the full officer list. Later department or
                // location changes narrow it through Load_User.
                list_user = new TempDatabase_Update().Get_Officer_List_With_All();                
                new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);

                Load_Customer();

                list_visit_type = new TempDatabase_Update().Get_Customer_Visit_Type_List_With_All();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_comm_type, list_visit_type);

                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                list_report_format = new TempDatabase_Update().Get_Report_Format_List();

                // Report types are looked up with key "8". The chosen entry's _Name_One becomes
                // the report file name, and its _Code selects the request option.
                list_report_type = new MyCommon_BLL().LT_Get_Report_Info("8");
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);

                // Cleared before the dates are set, so from here on spinner selections trigger the
                // cascading reloads.
                IsInitial = false;
                // Both dates start at the user's login date, so the default range is that single
                // day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {
            }
        }

        private void Load_Customer()
        {
            try
            {
                list_customer = new TempDatabase_Update().Get_Customer_List_With_All();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_customer, list_customer);
            }
            catch(Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker at today's date. Otherwise the field text is parsed
            // with Convert.ToDateTime, which throws if the current culture cannot read it as a
            // date.
            if (tv_control.Text == "")
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            else
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);

            // Option is set before Show so that OnDateSet writes to the field that opened the
            // picker.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based, hence the +1: a monthOfYear of 0 becomes month 1,
            // January.
            System.DateTime selectedDate = new System.DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        void UpdateDisplay(System.DateTime selectedDate)
        {
            // Dates are written as yyyy-MM-dd. Any Option other than 1 or 2 writes the same date
            // to both fields.
            if (Option == 1)
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else if (Option == 2)
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Skips the reload while Initial_View is still filling the spinners.
                if (IsInitial) return;

                // A new department reloads the location spinner with that department's locations.
                // It then reloads the user spinner, which depends on both.
                string st_dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(st_dept_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                Load_User();
            }
            catch
            {

            }
        }
        private void Spinner_Location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial) return;
                // A location change reloads only the users; the department stays as chosen.
                Load_User();
            }
            catch
            {

            }
        }

        private void Load_User()
        {
            try
            {
                if (!IsInitial)
                {
                    // Users are filtered by the selected department and location codes and then
                    // passed through Master_Object_With_All before binding, the same as locations.
                    string st_dept = list_department[spinner_department.SelectedItemPosition]._Code;
                    string st_location = list_location[spinner_location.SelectedItemPosition]._Code;
                    list_user = new MyCommon_BLL().LT_Get_User(st_dept, st_location);
                    list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
                    new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                }
            }
            catch
            {

            }
        }

        private async void btn_get_location_OnClick(object sender, EventArgs eventArgs)
        {
            // Populate_ListView returns as soon as its worker thread starts, so this await does
            // not wait for the data.
            await Populate_ListView();
        }

        private async Task Populate_ListView()
        {

            try
            {
                // The progress dialog is shown here, and the worker thread dismisses it when it
                // finishes.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

                try
                {
                    prodialog.Show();

                    // Spinner selections are read inside the worker thread, so the request uses
                    // whatever is selected when the thread runs.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            LT_User_BO bo = new LT_User_BO();
                            bo._id = _me._uid.ToString();
                            bo._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                            bo._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                            bo._eby = list_user[spinner_user.SelectedItemPosition]._Code;
                            bo._cc = _me._cc;
                            // The request carries the user id, the company code and the selected
                            // department, location and user codes, with _op set to 1.
                            bo._op = 1;
                            _ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(bo);

                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (_ulist != null)
                                    {
                                        // The adapter is built with the row layout and mode 2. The
                                        // total shown is taken from the list view's count after
                                        // the adapter is set.
                                        adapter_listview = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.LT_TeamTracking_DTS_Listview_Items, _ulist, 2);
                                        lv_curr_user.Adapter = adapter_listview;
                                        tv_total_items.Text = "List of User, Total [" + lv_curr_user.Count.ToString() + "]";
                                        tv_total_items.Visibility = ViewStates.Visible;
                                    }

                                    // An empty result still replaces the adapter, which clears the
                                    // list, and a toast is shown as well.
                                    if (_ulist.Count == 0)
                                    {
                                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                    }

                                    lv_curr_user.NestedScrollingEnabled = true;
                                }
                                catch (Exception ex)
                                {
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                        }
                        // Runs after the try block, so the dialog is dismissed whether or not the
                        // request failed.
                        prodialog.Dismiss();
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

        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                LT_User_Location_Info_BO bo = _ulist.Count == 0 ? _ulist[e.Position] : _ulist[e.Position];
                // Only the id, name, department, designation and location are copied into the
                // LT_User_BO that travels to the next screen as JSON.
                LT_User_BO personinfo = new LT_User_BO();
                personinfo._id = bo._user_id;
                personinfo._nm = bo._full_name;
                personinfo._dtn = bo._dept_name;
                personinfo._dgn = bo._desig_name;
                personinfo._ln = bo._loc_name;

                var nextScreen = new Intent(this, typeof(LT_Attendance_UI_Activity));
                nextScreen.PutExtra("LT_User_BO", JsonConvert.SerializeObject(personinfo));
                // The format string has no placeholders, so string.Format returns the trimmed
                // field text unchanged.
                nextScreen.PutExtra("fr_date", string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd"));
                nextScreen.PutExtra("to_date", string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd"));
                nextScreen.PutExtra("option", _option);
                StartActivity(nextScreen);
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_attendance_report_Click(object sender, EventArgs e)
        {
            try
            {
                Result_BO res_bo = new Result_BO();
                Report_BO rep_bo = new Report_BO();
                LT_Report_BO bo = new LT_Report_BO();
                bo._from_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

                DateTime frDate = DateTime.Parse(bo._from_date.ToString());
                DateTime toDate = DateTime.Parse(bo._to_date.ToString());
                // Subtracts To from From. A from date 3 days after the to date gives Days = 3 and
                // is rejected; equal dates give 0 and pass. Days counts whole days, so a
                // difference shorter than a day counts as 0.
                TimeSpan date_difference = frDate.Subtract(toDate);
                int daydiff = date_difference.Days;

                if (daydiff > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than From date. Please enter valid date.");
                }
                else
                {
                    // Each code comes from indexing the list stored for that spinner with its
                    // selected position. The customer spinner's code is sent as _desig_code and
                    // the visit type's code as _op1.
                    bo._dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                    bo._loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                    bo._sub_user_id = list_user[spinner_user.SelectedItemPosition]._Code;
                    bo._desig_code = list_customer[spinner_customer.SelectedItemPosition]._Code;
                    bo._op1 = list_visit_type[spinner_comm_type.SelectedItemPosition]._Code;
                    bo._report_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    // Format codes come from a fresh Get_Report_Format_List call, indexed by the
                    // format spinner's position.
                    bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    bo._user_id = _me._uid.ToString();
                    bo._cc = _me._cc.ToString();
                    // This value is overwritten on the worker thread before the request is sent.
                    bo._option = 2;

                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                    prodialog.Show();

                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            // Option 3 is the default request; report type code "5" switches it to
                            // 6.
                            bo._option = 3;
                            if (list_report_type[spinner_rpt_type.SelectedItemPosition]._Code == "5")
                                bo._option = 6;

                            // The call is not awaited: it runs and returns its Report_BO on the
                            // worker thread.
                            rep_bo = new LT_WebService_Access().Get_Lt_Customer_Visit_Report(bo);

                            if (rep_bo._res_status)
                            {
                                // On success, the file bytes, the report name from MyStatic_Class
                                // and the chosen format go to Show_Report. Only a failed result
                                // produces a message, and it is posted to the UI thread.
                                res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);
                                if (!res_bo._Result)
                                    RunOnUiThread(() =>
                                    {
                                        new MyMessageForm().Information_Message(this, res_bo._Message);
                                    });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, rep_bo._res_message);
                                });
                            }


                        }
                        catch (Exception ex)
                        {
                            // An exception on this worker is shown as a message on the UI thread,
                            // whereas the location list path ignores errors.
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, ex.Message);
                            });
                        }
                        // Runs after both success and failure, so the loading dialog is closed
                        // once the worker finishes.
                        prodialog.Dismiss();
                    })).Start();
                }
            }
            catch (Exception ex)
            {

            }
        }

    }
}
