/*
 * Runs a screen for creating, editing and deleting officer accounts, with fields for login,
 * personal details, spinners for status, department, location and designation, and a photo.
 * OnCreate finds the views, fills the spinners from local lists and wires the handlers, and in
 * option "6" mode it shows the passed user at once. Otherwise an officer is picked through a
 * search screen (request code 5) and shown by Populate_User_Information. Saving builds an
 * LT_User_BO from the form, checks it, and sends it to the web service on a background thread.
 * Photos come from the camera, the gallery or a crop intent, and all of these are routed through
 * OnActivityResult.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Widget;
using BO;
using FFImageLoading;
using FFImageLoading.Cache;
using FFImageLoading.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are handled by the activity itself, so a rotation does
    /// not recreate it and the form contents and fields survive.
    /// </summary>
    [Activity(Label = "User Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_User_Setup_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Checked by OnBackPressed to decide whether static lookup data must be reloaded before
        /// leaving.
        /// </summary>
        bool _is_modified = false;
        DatePickerFragment dialog;
        SpinnerAdapterCommon adapter;
        Spinner spinner_status, spinner_department, spinner_location, spinner_designation;
        /// <summary>
        /// Each list is read by index with its spinner's SelectedItemPosition, so list order must
        /// match the order the spinner shows.
        /// </summary>
        List<Master_BO> list_status = new List<Master_BO>();
        List<Master_BO> list_department = new List<Master_BO>();
        List<Master_BO> list_location = new List<Master_BO>();
        List<Master_BO> list_designation = new List<Master_BO>();

        TextView tv_user_id;
        EditText et_user_name;
        EditText et_password;
        EditText et_f_name;
        EditText et_doj;
        EditText et_email;
        EditText et_mobile;
        ImageViewAsync _user_image;
        Button btn_camera;
        Button btn_gallery;
        Button btn_nothing;

        TextView tv_total_items;
        Button btn_edit, btn_send, btn_undo, btn_delete;

        /// <summary>
        /// Passed as the data URI of the crop intent in Crop_Image.
        /// </summary>
        Android.Net.Uri uri = null;
        Java.IO.File file = null;
        /// <summary>
        /// Decides whether Get_User_Object attaches resized image bytes to the saved user; reset by
        /// the undo handler.
        /// </summary>
        bool is_photo_changed = false;

        /// <summary>
        /// Logged-in user's own record from the local database; it supplies the _cc code, the
        /// editor id (_uid) and the _has_access_mm flag.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        LT_User_BO _user = new LT_User_BO();
        /// <summary>
        /// Holds the "option" intent extra; "6" means the screen was opened with a user to show,
        /// and a successful save then closes it with Result.Ok.
        /// </summary>
        string _option = "1";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The activity's own action bar is hidden because the layout supplies its own title
            // bar (tv_page_title, action_bar_id).
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Setup);
            // Order matters: Initial_View and HandleEvents use the view fields that FindViews
            // assigns.
            FindViews();
            Initial_View();
            HandleEvents();

            try
            {
                // GetStringExtra returns null when the extra is absent, so _option is then null
                // and the default mode is used.
                _option = Intent.GetStringExtra("option");

                if (_option == "6")
                {
                    // The user arrives as JSON in "user_object"; a parse failure is caught and
                    // leaves the form empty.
                    _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("user_object"));
                    Populate_User_Information(_user);
                    et_user_name.Enabled = true;
                    btn_edit.Visibility = ViewStates.Visible;
                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;
                    btn_send.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ax) { }
        }

        private void FindViews()
        {
            try
            {
                // Loads the signed-in user's record first, because later steps read its _cc and
                // _uid.
                _me = new DataBase().LT_User_Own_Info_Select();
                var toolLabel = FindViewById<TextView>(Resource.Id.tv_page_title);
                toolLabel.Text = "OFFICER SETUP";

                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.tool_image));

                tv_user_id = FindViewById<TextView>(Resource.Id.tv_user_id);
                et_user_name = FindViewById<EditText>(Resource.Id.et_user_name);
                et_password = FindViewById<EditText>(Resource.Id.et_password);
                et_f_name = FindViewById<EditText>(Resource.Id.et_farm_name);
                et_doj = FindViewById<EditText>(Resource.Id.et_doj);
                et_email = FindViewById<EditText>(Resource.Id.et_email);
                et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);
                _user_image = FindViewById<ImageViewAsync>(Resource.Id.imageView1);
                btn_camera = FindViewById<Button>(Resource.Id.btn_camera);
                btn_gallery = FindViewById<Button>(Resource.Id.btn_gallery);
                btn_nothing = FindViewById<Button>(Resource.Id.btn_nothing);

                spinner_department = FindViewById<Spinner>(Resource.Id.spinner_department);
                spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
                spinner_designation = FindViewById<Spinner>(Resource.Id.spinner_designation);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);

                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);

                btn_edit = FindViewById<Button>(Resource.Id.btn_update);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
                btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
                // Resets every text field and the photo to defaults before any data is loaded.
                Clear_View();
                // Gives the root layout the focus so that no edit field holds it when the screen
                // opens.
                FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();

                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.action_bar_id));

                    string title_tool = new CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_page_title).Text);

                }
                catch (Exception ax) { }

            }
            catch (Exception ex) { }
        }

        private void Initial_View()
        {
            try
            {
                // Each list is fetched separately from TempDatabase_Update; the matching
                // LT_Load_Spinner calls below fill the spinners, and the two must agree in order
                // for index lookups to work.
                list_status = new TempDatabase_Update().Get_Status_List();
                list_department = new TempDatabase_Update().Get_Department_List();
                list_designation = new TempDatabase_Update().Get_Designation_List();
                list_location = new TempDatabase_Update().Get_Location_List();

                new LT_Load_Spinner().Load_Status(this, spinner_status);
                new LT_Load_Spinner().LT_Load_Department(this, spinner_department);
                new LT_Load_Spinner().LT_Load_Designation(this, spinner_designation);
                new LT_Load_Spinner().LT_Load_Location(this, spinner_location);

                btn_edit.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                // In the default mode, delete stays hidden until an existing officer is loaded.
                btn_delete.Visibility = ViewStates.Gone;

                tv_user_id.Text = "";
                _user_image.SetImageResource(Resource.Drawable.default_user_image);
            }
            catch (Exception ax) { }
        }

        private void HandleEvents()
        {
            try
            {
                btn_edit.Click += Btn_edit_Click;
                btn_undo.Click += Btn_undo_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;
                btn_camera.Click += btn_camera_Click;
                btn_gallery.Click += Btn_gallery_Click;
                btn_nothing.Click += Btn_nothing_Click;
                _user_image.Click += _user_image_Click;

                // Tapping the joining-date field opens a date picker instead of typing; the chosen
                // date comes back through OnDateSet.
                et_doj.Click += delegate
                {
                    ShowDatePickerDialog(et_doj, 1);
                };
            }
            catch (Exception ax) { }
        }
        /// <summary>
        /// Starts the picker at today when the field is empty, or else at the date parsed from the
        /// field with Convert.ToDateTime. An unparsable text throws, the catch swallows it, and no
        /// dialog appears.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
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
            catch (Exception ax) { }
        }

        /// <summary>
        /// Called by the picker for the activity, which is passed as the listener. Android months
        /// start at zero, so monthOfYear 0 becomes month 1; the date is written back as yyyy-MM-dd,
        /// and ShowDatePickerDialog can parse that again.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            try
            {
                DateTime date_time = new DateTime(year, monthOfYear + 1, dayOfMonth);

                et_doj.Text = date_time.ToString("yyyy-MM-dd");
            }
            catch (Exception ax) { }
        }

        /// <summary>
        /// Checks the lookup lists and the form, then sends the user to the web service. Option 6
        /// forces the operation code 6; otherwise the code set by Get_User_Object is used. The call
        /// returns before the service answers, and the result is shown later on the UI thread.
        /// </summary>
        private async void Set_Officer_Information(int option)
        {
            try
            {

                // These three checks make sure the lists are non-empty before Get_User_Object
                // indexes them by spinner position.
                if (list_department.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please select department or you need to create department from setup.");
                    return;
                }

                if (list_location.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please select location or you need to create location from setup.");
                    return;
                }

                if (list_designation.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please select designation or you need to create designation from setup.");
                    return;
                }

                Result_BO rbo = new Result_BO();
                BO.LT_User_BO bo = new LT_User_BO();
                // The object is built from the current form; _op is 1 when no user id is shown and
                // 2 when one is.
                bo = Get_User_Object();

                if (option == 6)
                {
                    bo._op = 6;
                }

                // Checks run in order and stop at the first failure. For example "ab cd" fails the
                // blank-space check before the length check, and "abcd" passes it but fails on
                // length 4 < 5.
                if (bo._nm == "")
                {
                    new MyMessageForm().Information_Message(this, "Username cannot be blank.");
                    return;
                }
                else if (bo._nm.Any(char.IsWhiteSpace) == true)
                {
                    new MyMessageForm().Information_Message(this, "Username cannot contain blank space.");
                    return;
                }
                else if (bo._nm.Length < 5)
                {
                    new MyMessageForm().Information_Message(this, "Username length will be minimum 5 characters.");
                    return;
                }
                else if (bo._fn == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter full name.");
                    return;
                }
                else if (bo._mob == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter your mobile number.");
                    return;
                }
                else if (bo._pwd.Length < 6)
                {
                    new MyMessageForm().Information_Message(this, "Please enter at least six digit password.");
                    return;
                }
                else if (bo._dept == "")
                {
                    new MyMessageForm().Information_Message(this, "Please select department.");
                    return;
                }
                else if (bo._des == "")
                {
                    new MyMessageForm().Information_Message(this, "Please select designation.");
                    return;
                }
                else if (bo._loc == "")
                {
                    new MyMessageForm().Information_Message(this, "Please select location.");
                    return;
                }
                else if (new MyCommon_BLL().my_IsValid_EmailAddress(bo._em) == false && bo._em != "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid email address.");
                    return;
                }
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                try
                {
                    prodialog.Show();

                    // The web service call runs on a new thread so the UI stays responsive; all
                    // widget updates from it go through RunOnUiThread.
                    new Thread(async () =>
                    {
                        try
                        {
                            rbo = new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(bo);

                            if (rbo._Result)
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    // On success, clicking undo clears the form and resets the
                                    // photo flag and the buttons, ready for the next entry.
                                    btn_undo.PerformClick();

                                    if (_option == "6")
                                    {
                                        // When the screen was opened in option "6" mode, the
                                        // caller receives Result.Ok and the activity closes.
                                        SetResult(Result.Ok);
                                        Finish();
                                    }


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
                        catch (Exception ax) { }

                        // Runs after either outcome, and also after an exception inside the call,
                        // so the progress dialog is always dismissed.
                        prodialog.Dismiss();
                    }).Start();
                }
                catch (Exception ax) { }

            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Asks for confirmation before saving; Yes dismisses the popup and saves with option 1,
        /// which keeps the insert-or-update code from Get_User_Object.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {

                var ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btnYes).Click += (o, s) =>
                {
                    ad.Dismiss();
                    Set_Officer_Information(1);
                };
                ad.FindViewById<Button>(Resource.Id.btnNo).Click += (o, s) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ax) { }

        }
        /// <summary>
        /// Asks for confirmation before deleting; Yes saves with option 6, which sets _op to 6 on
        /// the sent object.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {

                var ad = new MyMessageForm().PopUp_YesNo(this, "Information", "Do you want to Delete ? All date of the officers will remove and restore is not possible. Good idea is to update this officer and change password for new officer.").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btnYes).Click += (o, s) =>
                {
                    ad.Dismiss();
                    Set_Officer_Information(6);
                };
                ad.FindViewById<Button>(Resource.Id.btnNo).Click += (o, s) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ax) { }

        }

        /// <summary>
        /// Clears the form and the photo flag. The buttons end with edit and send visible and undo
        /// and delete hidden, because the later Gone assignments override the earlier Visible ones.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                is_photo_changed = false;

                btn_undo.Visibility = ViewStates.Visible;
                btn_edit.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;

                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;

            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens the user search with option "3"; the chosen user comes back to OnActivityResult
        /// under request code 5.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(this, typeof(LT_User_Search_Activity));
                i.PutExtra("option", "3");
                StartActivityForResult(i, 5);
            }
            catch
            {

            }
        }

        /// <summary>
        /// TakePhoto's boolean result becomes the photo flag, so a cancelled capture can leave it
        /// false.
        /// </summary>
        private async void btn_camera_Click(object sender, EventArgs e)
        {
            try
            {
                is_photo_changed = await new ImageHelper().TakePhoto(this, _user_image);
            }
            catch (Exception ax) { }
        }

        private void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                // Lets the user pick an image from external media storage; the result comes back
                // under request code 2.
                Intent intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 2);
            }
            catch (Exception ax) { }
        }

        /// <summary>
        /// Puts back the default picture and marks the photo as changed, so the default image bytes
        /// are sent on the next save.
        /// </summary>
        private void Btn_nothing_Click(object sender, EventArgs e)
        {
            try
            {
                _user_image.SetImageResource(Resource.Drawable.default_user_image);
                is_photo_changed = true;
            }
            catch (Exception ax) { }
        }
        private void _user_image_Click(object sender, EventArgs e)
        {
            Crop_Image();
        }

        /// <summary>
        /// Starts the system crop action on uri with a 1:1 aspect and a 150x200 output. With
        /// return-data set, the cropped bitmap comes back in the "data" extra under request code 1.
        /// </summary>
        private void Crop_Image()
        {
            try
            {
                Intent intent = new Intent("com.android.camera.action.CROP");
                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra("crop", "true");
                intent.PutExtra("aspectX", 1);
                intent.PutExtra("aspectY", 1);
                intent.PutExtra("outputX", 150);
                intent.PutExtra("outputY", 200);
                intent.PutExtra("scaleUpIfNeeded", true);
                intent.PutExtra("return-data", true);

                StartActivityForResult(intent, 1);
            }
            catch (Exception ax) { }
        }

        /// <summary>
        /// Routes results by request code: 0 with Ok starts a crop, 2 shows the picked gallery
        /// image, 1 shows the cropped bitmap, and 5 with Ok loads the officer chosen in the search
        /// screen. Other codes, or 0, 2 and 5 without Ok, do nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {

                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 0 && resultCode == Result.Ok)
                {
                    Crop_Image();
                }
                else if (requestCode == 2 && resultCode == Result.Ok)
                {
                    // A gallery pick counts as a photo change, so it will be sent on save.
                    _user_image.SetImageURI(data.Data);
                    is_photo_changed = true;
                }
                else if (requestCode == 1)
                {
                    // Cancelling the crop can give a null intent, so the displayed image is kept.
                    if (data != null)
                    {
                        // The cropped bitmap replaces the displayed image; is_photo_changed keeps
                        // whatever value it already had.
                        Bitmap new_image = (Bitmap)data.GetParcelableExtra("data");
                        _user_image.SetImageBitmap(new_image);
                    }
                }
                else if (resultCode == Result.Ok && requestCode == 5)
                {
                    // The search screen returns the user as JSON in "user_object"; the buttons
                    // then match those of option "6" mode, with delete visible.
                    _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(data.GetStringExtra("user_object"));
                    Populate_User_Information(_user);
                    et_user_name.Enabled = true;
                    btn_edit.Visibility = ViewStates.Visible;
                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;
                    btn_send.Visibility = ViewStates.Visible;
                }

            }
            catch (Exception ax) { }
        }

        /// <summary>
        /// Fills the form from a user object: text fields first, then spinner selections, then the
        /// photo.
        /// </summary>
        private void Populate_User_Information(LT_User_BO bo)
        {
            try
            {
                Clear_View();

                tv_user_id.Text = bo._id;
                et_user_name.Text = bo._nm;
                et_password.Text = bo._pwd;
                et_f_name.Text = bo._fn;
                et_email.Text = bo._em;
                et_mobile.Text = bo._mob;
                et_doj.Text = bo._doj;

                // Load_Location also reloads list_location and rebinds its spinner, so
                // Get_User_Object later indexes the reloaded list.
                Load_Department(bo);
                Load_Location(bo);
                Load_Designation(bo);
                Load_Status(bo);

                string photo_url = "";
                _user_image.SetImageResource(Resource.Drawable.default_user_image);
                // The photo URL is built from the user id and the logged-in user's _cc code.
                photo_url = new MyCommon_BLL().Get_User_Image_URL_UserId(bo._id, _me._cc);

                // URLExists runs synchronously here, so this thread can wait up to its timeout
                // before the default picture is replaced.
                if (URLExists(photo_url))
                {
                    new ImageHelper().Set_Image_FromUrl_Async(photo_url, _user_image);
                }
            }
            catch (Exception ax) { }
        }

        /// <summary>
        /// When _is_modified is set, the first back press stays on the screen and reloads static
        /// data on a background thread, clearing the flag so the next press leaves normally. Any
        /// exception falls back to the normal back behaviour.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (_is_modified == true)
                {
                    var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    try
                    {
                        prodialog.Show();

                        new Thread(async () =>
                        {
                            _is_modified = false;

                            try
                            {
                                // A _has_access_mm value of "1" selects load mode 2; any other
                                // value selects mode 1.
                                if (_me._has_access_mm == "1")
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2); // 2 for admin
                                }
                                else
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                                }
                            }
                            catch (Exception ax) { }

                            prodialog.Dismiss();
                        }).Start();
                    }
                    catch { }
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception ax)
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Sends a HEAD request with a 1200 ms timeout and returns false on any exception, such as
        /// a timeout, a bad URL or an error status that GetResponse raises. It returns true only
        /// when a response arrives.
        /// </summary>
        public bool URLExists(string url)
        {
            bool result = true;

            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = 1200; // miliseconds
                webRequest.Method = "HEAD";
                webRequest.GetResponse();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Selects the first department whose _Code equals the user's code. An empty code, or one
        /// with no match, leaves the spinner as it was.
        /// </summary>
        private void Load_Department(LT_User_BO bo)
        {
            try
            {
                if (bo._dept != "")
                {
                    for (int i = 0; i < list_department.Count; i++)
                    {
                        if (bo._dept.Equals(list_department[i]._Code))
                        {
                            spinner_department.SetSelection(i);
                            break;
                        }
                    }
                }

            }
            catch { }
        }

        private void Load_Location(LT_User_BO bo)
        {
            try
            {
                // The location list is fetched again with argument "0" and the spinner rebound
                // before matching, so the selection index is relative to this fresh list.
                list_location = new MyCommon_BLL().LT_Get_Location("0");
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_location, list_location);

                //// select...
                if (bo._loc != "")
                {
                    for (int i = 0; i < list_location.Count; i++)
                    {
                        if (bo._loc.Equals(list_location[i]._Code))
                        {
                            spinner_location.SetSelection(i);
                            break;
                        }
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Same linear match as Load_Department, against list_designation.
        /// </summary>
        private void Load_Designation(LT_User_BO bo)
        {
            try
            {
                // select...
                if (bo._des != "")
                {
                    for (int i = 0; i < list_designation.Count; i++)
                    {
                        if (bo._des.Equals(list_designation[i]._Code))
                        {
                            spinner_designation.SetSelection(i);
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Matches against list_status, while Get_User_Object reads status from a fresh
        /// Get_Status_List call, so both must return the same order.
        /// </summary>
        private void Load_Status(LT_User_BO bo)
        {
            try
            {
                // select...
                if (bo._st != "")
                {
                    for (int i = 0; i < list_status.Count; i++)
                    {
                        if (bo._st.Equals(list_status[i]._Code))
                        {
                            spinner_status.SetSelection(i);
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Uploads the displayed photo over FTP under a path built from the given user id and _cc.
        /// A bitmap height of 321 returns early without uploading. A drawable that is not a
        /// BitmapDrawable fails the cast, and the catch ends the upload silently.
        /// </summary>
        public async Task upload_Photo_To_FTP(string _userid)
        {
            try
            {
                var _image = ((BitmapDrawable)_user_image.Drawable).Bitmap;

                if (_image.Height == 321)
                {
                    return;
                }

                MemoryStream stream = new MemoryStream();
                _image.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                stream.ToArray();

                // The upload sends the 130x160 resized bytes, not the full-quality JPEG stream
                // above.
                byte[] _image_byte = new MyCommon_BLL().ResizeImageAndroid(_image, 130, 160);

                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new MyCommon_BLL().Get_User_Image_FTP(_userid, _me._cc));
                reqFTP.Proxy = null;
                reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
                reqFTP.Timeout = 60000;
                reqFTP.UseBinary = true;
                // Active-mode binary transfer with a 60-second timeout; ContentLength is set to
                // the resized byte count before the stream is written.
                reqFTP.UsePassive = false;
                reqFTP.ContentLength = _image_byte.Length;
                Stream str = reqFTP.GetRequestStream();
                str.Write(_image_byte, 0, _image_byte.Length);
                str.Close();
                FtpWebResponse response = (FtpWebResponse)await reqFTP.GetResponseAsync();
                try
                {
                    // Clears every FFImageLoading cache after the upload, so later loads of the
                    // same photo URL fetch the new image and not a cached copy.
                    await ImageService.Instance.InvalidateCacheAsync(CacheType.All);
                }
                catch (Exception ax)
                {

                }

            }
            catch (Exception ax)
            {

            }
        }
        /// <summary>
        /// Resets the text fields and photo only; spinner selections and is_photo_changed are left
        /// as they are.
        /// </summary>
        private void Clear_View()
        {
            try
            {
                tv_user_id.Text = "";
                et_user_name.Text = "";
                et_password.Text = "";
                et_f_name.Text = "";
                et_doj.Text = "";
                et_email.Text = "";
                et_mobile.Text = "";
                _user_image.SetImageResource(Resource.Drawable.default_user_image);
            }
            catch (Exception ax) { }
        }
        /// <summary>
        /// Builds the user object from the form. Text is trimmed and the full name is title-cased
        /// with en-US rules, so "john smith" becomes "John Smith". An exception part way through is
        /// caught, and the partly filled object is still returned.
        /// </summary>
        private BO.LT_User_BO Get_User_Object()
        {
            TextInfo TI = new CultureInfo("en-US", false).TextInfo;
            LT_User_BO bo = new LT_User_BO();
            try
            {
                bo._id = tv_user_id.Text.Trim();
                bo._cc = _me._cc.ToString();
                bo._nm = et_user_name.Text.Trim();
                bo._pwd = et_password.Text.Trim();
                bo._fn = TI.ToTitleCase(et_f_name.Text.Trim());
                bo._em = et_email.Text.Trim();
                bo._mob = et_mobile.Text.Trim();
                bo._doj = et_doj.Text.Trim();
                bo._st = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
                // SelectedItemPosition indexes the parallel list directly; an empty spinner gives
                // -1 and throws, which the caught exception turns into a partly filled object.
                bo._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                bo._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                bo._des = list_designation[spinner_designation.SelectedItemPosition]._Code;
                bo._eby = _me._uid.ToString();
                // Decides insert or update from whether a user id is shown: blank gives 1 and any
                // id gives 2. Set_Officer_Information may override it with 6.
                bo._op = tv_user_id.Text.Trim() == "" ? 1 : 2;

                // Image bytes are attached only after a photo change, resized to 130x160;
                // otherwise _img_byte keeps its default.
                if (is_photo_changed == true)
                {
                    var _image = ((BitmapDrawable)_user_image.Drawable).Bitmap;

                    MemoryStream stream = new MemoryStream();
                    _image.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    stream.ToArray();

                    byte[] _image_byte = new MyCommon_BLL().ResizeImageAndroid(_image, 130, 160);

                    bo._img_byte = _image_byte;
                }
            }
            catch (Exception ax) { }

            return bo;
        }
    }
}
