/*
 * Edits one tour record (date, location, purpose and feedback) and sends it to a web service with
 * an operation number of 1, 2 or 3. The form starts with the login date and only the edit and send
 * buttons. Edit opens LT_Tour_Search_Activity for the user's own tours; the tour picked there
 * comes back through OnActivityResult, fills the form and shows delete and undo. Send and delete
 * first ask for confirmation, then call Set_LT_Tour_Ins_Upd_Del, which checks the fields, builds
 * an LT_Tour_BO and resets the form on success. The reference number on screen is what separates a
 * new tour from a loaded one.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Tour_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the locally stored login record; _uid, _cc and _login_date feed
        /// the default date, the search request and the record sent.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        private EditText et_feedback, et_location, et_purpose;
        private TextView tv_date, tv_ref_no;
        private Button btn_edit, btn_send, btn_delete, btn_undo;
        private DatePickerFragment dialog;
        /// <summary>
        /// Set by ShowDatePickerDialog and read by UpdateDisplay. There is only one date field
        /// here, so both branches of UpdateDisplay write the same view.
        /// </summary>
        private int Option;
        private string _ref_no = "";
        private int _option;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Tour_Entry_Layout);

            // FindViews also resets the buttons and clears the form, so it must finish before
            // HandleEvents attaches handlers to those views.
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // Must load before Initialize_Button below, because clear_form reads _me._login_date.
            _me = new DataBase().LT_User_Own_Info_Select();
            TextView title = FindViewById<TextView>(Resource.Id.NavigationBar_tv_title_text);
            title.Text = "TOUR";

            ImageView Image = FindViewById<ImageView>(Resource.Id.NavigationBar_img_logo);
            MyCommon_BLL _BLL = new MyCommon_BLL();
            _BLL.Set_Login_User_Image(Image);

            tv_date = FindViewById<TextView>(Resource.Id.LT_Tour_Entry_Layout_tv_date);
            et_location = FindViewById<EditText>(Resource.Id.LT_Tour_Entry_Layout_et_location);
            tv_ref_no = FindViewById<TextView>(Resource.Id.LT_Tour_Entry_Layout_tv_ref_no);
            et_purpose = FindViewById<EditText>(Resource.Id.LT_Tour_Entry_Layout_et_purpose);
            et_feedback = FindViewById<EditText>(Resource.Id.LT_Tour_Entry_Layout_et_feedback);

            btn_edit = FindViewById<Button>(Resource.Id.LT_Tour_Entry_Layout_btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.LT_Tour_Entry_Layout_btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.LT_Tour_Entry_Layout_btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.LT_Tour_Entry_Layout_btn_undo);

            // Starts in the default state: edit and send shown, form cleared with the login date.
            Initialize_Button();

            FindViewById<RelativeLayout>(Resource.Id.LT_Tour_Entry_Layout_rl_main).RequestFocus();

            try
            {
                LinearLayout linearLayout = FindViewById<LinearLayout>(Resource.Id.LinearLayout_Menu);
                TextView textView = FindViewById<TextView>(Resource.Id.NavigationBar_tv_title_text);

                MyTheme action_bar_color = new MyTheme(); // Action bar color set
                action_bar_color.Set_Actionbar_Background_Color(linearLayout);

                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(textView.Text);
            }
            catch (Exception ex)
            {

            }
        }

        private void HandleEvents()
        {
            tv_date.Click += delegate { ShowDatePickerDialog(tv_date, 1); };
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
        }

        private void Initial_View()
        {
            try
            {
                // clear_form already set this during FindViews; the same login date is written
                // again.
                tv_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            //Decalare a DatePickerDialog and pass a DateContainer DateTime variable
            //as initialized to the current date on invocation of the DatePickerDialog
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                // Text set by the picker or by a loaded tour is parsed so the picker opens on that
                // date; an empty field opens it at today.
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;
            dialog.Show(this.FragmentManager, null);
        }

        /* The OnDateSet method is where the DatePickerDialog result is handled and will put the
         * chosen date's string representation into the TextView in the main interface layout */
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android months are zero-based, so monthOfYear 11 becomes 12, December.
            DateTime chosenDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(chosenDate);
        }

        /* Once the user has returned from the DatePickerDialog, OnDateSet will call UpdateDisplay to put the new date string
         * representation into the main interface TextView */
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

        private void Btn_send_Click(object sender, EventArgs e)
        {
            AlertDialog ad;
            try
            {
                ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                // The buttons are looked up after Show, once the dialog's content view exists.
                ad.FindViewById<Button>(Resource.Id.MyMessageForm_PopUp_YesNo_btn_ok).Click += delegate
                {
                    ad.Dismiss(); int o = 1;
                    // An empty reference means a new tour and sends operation 1. A reference
                    // filled in from a loaded tour sends 2.
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        o = 2;
                    }
                    Set_LT_Tour_Ins_Upd_Del(o);
                };
                ad.FindViewById<Button>(Resource.Id.MyMessageForm_PopUp_YesNo_btn_no).Click += delegate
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
            AlertDialog ad;
            try
            {
                ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.MyMessageForm_PopUp_YesNo_btn_ok).Click += delegate
                {
                    // Delete always sends operation 3 with the reference on screen, and the same
                    // field checks as send still apply first.
                    ad.Dismiss(); Set_LT_Tour_Ins_Upd_Del(3);
                };
                ad.FindViewById<Button>(Resource.Id.MyMessageForm_PopUp_YesNo_btn_no).Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO _bbo = new BO.LT_User_BO();
                // The search screen gets the logged-in user's id and option 3, so it queries that
                // user's own tours, with the login date as both ends of the range.
                _bbo._id = _me._uid;

                Intent intent = new Intent(this, typeof(LT_Tour_Search_Activity));
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_bbo));
                intent.PutExtra("option", 3);
                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);
                // Request code 3 is the value OnActivityResult checks to recognise the returning
                // search.
                StartActivityForResult(intent, 3);
            }
            catch (Exception ex)
            {

            }
        }

        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Undo clears the form and returns to edit and send only, dropping any loaded tour.
            Initialize_Button();
        }

        public override void OnBackPressed()
        {
            AlertDialog ad;
            try
            {
                // Only the location field is checked. If it has text, leaving needs confirmation;
                // otherwise the screen closes at once.
                if (et_location.Text.Trim().Length > 0)
                {
                    ad = new MyMessageForm().PopUp_YesNo(this, "Info", "Your are in transaction mode. Do you want to back ?").Create();
                    ad.Show();
                    ad.FindViewById<Button>(Resource.Id.MyMessageForm_PopUp_YesNo_btn_ok).Click += delegate
                    {
                        ad.Dismiss();
                        base.OnBackPressed();
                    };
                    ad.FindViewById<Button>(Resource.Id.MyMessageForm_PopUp_YesNo_btn_no).Click += delegate
                    {
                        ad.Dismiss();
                    };
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                // A failure while building the prompt still lets the user leave.
                base.OnBackPressed();
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Only the search started by Btn_edit_Click with an Ok result is handled; a
                // cancelled search leaves the form as it was.
                if (requestCode == 3 && resultCode == Result.Ok)
                {
                    // Search Plan
                    Initialize_Button();
                    // Initialize_Button above clears the form, so the tour has to be filled in
                    // after it, or clear_form would wipe the loaded values. The tour arrives as
                    // JSON under "LT_Tour_BO".
                    BO.LT_Tour_BO _bbo = JsonConvert.DeserializeObject<BO.LT_Tour_BO>(data.GetStringExtra("LT_Tour_BO"));

                    // Delete and undo appear next to edit and send, marking that an existing tour
                    // is loaded.
                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;
                    Populate_Tour_Info(_bbo);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void Populate_Tour_Info(BO.LT_Tour_BO _cbo)
        {
            try
            {
                // A non-empty reference here later makes send use operation 2 instead of 1.
                tv_ref_no.Text = _cbo._ref;
                tv_date.Text = _cbo._tdt;
                et_location.Text = _cbo._tloc;
                et_purpose.Text = _cbo._desc;
                et_feedback.Text = _cbo._fed;
            }
            catch(Exception ex)
            {

            }
        }

        private void clear_form()
        {
            try
            {
                // The date goes back to the login date rather than to empty, and the reference is
                // emptied so the next send uses operation 1.
                tv_date.Text = _me._login_date;
                tv_ref_no.Text = "";
                et_location.Text = "";
                et_purpose.Text = "";
                et_feedback.Text = "";
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// The Option parameter shadows the date picker's field. Date must be non-empty and
        /// location and purpose at least 2 characters after trimming: " a " trims to "a" and is
        /// refused, while feedback may be empty. Success shows the service message and resets the
        /// form; a failed result or exception shows a message and keeps the entries.
        /// </summary>
        private async void Set_LT_Tour_Ins_Upd_Del(int Option)
        {
            try
            {
                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }

                if (et_location.Text.Trim().Length < 2)
                {
                    new MyMessageForm().Information_Message(this, "Please enter location. Length minimum 2 character.");
                    return;
                }

                if (et_purpose.Text.Trim().Length < 2)
                {
                    new MyMessageForm().Information_Message(this, "Please enter purpose. Length minimum 2 character.");
                    return;
                }

                BO.LT_Tour_BO _bbo = new BO.LT_Tour_BO();
                _bbo._ref = tv_ref_no.Text.Trim();
                // The date text has no placeholders, so string.Format passes the trimmed text
                // through as it is.
                _bbo._tdt = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");

                _bbo._desc = et_purpose.Text.Trim();
                _bbo._tloc = et_location.Text.Trim();
                _bbo._fed = et_feedback.Text.Trim();

                _bbo._uid = _me._uid;
                _bbo._cc = _me._cc.ToString();
                // 1 or 2 from send, 3 from delete.
                _bbo._op = Option.ToString();
                Result_BO _rbo = new Result_BO();

                // The await resumes on the UI thread, so the message forms below can be shown
                // directly.
                _rbo = await new LT_WebService_Access().Set_LT_Tour_Ins_Upd_Del(_bbo);
                if (_rbo._Result == true)
                {
                    new MyMessageForm().Succesfull_Message(this, _rbo._Message);
                    // After a successful call the form returns to its new-entry state with the
                    // login date.
                    Initialize_Button();
                }
                else
                {
                    new MyMessageForm().Information_Message(this, _rbo._Message);
                }
            }
            catch(Exception ex)
            {
                // Any exception, including one from the service call, is shown to the user as its
                // message.
                new MyMessageForm().Information_Message(this, ex.Message);
            }
        }

        /// <summary>
        /// Hides all four buttons and clears the form. Initialize_Button calls it first, then shows
        /// its own buttons.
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
        /// Default state: edit and send visible, delete and undo hidden, form cleared. It runs at
        /// start, on undo, before a loaded tour is filled in and after a successful send.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }

        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }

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
