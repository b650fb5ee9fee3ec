/*
 * Drives an Android screen for listing and editing departments, each with a name, a start and end
 * time of day, an interval and a status. On start it fills the status spinner, clears the form and
 * loads the department list from a web service on a background thread, rebinding the list view on
 * the UI thread. Tapping a row copies that department into the form; the send and delete buttons
 * turn the form into a department object with an operation code and post it through the same
 * service call. The `Option` field tells the shared time picker callback which time field to
 * write. Any successful send or delete sets `_is_modified`, so the next back press reloads cached
 * static data instead of leaving.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "Department Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Department_Setup_Activity : Activity, TimePickerDialog.IOnTimeSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the logged-in user's record from the local database; its
        /// `_uid`, `_cc` and `_has_access_mm` values are read by the save, load and back-press
        /// paths.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Set only after the service accepts a send or delete, and cleared when OnBackPressed
        /// starts its reload.
        /// </summary>
        bool _is_modified = false;
        Adapter_Listview_Department adapter_listview;
        private ListView lv_department;
        private Spinner spinner_status;
        private List<Master_BO> list_status;
        private TextView tv_dept_unique_code;
        private EditText et_dept_name;
        private TextView tv_fr_date, tv_to_date;
        private EditText et_interval;
        private TextView tv_total_items;
        Button btn_new, btn_send, btn_undo, btn_delete;
        /// <summary>
        /// Holds the rows last bound to the list view, so a row position from ItemClick indexes
        /// straight into it; each reload replaces it.
        /// </summary>
        List<LT_Department_BO> list_dept = new List<LT_Department_BO>();
        /// <summary>
        /// Set to 1 by the start-time field and 2 by the end-time field just before the picker
        /// opens; ShowTimePickerDialog and UpdateDisplay both read it to pick which field they use.
        /// </summary>
        int Option;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_lt_department);
            // FindViews must run first, since Initial_View and HandleEvents use the view fields it
            // assigns.
            this.FindViews();
            Initial_View();
            this.HandleEvents();
        }

        void FindViews()
        {
            // Read before any other view work because later handlers take the user id and company
            // code from `_me`.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.title).Text = "DEPARTMENT SETUP";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.image_user));
            tv_dept_unique_code = FindViewById<TextView>(Resource.Id.tv_unique_code);
            et_dept_name = FindViewById<EditText>(Resource.Id.et_name);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_from_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            et_interval = FindViewById<EditText>(Resource.Id.et_interval);
            spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
            tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
            lv_department = FindViewById<ListView>(Resource.Id.listview);
            btn_new = FindViewById<Button>(Resource.Id.btn_new);
            btn_send = FindViewById<Button>(Resource.Id.buttonsend);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            FindViewById<RelativeLayout>(Resource.Id.rootview).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.header));
                TextInfo ti = new CultureInfo("en-US", false).TextInfo;
                ti.ToTitleCase(FindViewById<TextView>(Resource.Id.title).Text);
            }
            catch (Exception) { }
        }

        void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().Load_Status(this,spinner_status);
                // Spinner positions are matched by index against this list when a row is shown, so
                // it must be in the same order as the spinner's items.
                list_status = new TempDatabase_Update().Get_Status_List(); 

                Clear_View();
                btn_new.Visibility = Android.Views.ViewStates.Gone;
                btn_undo.Visibility = Android.Views.ViewStates.Gone;
                btn_undo.Visibility = Android.Views.ViewStates.Visible;
                btn_send.Visibility = Android.Views.ViewStates.Visible;
                Populate_ListView(1);
            }
            catch (Exception) { }
        }

        void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += (a, c) => { Option = 1; this.ShowTimePickerDialog(); };
                tv_to_date.Click += (a, c) => { Option = 2; this.ShowTimePickerDialog(); };
                btn_new.Click += Button_btn_new_Click;
                btn_undo.Click += Btn_undo_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_delete_Click;
                lv_department.ItemClick += Lv_department_ItemClick;
            }
            catch (Exception) { }
        }

        private void Lv_department_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // A typed name with no unique code means an unsaved entry is being made; loading a
                // row would overwrite it, so the user must press undo first.
                if (et_dept_name.Text.Trim() != "" && tv_dept_unique_code.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
                    return;
                }
                Clear_View();
                LT_Department_BO o = new LT_Department_BO();
                // Positions line up with `list_dept` because the adapter was built from that same
                // list.
                o = list_dept[e.Position];                
                et_dept_name.Text = o._name;
                tv_dept_unique_code.Text = o._uni_id+"";
                et_dept_name.Text = o._name;
                tv_fr_date.Text = o._from;
                tv_to_date.Text = o._to;
                et_interval.Text = o._interval;

                try
                {
                    // Selects the spinner entry whose code equals the row's status; if none
                    // matches, the spinner keeps its current selection.
                    for (int i = 0; i < list_status.Count; i++)
                    {
                        if (o._status.Equals(list_status[i]._Code))
                        {
                            spinner_status.SetSelection(i);
                            break;
                        }
                    }
                }
                catch { }
                
                btn_new.Visibility = Android.Views.ViewStates.Gone;
                btn_undo.Visibility = Android.Views.ViewStates.Visible;
                btn_send.Visibility = Android.Views.ViewStates.Visible;
                btn_delete.Visibility = Android.Views.ViewStates.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Clears the form, which also empties the unique code, so the next send goes out as a new
        /// entry (operation 1), and hides delete since nothing is selected.
        /// </summary>
        void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                btn_new.Visibility = Android.Views.ViewStates.Visible;
                btn_delete.Visibility = Android.Views.ViewStates.Gone;
                btn_undo.Visibility = Android.Views.ViewStates.Visible;
                btn_send.Visibility = Android.Views.ViewStates.Visible;
            }
            catch { }
        }

        private void ShowTimePickerDialog()
        {
            try
            {
                // Defaults the picker to the current time when the chosen field is empty.
                int k = DateTime.Now.Hour;
                int j = DateTime.Now.Minute;

                try
                {
                    // Field text is expected as "HH:mm"; a value without a colon throws on index
                    // 1, and the catch keeps the current-time defaults.
                    if (Option == 1 && tv_fr_date.Text.Trim()!="")
                    {
                        k = new MyCommon_BLL().Convert_Integer_Value(tv_fr_date.Text.Trim().Split(':')[0]);
                        j = new MyCommon_BLL().Convert_Integer_Value(tv_fr_date.Text.Trim().Split(':')[1]);
                    }
                    else if (Option == 2 && tv_to_date.Text.Trim() != "")
                    {
                        k = new MyCommon_BLL().Convert_Integer_Value(tv_to_date.Text.Trim().Split(':')[0]);
                        j = new MyCommon_BLL().Convert_Integer_Value(tv_to_date.Text.Trim().Split(':')[1]);
                    }
                }
                catch (Exception) { }
                // This activity is passed as the listener, so the picked time comes back through
                // OnTimeSet.
                TimePickerFragment frag = new TimePickerFragment(this, k, j, this);
                frag.Show(FragmentManager, null);
            }
            catch (Exception) { }
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            UpdateDisplay(hourOfDay, minute);
        }

        private void UpdateDisplay(int selectedHours, int selectedMinutes)
        {
            try
            {
                // Pads single digits so the field always reads "HH:mm", e.g. 7 and 5 become
                // "07:05", which the picker and TimeSpan parsing can read back.
                string _hh = selectedHours.ToString().Length == 1 ? "0" + selectedHours.ToString() : selectedHours.ToString();
                string _mm = selectedMinutes.ToString().Length == 1 ? "0" + selectedMinutes.ToString() : selectedMinutes.ToString();
                // Any value other than 1 writes the end time.
                if (Option == 1)
                {
                    tv_fr_date.Text = _hh + ":" + _mm;
                }
                else
                {
                    tv_to_date.Text = _hh + ":" + _mm;
                }
            }
            catch (Exception) { }
        }

        void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // The yes and no handlers are attached to buttons inside the dialog's own layout,
                // so they can only be found after Show has created the view.
                Android.App.AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send?").Create(); ad.Show();
                ad.FindViewById<Button>(Resource.Id.yes_button).Click += (a, c) =>
                {
                    ad.Dismiss();
                    bool is_save = true;
                    Result_BO o_result = new Result_BO();
                    LT_Department_BO o = new LT_Department_BO();
                    // The operation code comes from Get_User_Object: 1 with no unique code, 2 with
                    // one.
                    o = Get_User_Object();
                    // Every check runs in turn and each failure overwrites the message, so the
                    // toast shows the last failing rule, e.g. a blank name and interval "0" report
                    // only the interval message.
                    if (o._name == "")
                    {
                        o_result._Message = "Please enter department name.";
                        is_save = false;
                    }
                    if (o._from == "")
                    {
                        o_result._Message = "Please enter location start time.";
                        is_save = false;
                    }
                    if (o._to == "")
                    {
                        o_result._Message = "Please enter location end time.";
                        is_save = false;
                    }

                    // The interval must convert to a whole number from 1 to 60, so "0" and "61"
                    // are both rejected.
                    if (new MyCommon_BLL().Convert_Integer_Value(o._interval) < 1)
                    {
                        o_result._Message = "Please enter right interval period.";
                        is_save = false;
                    }

                    if (new MyCommon_BLL().Convert_Integer_Value(o._interval) > 60)
                    {
                        o_result._Message = "Please enter right interval period between 1 and 60.";
                        is_save = false;
                    }

                    TimeSpan st_t, en_t;
                    // Both times parse as time-of-day spans such as "09:30"; if either fails,
                    // saving stops without setting its own message.
                    if (!TimeSpan.TryParse(o._from, out st_t) || !TimeSpan.TryParse(o._to, out en_t))
                    {
                        is_save = false;
                    }
                    else if ((en_t - st_t).Hours < 1)
                    {
                        o_result._Message = "Please enter valid start and end time. Difference must be one hour greater.";
                        is_save = false;
                    }

                    if (is_save)
                    {
                        o_result = new LT_WebService_Access().Set_Lt_Department_Ins_Upd_Del(o);
                        if (o_result._Result)
                        {
                            _is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, "Information has sent successfully.");
                            // The list reloads from the service so it shows the stored result,
                            // then the undo click clears the form and resets the buttons.
                            Populate_ListView(1);
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, o_result._Message);
                    }
                };
                ad.FindViewById<Button>(Resource.Id.no_button).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }

        void Btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete?").Create(); ad.Show();
                ad.FindViewById<Button>(Resource.Id.yes_button).Click += (a, c) =>
                {
                    ad.Dismiss();
                    int i = 1;
                    BO.Result_BO o_result = new BO.Result_BO();
                    BO.LT_Department_BO o = new LT_Department_BO();
                    // Builds the object from the current form, which holds the selected row's
                    // unique code, then replaces the operation with 3.
                    o = Get_User_Object();
                    o._op = 3;
                    if (i != 0)
                    {
                        o_result = new LT_WebService_Access().Set_Lt_Department_Ins_Upd_Del(o);
                        if (o_result._Result)
                        {
                            _is_modified = true;
                            // Both outcomes show the message text returned by the service rather
                            // than a fixed string.
                            new MyMessageForm().Succesfull_Message(this, o_result._Message);
                            Populate_ListView(1);
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, o_result._Message);
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, o_result._Message);
                    }
                };
                ad.FindViewById<Button>(Resource.Id.no_button).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }

        void Button_btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                // Same form reset as undo, but hides the new button while an entry is being made.
                Clear_View();
                btn_new.Visibility = Android.Views.ViewStates.Gone;
                btn_undo.Visibility = Android.Views.ViewStates.Visible;
                btn_send.Visibility = Android.Views.ViewStates.Visible;
            }
            catch { }
        }

        public override void OnBackPressed()
        {
            try
            {
                // After a change the first back press stays on this screen and only reloads data;
                // since the flag is cleared, the next press leaves.
                if (_is_modified)
                {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    try
                    {
                        prodialog.Show();
                        new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                        {
                            try
                            {
                                _is_modified = false;
                                // Calls the reload with 2 when the user's `_has_access_mm` is "1"
                                // and with 1 otherwise.
                                if (_me._has_access_mm == "1")
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                }
                                else
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                                }
                            }
                            catch (Exception) { }
                            prodialog.Dismiss();
                        })).Start();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception)
            {
                base.OnBackPressed();
            }
        }

        private void Clear_View()
        {
            et_dept_name.Text = "";
            tv_fr_date.Text = "";
            tv_to_date.Text = "";
            // The interval resets to "5" rather than blank, so a new entry starts with a value
            // inside the 1 to 60 range.
            et_interval.Text = "5";
            // An empty unique code is what makes Get_User_Object choose operation 1 and makes
            // ItemClick treat a typed name as a new entry.
            tv_dept_unique_code.Text = "";
        }

        /// <summary>
        /// Reads the form into a department object; if a step throws, the fields set before it are
        /// kept and the partly filled object is still returned.
        /// </summary>
        private LT_Department_BO Get_User_Object()
        {
            LT_Department_BO o = new LT_Department_BO();
            try
            {
                o._uni_id = tv_dept_unique_code.Text.Trim();
                o._name = et_dept_name.Text.Trim();
                o._from = tv_fr_date.Text.Trim();
                o._to = tv_to_date.Text.Trim();
                o._interval = et_interval.Text.Trim();
                // Takes the status code by spinner index from a freshly fetched status list,
                // relying on the same order the spinner was loaded with.
                o._status = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
                o._user_id = _me._uid;
                o._c_code = _me._cc;
                // Operation 1 when there is no unique code, 2 when a row was loaded; the delete
                // path overwrites this.
                o._op = tv_dept_unique_code.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception) { }
            return o;
        }

        async System.Threading.Tasks.Task Populate_ListView(int option)
        {
            // Created and shown on the calling thread; the background work dismisses it on the UI
            // thread once the rows are bound or the call fails.
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        LT_Department_BO _source = new LT_Department_BO();
                        // The request uses unique id "0" with the user's company code and
                        // operation 2.
                        _source._uni_id = "0";
                        _source._c_code = _me._cc;
                        _source._op = 2;
                         List<LT_Department_BO> o_LT_Department_BO = await new LT_WebService_Access().Get_Lt_Department_Info(_source);
                         // Stored before the UI update so row clicks and the adapter use the same
                         // list.
                         list_dept = o_LT_Department_BO;
                        base.RunOnUiThread(new Action(() =>
                        {
                             try
                             {
                                 // On a null result the previous adapter and total text stay as
                                 // they are, though `list_dept` is now null.
                                 if (list_dept != null)
                                 {
                                    adapter_listview = new Adapter_Listview_Department(this, Resource.Layout.SiteItem, list_dept, 2);
                                    lv_department.Adapter = adapter_listview;
                                    tv_total_items.Text = "List of Department, Total [" + list_dept.Count.ToString() + "]";
                                 }
                                 lv_department.NestedScrollingEnabled = true;
                            }
                             catch (Exception) { }
                            prodialog.Dismiss();
                        }));
                    }
                    catch (Exception)
                    {
                        // Any exception from the service call is reported on the UI thread with a
                        // generic failure message after the progress dialog closes.
                        base.RunOnUiThread(new Action(() =>
                        {
                            prodialog.Dismiss();
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }));
                    }
                })).Start();
            }
            catch
            {
            }
        }
    }
 
}
