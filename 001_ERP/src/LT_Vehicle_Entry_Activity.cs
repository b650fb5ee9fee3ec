/*
 * Lets the logged-in user record a vehicle's start or end odometer reading with an optional meter
 * photo, and send, update or delete it through the web service. OnCreate reads the "option" extra
 * and then runs FindViews, HandleEvents and Initial_View in that order, because the later steps
 * use the views and the user record that FindViews loads. Edit opens LT_Vehicle_Search_Activity
 * for a result. The record it returns arrives in OnActivityResult and fills the form, which turns
 * the next send from an insert into an update. Sends and deletes both go through
 * Set_LT_Vehicle_Ins_Upd_Del, which validates the form, packs it with the photo bytes and posts it
 * on a background thread.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using BO;
using FFImageLoading.Views;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using System;
using System.Globalization;
using System.Threading;

namespace ERP
{
    /// <summary>
    /// ScreenSize and Orientation are handled by the activity itself, so turning the device does
    /// not recreate it and the typed values, loaded record and rotation counters survive.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Vehicle_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// User record loaded from the local database in FindViews. It supplies the login date,
        /// user id, _cc and the _meter_image flag used across the form.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Value of the "option" extra. 2 means end reading, which sets the end title, the end
        /// reference and the end meter value; any other value is treated as start. It defaults to 1
        /// when the extra is absent.
        /// </summary>
        int _from_option = 1;
        string _ref_no = "";

        EditText et_meter_number;
        TextView tv_date, tv_ref_no;
        Button btn_edit, btn_send, btn_delete, btn_undo;

        ImageViewAsync img_view;
        Button btn_take_photo, btn_clear_photo, btn_rotate;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            // Read before FindViews, which picks the form title from it.
            _from_option = Intent.GetIntExtra("option", 1);

            SetContentView(Resource.Layout.LT_Vehicle_Entry);


            // Create your application here
            FindViews();

            HandleEvents();
            
            Initial_View();
        }

        private void FindViews()
        {
                 
            // Loaded first because the image check below and clear_form, which runs inside
            // Initialize_Button, both read it.
            _me = new DataBase().LT_User_Own_Info_Select();

            // _meter_image "0" hides the whole photo block; "1" makes a photo mandatory when
            // sending.
            if (_me._meter_image == "0")
            {
                FindViewById<LinearLayout>(Resource.Id.linear_image).Visibility = ViewStates.Gone;

            }

            FindViewById<TextView>(Resource.Id.Tv_form_title).Text = "Start Meter Reading Send";
            if (_from_option == 2)
            {
                FindViewById<TextView>(Resource.Id.Tv_form_title).Text = "End Meter Reading Send";
            }

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.ivBack));

            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            tv_date = FindViewById<TextView>(Resource.Id.tv_started_date);
            et_meter_number = FindViewById<EditText>(Resource.Id.et_meter_number);

            btn_edit = FindViewById<Button>(Resource.Id.btn_vehicle_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_vehicle_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_vehicle_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_vehicle_undo);
            btn_rotate = FindViewById<Button>(Resource.Id.btn_rotate);

            img_view = FindViewById<ImageViewAsync>(Resource.Id.ivImage);
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_Photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_Photo);
            btn_rotate = FindViewById<Button>(Resource.Id.btn_rotate);
            // Called only after every view above has been found, because it runs clear_form, which
            // writes to the date, reference, meter and image views.
            Initialize_Button();

            FindViewById<RelativeLayout>(Resource.Id.headerLayout).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar));

                var CultureInfo = new CultureInfo("en-US", false);
                CultureInfo.TextInfo.ToTitleCase(
                    FindViewById<TextView>(Resource.Id.Tv_form_title).Text);

            }
            catch (Exception)
            { }
        }
        private void HandleEvents()
        {
            try
            {
                btn_edit.Click += Btn_edit_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;
                btn_undo.Click += Btn_Undo_Click;
                btn_rotate.Click += btn_rotate_Click;
                btn_take_photo.Click += btn_Take_Photo_Click;
                btn_clear_photo.Click += Btn_Clear_Photo_Click;

                // The single date field always opens the picker in mode 1.
                tv_date.Click += (a, c) => {

                    ShowDatePickerDialog(tv_date, 1);

                };
            }
            catch (Exception)
            { }
        }
        private void Initial_View()
        {
            try
            {
                tv_date.Text = _me._login_date;
                tv_date.Enabled = true;

                // Reads the same "option" extra as _from_option but defaults to 0, so with no
                // extra _option is 0 while _from_option is 1. _option is later sent as the
                // record's _type.
                _option = Intent.GetIntExtra("option", 0);

                //Populate
                if (_option == 10)
                {

                    // Option 10 opens a record read-only: the record arrives as JSON in the
                    // intent, all four action buttons are hidden and the date is locked.
                    // _from_option holds the same extra, so it is also 10 here and the
                    // start-reading fields are shown.
                    BO.LT_Vehicle_BO _mbo = new BO.LT_Vehicle_BO();
                    _mbo = JsonConvert.DeserializeObject<BO.LT_Vehicle_BO>(Intent.GetStringExtra("LT_Vehicle_BO"));

                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;
                    tv_date.Enabled = false;
                    Populate_Vehicle_Meter_Info(_mbo);
                }
            }
            catch (Exception)
            { }
        }
        //=========================Date====================

        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker targets. It is set in ShowDatePickerDialog and read in
        /// UpdateDisplay once the user picks a date.
        /// </summary>
        int Option;
        /// <summary>
        /// Copy of the "option" extra, defaulting to 0. A value of 10 means view-only; any other
        /// value is sent as _type.
        /// </summary>
        int _option;
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today. Otherwise the shown text is parsed with
            // Convert.ToDateTime, so the field must hold parseable date text, such as the
            // yyyy-MM-dd form that UpdateDisplay writes.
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
        public void OnDateSet(DatePicker view, int year,
                              int monthOfYear, int dayOfMonth)
        {
            // Android's DatePicker months are zero-based, so monthOfYear 0 becomes month 1,
            // January.
            var selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        void UpdateDisplay(DateTime selectedDate)
        {
            // Both branches write the same field, because this screen has only one date.
            if (Option == 1)
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        //============ Save ==============
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // The confirmation dialog is built from the shared Common_YesNo layout; the send
                // happens only in the Yes handler.
                Android.App.AlertDialog.Builder builder_alert = new Android.App.AlertDialog.Builder(this);
                var view_layout = LayoutInflater.Inflate(Resource.Layout.Common_YesNo, null);


                Button btn_yes;
                btn_yes = view_layout.FindViewById<Button>(Resource.Id.btn_yes);

                Button btn_no = view_layout.FindViewById<Button>(Resource.Id.btn_no);

                TextView tv_title = view_layout.FindViewById<TextView>(Resource.Id.tv_header);
                TextView tv_message = view_layout.FindViewById<TextView>(Resource.Id.tv_message);

                tv_title.Text = "Send Info";
                tv_message.Text = "Do you want to send meter reading ?";

                builder_alert.SetView(view_layout);
                Android.App.AlertDialog ad = builder_alert.Create();
                ad.Show();

                btn_yes.Click += (a, c) => {
                    // Yes is disabled before the dialog is dismissed, so a second tap cannot post
                    // the reading twice.
                    btn_yes.Enabled = false;
                    ad.Dismiss();

                    // This local Option hides the date-picker field of the same name. An empty
                    // reference means a new reading, so op 1 inserts; a reference loaded through
                    // Edit makes it op 2, an update.
                    int Option = 1;
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        Option = 2;
                    }

                    Set_LT_Vehicle_Ins_Upd_Del(Option);
                };
                btn_no.Click += (a, c) => {
                    ad.Dismiss();
                };
            }
            catch (Exception)
            { }
        }

        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder builder_alert = new Android.App.AlertDialog.Builder(this);
                var view_layout = LayoutInflater.Inflate(Resource.Layout.Common_YesNo, null);


                Button btn_yes;
                btn_yes = view_layout.FindViewById<Button>(Resource.Id.btn_yes);

                Button btn_no = view_layout.FindViewById<Button>(Resource.Id.btn_no);

                TextView tv_title = view_layout.FindViewById<TextView>(Resource.Id.tv_header);
                TextView tv_message = view_layout.FindViewById<TextView>(Resource.Id.tv_message);

                tv_title.Text = "Delete Info";
                tv_message.Text = "Do you want to delete vehicle meter reading ?";

                builder_alert.SetView(view_layout);
                Android.App.AlertDialog ad = builder_alert.Create();
                ad.Show();

                btn_yes.Click += (a, c) => {
                    btn_yes.Enabled = false;
                    ad.Dismiss();

                    // Op 3 deletes. The delete button shows only after a record has been picked
                    // through Edit, so at that point tv_ref_no holds its reference.
                    Set_LT_Vehicle_Ins_Upd_Del(3);
                };
                btn_no.Click += (a, c) => {
                    ad.Dismiss();

                };
            }
            catch (Exception)
            { }
        }

        //====================Search option=============

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                // The search screen gets option 3, so it lists the logged-in user's own readings
                // of the start or end type given by _from_option, starting from the login date.
                // Request code 3 is matched in OnActivityResult.
                BO.LT_User_BO _user = new BO.LT_User_BO();
                _user._id = _me._uid;
               
                Intent _Intent = new Intent(this, typeof(LT_Vehicle_Search_Activity));
                _Intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user));
                _Intent.PutExtra("option", 3);
                _Intent.PutExtra("_from_option", _from_option);
                _Intent.PutExtra("fr_date", _me._login_date);
                _Intent.PutExtra("to_date", _me._login_date);
                StartActivityForResult(_Intent,3);

            }
            catch (Exception)
            { }
        }

        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Undo drops a loaded record: the form is cleared and only Edit and Send remain, so
            // the next send inserts.
            Initialize_Button();             
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if (requestCode == 3)
                {
                    // A cancelled search leaves the form as it was.
                    if (resultCode == Result.Ok)
                    {
                        // The reset comes first because Initialize_Button clears the form;
                        // populating afterward keeps the picked values. Undo and Delete are then
                        // shown so the loaded record can be dropped or deleted.
                        Initialize_Button();

                        BO.LT_Vehicle_BO _mbo = JsonConvert.DeserializeObject<BO.LT_Vehicle_BO>(data.GetStringExtra("LT_Vehicle_BO"));

                        btn_undo.Visibility = ViewStates.Visible;
                        btn_delete.Visibility = ViewStates.Visible;

                        Populate_Vehicle_Meter_Info(_mbo);

                    }
                }
            }
            catch (Exception)
            { }
        }

        //Image Take
        private async void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                new ImageHelper().Image_Take_From_Camera(this, img_view);
            }
            catch (Exception)
            { }
        }

        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                new ImageHelper().Clear_ImageView(img_view);
            }
            catch (Exception)
            { }
        }

        private void Populate_Vehicle_Meter_Info(BO.LT_Vehicle_BO _cbo)
        {
            try
            {
                // Fills from the start-reading fields first. For end readings (_from_option 2) the
                // reference, meter value and image are replaced by the end fields; the date comes
                // from _bdt in both cases.
                tv_ref_no.Text = _cbo._ref_s;
                tv_date.Text = _cbo._bdt;
                et_meter_number.Text = _cbo._bst;

                string file_name = new MyCommon_BLL().Get_Vehicle_Image_URL(_cbo._ref_s);


                if (_from_option == 2)
                {
                    tv_ref_no.Text = _cbo._ref_e;
                    et_meter_number.Text = _cbo._bend;

                    file_name = new MyCommon_BLL().Get_Vehicle_Image_URL(_cbo._ref_e);
                }

                // The photo stays hidden unless the server URL built from the reference exists; in
                // that case the image loads asynchronously.
                img_view.Visibility = ViewStates.Gone;
                if (new MyCommon_BLL().Is_URL_Exists(file_name))
                {
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(file_name, img_view);
                }
            }
            catch (Exception)
            { }

        }
        /// <summary>
        /// Rotation in degrees, applied to img_view and passed to the byte export on send. Each tap
        /// adds 90 with no wrap, so taps one to five give 90, 180, 270, 360 and 450. clear_form
        /// leaves both counters unchanged.
        /// </summary>
        int i = 0,rotation=0;
        private async void btn_rotate_Click(object sender, EventArgs e)
        {
            try
            {
                i = i + 1;
                rotation = i * 90;
                img_view.Rotation = rotation;
            }
            catch (Exception)
            { }
        }

        private void clear_form()
        {
            try
            {
                // Resets to a new, unsaved reading: the login date, no reference (so the next send
                // inserts), an empty meter value and no photo.
                tv_date.Enabled = true;
                tv_date.Text = _me._login_date;
                tv_ref_no.Text = "";
                et_meter_number.Text = "";

                img_view.Visibility = ViewStates.Gone;
                new ImageHelper().Clear_ImageView(img_view);
            }
            catch (Exception)
            { }
        }


        private async void Set_LT_Vehicle_Ins_Upd_Del(int Option)
        {
            try
            {
                // Both checks run before the progress dialog is created, so a rejected form shows
                // only a message. A meter value that converts to zero or less, such as "0" or
                // "-5", is rejected.
                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }

                if (new MyCommon_BLL().Convert_Decimal_Value(et_meter_number.Text) <= 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter meter number.");
                    return;
                }


                BO.LT_Vehicle_BO _cbo = new BO.LT_Vehicle_BO();
                _cbo._ref = tv_ref_no.Text.Trim();
                // The date text itself is the format string and has no {0} placeholder, so the
                // result is just the trimmed text. Its yyyy-MM-dd shape comes from UpdateDisplay
                // or from the login date.
                _cbo._bdt = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                _cbo._bst = et_meter_number.Text.Trim();

                _cbo._uid = _me._uid;
                _cbo._cc = _me._cc.ToString();
                // _op is 1 for insert, 2 for update and 3 for delete, as chosen by the caller;
                // _type is the raw "option" extra held in _option.
                _cbo._op = Option.ToString();
                _cbo._type = _option.ToString();

               
                // Exports the shown photo at medium size and applies the accumulated rotation, so
                // the sent picture matches the screen.
                _cbo._img_byte = new ImageHelper().Get_ImageByte_From_ImageView(img_view, MyEnum.ImageSize.Medium.ToString(),rotation);


                // A missing photo blocks the send only when _meter_image is "1"; for any other
                // value the reading is sent without a picture.
                if (_cbo._img_byte == null)
                {
                    if (_me._meter_image == "1")                    
                    {
                        new MyMessageForm().Information_Message(this, "No picture found. Please add vehicle meter picture.");
                        return;
                    }
                }
                               

                var rbo = new BO.Result_BO();

                var progress_dialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");

                try
                {
                    progress_dialog.Show();

                    // The web call runs on a new thread, and every UI update goes back through
                    // RunOnUiThread.
                    Thread T = new Thread(async delegate ()
                    {
                        try
                        {
                          

                            rbo = await new LT_WebService_Access().Set_LT_Vehicle_Ins_Upd_Del(_cbo);


                            if (rbo._Result == true)
                            {
                                RunOnUiThread(() =>
                                {
                                   
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    // After a successful send the form resets to a blank new
                                    // reading with Edit and Send.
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
                                new MyMessageForm().Information_Message(this, "Meter reading not sent. " + ex.Message);
                            });
                        }
                        // Reached after success, after a refusal from the service, or after a
                        // caught exception, so the progress dialog closes in each of those cases.
                        progress_dialog.Dismiss();

                    });
                    T.Start();
                }
                catch
                { }
            }
            catch (Exception)
            { }
        }




        //============Invisible Button=========
        private void Invisible_All_Button()
        {
            // Hides all four action buttons and clears the form, giving the other button-state
            // methods a common base.
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            clear_form();
        }
        private void Initialize_Button()
        {
            // Default state: a blank form with Edit and Send. clear_form runs twice, once inside
            // Invisible_All_Button and again here.
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }

        private void Initialize_For_Button_New()
        {
            // New-entry state: a blank form with Undo and Send.
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }

        private void Initialize_For_Edit()
        {
            // Shows all four buttons; the form is still cleared through Invisible_All_Button.
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
    }
}
