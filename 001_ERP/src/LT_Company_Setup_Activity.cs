/*
 * Registers a new company or edits an existing one from a single form. On create, the intent's
 * "option" extra picks the mode, the country list is fetched and bound to the spinner, and in
 * update mode the saved company is loaded into the fields. The send button checks the fields, asks
 * for confirmation, then posts the form from a background thread. The call kind is 1 when the
 * company-code label is empty and 2 when it holds a code. After a first registration the returned
 * user is stored in the local database, the company theme and logo are fetched and cached, and the
 * login screen opens.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Linq;


namespace ERP
{
    /// <summary>
    /// The activity handles orientation and screen-size changes itself, so rotating does not
    /// recreate it, rerun the country fetch or clear typed fields.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Company_Setup_Activity : Activity
    {
        #region Local Variable

        private Spinner spinner_country;
        private TextView tv_C_Code;
        private EditText et_cname, et_caddress, et_uname, et_password, et_name, et_email, et_mobile, et_business, et_remark;
        private Button btn_send;
        /// <summary>
        /// Country list from the web service; the code treats spinner position i as
        /// list_country[i], both when selecting a saved country and when reading the chosen one for
        /// sending.
        /// </summary>
        List<BO.Master_BO> list_country;
        /// <summary>
        /// Locally stored own-user record; only its company code is read, to fill the code label
        /// and to query the company in update mode.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Set to the reference number returned by a successful registration and attached to
        /// location uploads in Location_Update.
        /// </summary>
        private string _userid = "";
        private string _c_code = "";
        /// <summary>
        /// Read from the "option" intent extra in OnCreate; only the value 2 makes Initial_View
        /// load existing company data. The save call picks its own insert or update value from the
        /// company-code label, not from this field.
        /// </summary>
        private int _option = 1; // 1 for Insert, 2 for Update

        #endregion

        #region Event Area

        /// <summary>
        /// Local database shared by the user-access and theme caching steps.
        /// </summary>
        private DataBase db = new DataBase();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Setup_Layout);
            // A missing extra yields 1, so the screen opens in insert mode with empty fields.
            _option = Intent.GetIntExtra("option", 1);
            // FindViews must run first because Initial_View and HandleEvents use the view fields
            // it assigns.
            FindViews();
            Initial_View();
            HandleEvents();

        }

        #endregion

        #region Methods Area

        private void FindViews()
        {
            TextView tv_title = FindViewById<TextView>(Resource.Id.tv_Main_title);
            tv_title.Text = "COMPANY SETUP";
            MyCommon_BLL myCommon_BLL = new MyCommon_BLL();
            myCommon_BLL.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_header));
            tv_C_Code = FindViewById<TextView>(Resource.Id.tv_cCode);
            et_cname = FindViewById<EditText>(Resource.Id.et_cname);
            et_caddress = FindViewById<EditText>(Resource.Id.et_address);
            et_uname = FindViewById<EditText>(Resource.Id.et_username);
            et_name = FindViewById<EditText>(Resource.Id.et_name);
            et_email = FindViewById<EditText>(Resource.Id.et_email);
            et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);
            spinner_country = FindViewById<Spinner>(Resource.Id.spinner_mobile_Code);
            et_business = FindViewById<EditText>(Resource.Id.et_business);
            et_password = FindViewById<EditText>(Resource.Id.et_passwords);
            et_remark = FindViewById<EditText>(Resource.Id.et_remark);
            et_email.Hint = "valid email for getting help file";
            et_mobile.Hint = "+country code with phone";
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_send.Visibility = ViewStates.Visible;
            // Moves the initial focus onto a container rather than the first text box.
            FindViewById<RelativeLayout>(Resource.Id.rl_set_focus).RequestFocus();
            // Theme colouring is wrapped so that a failure there still leaves the form usable.
            try
            {
                MyTheme mytheme = new MyTheme();
                mytheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.layout_top));
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US", false);
                string titlename = culture.TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_Main_title).Text);
            }
            catch (Exception ex)
            {
            }
        }
        private void Initial_View()
        {
            try
            {
                // The list is fetched synchronously before the spinner is filled; if the call
                // throws, the catch below leaves the spinner empty and update-mode loading is
                // skipped as well.
                list_country = new LT_WebService_Access().LT_Get_Country_List();
                LT_Load_Spinner lt_load_spinner = new LT_Load_Spinner();
                lt_load_spinner.LT_Load_Country(this, spinner_country, list_country);
                // The company fields are filled after the spinner is loaded, so the saved country
                // can be selected in it.
                if (_option == 2)
                {
                    // 1 for Insert, 2 for Update
                    // update company.
                    Populate_Company_Info();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads the company code from the local own-user record, asks the web service for that
        /// company with option "1", and copies the reply into the form; the password box stays
        /// empty. The remark box gets a three-line summary of activation date, expiry date and user
        /// limit.
        /// </summary>
        private async Task Populate_Company_Info()
        {
            try
            {
                _me = db.LT_User_Own_Info_Select();
                // The label is set before the web call, so even if the lookup fails the later save
                // is sent as an update.
                tv_C_Code.Text = _me._cc;

                BO.LT_Company_BO _cbo = new BO.LT_Company_BO();
                _cbo._c_code = _me._cc;
                _cbo._option = "1";
                LT_WebService_Access obj_WebService_Access = new LT_WebService_Access();
                _cbo = await obj_WebService_Access.Get_LT_Company_Select(_cbo);
                et_business.Text = _cbo._business;
                et_caddress.Text = _cbo._adress;
                et_cname.Text = _cbo._c_name;

                et_email.Text = _cbo._email;
                et_mobile.Text = _cbo._mobile;
                et_name.Text = _cbo._name;
                et_uname.Text = _cbo._user_name;
                et_remark.Text = "First Activation Date : " + _cbo._first_date + "\n" + "Expiry Date : " + _cbo._expiry_date + "\n" + "Max No. of Active User : " + _cbo._no_of_officer;

                try
                {
                    // An empty country code leaves the spinner as loaded; otherwise the first
                    // entry whose _Code matches is selected and the method returns. With no match
                    // the selection is left unchanged, and a null code or list throws into the
                    // empty catch.
                    if (_cbo._country_code != "")
                    {
                        for (int i = 0; i < list_country.Count; i++)
                        {
                            if (_cbo._country_code.Equals(list_country[i]._Code))
                            {
                                spinner_country.SetSelection(i);
                                return;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure with a message, so the
        /// user sees one problem at a time. Only when all checks pass does it ask for confirmation;
        /// the save itself runs from the Yes button.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // The trimmed length must exceed four: "Acme" (4) is rejected and "Acme1" (5)
                // passes. The address and personal-name checks below use the same bound.
                if (et_cname.Text.Trim().Length <= 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid company name. Minimum lenght 4 character.");
                    return;
                }
                if (et_caddress.Text.Trim().Length <= 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter company address. Minimum lenght 4 character.");
                    return;
                }
                // The user name needs at least five trimmed characters, so "admin" passes and
                // "adm" does not.
                if (et_uname.Text.Trim().Length < 5)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid user name. Minimum lenght 5 character.");
                    return;
                }

                // Username should not contain blank space
                if (et_uname.Text.Trim().Any(char.IsWhiteSpace))
                {
                    new MyMessageForm().Information_Message(this, "Username cannot contain blank space.");
                    return;
                }
                // A password is required only while the company-code label is empty, which is the
                // registration case. With a code present, any password, including a blank one,
                // passes.
                if (et_password.Text.Trim().Length < 6 && tv_C_Code.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid password. Minimum lenght 6 character.");
                    return;
                }
                if (et_name.Text.Trim().Length <= 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter your name. Minimum lenght 4 character.");
                    return;
                }
                MyCommon_BLL common = new MyCommon_BLL();
                if (common.my_IsValid_EmailAddress(et_email.Text.Trim()) == false)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid email address.");
                    return;
                }
                // Confirmation uses a custom yes/no layout; its buttons are found by resource id
                // on the shown dialog.
                Android.App.AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to register your company ? ").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.dailog_save_Yes).Click += (Object a, EventArgs c) =>
                {
                    ad.Dismiss();
                    // The mode follows the company-code label rather than _option: an empty label
                    // means insert (1) and any code means update (2).
                    int opt = 1;
                    if (tv_C_Code.Text.Trim() != "")
                    {
                        opt = 2;
                    }
                    Set_Company_Ins_Upd_Del(opt);
                };
                ad.FindViewById<Button>(Resource.Id.dailog_No).Click += (Object a, EventArgs c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Shows a progress dialog and runs the save on a new thread. The form values are read
        /// inside that thread and sent with the given option as text. The outcome decides what
        /// follows: registration caching and login, an update message, or the server's message on
        /// failure. Exceptions from the body are caught before the final Dismiss, so a failed call
        /// still closes the dialog.
        /// </summary>
        private async void Set_Company_Ins_Upd_Del(int Option)
        {
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending...");
            try
            {
                prodialog.Show();
                Thread thread = new Thread(async () =>
                {
                    try
                    {
                        BO.LT_Company_BO _bo = new BO.LT_Company_BO();
                        _bo._c_code = tv_C_Code.Text.Trim();
                        _bo._c_name = et_cname.Text.Trim();
                        _bo._adress = et_caddress.Text.Trim();
                        _bo._user_name = et_uname.Text.Trim();
                        _bo._user_pwd = et_password.Text.Trim();
                        _bo._name = et_name.Text.Trim();
                        _bo._email = et_email.Text.Trim();
                        _bo._mobile = et_mobile.Text.Trim();
                        try
                        {
                            // The selected position indexes list_country; if that fails, for
                            // example with no selection (position -1) or a null list, the fixed
                            // fallback code is sent instead.
                            _bo._country_code = list_country[spinner_country.SelectedItemPosition]._Code;
                        }
                        catch (Exception ex)
                        {
                            _bo._country_code = "74";
                        }
                        // The option travels as a string, "1" or "2", and the branch below
                        // compares it against "1".
                        _bo._option = Option.ToString();
                        _bo._business = et_business.Text.Trim();
                        BO.Result_BO rbo = new BO.Result_BO();
                        LT_WebService_Access obj_WebService_Access = new LT_WebService_Access();
                        BO.Result_BO rbo1 = new BO.Result_BO();
                        rbo1 = await obj_WebService_Access.Set_LT_Company_Assign_Ins_Upd_Del(_bo);
                        rbo = rbo1;
                        // _Result true means the server accepted the data; otherwise its _Message
                        // is shown.
                        if (rbo._Result == true)
                        {
                            if (_bo._option == "1")
                            {
                                try
                                {
                                    // On registration the reply carries two identifiers. _Ref_No
                                    // becomes the new user's local id and _userid. _General_No is
                                    // the company code shown in the label and used for the theme
                                    // lookup.
                                    _userid = rbo._Ref_No;
                                    BO.LT_User_Access_BO baoo = new BO.LT_User_Access_BO();
                                    baoo._uid = rbo._Ref_No;
                                    baoo._name = et_uname.Text.Trim();
                                    baoo._pwd = et_password.Text.Trim();
                                    // The table is created before the insert, so a first run with
                                    // no table still stores the credentials typed on this form.
                                    db.LT_User_Access_BO_CreateTable();
                                    db.LT_User_Access_BO_Insert(baoo);

                                    // The label is set on the UI thread; once it holds the code, a
                                    // later save from this screen counts as an update.
                                    RunOnUiThread(() => { tv_C_Code.Text = rbo._General_No; });
                                }
                                catch (Exception ex)
                                {
                                }
                                try
                                {
                                    BO.Theme_BO _obj_Theme_BO = new BO.Theme_BO();
                                    // A null company code becomes an empty string rather than
                                    // throwing.
                                    _obj_Theme_BO._c_code = (rbo._General_No ?? "").Trim();
                                    _obj_Theme_BO._option = "1";
                                    LT_WebService_Access _LT_WebService_Access = new LT_WebService_Access();

                                    List<BO.Theme_BO> _tbo = new List<BO.Theme_BO>();
                                    _tbo = await _LT_WebService_Access.Get_Theme_Information(_obj_Theme_BO);
                                    try
                                    {
                                        using (WebClient webClient = new WebClient())
                                        {
                                            // The logo URL is built from the first theme entry's
                                            // company code. An empty list or a failed download
                                            // lands in the empty catch, and the theme is then
                                            // stored without image bytes.
                                            var data = await webClient.DownloadDataTaskAsync(new Uri(new MyCommon_BLL().Get_logo_Image_URL(_tbo[0]._c_code)));
                                            if (data != null && data.Length > 0)
                                            {
                                                _tbo[0]._img_byte = data;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // The table is emptied before the insert, so only the first
                                    // theme entry stays cached.
                                    if (_tbo.Count > 0)
                                    {
                                        db.Theme_BO_CreateTable();
                                        db.Theme_BO_Delete_All();
                                        db.Theme_BO_Insert(_tbo[0]);
                                    }
                                    BO.Theme_BO _Theme_BO = new BO.Theme_BO();
                                    _Theme_BO = db.Theme_BO_Select();
                                    RunOnUiThread(() =>
                                    {
                                        new MyMessageForm().Information_Message(this, "Company has register Successfully.");
                                    });
                                }
                                catch (Exception ex)
                                {
                                }
                                // The login screen opens after registration even if theme caching
                                // failed, because that block catches its own errors.
                                Intent login = new Intent(this, typeof(UserLoging_Activity));
                                StartActivity(login);
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, "Company information updated successfully.");
                                });

                            }
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                // If _Message is null, ToString throws, and the outer catch shows
                                // the error text instead.
                                new MyMessageForm().Information_Message(this, rbo._Message.ToString());
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in building or sending the data ends here, with the
                        // exception text prefixed by "Error:".
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, "Error:" + ex.Message);
                        });
                    }

                    // runs in a separate thread (a "background task")
                    prodialog.Dismiss();
                });
                thread.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the device's current position and, if one was found, uploads it tagged with
        /// _userid. A null result or a longitude of exactly "0" counts as no fix, and nothing is
        /// sent. The single location is wrapped in a list because the conversion helper builds the
        /// web-service object from a list.
        /// </summary>
        private async void Location_Update()
        {
            try
            {
                List<BO.LT_Location_BO> baol = new List<BO.LT_Location_BO>();
                BO.LT_Location_BO _baol = new BO.LT_Location_BO();
                BO.LT_Location_BO _baol2 = new BO.LT_Location_BO();
                _baol2 = await new GoogleMap_Utility().Get_Current_Location();
                if (_baol2 != null && _baol2._longitude != "0")
                {
                    _baol2._Proc_Option = 1;
                    baol = new List<BO.LT_Location_BO>();
                    baol.Add(_baol2);
                    _baol2 = new BO.LT_Location_BO();
                    _baol2 = new GoogleMap_Utility().Get_Location_Object_For_WebService(baol);
                    _baol2._user_id = _userid;
                    _baol2._Proc_Option = 1;
                    _baol2._data_mode = "1";
                    BO.Result_BO rbo = new BO.Result_BO();
                    BO.Result_BO rbo1 = new BO.Result_BO();
                    rbo1 = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_baol2);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Refreshes the cached theme for the company code in the label. It fetches the theme data,
        /// attaches the downloaded logo if there is one, and replaces the stored theme with the
        /// first entry. The work runs on a new thread behind a progress dialog, so the returned
        /// task completes once the thread starts, not when the refresh ends. Failures in the inner
        /// block are swallowed and the dialog is still dismissed.
        /// </summary>
        public async Task Theme_Update()
        {
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Theme updating...");
            try
            {
                prodialog.Show();
                Thread thread = new Thread(async () =>
                {
                    try
                    {
                        try
                        {
                            BO.Theme_BO _obj_Theme_BO = new BO.Theme_BO();
                            _obj_Theme_BO._c_code = tv_C_Code.Text.Trim();
                            _obj_Theme_BO._option = "1";
                            LT_WebService_Access _LT_WebService_Access = new LT_WebService_Access();

                            List<BO.Theme_BO> _tbo = new List<BO.Theme_BO>();
                            _tbo = await _LT_WebService_Access.Get_Theme_Information(_obj_Theme_BO);
                            try
                            {
                                using (WebClient webClient = new WebClient())
                                {
                                    var data = await webClient.DownloadDataTaskAsync(new Uri(new MyCommon_BLL().Get_logo_Image_URL(_tbo[0]._c_code)));
                                    if (data != null && data.Length > 0)
                                    {
                                        _tbo[0]._img_byte = data;
                                    }
                                }
                            }
                            catch
                            {
                            }


                            if (_tbo.Count > 0)
                            {
                                db.Theme_BO_CreateTable();
                                db.Theme_BO_Delete_All();
                                db.Theme_BO_Insert(_tbo[0]);
                            }
                            BO.Theme_BO _Theme_BO = new BO.Theme_BO();
                            _Theme_BO = db.Theme_BO_Select();
                        }
                        catch (Exception ex)
                        {
                        }
                        prodialog.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, "Error4:" + ex.Message);
                        });
                    }
                });
                thread.Start();
            }
            catch
            {
            }
        }

        #endregion
    }
}
