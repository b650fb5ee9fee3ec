/*
 * Lets the signed-in user write a feedback message and send it, resend a previously sent one, or
 * delete it, with button visibility tracking the current mode. FindViews binds the views and calls
 * Initialize_Button, which shows Edit and Send and clears the form. Edit opens
 * LT_Support_Send_Search_Activity, and the record returned through OnActivityResult fills the
 * message and puts its reference number in tv_unique_id. Send and Delete confirm through a dialog,
 * then call Set_Task_Ins_Upd_Del with op 1 when tv_unique_id is empty, op 2 when it holds a
 * reference, and op 3 for delete. After a success the form resets to its starting mode.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using BO;
using Android.OS;
using Android.Graphics;
using static Android.Widget.AdapterView;
using Android.Net;
using Android.Media;
using Android.Views;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Support_Send_Activity : Activity
    {

        #region Global Variable....
        /// <summary>
        /// Source of the user id and company code sent with every feedback request; loaded in
        /// FindViews before any button can be tapped.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        EditText et_task;
        /// <summary>
        /// Holds the reference number of a loaded record; empty means the message is new, and that
        /// emptiness decides between op 1 and op 2 on send.
        /// </summary>
        TextView tv_unique_id;
        Button btn_edit, btn_send, btn_delete, btn_undo;

        #endregion

        #region Activity Overrides...
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Support_Send_layout);
            // FindViews must run before HandleEvents because the handlers are attached to the
            // buttons it finds.
            FindViews();
            HandleEvents();
            Initial_View();
        }

        #region FindViews, Initial Rehaters and User Define Function...
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            this.FindViewById<TextView>(Resource.Id.navigation_text).Text = "FEEDBACK";
            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.header_imgView));
            et_task = this.FindViewById<EditText>(Resource.Id.et_task);
            tv_unique_id = this.FindViewById<TextView>(Resource.Id.detail_task_id);
            btn_edit = this.FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = this.FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = this.FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = this.FindViewById<Button>(Resource.Id.btn_undo);
            // Starts in the initial mode: only Edit and Send visible, with an empty, editable
            // form.
            Initialize_Button();
            this.FindViewById<RelativeLayout>(Resource.Id.layout_focus).RequestFocus();
        }
        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
        }
        private async void Initial_View()
        {

        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                // The confirmation uses a custom layout; its buttons are taken from the inflated
                // view so handlers can be attached to them after the dialog is shown.
                var customizeDialog = LayoutInflater.Inflate(Resource.Layout.LT_MyChatBox, null);
                Button btn_yes = customizeDialog.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = customizeDialog.FindViewById<Button>(Resource.Id.btn_no);

                TextView navigation_text = customizeDialog.FindViewById<TextView>(Resource.Id.navigation_text);
                TextView tv_message = customizeDialog.FindViewById<TextView>(Resource.Id.tv_message);

                navigation_text.Text = "Send Info";
                tv_message.Text = "Do you want to send for support ?";

                alert.SetView(customizeDialog);
                var ad = alert.Create();
                ad.Show();

                btn_yes.Click += delegate
                {
                    // Yes is disabled before dismissing, so a second tap cannot start another send
                    // from this dialog.
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    int option = 1;
                    // Example: an empty reference sends op 1; after loading a record with
                    // reference R, the same button sends op 2 with R.
                    if (tv_unique_id.Text.Trim() != "") { option = 2; }
                    Set_Task_Ins_Upd_Del(option);
                };
                btn_no.Click += delegate { ad.Dismiss(); };

            }
            catch (Exception) { }
        }
        private void Btn_Delete_Click(object sender,EventArgs e)
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                var customizeDialog = LayoutInflater.Inflate(Resource.Layout.LT_MyChatBox, null);
                Button btn_yes = customizeDialog.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = customizeDialog.FindViewById<Button>(Resource.Id.btn_no);

                TextView navigation_text = customizeDialog.FindViewById<TextView>(Resource.Id.navigation_text);
                TextView tv_message = customizeDialog.FindViewById<TextView>(Resource.Id.tv_message);

                navigation_text.Text = "Delete Info";
                tv_message.Text = "Do you want to delete task ?";

                alert.SetView(customizeDialog);
                var ad = alert.Create();
                ad.Show();

                btn_yes.Click += delegate
                {
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    // Delete always sends op 3 with whatever reference is currently shown, after
                    // the same connectivity and message checks as Send.
                    Set_Task_Ins_Upd_Del(3);
                };
                btn_no.Click += delegate { ad.Dismiss(); };
            }
            catch (Exception) { }
        }
        private void Btn_Approve_Click(object sender,EventArgs e)
        {
            // Sends op 4 for the current message, subject to the same checks as Send.
            Set_Task_Ins_Upd_Del(4);
        }
        private void Btn_edit_Click(object sender,EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Support_Send_Search_Activity));
            // Request code 1 is the code OnActivityResult looks for; the option extra is put as an
            // int.
            intent.PutExtra("option", 1);
            StartActivityForResult(intent, 1);
        }
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Undo drops a loaded record by returning to the initial mode, which clears both the
            // message and the reference.
            Initialize_Button();
        }

        public override void OnBackPressed()
        {
            try
            {
                // Only a non-blank message asks for confirmation; a blank one goes back at once,
                // and any failure while building the dialog still goes back.
                if (et_task.Text.Trim().Length>0)
                {
                    var alert = new AlertDialog.Builder(this);
                    var customizeDialog = LayoutInflater.Inflate(Resource.Layout.LT_MyChatBox, null);
                    Button btn_yes = customizeDialog.FindViewById<Button>(Resource.Id.btn_yes);
                    Button btn_no = customizeDialog.FindViewById<Button>(Resource.Id.btn_no);

                    TextView navigation_text = customizeDialog.FindViewById<TextView>(Resource.Id.navigation_text);
                    TextView tv_message = customizeDialog.FindViewById<TextView>(Resource.Id.tv_message);

                    navigation_text.Text = "Back Info";
                    tv_message.Text = "Your are in transaction mode. Do you want to back ?";

                    alert.SetView(customizeDialog);
                    var ad = alert.Create();
                    ad.Show();

                    btn_yes.Click += delegate
                    {
                        ad.Dismiss();
                        base.OnBackPressed();
                    };
                    btn_no.Click += delegate { ad.Dismiss(); };
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception) { base.OnBackPressed(); }
           
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1)
                {
                    if (resultCode == Result.Ok)
                    {
                        // Initialize_Button clears the form, so it must run before the fields are
                        // filled or it would erase them.
                        Initialize_Button();
                        // The search screen returns the record as JSON in the "LT_Support_BO"
                        // extra; its _rfn becomes the reference that makes the next Send use op 2.
                        LT_Support_BO _task = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Support_BO>(data.GetStringExtra("LT_Support_BO"));
                        tv_unique_id.Text = _task._rfn;
                        et_task.Text = _task._sm;
                        // When _fm has text, Delete and Send are hidden so only Edit and Undo
                        // remain; otherwise all four buttons are shown.
                        if (_task._fm.Trim() != "")
                        {
                            btn_delete.Visibility = ViewStates.Gone;btn_send.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            btn_delete.Visibility = ViewStates.Visible; btn_send.Visibility = ViewStates.Visible;
                        }
                        btn_undo.Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception) { }

        }
        private void clear_form()
        {
            try
            {
                et_task.Text = "";
                tv_unique_id.Text = "";
                // Emptying the reference here is what makes the next send use op 1.
                et_task.Enabled = true;
            }
            catch (Exception) { }
        }
        private async void Set_Task_Ins_Upd_Del(int Option)
        {
            try
            {
                // Checks run in order, connectivity first and then a non-blank message; either
                // failure shows a message and sends nothing, for every op including delete.
                if (new MyCommon_BLL().isInternetAviable(this) == false)
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }
                if (et_task.Text.Trim().Length == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter feedback message.");
                    return;
                }
                // All fields are sent as strings; the message is trimmed, and the reference is
                // empty for a new message.
                LT_Support_BO task = new LT_Support_BO();
                task._uid = _me._uid.ToString();
                task._cc = _me._cc.ToString();
                task._sm = et_task.Text.Trim();
                task._op = Option.ToString();
                task._rfn = tv_unique_id.Text.Trim();

                Result_BO rbo = new Result_BO();
                rbo = await new LT_WebService_Access().Set_LT_Support_Ins_Upd_Del(task);

                // Success is judged by _Result; the wording differs only for op 3.
                if (rbo._Result)
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record Send Successfully.");
                    }
                   
                    // After any success the screen returns to the initial mode, clearing the sent
                    // or deleted text and its reference.
                    Initialize_Button();
                }
                else
                {
                    if (Option == 3)
                    {
                        // A failed delete shows the server's own message, while other failures
                        // show a fixed text.
                        new MyMessageForm().Information_Message(this, rbo._Message);
                    }
                    else
                    {
                        new MyMessageForm().Information_Message(this, "Record Send Failure.");
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Hides all four buttons and clears the form; each mode method calls this first and then
        /// shows its own buttons.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            clear_form();
        }
        /// <summary>
        /// Initial mode: Edit and Send visible with an empty form.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }
        /// <summary>
        /// Shows Undo and Send with the message box editable.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            et_task.Enabled = true;
            clear_form();
        }
        /// <summary>
        /// Shows all four buttons after Invisible_All_Button has cleared the form.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
        #endregion

        #endregion

    }
}
