/*
 * Lets the user extend a company's expiry date. The company arrives as JSON in the intent, and the
 * screen shows its code, name, current expiry and officer, and proposes an expiry one month later.
 * On confirmation it sends the chosen date, the officer value and the selected module to a web
 * service, using operation code 1 or 2 for a save and 3 for a delete. OnCreate has to run
 * FindViews before HandleEvents and Initial_View, because both use the view fields it fills. The
 * date picker writes back into the extension date through the Option field. The web call runs on a
 * worker thread and returns to the UI thread to show its result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using FFImageLoading;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Listing orientation and screen size as handled changes keeps the activity from being
    /// recreated on rotation, so its fields and any send in progress survive a turn of the device.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Company_Extended_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the logged-in user's record from the local database; its _uid
        /// and _login_date feed the edit search.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        private TextView tv_name, tv_cdate, tv_ext_date, tv_c_code, tv_cofficer;
        private EditText et_new_officer;
        private Button btn_edit, btn_send, btn_delete, btn_undo;
        private Spinner spinner_module;
        private DatePickerFragment dialog;
        /// <summary>
        /// Its indexes match the spinner positions because the spinner is filled from this list, so
        /// Populate_Bill_Info and the send step map between a position and a _Code by index.
        /// </summary>
        List<BO.Master_BO> _module_list = new List<BO.Master_BO>();
        /// <summary>
        /// The company passed in through the intent; the send takes _c_code from here, not from the
        /// "Code : " label.
        /// </summary>
        BO.LT_Company_BO _com_bo = new BO.LT_Company_BO();
        /// <summary>
        /// Set by ShowDatePickerDialog before the picker opens and read by UpdateDisplay when a
        /// date comes back.
        /// </summary>
        int Option;
        int _option;
        private string _ref_no = "";
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Company_Extend_Activity);
            // Views must be found first, since the event wiring and Initial_View both touch them.
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.toolbar_title).Text = "Company Date Extension";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.login_user_image));
            tv_c_code = FindViewById<TextView>(Resource.Id.tv_c_code);
            tv_name = FindViewById<TextView>(Resource.Id.tv_name);
            tv_cdate = FindViewById<TextView>(Resource.Id.tv_cdate);
            tv_ext_date = FindViewById<TextView>(Resource.Id.tv_ex_date);
            tv_cofficer = FindViewById<TextView>(Resource.Id.tv_cofficer);
            et_new_officer = FindViewById<EditText>(Resource.Id.et_new_officer);
            spinner_module = FindViewById<Spinner>(Resource.Id.spinner_module);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            // Shows edit and send here, but Initial_View later hides edit, so the screen opens
            // with send only.
            Initialize_Button();
            RelativeLayout ll = FindViewById<RelativeLayout>(Resource.Id.linearLayout_Main);
            ll.RequestFocus();
        }
        private void HandleEvents()
        {
            // Only the extension date opens the picker; option 1 is the value UpdateDisplay
            // checks.
            tv_ext_date.Click += (s, m) => { ShowDatePickerDialog(tv_ext_date, 1); };
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
        }
        private void Initial_View()
        {
            try
            {
                // The module list and spinner must be loaded before Populate_Bill_Info, which
                // searches this list to select the company's module.
                _module_list = new TempDatabase_Update().Get_Module_List();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_module, _module_list);
                // Needs the "LT_Company_BO" extra; if it is missing or invalid, the catch skips
                // every later step and the labels and proposed date stay empty.
                _com_bo = JsonConvert.DeserializeObject<BO.LT_Company_BO>(Intent.GetStringExtra("LT_Company_BO"));
                btn_edit.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Visible;
                btn_delete.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Gone;
                Populate_Bill_Info(_com_bo);
                // The proposal is the current expiry plus one month, and AddMonths clamps the day,
                // so a 31 January expiry becomes the last day of February. An expiry not in exact
                // yyyy-MM-dd form makes ParseExact throw, which leaves the field empty, and the
                // send then stops at "Please enter valid date."
                DateTime ext_date = DateTime.ParseExact(_com_bo._expiry_date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                ext_date = ext_date.AddMonths(1);
                tv_ext_date.Text = ext_date.ToString("yyyy-MM-dd");
            }
            catch (Exception ex) { }
        }
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                // An empty field opens the picker on today; otherwise Convert.ToDateTime parses
                // the shown text with the current culture so the picker starts on that date.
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
            // The picker's month is zero-based, so monthOfYear 0 becomes January (1).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        void UpdateDisplay(DateTime selectedDate)
        {
            // Both branches write the extension date as yyyy-MM-dd, the form the send step passes
            // on.
            if (Option == 1)
            {
                tv_ext_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_ext_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                
                    // Sending only starts from the dialog's Yes button. The handlers attach after
                    // Show, to buttons found inside the dialog's own view.
                    AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send?").Create();
                    ad.Show();
                    var _Yes = ad.FindViewById<Button>(Resource.Id.btn_xml_yes);
                    _Yes.Click += (s, m) =>
                    {
                        ad.Dismiss();
                        int o = 1;
                        // The operation code is 1 when the code label is blank and 2 otherwise.
                        // Because Populate_Bill_Info always writes the "Code : " prefix, the label
                        // is non-blank once it has run, which gives code 2.
                        if(tv_c_code.Text.Trim()!="") { o = 2; }
                        Set_Company_Extension_Ins_Upd_Del(o);
                    };
                    var _No = ad.FindViewById<Button>(Resource.Id.btn_xml_no);
                    _No.Click += (s, m) =>
                    {
                        ad.Dismiss();
                    };
               
            }
            catch (Exception ex) { }
        }
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                
                    AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete?").Create();
                    ad.Show();
                    var _Yes = ad.FindViewById<Button>(Resource.Id.btn_xml_yes);
                    _Yes.Click += (s, m) =>
                    {
                        ad.Dismiss();
                        // Delete sends operation 3 through the same method, so the date and
                        // officer fields must still pass its checks.
                        Set_Company_Extension_Ins_Upd_Del(3);
                    };
                    var _No = ad.FindViewById<Button>(Resource.Id.btn_xml_no);
                    _No.Click += (s, m) =>
                    {
                        ad.Dismiss();
                    };
            }
            catch (Exception ex) { }
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO _bo = new BO.LT_User_BO ();
                // Only _id is set, taken from the logged-in user.
                _bo._id = _me._uid;
                
                // Opens the bill search with option 3 and a one-day range, the login date for both
                // ends, under request code 3.
                var intent = new Android.Content.Intent(this, typeof(LT_Bill_Search_Activity));
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_bo));
                intent.PutExtra("option", 3);
                intent.PutExtra("fr_date", _me._login_date );
                intent.PutExtra("to_date", _me._login_date );
                StartActivityForResult(intent, 3);
            }
            catch (Exception ex) { }
        }
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Only restores the edit and send buttons; the field values stay as they are.
            Initialize_Button();
         
        }
        private void Populate_Bill_Info(BO.LT_Company_BO _cbo)
        {
            try
            {
                // Each label carries a prefix, such as "Code : ", ahead of the company value.
                tv_c_code.Text = "Code : " + _cbo._c_code;
                tv_name.Text = "Name : " + _cbo._c_name;
                tv_cdate.Text = "Current Expiry Date : " + _cbo._expiry_date;
                tv_cofficer.Text = "Current Officer : " + _cbo._default_officer;
                // Prefilled so that sending without edits passes the current officer value.
                et_new_officer.Text = _cbo._default_officer;
                // Linear search that stops at the first module whose _Code equals the company's;
                // with no match the spinner keeps its current position.
                for (int i = 0; i < _module_list.Count; i++)
                {
                    if (_cbo._module_id.Equals(_module_list[i]._Code))
                    {
                        spinner_module.SetSelection(i);
                        break;
                    }
                }
            }
            catch (Exception ex) { }
        }

        private void clear_form()
        {
        }
        /// <summary>
        /// The Option parameter hides the field of the same name and carries the operation code
        /// here. The method validates, builds the request and posts it from a worker thread.
        /// </summary>
        private async void Set_Company_Extension_Ins_Upd_Del(int Option)
        {
            try
            {
                if (tv_ext_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }
                // The officer text must convert to a value above zero, or the send stops with a
                // message.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_new_officer.Text) <= 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter officers.");
                    return;
                }

                BO.LT_Company_BO _cbo = new BO.LT_Company_BO();
                _cbo._c_code = _com_bo._c_code;
                // The text itself is the format string, so a date without braces is sent exactly
                // as it is displayed.
                _cbo._expiry_date = String.Format(tv_ext_date.Text.Trim(), "yyyy-MM-dd");
                _cbo._no_of_officer = et_new_officer.Text.Trim();
                _cbo._option = Option.ToString();
                // The spinner position indexes _module_list to get the module code.
                _cbo._module_id = _module_list[spinner_module.SelectedItemPosition]._Code;
                Result_BO rbo = new Result_BO();
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                try
                {
                    prodialog.Show();

                    // The web call runs off the UI thread; every message it shows goes through
                    // RunOnUiThread.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            rbo = await new LT_WebService_Access().Set_Company_Extension(_cbo);

                            if (rbo._Result)
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    // After a successful send the buttons go back to the edit and
                                    // send layout.
                                    Initialize_Button();
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, rbo._Message);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, ex.Message);
                            });
                        }
                        // Runs after a success, a failure or an exception, so the progress dialog
                        // closes in every case.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch
                {
                }

            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Each button layout below starts from this all-hidden state and then shows its own set.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            clear_form();
        }
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }
        /// <summary>
        /// A layout with undo and send.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }

        /// <summary>
        /// Shows all four buttons.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
    }
}
