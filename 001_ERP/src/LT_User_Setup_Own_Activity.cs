/*
 * Lets the signed-in user view and edit their own profile (full name, email, mobile, address,
 * office GPS position and photo) and send it to the web service. The user record is read from the
 * local database into _me, and a background thread fetches the server copy to fill the form.
 * Photos come from the camera (captured to a file, then cropped), from the gallery, or from a
 * re-crop of the last capture. Request codes 0, 1, 2 and 4 tie each launched intent to its branch
 * in OnActivityResult. Sending validates the form, posts it off the UI thread and, on success,
 * stores _me again with a freshly downloaded image.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

using BO;
using Java.IO;
using Newtonsoft.Json;
using static Android.App.Activity;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are handled by the activity itself rather than by
    /// recreating it, so typed values and the fields that background callbacks write to stay in
    /// place on rotation.
    /// </summary>
    [Activity(Label = "User Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_User_Setup_Own_Activity : global::Android.App.Activity
    {
        TextView tv_user_id;
        EditText et_f_name;
        EditText et_email;
        EditText et_mobile;
        FFImageLoading.Views.ImageViewAsync _user_image;
        Button btn_camera;
        Button btn_gallery;
        Button btn_nothing;
        Button btn_send;
        /// <summary>
        /// File URI of the last camera capture, set only by btn_camera_Click and read by
        /// Crop_Image; it is null until the camera has been used.
        /// </summary>
        Android.Net.Uri uri;
        /// <summary>
        /// Locally stored user record; replaced in FindViews, it supplies _uid, _cc and _fn to the
        /// other methods and is written back to the database after a successful send.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        int _img_option = 1;
        Java.IO.File file;
        /// <summary>
        /// Set by the gallery and crop results; Get_User_Object attaches image bytes only when this
        /// is true.
        /// </summary>
        bool is_photo_changed;
        EditText et_gps_latitude;
        EditText et_gps_longitude;
        EditText et_address;
        Button btn_loc;
        /// <summary>
        /// FindViews must run first because Initial_View and HandleEvents use the view fields and
        /// _me that it sets.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Setup_Own_Layout);
            FindViews();
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
            DataBase db = new DataBase();
            // Loaded before anything else because Initial_View reads _me._uid and
            // Populate_User_Information uses its id and company code.
            _me = db.LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id._lbl_header).Text = "OFFICER SETUP";

            ImageView _img_login = FindViewById<ImageView>(Resource.Id.imgV_loging);
            new MyCommon_BLL().Set_Login_User_Image(_img_login);

            tv_user_id = FindViewById<TextView>(Resource.Id.tv_user_id);
            et_f_name = FindViewById<EditText>(Resource.Id.et_f_name);
            et_email = FindViewById<EditText>(Resource.Id.et_email);
            et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);
            _user_image = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgV_user);
            btn_camera = FindViewById<Button>(Resource.Id.btn_camera);
            btn_gallery = FindViewById<Button>(Resource.Id.btn_gallery);
            btn_nothing = FindViewById<Button>(Resource.Id.btn_nothing);
            et_address = FindViewById<EditText>(Resource.Id.et_address);
            et_gps_latitude = FindViewById<EditText>(Resource.Id.et_gps_latitude);
            et_gps_longitude = FindViewById<EditText>(Resource.Id.et_gps_longitude);
            btn_loc = FindViewById<Button>(Resource.Id.btn_loc);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);

            // Blanks only the id, name, email and mobile boxes; the address and GPS boxes keep
            // their layout values until the remote data arrives.
            Clear_View();
            RelativeLayout _rl_hide = FindViewById<RelativeLayout>(Resource.Id._rl_hide);
            // Moves the initial focus to a layout rather than to one of the edit boxes.
            _rl_hide.RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.llo_header));
                TextInfo _t = new CultureInfo("en-US", false).TextInfo;
                _t.ToTitleCase(FindViewById<TextView>(Resource.Id._lbl_header).Text);
            }
            catch (System.Exception)
            { }
            
        }

        /// <summary>
        /// Shows the placeholder photo and the locally stored id at once; Populate_User_Information
        /// then replaces them asynchronously when the server replies.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                this._user_image.SetImageResource(Resource.Drawable.profile);
                this.btn_send.Visibility = ViewStates.Visible;
                this.tv_user_id.Text = _me._uid;

                Populate_User_Information();
            }
            catch (System.Exception ex)
            {
                return;
            }
        }

        private void HandleEvents()
        {
            try
            {
                this.btn_send.Click += Btn_send_Click;
                btn_camera.Click += btn_camera_Click;
                btn_gallery.Click += Btn_gallery_Click;
                btn_nothing.Click += Btn_nothing_Click;
                _user_image.Click += _user_image_Click;
                btn_loc.Click += Btn_Loc_Click;
            }
            catch (System.Exception ex)
            {
                return;
            }
        }

        /// <summary>
        /// Has three paths: with location off it shows a message, opens the system location
        /// settings and stops; with an empty latitude box it looks up the current position first;
        /// otherwise it opens the map with the typed coordinates. Both map paths use request code
        /// 4.
        /// </summary>
        private void Btn_Loc_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        this.StartActivity(intent);
                    }
                    catch (System.Exception ex)
                    {
                        // ignored
                    }
                    return;
                }
                
                if (et_gps_latitude.Text.Trim() == "")
                {
                    // The dialog is dismissed inside the worker thread whether or not a position
                    // was found.
                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading GPS location...");
                    try
                    {
                        prodialog.Show();

                        // The async lambda makes the position lookup run without blocking the UI;
                        // view updates and the map launch are marshalled back with RunOnUiThread.
                        Thread thread = new Thread(async () =>
                        {
                            try
                            {
                                LT_Location_BO _bo = new LT_Location_BO();
                                _bo = await new GoogleMap_Utility().Get_Latitude_Longitude();

                                this.RunOnUiThread(() =>
                                {
                                    // A null result or a longitude of "0" counts as no fix, so
                                    // nothing opens and the boxes stay as they were.
                                    if (_bo != null && _bo._longitude != "0")
                                    {
                                        BO.LT_User_BO lt_bo = new BO.LT_User_BO();
                                        lt_bo._nm = _me._fn;
                                        Intent _i = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
                                        _i.PutExtra("LT_User_BO", JsonConvert.SerializeObject(lt_bo));
                                        // This path only runs with an empty latitude box, so lat
                                        // always comes from the fix; lng keeps a typed value, e.g.
                                        // lat "" and lng "90.4" send the fixed latitude with
                                        // "90.4", and the longitude box is then overwritten with
                                        // the fix.
                                        _i.PutExtra("lat", et_gps_latitude.Text.Trim() == "" ? _bo._latitude : et_gps_latitude.Text.Trim());
                                        _i.PutExtra("lng", et_gps_longitude.Text.Trim() == "" ? _bo._longitude : et_gps_longitude.Text.Trim());
                                        et_gps_latitude.Text = _bo._latitude;
                                        et_gps_longitude.Text = _bo._longitude;
                                        StartActivityForResult(_i, 4);
                                    }
                                });
                            }
                            catch (System.Exception ex)
                            {
                                // ignored
                            }
                            prodialog.Dismiss();
                        });
                        thread.Start();
                    }
                    catch
                    { }
                }
                else
                {
                    BO.LT_User_BO lt_bo = new BO.LT_User_BO();
                    lt_bo._nm = _me._fn;
                    Intent _i = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
                    _i.PutExtra("LT_User_BO", JsonConvert.SerializeObject(lt_bo));
                    _i.PutExtra("lat", et_gps_latitude.Text.Trim());
                    _i.PutExtra("lng", et_gps_longitude.Text.Trim());
                    StartActivityForResult(_i, 4);
                }

            }
            catch (System.Exception ex)
            {
                return;
            }
        }

        /// <summary>
        /// The profile is sent only when the user confirms with Yes; both buttons close the dialog.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad_du = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad_du.Show();
                ad_du.FindViewById<Button>(Resource.Id._pop_msg_yes).Click += delegate
                {
                    ad_du.Dismiss();
                    Set_Officer_Information();
                };

                ad_du.FindViewById<Button>(Resource.Id._pop_msg_no).Click += delegate
                {
                    ad_du.Dismiss();
                };
            }
            catch (System.Exception ex)
            {
                return;
            }
        }

        /// <summary>
        /// Validation order: full name and mobile are required, email is optional but must be valid
        /// when given, and latitude must be filled (longitude is not checked). The first failure
        /// shows a message and stops before any network work.
        /// </summary>
        private async void Set_Officer_Information()
        {
            BO.Result_BO rbo = new BO.Result_BO();
            BO.LT_User_BO bo = new BO.LT_User_BO();
            bo = Get_User_Object();
            if (bo._fn == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter full name.");
                return;
            }

            if (bo._mob == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter your mobile number.");
                return;
            }

            // An empty email passes because both conditions must hold to reject it.
            if (!new MyCommon_BLL().my_IsValid_EmailAddress(bo._em) && bo._em != "")
            {
                new MyMessageForm().Information_Message(this, "Please enter valid email address.");
                return;
            }

            if (bo._off_lat == "")
            {
                new MyMessageForm().Information_Message(this, "Please generate your GPS address.");
                return;
            }

            global::Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
            try
            {
                prodialog.Show();

                // The web-service call blocks, so it runs on a worker thread; results are shown
                // through RunOnUiThread.
                Thread thread = new Thread(async () =>
                {
                    try
                    {
                        // bo carries _op 5 as set by Get_User_Object.
                        rbo = new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(bo);
                        if (rbo._Result == true)
                        {
                            this.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // After success the user's image is downloaded from the server
                                    // URL derived from _me inside the UI-thread callback; any
                                    // download or database error is swallowed and the success
                                    // message still appears.
                                    using (WebClient webClient = new WebClient())
                                    {
                                        byte[] data_img = webClient.DownloadData(new System.Uri(new MyCommon_BLL().Get_User_Image_URL(_me)));
                                        _me._user_image = data_img;
                                        // Deleting every stored row before inserting leaves only
                                        // this one user record in the local table.
                                        new DataBase().LT_User_Access_BO_Delete_All();
                                        new DataBase().LT_User_Access_BO_Insert(_me);
                                    }
                                }
                                catch { }
                                new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                            });

                        }
                        else
                        {
                            this.RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, rbo._Message);
                            });
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // ignored
                    }
                    // Reached after success, a failure message or a caught exception, so the
                    // dialog always closes once the thread finishes.
                    prodialog.Dismiss();
                });
                thread.Start();
            }
            catch { }
        }


        /// <summary>
        /// Captures into a uniquely named file in the external storage root passed as the output
        /// extra; request code 0 makes OnActivityResult crop that file next.
        /// </summary>
        private void btn_camera_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                file = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, "file_" + Guid.NewGuid().ToString());
                uri = Android.Net.Uri.FromFile(file);
                intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, uri);
                intent.PutExtra("return-data", true);
                StartActivityForResult(intent, 0);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Camera " + ex.Message);
            }

        }

        /// <summary>
        /// Request code 2 makes OnActivityResult show the picked image directly, without cropping.
        /// </summary>
        private void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 2);
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// Only the displayed image is reset.
        /// </summary>
        private void Btn_nothing_Click(object sender, EventArgs e)
        {
            try
            {
                this._user_image.SetImageResource(Resource.Drawable.profile);
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// Re-crops the last camera file kept in uri.
        /// </summary>
        private void _user_image_Click(object sender, EventArgs e)
        {
            Crop_Image();
        }

        /// <summary>
        /// Asks for a 1:1 crop with a 150x200 output, returned as a bitmap in the "data" extra
        /// because return-data is true; request code 1 routes the result back.
        /// </summary>
        private void Crop_Image()
        {
            try
            {
                //Fire intent to standart Gallery APP for image cropping.
                Intent cropIntent = new Intent("com.android.camera.action.CROP");
                cropIntent.SetDataAndType(uri, "image/*");
                cropIntent.PutExtra("crop", "true");
                cropIntent.PutExtra("aspectX", 1);
                cropIntent.PutExtra("aspectY", 1);
                cropIntent.PutExtra("outputX", 150);
                cropIntent.PutExtra("outputY", 200);
                cropIntent.PutExtra("scaleUpIfNeeded", true);
                cropIntent.PutExtra("return-data", true);
                
                StartActivityForResult(cropIntent, 1);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Crop " + ex.Message);
            }
        }

        /// <summary>
        /// Dispatch by request code: 0 (camera, OK) starts the crop; 2 (gallery, OK) shows the
        /// picked URI; 1 (crop, any result code) shows the returned bitmap when data is present; 4
        /// (map) copies the returned lat and lng strings. Any exception is swallowed and the form
        /// stays as it was.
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
                    this._user_image.SetImageURI(data.Data);
                    is_photo_changed = true;
                }

                else if (requestCode == 1)
                {
                    if (data != null)
                    {
                        //get the returned data
                        Bundle extras = data.Extras;
                        //get the cropped bitmap
                        Bitmap selectedBitmap = (Bitmap)extras.GetParcelable("data");

                        _user_image.SetImageBitmap(selectedBitmap);
                        is_photo_changed = true;
                    }
                }
                else if (requestCode == 4)
                {
                    et_gps_latitude.Text = data.GetStringExtra("lat");
                    et_gps_longitude.Text = data.GetStringExtra("lng");
                }
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds a lookup with the user's id and company code, department and location "0" and _op
        /// 2, then fetches the record and checks the photo URL on a worker thread before filling
        /// the form on the UI thread.
        /// </summary>
        private void Populate_User_Information()
        {
            try
            {
                List<LT_User_BO> lst_bo = new List<LT_User_BO>();
                LT_User_BO _bo = new LT_User_BO();
                _bo._cc = _me._cc.ToString();
                _bo._dept = "0";
                _bo._loc = "0";
                _bo._id = _me._uid;
                _bo._op = 2;

                Thread thread = new Thread(() =>
                {
                    try
                    {
                        lst_bo = new LT_WebService_Access().Get_Lt_User_Info(_bo);
                        string _photo_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_bo._id, _bo._cc);
                        // Checked here on the worker thread because URLExists makes a blocking
                        // network request.
                        bool _photo_exists = URLExists(_photo_url);

                        this.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Only the first returned record is used; an empty list throws
                                // here, the exception is swallowed and the form keeps its earlier
                                // values.
                                tv_user_id.Text = lst_bo[0]._id;
                                et_f_name.Text = lst_bo[0]._fn;
                                et_email.Text = lst_bo[0]._em;
                                et_mobile.Text = lst_bo[0]._mob;
                                et_gps_latitude.Text = lst_bo[0]._off_lat;
                                et_gps_longitude.Text = lst_bo[0]._off_lng;
                                et_address.Text = lst_bo[0]._pre_add;
                                if (_photo_exists)
                                {
                                    new ImageHelper().Set_Image_FromUrl_Async(_photo_url, _user_image);
                                }
                            }
                            catch (System.Exception)
                            {
                                // ignored
                            }
                        });
                    }
                    catch (System.Exception)
                    {
                        // ignored
                    }
                });
                thread.Start();
            }
            catch (System.Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// Sends a HEAD request with a 1200 ms timeout and returns true unless it throws; a
        /// timeout, an invalid URL or an HTTP error status from GetResponse all give false.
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

        private void Clear_View()
        {
            tv_user_id.Text = "";
            et_f_name.Text = "";
            et_email.Text = "";
            et_mobile.Text = "";
        }

        /// <summary>
        /// Builds the update object from the form: unused fields become "", _eby is the user's own
        /// id and _op is 5. The name is title-cased with en-US rules, so "john SMITH" becomes "John
        /// SMITH" because all-uppercase words are left unchanged.
        /// </summary>
        private BO.LT_User_BO Get_User_Object()
        {
            TextInfo _t = new CultureInfo("en-US", false).TextInfo;
            BO.LT_User_BO bo = new BO.LT_User_BO();
            try
            {
                bo._id = tv_user_id.Text.Trim();
                bo._cc = _me._cc.ToString();
                bo._nm = "";
                bo._pwd = "";
                bo._fn = _t.ToTitleCase(et_f_name.Text.Trim());
                bo._em = et_email.Text.Trim();
                bo._mob = et_mobile.Text.Trim();
                bo._doj = "";
                bo._st = "";
                bo._dept = "";
                bo._loc = "";
                bo._des = "";
                bo._eby = _me._uid;
                bo._off_lat = et_gps_latitude.Text.Trim();
                bo._off_lng = et_gps_longitude.Text.Trim();
                bo._pre_add = et_address.Text.Trim();
                bo._op = 5;

                // The image is taken from the displayed drawable and resized to 130x160; if the
                // drawable is not a BitmapDrawable the exception is swallowed and bo is returned
                // with its text fields set but no image.
                if (is_photo_changed)
                {
                    Bitmap bitmap = ((BitmapDrawable)_user_image.Drawable).Bitmap;
                    MemoryStream stream = new MemoryStream();
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, (Stream)stream);
                    byte[] imageArray = stream.ToArray();
                    var _img = new MyCommon_BLL().ResizeImageAndroid(bitmap, 130, 160);
                    bo._img_byte = _img;
                }
            }
            catch (Exception ex)
            {
                // ignored
            }
            return bo;
        }

    }
}
