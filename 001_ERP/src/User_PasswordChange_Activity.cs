/*
 * Lets the user change their password. On create it makes sure the local user-access table exists
 * and fills the username from its first stored row. The button handler checks the fields one by
 * one, then on a new thread validates the current credentials with Get_LT_Valid_User, sends the
 * new password with Set_User_Password, saves the returned user record locally, confirms, and opens
 * the login activity. Each exit from that thread dismisses the progress dialog shown before it
 * started, and messages are posted back with RunOnUiThread.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace ERP
{

    [Activity(Label = "Password Change", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class User_PasswordChange_Activity : Activity
    {
        int progressBarStatus;
        Handler handler = new Handler();


        Button btn_pwd_change;
        EditText et_username, et_cur_password, et_new_password, et_con_password;
        string user_id = "";
        /// <summary>
        /// One database object is shared by OnCreate and the background thread in the change
        /// handler.
        /// </summary>
        DataBase db = new DataBase();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The built-in action bar is hidden; FindViews colors the layout's own
            // linear_actionbar instead.
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Layout_UserManagement_PasswordChange);

            FindViews();

            try
            {
                // The table is created before the select below so the select has a table to read,
                // for instance on a first run.
                db.LT_User_Access_BO_CreateTable();
                List<LT_User_Access_BO> _uabolist = new List<LT_User_Access_BO>();
                _uabolist = db.LT_User_Access_BO_Select();

                // With no stored user the username field stays as the layout left it, and user_id
                // takes its trimmed text.
                if (_uabolist.Count > 0)
                {
                    et_username.Text = _uabolist[0]._uid.ToString();
                }

                user_id = et_username.Text.Trim();
            }
            catch (Exception)
            {
            }
        }

        private void FindViews()
        {
            TextView tv_head = FindViewById<TextView>(Resource.Id.tv_head);

            tv_head.Text = "CHANGE PASSWORD";

            ImageView img_up = FindViewById<ImageView>(Resource.Id.img_user);

            new MyCommon_BLL().Set_Login_User_Image(img_up);

            et_username = FindViewById<EditText>(Resource.Id.et_username);
            et_cur_password = FindViewById<EditText>(Resource.Id.et_cur_password);
            et_new_password = FindViewById<EditText>(Resource.Id.et_new_password);
            et_con_password = FindViewById<EditText>(Resource.Id.et_con_password);

            btn_pwd_change = FindViewById<Button>(Resource.Id.btn_pwd_change);
            btn_pwd_change.Click += btn_pwd_change_Click;

            try
            {
                LinearLayout linear_actionbar = FindViewById<LinearLayout>(Resource.Id.linear_actionbar);

                new MyTheme().Set_Actionbar_Background_Color(linear_actionbar);
                new CultureInfo("en-US").TextInfo.ToTitleCase(tv_head.Text);
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {

        }

        /// <summary>
        /// Checks run in a fixed order (internet, username, current password, new password, length,
        /// confirmation, match), and the first failure shows its message and returns before any
        /// request is made.
        /// </summary>
        private void btn_pwd_change_Click(object sender, EventArgs e)
        {
            if (!new MyCommon_BLL().isInternetAviable(this))
            {
                new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                return;
            }

            if (et_username.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter user name.");
                return;
            }

            if (et_cur_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter current password.");
                return;
            }

            if (et_new_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter new password.");
                return;
            }

            // Length is counted after trimming and covers any characters: "  abc12 " trims to 5
            // characters and is rejected.
            if (et_new_password.Text.Trim().Length < 6)
            {
                new MyMessageForm().Information_Message(this, "Please enter minimum 6 digit password.");
                return;
            }

            if (et_con_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter confirm password.");
                return;
            }

            if (et_new_password.Text.Trim() != et_con_password.Text.Trim())
            {
                new MyMessageForm().Information_Message(this, "New password and confirm password are not same.");
                return;
            }

            // Operation 1 with the current user id and password is what Get_LT_Valid_User is asked
            // to validate.
            LT_User_Access_BO bo = new LT_User_Access_BO();
            bo._op = 1;
            bo._uid = et_username.Text.Trim();
            bo._pwd = et_cur_password.Text.Trim();

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Please wait");

            try
            {
                prodialog.Show();

                new Thread(new ThreadStart(async delegate
                {
                    LT_User_Access_BO _uabo = new LT_User_Access_BO();
                    _uabo = new LT_WebService_Access().Get_LT_Valid_User(bo);

                    // A null or "0" validity flag counts as invalid; the server's own message is
                    // shown and the worker stops.
                    if (_uabo._isvalid_user == "0" || _uabo._isvalid_user == null)
                    {
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, _uabo._message);
                            return;
                        });
                        // The dismiss runs on the worker thread right away, while the message is
                        // only queued for the UI thread.
                        prodialog.Dismiss();
                        return;
                    }

                    // The record returned by validation is reused for the update, with only its
                    // _pwd replaced by the new password read from the field.
                    _uabo._pwd = et_new_password.Text.Trim();

                    Result_BO _rbo = new Result_BO();
                    _rbo = new LT_WebService_Access().Set_User_Password(_uabo);

                    // A false result shows a generic "Failure." message and stops before anything
                    // is saved locally.
                    if (_rbo._Result == false)
                    {
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, "Failure.");
                            return;
                        });
                        prodialog.Dismiss();
                        return;
                    }

                    try
                    {
                        // The returned record is inserted when the local table is empty and
                        // updated otherwise; any exception here is caught, so the success message
                        // still follows.
                        if (db.LT_User_Access_BO_Select().Count == 0)
                        {
                            db.LT_User_Access_BO_Insert(_uabo);
                        }
                        else
                        {
                            db.LT_User_Access_BO_Update(_uabo);
                        }
                    }
                    catch
                    { }
                    // Short pause before the confirmation is shown.
                    await Task.Delay(500);

                    RunOnUiThread(() =>
                    {
                        new MyMessageForm().Information_Message(this, "Password Changed Successfully.");
                        return;
                    });

                    prodialog.Dismiss();

                    // The login screen is started from the worker thread after the dialog closes;
                    // this activity does not finish itself here.
                    Intent intent = new Intent(this, typeof(UserLoging_Activity));
                    StartActivity(intent);
                })).Start();
            }
            catch
            {

            }
        }
    }
}
