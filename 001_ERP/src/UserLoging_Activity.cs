/*
 * Runs the app's login screen, which is also its launch screen. On creation it loads the user
 * record saved on the device. If one exists, it fills in the credentials and switches the buttons
 * to the returning-user set. Otherwise it shows a dialog that can request the location
 * permissions. Login runs on a worker thread: it checks the credentials with the web service,
 * caches master data and the user record in the local database, then opens the tracker menu or the
 * company info screen. Other handlers send one location fix to the server, flip a stored location
 * on/off flag, or recolour the screen from a stored theme. The field _me, loaded in OnCreate,
 * decides whether the location update and the background location service may run.
 */
using System;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Java.Util;
using BO;
using System.Windows.Input;
using ERP;
using Android.App;
using Android.Locations;
using Java.Util;
using AndroidX.Core.Content;
using System.Net;
using FFImageLoading;
using FFImageLoading.Views;
using AndroidX.CardView.Widget;
using Firebase.Iid;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android;
using Android.Graphics;
using Android.Net;
using Xamarin.Essentials;

namespace ERP
{
    #region UserLoging_Activity

    /// <summary>
    /// MainLauncher makes this the entry activity. Because orientation and screen-size changes are
    /// handled by the activity, rotation does not recreate it. Fields such as _me therefore keep
    /// their values instead of being reloaded by OnCreate.
    /// </summary>
    [Activity(Label = "Field Force", MainLauncher = true, ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class UserLoging_Activity : Activity
    {

        #region Variable
        Button btn_Next;
        Button btn_register;
        Button btn_pwd_change;
        Button btn_forgot_pwd;
        Button btn_purchase;
        ImageView btn_eye;
        EditText et_username;
        EditText et_password;
        ImageView img_facebook;
        ImageView img_onoff;
        ImageView imgv_rating;
        ImageView imgv_com_info;

        int _duration = 60000;
        /// <summary>
        /// Set to false in OnCreate when a saved user is found.
        /// </summary>
        bool IsNew = true;
        /// <summary>
        /// The user record read from the local database in OnCreate. A null _uid means no user has
        /// been saved on this device. That blocks the manual location update and the service start.
        /// It also decides whether login reuses a cached user image.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Requested together, with request code 0, when the user accepts the location dialog. The
        /// results arrive in OnRequestPermissionsResult.
        /// </summary>
        readonly string[] permissionGroup = { Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage,Android.Manifest.Permission.Camera,
            Android.Manifest.Permission.LocationHardware,
            Android.Manifest.Permission.AccessCoarseLocation,
             Android.Manifest.Permission.AccessFineLocation,
             Android.Manifest.Permission.AccessMockLocation,
             Android.Manifest.Permission.AccessBackgroundLocation,
        
        };
        Android.OS.Handler handler = new Android.OS.Handler();
        /// <summary>
        /// Copy of the saved username, taken when OnCreate finds a stored user.
        /// </summary>
        string user_id = "";
        /// <summary>
        /// Stamped onto the theme record as its _date by both theme update methods before saving.
        /// </summary>
        string _login_date = "";
        /// <summary>
        /// One database helper shared by the theme, location flag, master data and user table
        /// operations in this activity.
        /// </summary>
        DataBase db = new DataBase();

        #endregion

        #region OnCreate
        /// <summary>
        /// Decides between the returning-user and first-run paths, then tries to start the
        /// background location service. Every step is wrapped so a failure in one does not stop the
        /// screen from appearing.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {

            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // FindViews has to come after SetContentView, because FindViewById searches the layout
            // just inflated. Called earlier, every control field would be null and the event
            // wiring would throw.
            SetContentView(Resource.Layout.UserLogin_Layout);
            FindViews();
            try
            {
                // If this lookup throws, the outer catch still shows the location dialog. A device
                // whose user table cannot be read is therefore treated like a first run, and the
                // theme is not applied.
                _me = new DataBase().LT_User_Own_Info_Select();
                if (_me._uid != null)
                {
                    // Returning user: the stored name and password fill the boxes. Register is
                    // hidden and Purchase is shown in its place.
                    et_username.Text = _me._name.ToString();
                    et_password.Text = _me._pwd.ToString();
                    user_id = et_username.Text.Trim();
                    btn_register.Visibility = ViewStates.Gone;
                    IsNew = false;
                    btn_purchase.Visibility = ViewStates.Visible;
                }
                else
                {
                    try
                    {
                        // No saved user, so the permission explanation dialog is shown instead.
                        Show_Location_Popup();
                    }
                    catch (Exception ex)
                    {


                    }
                }

                // Reached only when the saved-user lookup did not throw. On the error path the
                // default logo and title from the layout stay.
                Customize_Theme_Apply();

            }
            catch (Exception ex)
            {
                try
                {
                    Show_Location_Popup();
                }
                catch (Exception m)
                {


                }
            }

            try
            {
                // Start_Location_Update runs on its own thread so the running-service scan and
                // service start do not hold up OnCreate. The method returns at once when no user
                // is saved.
                System.Threading.Thread thr = new System.Threading.Thread(async () => {
                    try
                    {
                        Start_Location_Update();
                    }
                    catch (Exception ex)
                    { }
                });
                thr.Start();
            }
            catch (Exception ex)
            {  }

            try
            {
                // Applied after the theme as well, so the top window colour matches whatever theme
                // was stored.
                new MyTheme().Set_Top_Window_Color(this);
            }
            catch { }


        }
        #endregion

        #region Location

        /// <summary>
        /// Builds a custom dialog from the Custom_MessageBox layout with a title and message about
        /// background location. The click handlers are attached after Show, which still works
        /// because clicks are delivered later on the UI thread. OK dismisses the dialog and then
        /// requests every permission in permissionGroup. No only dismisses, so nothing is requested
        /// and the dialog comes back on the next first-run start.
        /// </summary>
        void Show_Location_Popup()
        {
            AlertDialog alertDialog;
            try
            {
                AlertDialog.Builder alertDiag = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Custom_MessageBox, null);
                Button btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
                Button btnNo = view.FindViewById<Button>(Resource.Id.btnNo);

                var txt_Title = view.FindViewById<TextView>(Resource.Id.txt_message_title);
                var txt_Message = view.FindViewById<TextView>(Resource.Id.txt_message_details);


                txt_Title.Text = "Background Location Access Required";
                txt_Message.Text = "This application will use to access your background location when app is not running for monitoring your whole day activities based on your working route plan.";

                alertDiag.SetView(view);
                alertDialog = alertDiag.Create();
                alertDialog.Show();
                btnOk.Click += delegate
                {
                    alertDialog.Dismiss();
                    try
                    {
                        // Request code 0 is passed through to OnRequestPermissionsResult, which
                        // forwards it to Xamarin.Essentials and the base class.
                        RequestPermissions(permissionGroup, 0);
                    }
                    catch (Exception ex)
                    { }
                };

                btnNo.Click += delegate
                {
                    alertDialog.Dismiss();
                };

            }

            catch (Exception ep)
            { }
        }
        #endregion

        #region FindViews
        /// <summary>
        /// Looks up every control in the inflated layout and attaches its click handler. Each
        /// handler therefore exists once per activity instance.
        /// </summary>
        void FindViews()
        {
            et_username = FindViewById<EditText>(Resource.Id.et_username);
            et_password = FindViewById<EditText>(Resource.Id.et_password);
            btn_Next = FindViewById<Button>(Resource.Id.btn_next);
            btn_register = FindViewById<Button>(Resource.Id.btn_register);
            btn_pwd_change = FindViewById<Button>(Resource.Id.btn_pwdchange);
            btn_forgot_pwd = FindViewById<Button>(Resource.Id.btn_forgotpwd);
            btn_purchase = FindViewById<Button>(Resource.Id.btn_purchase);
            btn_eye = FindViewById<ImageView>(Resource.Id.bnt_eye);
            img_facebook = FindViewById<ImageView>(Resource.Id.faceboolimg);
            img_onoff = FindViewById<ImageView>(Resource.Id.btn_onoff_click);
            imgv_rating = FindViewById<ImageView>(Resource.Id.imgv_rating);
            imgv_com_info = FindViewById<ImageView>(Resource.Id.imv_com_info);


            btn_pwd_change.Click += Btn_pwd_change_Click;
            btn_forgot_pwd.Click += Bt_pwd_forgate_Click;
            btn_Next.Click += Btn_Next_Click;
            btn_register.Click += Btn_Register_Click;
            btn_eye.Click += Btn_eye_Click;
            btn_purchase.Click += Btn_Purchase_Click;
            img_facebook.Click += Img_Location_Update_Click;
            img_onoff.Click += Img_onoff_Click;
            imgv_rating.Click += Imgv_rating_Click;
            imgv_com_info.Click += Imgv_com_info_Click;

            try
            {
                // Firebase is initialised here, before the login and location handlers read
                // FirebaseInstanceId.Instance.Token as their fallback device token.
                Firebase.FirebaseApp.InitializeApp(this);
            }
            catch (Exception v) { }


        }

        /// <summary>
        /// Opens the link in MyStatic_Class._Apps_Link with a view intent. If no installed app can
        /// handle the URI, StartActivity throws ActivityNotFoundException, which is ignored, so the
        /// tap does nothing.
        /// </summary>
        private void Imgv_rating_Click(object sender, EventArgs e)
        {
            var uri = MyStatic_Class._Apps_Link;
            try
            {
                Intent playStoreIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
                playStoreIntent.AddFlags(ActivityFlags.NewTask);
                this.StartActivity(playStoreIntent);
            }
            catch (System.Exception ex)
            { }

        }


        /// <summary>
        /// Opens the tutorial activity on top of the login screen.
        /// </summary>
        private void Imgv_com_info_Click(object sender, EventArgs e)
        {
            Intent tIntent = new Intent(this, typeof(LT_Video_Tutorial_Activity));
            StartActivity(tIntent);
        }

        /// <summary>
        /// Uses the trimmed username as the company code. An empty username does nothing. With no
        /// internet connection the shared no-connection message is shown.
        /// </summary>
        private async void Set_LT_Extend_Expiry_Date_Ins_Upd_Del()
        {
            try
            {
                if (et_username.Text.Trim() != "")
                {
                    if (new MyCommon_BLL().isInternetAviable(this))
                    {
                        BO.DB_Access_BO dbo = new BO.Master_BO();
                        dbo._c_code = et_username.Text.Trim();
                        dbo._op = 1;

                        BO.Result_BO bo = new BO.Result_BO();


                    }
                    else
                    {
                        new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);

                    }
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Option 2 asks populate_ON_OFF to flip the stored location on/off flag.
        /// </summary>
        private void Img_onoff_Click(object sender, EventArgs e)
        {
            populate_ON_OFF(2);
        }

        /// <summary>
        /// Keeps a one-row table holding whether location tracking is on. Option 1 only checks: a
        /// stored OFF shows a toast and the switch-off image, and a stored ON does nothing. Option
        /// 2 flips the stored value and the image. Option 3 forces ON. An empty table is seeded
        /// with ON for any option, without changing the image. Example: stored ON with Option 2
        /// gives IsON false, an "OFF" toast, the switchoff drawable, and a table rewritten to hold
        /// the single row false.
        /// </summary>
        private void populate_ON_OFF(Int32 Option)
        {
            try
            {

                List<BO.Location_Service_BO> list_ls = new List<BO.Location_Service_BO>();
                BO.Location_Service_BO lsbo = new BO.Location_Service_BO();
                // Creating the table first means the select on a fresh database has a table to
                // read rather than failing into the catch.
                db.Location_Service_BO_CreateTable();
                list_ls = db.Location_Service_BO_Select();

                if (list_ls.Count == 0)
                {
                    lsbo.IsON = true;
                    db.Location_Service_BO_Insert(lsbo);
                }
                else
                {
                    // Only Option 1 stops here. With Option 1 and a stored ON, control falls
                    // through and matches neither branch below.
                    if (list_ls[0].IsON == false && Option == 1)
                    {
                        lsbo.IsON = false;

                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message_Toast(this, "Your location is OFF Line mode. Please turn ON it from login screen ON/OFF button");
                        });

                        this.img_onoff.SetImageResource(Resource.Drawable.switchoff);
                        return;
                    }


                    if (Option == 2)
                    {
                        if (list_ls[0].IsON == true)
                        {
                            lsbo.IsON = false;

                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message_Toast(this, "You have turned OFF your location service.");
                            });

                            this.img_onoff.SetImageResource(Resource.Drawable.switchoff);
                        }
                        else
                        {
                            this.img_onoff.SetImageResource(Resource.Drawable.switchon);
                            lsbo.IsON = true;

                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message_Toast(this, "You have turned ON your location service.");
                            });
                        }

                        // Delete-all followed by insert replaces the row instead of updating it,
                        // so the table keeps exactly one entry and index 0 above is always the
                        // current value.
                        db.Location_Service_BO_Delete_All();
                        db.Location_Service_BO_Insert(lsbo);
                    }
                    if (Option == 3)
                    {
                        // Forces ON whatever was stored, and updates the image to match.
                        this.img_onoff.SetImageResource(Resource.Drawable.switchon);
                        lsbo.IsON = true;
                        db.Location_Service_BO_Delete_All();
                        db.Location_Service_BO_Insert(lsbo);
                    }
                }
            }
            catch (Exception v)
            { }
        }

        /// <summary>
        /// Sends one location fix on demand. Three checks come first: a saved user, location
        /// services switched on (otherwise a message is shown and location settings open), and
        /// internet access. The credentials in the text boxes are then checked again with the
        /// server before the fix is taken. The server calls and the location lookup run on a worker
        /// thread, and every message is sent back to the UI thread through RunOnUiThread.
        /// </summary>
        private async void Img_Location_Update_Click(object sender, EventArgs e)
        {
            try
            {
                if (_me._uid == null)
                {
                    new MyMessageForm().Information_Message(this, "Please loging first.");
                    return;
                }
            }
            catch (Exception ex)
            { }

            try
            {
                // When location is off, the handler returns after opening settings. The user must
                // tap again once location is enabled.
                bool IsLocationON = new GoogleMap_Utility().Is_Location_Service_ON(this);

                if (IsLocationON == false)
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or " +
                        "ON GPS with Google location accuracy." +
                        " Please go to setting > location >set high accuracy or ON google location accuracy .");

                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        this.StartActivity(intent);

                    }
                    catch (Exception ex)
                    { }

                    return;
                }
                if (new MyCommon_BLL().isInternetAviable(this))
                {
                    BO.LT_User_Access_BO _uabo = new BO.LT_User_Access_BO();
                    try
                    {

                        // Request for the validity check. _op is 2, and _os receives the app's
                        // version name read from the package info. The model, manufacturer and
                        // serial come from Build.
                        _uabo._op = 2;
                        _uabo._uid = et_username.Text.Trim();
                        _uabo._pwd = et_password.Text.Trim();
                        _uabo._os = this.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, PackageInfoFlags.MetaData).VersionName;
                        _uabo._model = Android.OS.Build.Model;
                        _uabo._manufacturer = Android.OS.Build.Manufacturer;
                        _uabo._device_id = Android.OS.Build.Serial;
                        // Uses the token held in MyStatic_Class. If that is null or empty, it asks
                        // FirebaseInstanceId for the current one.
                        _uabo._token = MyStatic_Class._firebaseToken == null || MyStatic_Class._firebaseToken == "" ? FirebaseInstanceId.Instance.Token : MyStatic_Class._firebaseToken;
                    }
                    catch (Exception ex)
                    { }

                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Location Updating...");
                    try
                    {
                        prodialog.Show();
                        System.Threading.Thread thr = new System.Threading.Thread(async () =>
                        {
                            try
                            {
                                BO.LT_User_Access_BO ubo = new BO.LT_User_Access_BO();

                                // Called without await on the worker thread, so this thread blocks
                                // until the server answers.
                                ubo = new LT_WebService_Access().Get_LT_Valid_User(_uabo);

                                // A result of "0" or null means the credentials were rejected. The
                                // server's message is shown, and the dialog is dismissed here
                                // because the return skips the Dismiss at the end of the thread.
                                if (ubo._isvalid_user == "0" || ubo._isvalid_user == null)
                                {

                                    RunOnUiThread(() =>
                                    {
                                        new MyMessageForm().Information_Message(this, ubo._message);

                                    });
                                    prodialog.Dismiss();
                                    return;

                                }

                                List<BO.LT_Location_BO> list_lt_get = new List<BO.LT_Location_BO>();
                                BO.LT_Location_BO get_lto = new BO.LT_Location_BO();
                                BO.LT_Location_BO lbo = new BO.LT_Location_BO();
                                // Awaited inside the thread's async lambda. When it returns null,
                                // the "No address" branch below handles it.
                                lbo = await new GoogleMap_Utility().Get_Current_Location();
                                if (lbo != null)
                                {
                                    // A fix counts as usable only when the longitude is not the
                                    // string "0" and the remark is not empty. A null remark passes
                                    // this test because null differs from "".
                                    if (lbo._longitude != "0" && lbo._remark != "")
                                    {
                                        lbo._Proc_Option = Proc_Option.Insert;
                                        lbo._user_id = ubo._uid;
                                        list_lt_get = new List<BO.LT_Location_BO>();
                                        list_lt_get.Add(lbo);

                                        get_lto = new BO.LT_Location_BO();
                                        // Packs the one-element list into a single request object.
                                        // The user id, Insert option and data mode "1" are then
                                        // set on the returned object, not only on lbo.
                                        get_lto = new GoogleMap_Utility().Get_Location_Object_For_WebService(list_lt_get);
                                        get_lto._user_id = ubo._uid;
                                        get_lto._Proc_Option = Proc_Option.Insert;
                                        get_lto._data_mode = "1";

                                        BO.Result_BO r = new BO.Result_BO();

                                        r = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(get_lto);


                                        // Only the server's _Result flag decides between the two
                                        // messages. A fix that was found but rejected still
                                        // reports "cannot send".
                                        if (r._Result == true)
                                        {
                                            RunOnUiThread(() =>
                                            {
                                                new MyMessageForm().Information_Message(this, "Location updated successfully.");

                                            });
                                        }
                                        else
                                        {
                                            RunOnUiThread(() =>
                                            {
                                                new MyMessageForm().Information_Message(this, "Location found but cannot send to server.");

                                            });
                                        }

                                    }
                                    else
                                    {
                                        RunOnUiThread(() =>
                                        {
                                            new MyMessageForm().Information_Message(this, "No address Location found. Please try again.");

                                        });
                                    }
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        new MyMessageForm().Information_Message(this, "No address Location found. Please try again.");

                                    });
                                }
                            }
                            catch (Exception v)
                            { }

                            // Runs after both a normal finish and an exception swallowed by the
                            // catch above, so the dialog closes in both cases. Only the early
                            // return for an invalid user dismisses it earlier.
                            prodialog.Dismiss();
                        });
                        thr.Start();
                    }
                    catch
                    { }


                }
                else
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                }
            }
            catch (Exception v)
            { }
        }

        private void Btn_eye_Click(object sender, EventArgs e)
        {


            // Flips between visible-password and hidden-password input by comparing the whole
            // InputType. Example: ClassText|TextVariationPassword becomes visible, and the next
            // tap hides it again. Any other combination, such as extra flags from the layout,
            // counts as "not visible", so the first tap shows the text.
            if (et_password.InputType == (Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword))
            {
                et_password.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
            }
            else
            {
                et_password.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword;
            }
        }

        void HandleEvents()
        {

        }

        #endregion

        #region Location

        /// <summary>
        /// Same send flow as the manual location update, with two differences. There is no server
        /// credential check, and the user id is read again from the local user table on the worker
        /// thread. The GPS check, internet check, progress dialog and result messages follow the
        /// same order.
        /// </summary>
        public async Task Send_Current_DateTime()
        {

            try
            {
                bool IsLocationON = new GoogleMap_Utility().Is_Location_Service_ON(this);

                if (IsLocationON == false)
                {
                    // Unlike the manual update, this path only shows a message and does not open
                    // location settings.
                    new MyMessageForm().Information_Message(this, "Please ON your GPS.");
                    return;
                }
                if (new MyCommon_BLL().isInternetAviable(this))
                {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "SENDING...");
                    try
                    {
                        prodialog.Show();

                        System.Threading.Thread thr = new System.Threading.Thread(async () =>
                        {
                            try
                            {
                                List<BO.LT_Location_BO> list_lt_get = new List<BO.LT_Location_BO>();
                                BO.LT_Location_BO get_lto = new BO.LT_Location_BO();
                                BO.LT_Location_BO lbo = new BO.LT_Location_BO();
                                lbo = await new GoogleMap_Utility().Get_Current_Location();

                                if (lbo != null)
                                {
                                    if (lbo._longitude != "0" && lbo._remark != "")
                                    {
                                        BO.LT_User_Access_BO ubo = new BO.LT_User_Access_BO();

                                        // Read inside the thread. If no user is saved, _uid is
                                        // null and the fix is sent with a null user id.
                                        ubo = new DataBase().LT_User_Own_Info_Select();
                                        lbo._Proc_Option = Proc_Option.Insert;
                                        lbo._user_id = ubo._uid;
                                        list_lt_get = new List<BO.LT_Location_BO>();
                                        list_lt_get.Add(lbo);
                                        get_lto = new BO.LT_Location_BO();
                                        get_lto = new GoogleMap_Utility().Get_Location_Object_For_WebService(list_lt_get);
                                        get_lto._user_id = ubo._uid;
                                        get_lto._Proc_Option = Proc_Option.Insert;
                                        get_lto._data_mode = "1";
                                        BO.Result_BO r = new BO.Result_BO();


                                        r = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(get_lto);

                                        // Only the server's _Result flag decides which message the
                                        // UI thread shows.
                                        if (r._Result == true)
                                        {
                                            RunOnUiThread(() =>
                                            {
                                                new MyMessageForm().Information_Message(this, "Location updated successfully.");

                                            });

                                        }
                                        else
                                        {
                                            RunOnUiThread(() =>
                                            {
                                                new MyMessageForm().Information_Message(this, "Location found but cannot send to server.");

                                            });
                                        }

                                    }
                                    else
                                    {
                                        RunOnUiThread(() =>
                                        {
                                            new MyMessageForm().Information_Message(this, "No GPS Location found. Please try again.");

                                        });

                                    }
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        new MyMessageForm().Information_Message(this, "No GPS Location found. Please try again.");

                                    });

                                }
                            }
                            catch (Exception v)
                            { }

                            // Closes the dialog after success, failure messages or a swallowed
                            // exception alike.
                            prodialog.Dismiss();
                        });
                        thr.Start();
                    }
                    catch
                    { }

                    BO.LT_Location_BO lbo_x = new BO.LT_Location_BO();
                    lbo_x = await new GoogleMap_Utility().Get_Current_Location();

                }
                else
                {
                    // No internet: nothing is sent and no dialog is shown.
                    new MyMessageForm().Information_Message(this, "Please ON your interent.");
                }

            }
            catch (Exception v)
            { }
        }



        #endregion

        #region Theme Work


        /// <summary>
        /// Fetches the theme for a company code with option "1" and keeps only the first entry. An
        /// empty list makes _tbo[0] throw, and the outer catch leaves the stored theme untouched.
        /// The logo is then downloaded from the URL built by Get_logo_Image_URL. If the download
        /// fails, the record keeps whatever image bytes the server returned. The theme table is
        /// finally cleared and refilled with that single record, which Customize_Theme_Apply reads
        /// back.
        /// </summary>
        public async Task Theme_Update(string _c_code)
        {
            try
            {
                BO.Theme_BO _para_tbo = new BO.Theme_BO();
                _para_tbo._c_code = _c_code;
                _para_tbo._option = "1";
                List<BO.Theme_BO> _tbo = new List<BO.Theme_BO>();
                _tbo = await new LT_WebService_Access().Get_Theme_Information(_para_tbo);


                _tbo[0]._date = _login_date;


                try
                {
                    using (WebClient webClient = new WebClient())
                    {

                        byte[] data = await webClient.DownloadDataTaskAsync(new System.Uri(new MyCommon_BLL().Get_logo_Image_URL(_tbo[0]._c_code)));

                        // Only a non-empty download replaces the image bytes, so an empty response
                        // leaves the server value in place.
                        if (data != null && data.Length > 0)
                        {
                            _tbo[0]._img_byte = data;
                        }
                    }
                }
                catch (Exception k)
                { }

                // Delete-all before insert keeps one theme row, so Theme_BO_Select always reads
                // the latest one.
                db.Theme_BO_CreateTable();
                db.Theme_BO_Delete_All();
                db.Theme_BO_Insert(_tbo[0]);

            }
            catch (Exception v)
            { }
        }

        /// <summary>
        /// Same fetch and single-row replacement as Theme_Update, but the logo bytes come from the
        /// caller instead of a download. Passing null or an empty array leads Customize_Theme_Apply
        /// to show the default logo.
        /// </summary>
        public async Task Theme_Update_Without_Image(string _c_code, byte[] _img_byte)
        {
            try
            {
                BO.Theme_BO _para_tbo = new BO.Theme_BO();
                _para_tbo._c_code = _c_code;
                _para_tbo._option = "1";
                List<BO.Theme_BO> _tbo = new List<BO.Theme_BO>();
                _tbo = await new LT_WebService_Access().Get_Theme_Information(_para_tbo);
                _tbo[0]._date = _login_date;
                _tbo[0]._img_byte = _img_byte;

                db.Theme_BO_CreateTable();
                db.Theme_BO_Delete_All();
                db.Theme_BO_Insert(_tbo[0]);
            }
            catch (Exception v)
            { }
        }

        /// <summary>
        /// Sets the default logo and the "Field Force" title first, then recolours the screen from
        /// the stored theme row. _bottom_color is used for text, the login button text and two
        /// strips, and _top_color for the ll_wee strip. Color.ParseColor throws on a null or
        /// malformed colour string. The catch then only resets the logo, so colours applied before
        /// the failure stay on screen.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {

                ImageViewAsync imgv_logo = FindViewById<ImageViewAsync>(Resource.Id.img_log);
                imgv_logo.SetBackgroundResource(Resource.Drawable.travelling_logo);

                var sm_name = FindViewById<TextView>(Resource.Id.txtv_company_name);

                sm_name.Text = "Field Force";

                BO.Theme_BO tbo = new BO.Theme_BO();
                db.Theme_BO_CreateTable();
                tbo = db.Theme_BO_Select();

                if (tbo._app_name != "" || tbo._app_name != null)
                {
                    new MyTheme().Set_Top_Window_Color(this);

                    ScrollView sv = FindViewById<ScrollView>(Resource.Id.sv_help);
                    sv.SetBackgroundColor(Color.ParseColor(tbo._bottom_color));

                    // An empty or null stored name falls back to "Field Force".
                    sm_name.Text = tbo._app_name == "" || tbo._app_name == null ? "Field Force" : tbo._app_name;

                    // Names of 15 characters or fewer after trimming get text size 30. Longer
                    // names keep the size from the layout so they fit.
                    if (tbo._app_name.Trim().Length <= 15)
                    {
                        sm_name.TextSize = 30;
                    }
                    sm_name.SetTextColor(Color.ParseColor(tbo._bottom_color));

                    et_username.SetTextColor(Color.ParseColor(tbo._bottom_color));
                    et_password.SetTextColor(Color.ParseColor(tbo._bottom_color));

                    // The login button always gets a white background, with the theme colour
                    // carried by its text.
                    btn_Next.SetBackgroundColor(Color.ParseColor("#ffffff"));
                    btn_Next.SetTextColor(Color.ParseColor(tbo._bottom_color));

                    LinearLayout ll_wee = FindViewById<LinearLayout>(Resource.Id.ll_wee);
                    ll_wee.SetBackgroundColor(Color.ParseColor(tbo._top_color));

                    LinearLayout ll_txtlogin = FindViewById<LinearLayout>(Resource.Id.line6);
                    ll_txtlogin.SetBackgroundColor(Color.ParseColor(tbo._bottom_color));

                    LinearLayout ll_version = FindViewById<LinearLayout>(Resource.Id.ll_version);
                    ll_version.SetBackgroundColor(Color.ParseColor(tbo._bottom_color));

                    // Stored bytes are decoded into a bitmap set as the image. Null or empty bytes
                    // keep the default drawable. The default is set as the background, so with a
                    // custom logo it stays behind the decoded image.
                    if (tbo._img_byte == null || tbo._img_byte.Length == 0)
                    {
                        imgv_logo.SetBackgroundResource(Resource.Drawable.travelling_logo);
                    }
                    else
                    {
                        imgv_logo.SetImageBitmap(BitmapFactory.DecodeByteArray(tbo._img_byte, 0, tbo._img_byte.Length));
                    }
                }
                else
                {
                    imgv_logo.SetBackgroundResource(Resource.Drawable.travelling_logo);
                }
            }
            catch (Exception v)
            {
                // Fallback when theming fails partway: only the logo is reset to the default
                // drawable.
                try
                {
                    ImageViewAsync imgv_logo = FindViewById<ImageViewAsync>(Resource.Id.img_log);
                    imgv_logo.SetBackgroundResource(Resource.Drawable.travelling_logo);
                }
                catch (Exception c)
                { }
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Needs an internet connection and opens the company setup screen. If location is off, it
        /// shows the location message and opens settings, but there is no return there. The setup
        /// screen is still started right after the settings screen.
        /// </summary>
        void Btn_Register_Click(object sender, EventArgs e)
        {

            try
            {
                if (new MyCommon_BLL().isInternetAviable(this))
                {
                    if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
                    {
                        new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or " +
                            "ON GPS with Google location accuracy." +
                            " Please go to setting > location >set high accuracy or ON google location accuracy .");


                        try
                        {
                            Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                            intent.SetFlags(ActivityFlags.NewTask);
                            this.StartActivity(intent);

                        }
                        catch (Exception ex)
                        { }

                    }

                    Intent i = new Intent(this, typeof(LT_Company_Setup_Activity));
                    StartActivity(i);

                    return;
                }
                else
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection.");
                    return;
                }
            }
            catch (Exception v)
            { }


            // Reached only when something inside the try throws, so the setup screen still opens
            // after an unexpected error.
            Intent i_x = new Intent(this, typeof(LT_Company_Setup_Activity));
            StartActivity(i_x);
        }

        /// <summary>
        /// Runs the whole login on a worker thread while a progress dialog is shown. The steps are:
        /// check for empty fields, validate with the server, store master and product data, fill in
        /// the user record, save it as the only local user, then open the next screen. A rejection
        /// or an exception from the server call stops it with a message. Failures while storing
        /// data or fetching the image are ignored and login continues.
        /// </summary>
        private void Btn_Next_Click(object sender, EventArgs e)
        {
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Login....Please wait");

            try
            {
                prodialog.Show();

                System.Threading.Thread thr = new System.Threading.Thread(async () =>
                {
                    try
                    {
                        if (et_username.Text.Trim() == "")
                        {
                            // The return inside the lambda only ends that UI callback. The Dismiss
                            // and return below are what stop the login.
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, "Please enter username.");
                                return;

                            });
                            prodialog.Dismiss();

                            return;

                        }

                        if (et_password.Text.Trim() == "")
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, "Please enter password.");
                                return;


                            });

                            prodialog.Dismiss();
                            return;

                        }
                        BO.Common_BO cbo = null;



                        try
                        {
                            cbo = new BO.Common_BO();
                            cbo._op = BO.DB_Access_BO.Option.Select;
                            cbo._User_Id = et_username.Text.Trim();
                            cbo._Password = et_password.Text.Trim();
                            cbo._User_Name = MyStatic_Class._Device_Mobile_Number;
                        }
                        catch (Exception h) { }

                        // Login request with op Select. _os is taken from
                        // MyStatic_Class._app_version, and model, manufacturer and device id are
                        // sent empty.
                        BO.LT_User_Access_BO lo = new BO.LT_User_Access_BO();

                        try
                        {
                            lo._uid = et_username.Text.Trim();
                            lo._pwd = et_password.Text.Trim();
                            lo._op = BO.LT_User_Access_BO.Option.Select;
                            lo._name = "";
                            lo._os = MyStatic_Class._app_version;
                            lo._model = "";
                            lo._manufacturer = "";
                            lo._device_id = "";
                            // Falls back to the Firebase token only when the stored token is null.
                            // Unlike the location update, an empty string is sent as it is.
                            lo._token = MyStatic_Class._firebaseToken == null ? FirebaseInstanceId.Instance.Token : MyStatic_Class._firebaseToken;
                        }
                        catch (Exception v)
                        { }

                        BO.LT_User_Access_BO _zbo = new BO.LT_User_Access_BO();

                        try
                        {
                            // A synchronous call on the worker thread. Any exception from it or
                            // from the block below is caught further down, which shows the generic
                            // "Login Failed" message.
                            _zbo = new LT_WebService_Access().Get_LT_Valid_User_Login(lo);

                            // A result of "0" or null is a rejection. The server message is shown,
                            // with a default text when it is null.
                            if (_zbo._isvalid_user == "0" || _zbo._isvalid_user == null)
                            {

                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, _zbo._message == null ? "Login Failed !!! Please check your internet balance." : _zbo._message);

                                });
                                prodialog.Dismiss();
                                return;

                            }

                            #region Save_Popup_Master

                            try
                            {

                                // Replaces the cached master list with the one returned at login.
                                List<BO.Master_BO> _list_master = new List<BO.Master_BO>();
                                _list_master = _zbo._list_master;
                                db.Main_Master_BO_CreateTable();
                                db.Main_Master_BO_Delete_All();
                                db.Main_Master_BO_Insert(_list_master);

                                try
                                {
                                    // Products are kept in static fields for other screens. The
                                    // active subset is derived by Get_Active_Product from the same
                                    // list.
                                    MyStatic_Class._list_product_pbo = _zbo._list_product;
                                    MyStatic_Class._list_product_active_pbo = new MyCommon_BLL().Get_Active_Product(_zbo._list_product);
                                }
                                catch
                                {
                                }

                            }
                            catch (Exception ssss)
                            { }

                            #endregion
                        }
                        catch (Exception ex)
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, "Login Failed !!! Please check your internet balance.");
                            });
                            prodialog.Dismiss();
                            return;
                        }


                        try
                        {
                            try
                            {
                                // Marks the record valid and copies the uid and company code into
                                // the admin and backend fields before saving.
                                _zbo._isvalid_user = "1";
                                _zbo._admin_uid = _zbo._uid;
                                _zbo._uid_Backend = _zbo._uid;
                                _zbo._cc_Backend = _zbo._cc;
                                _zbo._cc = _zbo._cc;

                                // The server login date is normalised by Get_Valid_DateString
                                // before it is stored.
                                _zbo._login_date = new MyCommon_BLL().Get_Valid_DateString(_zbo._login_date);

                                // A user already saved on this device passes its cached image on,
                                // so the download below is skipped.
                                if (_me._uid != null)
                                {
                                    _zbo._user_image = _me._user_image;
                                }
                                if (_zbo._user_image == null)
                                {


                                    // Downloads the image from the URL built by
                                    // Get_User_Image_URL. A failure is caught just below and
                                    // leaves _user_image null, without stopping login.
                                    using (WebClient webClient = new WebClient())
                                    {
                                        byte[] data = await webClient.DownloadDataTaskAsync(new System.Uri(new MyCommon_BLL().Get_User_Image_URL(_zbo)));
                                        _zbo._user_image = data;
                                    }




                                }
                            }
                            catch (Exception v)
                            { }

                            try
                            {
                                db.LT_User_Access_BO_CreateTable();

                                // Both branches leave the user table with exactly one row, the
                                // user who just logged in, which OnCreate reads on the next start.
                                if (db.LT_User_Access_BO_Select().Count == 0)
                                {
                                    db.LT_User_Access_BO_Insert(_zbo);
                                }
                                else
                                {
                                    db.LT_User_Access_BO_Delete_All();
                                    db.LT_User_Access_BO_Insert(_zbo);
                                }
                            }
                            catch (Exception v)
                            { }


                        }
                        catch (Exception v)
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, "Error3: " + v.Message);
                            });
                        }
                        prodialog.Dismiss();

                        Intent MainIntent;
                        MainIntent = new Intent(this, typeof(LT_MainMenu_Tracker_Activity));
                        // When Convert_Bool_Value reads _is_sup_admin as true, the company info
                        // screen replaces the default tracker menu.
                        if (new MyCommon_BLL().Convert_Bool_Value(_zbo._is_sup_admin))
                        {
                            MainIntent = new Intent(this, typeof(LT_Company_Info_Activity));
                        }
                        this.StartActivity(MainIntent);

                    }
                    catch (Exception v)
                    {
                        // Any exception not caught by an inner block ends here and shows "Error4"
                        // with the exception text.
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, "Error4:" + v.Message);
                        });
                    }


                });
                thr.Start();

            }
            catch
            { }

        }
        private void Btn_pwd_change_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(User_PasswordChange_Activity));
            StartActivity(i);
        }

        /// <summary>
        /// No reset flow. The user is only told to contact the company administrator.
        /// </summary>
        private void Bt_pwd_forgate_Click(object sender, EventArgs e)
        {

            new MyMessageForm().Information_Message(this, "Please contact with your company administrator.");

        }

        private void Btn_Purchase_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_Purchase));
            StartActivity(i);
        }

        #region Start Location Service

        /// <summary>
        /// Passes permission results to Xamarin.Essentials so any of its pending permission
        /// requests can complete, then to the base activity.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            catch { }
        }

        /// <summary>
        /// Starts the background location service only when a user is saved and the service is not
        /// already running. Android O and later require StartForegroundService for this kind of
        /// start; earlier versions use StartService. Failures at any step are ignored, so the
        /// screen works without the service.
        /// </summary>
        public void Start_Location_Update()
        {
            try
            {
                // No saved user means nothing to track, so the service is not started.
                if (_me._uid == null)
                {
                    return;
                }
            }
            catch
            { }
            try
            {
                if (isMyServiceRunning(typeof(Location_Service_Normal)))
                {
                    return;
                }
            }
            catch
            { }

            try
            {
                StopService(new Intent(this, typeof(Location_Service_Normal)));
            }
            catch
            { }
            try
            {

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    Android.App.Application.Context.StartForegroundService(new Intent(this, typeof(Location_Service_Normal)));
                }
                else
                {
                    this.StartService(new Intent(this, typeof(Location_Service_Normal)));
                }
            }
            catch
            {


            }
        }

        #region Check Service Alive
        /// <summary>
        /// Returns true when any running service's class name equals the Java canonical name of the
        /// given C# type. int.MaxValue asks for the whole list. Since Android O, GetRunningServices
        /// reports only the app's own services, which is all this check needs.
        /// </summary>
        private bool isMyServiceRunning(System.Type cls)
        {
            ActivityManager manager = (ActivityManager)GetSystemService(Context.ActivityService);
            foreach (var service in manager.GetRunningServices(int.MaxValue))
            {
                if (service.Service.ClassName.Equals(Java.Lang.Class.FromType(cls).CanonicalName))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion



        #endregion

        void Get_Device_ID()
        {


        }
        #endregion
    }
}
#endregion
