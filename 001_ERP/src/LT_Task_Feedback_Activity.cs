/*
 * Shows one task that arrives as JSON in the "LT_Task_BO" intent extra and lets the user send
 * feedback on it to the web service. OnCreate binds the views and wires the send button before it
 * deserializes the task. Initial_View then copies the task's reference number, date, task text and
 * existing feedback into the form. Pressing send asks for confirmation, and a yes runs
 * Set_Task_Ins_Upd_Del, which checks connectivity and input, builds a new task object from the
 * logged-in user and the form, and shows the service result. Going back also needs a yes in a
 * dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Task_Feedback_Activity : Activity
    {
        #region MyRegion

        /// <summary>
        /// Logged-in user record. FindViews replaces it with the local database copy, whose _uid
        /// and _cc go with every feedback post.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Task being answered. OnCreate replaces it with the deserialized intent extra, and only
        /// Initial_View reads it.
        /// </summary>
        BO.LT_Task_BO _tbo = new BO.LT_Task_BO();
        LT_Adapter_User_Task_Assign adapter_listview;
        EditText et_task;
        TextView tv_date, tv_unique_id;
        EditText et_feedback;
        Button btn_send;
        string _ref_no = "";


        int _option = 0;
        #endregion  

        #region Override Method

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.lt_task_feedback_activity);
            FindViews();
            HandleEvents();
            // The extra is the JSON written by the search screen's item click, and it must be set
            // before Initial_View reads its fields.
            _tbo = JsonConvert.DeserializeObject<BO.LT_Task_BO>(Intent.GetStringExtra("LT_Task_BO"));
            Initial_View();
        }

        #endregion

        #region User Define Function

        private void FindViews()
        {
            // Loaded first, so the user identity is ready before the send button can be used.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_header_caption).Text = "TASK FEEDBACK ENTRY";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.user_image));

            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_task = FindViewById<EditText>(Resource.Id.et_task);
            tv_unique_id = FindViewById<TextView>(Resource.Id.tv_unique_id);
            et_feedback = FindViewById<EditText>(Resource.Id.et_feedback);
            btn_send = FindViewById<Button>(Resource.Id.btn_share);
            btn_send.Visibility = ViewStates.Visible;
             
            FindViewById<RelativeLayout>(Resource.Id.rl_main_lout).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ab_cs_linear_layout));
                string caption = (new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_header_caption).Text));
            }
            catch (System.Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }
         
        private void Initial_View()
        { 
            // The date comes from the task and cannot be edited here; the send check only rejects
            // it when it is empty.
            tv_date.Enabled = false; 
            // The reference number set here later picks the option: a non-empty value gives option
            // 2 and an empty one gives option 1.
            tv_unique_id.Text = _tbo._rfn;
            tv_date.Text = _tbo._td;
            et_task.Text = _tbo._tm;
            et_feedback.Text = _tbo._fm; 
        }

        private void Btn_send_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The dialog is shown before its buttons are looked up, because the custom button
                // views exist only once the dialog has been created and displayed.
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();

                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (s, arg) =>
                {
                    ad.Dismiss();
                    // For example, a reference of "  " trims to empty and keeps option 1, while
                    // any other text gives option 2. Both values end in the same "Send" messages,
                    // since only option 3 picks the delete wording.
                    int local_option = 1;
                    if (tv_unique_id.Text.Trim() != "")
                    {
                        local_option = 2;
                    }
                    Set_Task_Ins_Upd_Del(local_option);

                };

                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (s, arg) =>
                {
                    ad.Dismiss();
                };
            }
            catch (System.Exception ex)
            {

            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // Yes calls the base back handling from inside the click handler, so the activity
                // leaves only after confirmation; no just closes the dialog.
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Back Info", "Your are in transaction mode. Do you want to back ?").Create();
                ad.Show();

                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (s, arg) =>
                {
                    ad.Dismiss();
                    base.OnBackPressed();
                };

                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (s, arg) =>
                {
                    ad.Dismiss();
                };
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Blanks all four fields; after this, the empty reference number would make a later send
        /// use option 1.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_date.Text = "";
                et_task.Text = "";
                tv_unique_id.Text = "";
                et_feedback.Text = "";
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Checks run in order (connectivity, then date, then feedback length), and the first
        /// failure shows a message and returns without calling the service. Exceptions, including
        /// any from the awaited call, are caught and dropped, so such a failure shows nothing.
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

                // For example, feedback " a " trims to "a", length 1, and is rejected, while "ok"
                // passes.
                if (et_feedback.Text.Trim().Length < 2)
                {
                    new MyMessageForm().Information_Message(this, "Please enter feedback of task. Length minimum 2 character.");
                    return;
                }




                // A new object is sent instead of the loaded task, so only the user's _uid and
                // _cc, the trimmed feedback, the operation code and the reference number reach the
                // service.
                BO.LT_Task_BO tbo = new BO.LT_Task_BO();


                tbo._id = _me._uid.ToString();
                tbo._cc = _me._cc.ToString();
                tbo._fm = et_feedback.Text.Trim();
                // The operation code is fixed at "2" whatever Option holds.
                tbo._op = "2";
                tbo._rfn = tv_unique_id.Text.Trim();
                 

                BO.Result_BO rbo = new BO.Result_BO();
                rbo = await new LT_WebService_Access().Set_LT_Task_Feedback_Ins_Upd_Del(tbo);

                // On success the wording depends on Option. On failure, option 3 shows the
                // service's own message and other options show a generic failure text.
                if (rbo._Result)
                {
                    if(Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record Send Successfully.");
                    }
                }
                else
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Information_Message(this, rbo._Message);
                    }
                    else
                    {
                        new MyMessageForm().Information_Message(this, "Record Send Failure.");
                    }
                }
            }
            catch (System.Exception ex)
            {

            }
        }
        #endregion
    }
}
