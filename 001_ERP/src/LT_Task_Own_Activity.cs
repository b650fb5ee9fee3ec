/*
 * Lets the logged-in user write a dated task and send it as a new record, or load an existing one
 * and then update, delete or approve it. OnCreate binds the views and loads the user record, wires
 * the click handlers and fills the date. Edit opens a search screen, and OnActivityResult copies
 * the chosen task into the form. Send, delete and approve all go through Set_Task_Ins_Upd_Del with
 * an option of 1 to 4. That method checks the form, builds a task object and posts it to the web
 * service. The text of tv_unique_id is the shared state: when it is empty, a send creates a new
 * task, and when it holds the loaded task's reference, a send updates that task.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using BO;
using ERP;
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace ERP
{
    /// <summary>
    /// Declaring orientation and screen-size changes means the activity handles them itself instead
    /// of being restarted, so the typed task and the loaded reference survive a rotation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Task_Own_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private LT_Adapter_User_Task_Assign adapter_listview;
        /// <summary>
        /// Replaced in FindViews by the record read from the local database; it supplies _uid, _cc
        /// and _login_date to the form and to every request.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private EditText et_task;
        private TextView tv_date, tv_unique_id;
        private Button btn_edit, btn_send, btn_delete, btn_undo, btn_approve;
        private ListView lv_user;
        private string _ref_no = "";
        private DatePickerFragment dialog;
        private int _option;

        /// <summary>
        /// The order of these calls matters: FindViews fills the view fields and _me before
        /// HandleEvents and Initial_View use them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Task_Own_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // The user record must load before Initialize_Button below, because clear_form reads
            // _me._login_date.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_main_label).Text = "MY TASK";

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_header_user_me));

            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_task = FindViewById<EditText>(Resource.Id.md_et_task);
            tv_unique_id = FindViewById<TextView>(Resource.Id.tv_cur_unique_id);

            lv_user = FindViewById<ListView>(Resource.Id.lv_user);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_approve = FindViewById<Button>(Resource.Id.btn_approve);

            // Puts the screen into its starting state: only Edit and Send are visible and the form
            // is cleared.
            Initialize_Button();

            // Moves the initial focus to the drawer layout rather than to the task field.
            FindViewById<RelativeLayout>(Resource.Id.left_drawer).RequestFocus();

            // Theme errors are swallowed so the screen still opens with its default header.
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_header));
                TextInfo cultureInfo = new CultureInfo("en-US", false).TextInfo;
                cultureInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_main_label).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            // Whichever control is passed, the picked date is written to tv_date by UpdateDisplay.
            tv_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_date, 1);
            };

            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
            btn_approve.Click += Btn_Approve_Click;
        }

        //======================view==========================//

        private async void Initial_View()
        {
            try
            {
                tv_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Opens the picker at today's date when the field is empty, otherwise at the date parsed
        /// from the field's text. Text that Convert.ToDateTime cannot parse throws here. This
        /// activity is passed as the listener, so OnDateSet receives the choice.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so a monthOfYear of 0 becomes month 1, the range
            // DateTime expects.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            // This yyyy-MM-dd text is sent as _td and parsed again by ShowDatePickerDialog when
            // the picker reopens.
            tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }

        //======================Event==========================//
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog's buttons are looked up after Show, once its content view exists.
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                {
                    ad.Dismiss();
                    int Option = 1;
                    // A non-empty reference means a task was loaded through Edit, so option 2
                    // updates it. Otherwise option 1 creates a new one.
                    if (tv_unique_id.Text.Trim() != "")
                    {
                        Option = 2;
                    }
                    Set_Task_Ins_Upd_Del(Option);
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_Delete_Click(object sender, EventArgs e)
        {

            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                {
                    ad.Dismiss();
                    // Delete sends whatever reference is in tv_unique_id as _rfn, which is empty
                    // if no task was loaded.
                    int Option = 3;
                    Set_Task_Ins_Upd_Del(Option);
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_Approve_Click(object sender, EventArgs e)
        {
            // Approve posts option 4 at once, with no confirmation dialog.
            int Option = 4;
            Set_Task_Ins_Upd_Del(Option);
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            // The request code 3 links this launch to the branch in OnActivityResult that takes
            // the chosen task back.
            Intent i = new Intent(this, typeof(LT_Task_Assign_Search_Activity));
            i.PutExtra("option", 3);
            StartActivityForResult(i, 3);
        }

        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Clears the form and the loaded reference, so the next send creates a new task.
            Initialize_Button();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if (requestCode == 3)
                {
                    if ((int)resultCode == (int)Result.Ok)
                    {
                        // This has to run first, because it clears the form. The returned values
                        // are written after it, and calling it later would wipe them.
                        Initialize_Button();
                        // The chosen task arrives as JSON in the LT_Task_BO extra. Its _rfn
                        // becomes the reference that later sends, deletes and approvals act on.
                        LT_Task_BO n = JsonConvert.DeserializeObject<LT_Task_BO>(data.GetStringExtra("LT_Task_BO"));
                        tv_unique_id.Text = n._rfn;
                        tv_date.Text = n._td;
                        et_task.Text = n._tm;

                        // When _xml converts to true, Approve and Delete are hidden; otherwise
                        // both are shown. Undo is shown either way so the loaded task can be
                        // dropped.
                        if (new MyCommon_BLL().Convert_Bool_Value(n._xml))
                        {
                            btn_approve.Visibility = Android.Views.ViewStates.Gone;
                            btn_delete.Visibility = Android.Views.ViewStates.Gone;
                        }
                        else
                        {
                            btn_delete.Visibility = Android.Views.ViewStates.Visible;
                            btn_approve.Visibility = Android.Views.ViewStates.Visible;
                        }
                        btn_undo.Visibility = Android.Views.ViewStates.Visible;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        //=========================Fuction============================

        private void clear_form()
        {
            try
            {
                // Resets the form to the starting state: the login date, an empty task, no
                // reference and no user list.
                tv_date.Text = _me._login_date;
                et_task.Text = "";
                tv_unique_id.Text = "";
                lv_user.Adapter = null;
                et_task.Enabled = true;
                tv_date.Enabled = true;
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Runs as async void, so callers do not wait for it, and any exception is caught and
        /// dropped. The checks run in order: internet, then date, then task text. Each one shows a
        /// message and stops. The trimmed task must be at least 4 characters, so "abc  " trims to 3
        /// and is rejected.
        /// </summary>
        private async void Set_Task_Ins_Upd_Del(int Option)
        {
            try
            {
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }

                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }
                if (et_task.Text.Trim().Length < 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter task for the officer. Length minimum 4 character.");
                    return;
                }

                // The request combines the form fields with the user record. _op carries the
                // option, and _rfn is empty for a new task.
                BO.LT_Task_BO _LT_Task_BO = new BO.LT_Task_BO();
                _LT_Task_BO._td = tv_date.Text.Trim();
                _LT_Task_BO._id = _me._uid.ToString();
                _LT_Task_BO._cc = _me._cc.ToString();
                _LT_Task_BO._tm = et_task.Text.Trim();
                _LT_Task_BO._op = Option.ToString();
                _LT_Task_BO._rfn = tv_unique_id.Text.Trim();

                BO.Result_BO result = new BO.Result_BO();

                result = await new LT_WebService_Access().Set_LT_Task_Own_Ins_Upd_Del(_LT_Task_BO);
                if (result._Result)
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record Send Successfully.");
                    }
                    // On success the form and reference are cleared, so the next send creates a
                    // new task. On failure the form is left as it was, so the user can retry.
                    Initialize_Button();
                }
                else
                {
                    // A failed delete shows the server's message, while the other options show a
                    // fixed text.
                    if(Option==3)
                        new MyMessageForm().Information_Message(this, result._Message);
                    else
                        new MyMessageForm().Information_Message(this, "Record Send Failure.");
                }
               

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Hides all five buttons and clears the form. The Initialize_ methods call this first and
        /// then show the buttons for their state.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_approve.Visibility = Android.Views.ViewStates.Gone;
            btn_undo.Visibility = Android.Views.ViewStates.Gone;
            btn_delete.Visibility = Android.Views.ViewStates.Gone;
            btn_send.Visibility = Android.Views.ViewStates.Gone;
            btn_edit.Visibility = Android.Views.ViewStates.Gone;

            clear_form();
        }

        /// <summary>
        /// clear_form runs twice here, once inside Invisible_All_Button and once at the end.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();

            btn_edit.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;

            clear_form();
        }

        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();

            btn_undo.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;
            et_task.Enabled = true;
            clear_form();
        }

        /// <summary>
        /// Unlike the other states, this one does not clear the form, so the loaded task stays on
        /// screen.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();

            btn_undo.Visibility = Android.Views.ViewStates.Visible;
            btn_edit.Visibility = Android.Views.ViewStates.Visible;
            btn_delete.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;
        }




    }
}
