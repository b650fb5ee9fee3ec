/*
 * Lets the user create, edit, send or delete one travelling entry (date, address, purpose,
 * transport, amount) and exchanges it with a web service. The visible buttons define the state.
 * Idle shows New and Edit; New switches to Undo and Send and fills the address from the current
 * GPS position. Edit opens a search screen whose returned record loads the form and shows Undo,
 * Edit, Delete and Send. The unique id field separates stored records from new ones and picks the
 * operation code Set_User_Travelling_Ins_Upd_Del sends, and option 10 opens a passed record
 * read-only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Travelling_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private EditText et_address;
        private EditText et_purpose;
        private EditText et_transport;
        private EditText et_amount;
        private TextView tv_date;
        private TextView tv_unique_id;
        private Button btn_new;
        private Button btn_edit;
        private Button btn_send;
        private Button btn_delete;
        private Button btn_undo;
        private DatePickerFragment dialog;

        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Record loaded from the launching intent or from the search screen;
        /// Populate_Travelling_Info copies it into the form.
        /// </summary>
        private LT_Travelling_BO _tbo = new LT_Travelling_BO();

        /// <summary>
        /// Mode from the launching intent, later overwritten by the "option" extra the search
        /// screen returns. Only the value 10 changes behaviour in this class.
        /// </summary>
        private int _option;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.LT_Travelling);

            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            DataBase db = new DataBase();
            // _me must be loaded before Initialize_Button below, which resets the date field to
            // _me._login_date.
            _me = db.LT_User_Own_Info_Select();

            TextView tv_title = FindViewById<TextView>(Resource.Id.tv_title);
            tv_title.Text = "TRAVELLING ENTRY";

            MyCommon_BLL mcb = new MyCommon_BLL();
            ImageView iv_app_logo = FindViewById<ImageView>(Resource.Id.ivf_login_img);
            mcb.Set_Login_User_Image(iv_app_logo);

            tv_date = FindViewById<TextView>(Resource.Id.tv_date);

            et_address = FindViewById<EditText>(Resource.Id.et_address);
            et_purpose = FindViewById<EditText>(Resource.Id.et_purpose);
            et_transport = FindViewById<EditText>(Resource.Id.et_transport);
            et_amount = FindViewById<EditText>(Resource.Id.et_amount);

            tv_unique_id = FindViewById<TextView>(Resource.Id.tv_unique_id);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_new = FindViewById<Button>(Resource.Id.btn_new);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            // Called only after every button and the unique id field have been looked up, since it
            // hides buttons and clears all fields.
            Initialize_Button();

            RelativeLayout rl_main_layout = FindViewById<RelativeLayout>(Resource.Id.rl_main_layout);
            rl_main_layout.RequestFocus();

            try
            {
                MyTheme mt = new MyTheme();
                LinearLayout ll_activity_header = FindViewById<LinearLayout>(Resource.Id.ll_toolbar);
                mt.Set_Actionbar_Background_Color(ll_activity_header);

                CultureInfo cInfo = new System.Globalization.CultureInfo("en-US", false);
                TextInfo tInfo = cInfo.TextInfo;
                string display_string = tInfo.ToTitleCase(tv_title.Text);
            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            try
            {
                //Date Picker
                tv_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_date, 1);
                };

                btn_new.Click += Btn_new_Click;
                btn_edit.Click += Btn_edit_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;
                btn_undo.Click += Btn_Undo_Click;

            }
            catch (Exception ex)
            {

            }
        }

        private void Initial_View()
        {
            try
            {
                // The login date is the default entry date; clear_form restores it after each
                // reset.
                tv_date.Text = _me._login_date;

                _option = Intent.GetIntExtra("option", 0);
                // Option 10 is a view-only mode: the record arrives as JSON under
                // "LT_Travelling_BO" and all five buttons are hidden, leaving no way to send, edit
                // or delete it.
                if (_option == 10)
                {
                    string res_object = Intent.GetStringExtra("LT_Travelling_BO");
                    _tbo = JsonConvert.DeserializeObject<LT_Travelling_BO>(res_object);

                    btn_new.Visibility = ViewStates.Gone;
                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;
                    Populate_Travelling_Info();
                }

            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty date opens the picker on today; otherwise the shown text is parsed as the
            // starting date.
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
            // The picker's month is 0-based, hence the + 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            // Written as yyyy-MM-dd, the form the send step later reads back from this field.
            tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                // Only the dialog's btn_ok goes on to send, passing 1; btn_no just closes the
                // dialog.
                ad.FindViewById<Button>(Resource.Id.btn_ok).Click += delegate
                {
                    ad.Dismiss();
                    Set_User_Travelling_Ins_Upd_Del(1);
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += delegate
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
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to delete ?").Create();
                ad.Show();
                // Same confirmation flow as sending, but passing 3 makes the service call a
                // delete.
                ad.FindViewById<Button>(Resource.Id.btn_ok).Click += delegate
                {
                    ad.Dismiss();
                    Set_User_Travelling_Ins_Upd_Del(3);
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += delegate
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
                // Request code 1 is what OnActivityResult checks; the search screen receives
                // option 2.
                Intent intent = new Intent(this, typeof(LT_Travelling_Search_Activity));
                intent.PutExtra("option", 2);
                StartActivityForResult(intent, 1);
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Undo drops any unsent input: the form is cleared and only New and Edit remain.
            Initialize_Button();
        }

        private async void Btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                // A new entry needs location. If the location service is off, the user is told and
                // sent to the system location settings, and the form and buttons stay as they
                // were.
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");

                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                    }
                    catch (Exception ex) { }

                    return;
                }

                // Resets the form and switches to Undo and Send before the slow GPS lookup starts.
                Initialize_For_Button_New();

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading GPS location...");
                try
                {
                    prodialog.Show();
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            List<LT_Location_BO> lst_location_bo = new List<LT_Location_BO>();
                            LT_Location_BO bo_loc_current = new LT_Location_BO();
                            LT_Location_BO bo_tmp = new LT_Location_BO();
                            bo_tmp = await new GoogleMap_Utility().Get_Current_Location();

                            bo_loc_current = bo_tmp;
                            // The address is filled only when a location came back with a
                            // longitude other than "0" and a non-empty remark; in any other case a
                            // not-found text is written into the address field. Because that text
                            // is not empty, a later send does not fetch the location again.
                            if (bo_tmp != null && bo_tmp._longitude != "0" && bo_tmp._remark != "")
                            {
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        et_address.Text = "Sub Area : " + bo_tmp._sub_area + ", Area : " + bo_tmp._area + ", Thana : " + bo_tmp._thana + ", District : " + bo_tmp._district + ", Country : " + bo_tmp._country + ", Location Time : " + bo_tmp._loc_datetime + ", Latitude : " + bo_tmp._latitude + ", Longitude : " + bo_tmp._longitude;
                                    }
                                    catch (Exception ex) { }
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    et_address.Text = "GPS not available. So, no location found.";
                                    new MyMessageForm().Information_Message(this, "No GPS Location found.");
                                });
                            }
                        }
                        catch (Exception ex) { }

                        // Dismissed from the worker thread once the lookup ends or fails.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch { }
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Only results from the Edit search (request code 1) returned with Ok are used; a
                // cancelled search leaves the form and buttons as they were.
                if (requestCode == 1)
                {
                    if (resultCode == Result.Ok)
                    {
                        // Must come before Populate_Travelling_Info, because it hides all buttons
                        // through Invisible_All_Button, which also clears the form.
                        Initialize_For_Edit();

                        _option = data.GetIntExtra("option", 0);
                        string res_object = data.GetStringExtra("LT_Travelling_BO");
                        _tbo = JsonConvert.DeserializeObject<LT_Travelling_BO>(res_object);

                        Populate_Travelling_Info();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void Populate_Travelling_Info()
        {
            tv_date.Text = _tbo._dt;
            et_address.Text = _tbo._add;
            et_purpose.Text = _tbo._pur;
            et_transport.Text = _tbo._tns;
            et_amount.Text = _tbo._amt;

            // A non-empty unique id marks the form as a stored record, which decides the operation
            // code and skips the location steps when sending.
            tv_unique_id.Text = _tbo._uni_id;
        }

        private void clear_form()
        {
            // Clearing resets the date to the login date rather than leaving it empty, and empties
            // the unique id so the next send counts as a new record.
            tv_date.Text = _me._login_date;
            et_address.Text = "";
            et_purpose.Text = "";
            et_transport.Text = "";
            et_amount.Text = "";

            tv_unique_id.Text = "";
        }

        private async void Set_User_Travelling_Ins_Upd_Del(int Option)
        {
            try
            {
                // The location check applies only to new records (empty unique id); editing or
                // deleting a stored record works with location off.
                if (tv_unique_id.Text == "" && !new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");

                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                    }
                    catch (Exception ex) { }

                    return;
                }

                // Date, purpose and transport are required; amount and address may be empty.
                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please eneter valid date.");
                    return;
                }
                if (et_purpose.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please eneter purpose.");
                    return;
                }
                if (et_transport.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please eneter transport details.");
                    return;
                }

                List<LT_Location_BO> lst_location_bo = new List<LT_Location_BO>();
                // For a new record whose address is still empty, such as one typed without
                // pressing New's lookup, the position is fetched here and written into the address
                // field before sending.
                if (tv_unique_id.Text == "" && et_address.Text.Trim() == "")
                {
                    LT_Location_BO bo_loc_current = new LT_Location_BO();
                    LT_Location_BO bo_tmp = new LT_Location_BO();
                    bo_tmp = await new GoogleMap_Utility().Get_Current_Location();

                    bo_loc_current = bo_tmp;
                    // Stops only when a location came back with longitude "0" and a non-empty
                    // remark.
                    if (bo_tmp != null && bo_tmp._longitude == "0" && bo_tmp._remark != "")
                    {
                        new MyMessageForm().Information_Message(this, "No Location found.");
                        return;
                    }

                    et_address.Text = bo_loc_current._sub_area + ", " + bo_loc_current._area + ", " + bo_loc_current._thana + ", " + bo_loc_current._district + ", " + bo_loc_current._country + ", Location Time : " + bo_loc_current._loc_datetime + ", Latitude : " + bo_loc_current._latitude + ", Longitude : " + bo_loc_current._longitude;
                }

                // This local _tbo hides the field of the same name, so the record held in the
                // field is left untouched.
                LT_Travelling_BO _tbo = new LT_Travelling_BO();
                _tbo._uid = _me._uid.ToString();
                _tbo._uni_id = tv_unique_id.Text.Trim();
                _tbo._dt = tv_date.Text.Trim();
                _tbo._pur = et_purpose.Text.Trim();
                _tbo._tns = et_transport.Text.Trim();
                _tbo._amt = et_amount.Text.Trim();

                // Operation code trace: a stored record being sent gets "2"; an empty unique id
                // gives "1" and includes the address; delete gives "3" whatever the id. The
                // address is set only for new records.
                _tbo._op = "2";
                if (tv_unique_id.Text == "")
                {
                    _tbo._add = et_address.Text.Trim();
                    _tbo._op = "1";
                }
                if (Option == 3)
                {
                    _tbo._op = "3";
                }

                Result_BO res_bo = new Result_BO();
                res_bo = await new LT_WebService_Access().Set_LT_Travelling_Ins_Upd_Del(_tbo);
                // On success the form is cleared and the buttons return to New and Edit; on
                // failure the form keeps its input so the user can retry.
                if (res_bo._Result)
                {
                    clear_form();

                    if (Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record Send Successfully.");
                    }
                    Initialize_Button();
                }
                else
                {
                    if (Option == 3)
                    {
                        // A failed delete shows the service's own message; a failed send shows a
                        // fixed text.
                        new MyMessageForm().Succesfull_Message(this, res_bo._Message);
                    }
                    else
                    {
                        new MyMessageForm().Information_Message(this, "Record Send Failure.");
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Hides all five buttons and clears the form; each state method below calls it first and
        /// then shows its own buttons.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_new.Visibility = ViewStates.Gone;
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;

            clear_form();
        }

        private void Initialize_Button()
        {
            Invisible_All_Button();

            btn_new.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;

            clear_form();
        }

        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();

            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }

        /// <summary>
        /// Unlike the other state methods it does not call clear_form itself, though the form is
        /// still cleared through Invisible_All_Button. Callers load the record afterwards.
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
