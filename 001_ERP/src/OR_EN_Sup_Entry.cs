/*
 * Lets a user create, edit or delete a supplier and send it to a web service. OnCreate binds views
 * and loads the logged-in user, wires buttons, then fills the status list and date. Edit opens a
 * supplier search for a result, and OnActivityResult reads the chosen supplier from JSON into the
 * form. Send and delete confirm in a dialog, then Set_LT_Supplier_Ins_Upd_Del builds a supplier
 * from the form with an operation code and posts it on a background thread. Button visibility
 * marks the mode, and a successful save makes back reload cached static data first.
 */
namespace ERP
{
    using System.Collections.Generic;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Text;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using System.Globalization;
    using Android;
    using Android.Content.PM;
    using System;
    using Android.Provider;
    using Android.Graphics;
    using Android.Runtime;
    using BO;


    [Activity(Label = "", ConfigurationChanges = (ConfigChanges)(ConfigChanges.Orientation | ConfigChanges.ScreenSize))]

    public class OR_Supplier_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews with the stored login user. It supplies the default date, the _cc
        /// and _uid sent with every save, and the access flag read on back.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Holds the supplier returned by the search screen for display; saves build their own
        /// local object instead of reading this field.
        /// </summary>
        private BO.OR_Supplier_BO _cbo = new BO.OR_Supplier_BO();
        /// <summary>
        /// Set after a successful save; OnBackPressed checks it to reload cached static data before
        /// allowing exit.
        /// </summary>
        private bool _is_modified = false;

        private TextView tv_sid;
        private EditText et_supp_name, et_sup_address, et_supp_email, et_mobile, et_person_name;
        private TextView tv_date;

        private Spinner spinner_status;

        private Button btn_new, btn_edit, btn_send, btn_delete, btn_undo;
        /// <summary>
        /// Status entries used by index to read and set spinner_status, so their order must match
        /// the order the spinner was loaded in.
        /// </summary>
        private List<Master_BO> list_status = new List<Master_BO>();

        /// <summary>
        /// Option records which date field the picker was opened for; ShowDatePickerDialog sets it
        /// before showing the dialog and UpdateDisplay reads it. _option receives the int "option"
        /// extra from the search result.
        /// </summary>
        private int Option = 0; int _option;
        private DatePickerFragment dialog;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.OR_Supplier_Entry);

            // Order matters: FindViews loads _me and the views that HandleEvents and Initial_View
            // then use, and Initial_View reads _me._login_date.
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            try
            {
                // Loaded first because Initial_View, saves and OnBackPressed all read fields of
                // this user.
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.toolbar_title).Text = ("SUPPLIER ENTRY");
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_menu_logo));

                tv_sid = FindViewById<TextView>(Resource.Id.tv_supplier_code);

                et_supp_name = FindViewById<EditText>(Resource.Id.et_supplier_name);
                et_sup_address = FindViewById<EditText>(Resource.Id.et_sup_address);
                et_supp_email = FindViewById<EditText>(Resource.Id.et_sup_email);
                et_mobile = FindViewById<EditText>(Resource.Id.et_sup_mobile);
                et_person_name = FindViewById<EditText>(Resource.Id.et_sup_contact_person);

                tv_date = FindViewById<TextView>(Resource.Id.tv_sup_date);

                spinner_status = FindViewById<Spinner>(Resource.Id.spStatus);

                btn_edit = FindViewById<Button>(Resource.Id.btnEdit);
                btn_send = FindViewById<Button>(Resource.Id.btnSend);
                btn_delete = FindViewById<Button>(Resource.Id.btnDelete);
                btn_new = FindViewById<Button>(Resource.Id.btnNew);
                btn_undo = FindViewById<Button>(Resource.Id.btnUndo);

                // Starts the screen in its default mode, with Undo, Edit and Send visible and the
                // form cleared.
                Initialize_Button();

                // Focus goes to the root layout so that no EditText takes focus at start.
                FindViewById<RelativeLayout>(Resource.Id.relative_main).RequestFocus();

                #region Theme Set
                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.toolbar_home));
                    TextInfo myTi = new CultureInfo("en-US", false).TextInfo;
                    myTi.ToTitleCase(FindViewById<TextView>(Resource.Id.toolbar_title).Text);
                }
                catch (Exception)
                {
                }
                #endregion
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            try
            {
                btn_new.Click += new EventHandler(Btn_new_Click);
                btn_edit.Click += new EventHandler(Btn_edit_Click);
                btn_send.Click += new EventHandler(Btn_send_Click);
                btn_delete.Click += new EventHandler(Btn_Delete_Click);
                btn_undo.Click += new EventHandler(Btn_Undo_Click);

                // The argument 1 tags the picker as targeting tv_date.
                tv_date.Click += (a, c) =>
                { this.ShowDatePickerDialog(tv_date, 1); };
            }
            catch (Exception ex)
            {
            }
        }

        private void Initial_View()
        {
            try
            {
                // list_status and the spinner are loaded by separate calls. Populate_Supplier_Info
                // and saves assume both hold the same entries in the same order.
                list_status = new TempDatabase_Update().Get_Status_List();
                new LT_Load_Spinner().Load_Status(this, spinner_status);
                // New entries default to the user's login date, held in the same text field that
                // the picker later parses.
                tv_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {
            }
        }

        #region Date Picker
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                // An empty field opens the picker on today. Otherwise the current text is parsed
                // with Convert.ToDateTime, and text that fails to parse is caught, so no picker
                // appears.
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, System.DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex)
            {
            }
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months start at zero, so choosing March arrives as monthOfYear 2 and
            // becomes month 3 here.
            DateTime camera_date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(camera_date);
        }

        void UpdateDisplay(DateTime selectedDate)
        {
            // Both branches write the yyyy-MM-dd form, which Convert.ToDateTime can read back when
            // the picker is reopened.
            if (Option == 1)
            {
                tv_date.Text = (selectedDate.ToString("yyyy-MM-dd"));
            }
            else
            {
                tv_date.Text = (selectedDate.ToString("yyyy-MM-dd"));
            }
        }
        #endregion

        private void Btn_send_Click(Object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.MyCustomAlertDialog, null);

                Button btn_yes = view.FindViewById<Button>(Resource.Id.btnYes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btnNo);

                TextView tv_head = view.FindViewById<TextView>(Resource.Id.toolbar_title);
                TextView tv_msg = view.FindViewById<TextView>(Resource.Id.tv_msg);

                tv_head.Text = "Info";
                tv_msg.Text = "Do you want to save ?";

                alert.SetView(view);
                Android.App.AlertDialog ad = alert.Create();
                // The handlers below are attached to this dialog instance only, so each Send tap
                // builds a fresh dialog with its own handlers.
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    // Disabling Yes before dismissing keeps a second tap from starting a second
                    // save.
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    // An empty supplier code means nothing was loaded from search, so operation 1
                    // inserts; a loaded code sends 2 to update.
                    Set_LT_Supplier_Ins_Upd_Del(tv_sid.Text == "" ? 1 : 2);
                };

                btn_no.Click += (s, t) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }
        private void Btn_Delete_Click(Object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.MyCustomAlertDialog, null);

                Button btn_yes = view.FindViewById<Button>(Resource.Id.btnYes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btnNo);

                TextView tv_head = view.FindViewById<TextView>(Resource.Id.toolbar_title);
                TextView tv_msg = view.FindViewById<TextView>(Resource.Id.tv_msg);

                tv_head.Text = "Delete Info";
                tv_msg.Text = "Do you want to delete ?";

                alert.SetView(view);
                Android.App.AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    // Operation 3 deletes. It goes through the same validation as a save, so a
                    // blank supplier name also stops the delete.
                    Set_LT_Supplier_Ins_Upd_Del(3);
                };

                btn_no.Click += (s, t) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_edit_Click(Object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(OR_Supplier_Search_Activity));
                // Sent as an int extra. OnActivityResult matches the reply by request code 1.
                intent.PutExtra("option", 1);
                StartActivityForResult(intent, 1);
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_Undo_Click(Object sender, EventArgs e)
        {
            Initialize_Button();
        }

        private async void Btn_new_Click(Object sender, EventArgs e)
        {
            try
            {
                // New is allowed only when location services are on. Otherwise the user is told,
                // sent to the system location settings, and the mode does not change.
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");

                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        // With the NewTask flag, settings starts as a separate task. Either way
                        // the method returns without entering new mode.
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                        return;
                    }
                    catch (Exception)
                    {                       
                    }
                    return;
                }

                Initialize_For_Button_New();
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    // The mode is switched first because Invisible_All_Button clears the form;
                    // populating before it would wipe the loaded supplier.
                    Initialize_For_Edit();
                    _option = data.GetIntExtra("option", 0);
                    // The search screen returns the supplier as a JSON string. A missing extra or
                    // malformed JSON throws and is caught, leaving the form empty in edit mode.
                    _cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<OR_Supplier_BO>(data.GetStringExtra("OR_Supplier_BO"));
                    Populate_Supplier_Info();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void Populate_Supplier_Info()
        {
            try
            {
                // Cleared first so that fields absent from the supplier show blank instead of
                // leftover text.
                clear_form();
                tv_sid.Text = _cbo._sid;
                et_supp_name.Text = _cbo._snm;
                et_sup_address.Text = _cbo._add;
                et_supp_email.Text = _cbo._email;
                et_mobile.Text = _cbo._mob;
                et_person_name.Text = _cbo._pnm;
                tv_date.Text = _cbo._agdt;
          

                // Selects the spinner row whose list_status code equals the supplier's _st_a. With
                // no match the spinner keeps its current row, and a null _st_a throws and is
                // caught.
                for (int i = 0; i < list_status.Count; i++)
                {
                    if (_cbo._st_a.Equals(list_status[i]._Code))
                    {
                        spinner_status.SetSelection(i);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void clear_form()
        {
            try
            {
                tv_sid.Text = "";
                et_supp_name.Text = ("");
                et_sup_address.Text = ("");
                et_supp_email.Text = ("");
                et_mobile.Text = "";
                et_person_name.Text = ("");
                tv_date.Text = ("");
            }
            catch (Exception ex)
            {
            }
        }

        private async void Set_LT_Supplier_Ins_Upd_Del(int Option)
        {
            
            try
            {
                // Supplier name is the only text field checked; the others may be sent empty.
                if (et_supp_name.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please eneter supplier name.");
                    return;
                }
                // This local object shadows the _cbo field, so every save is built only from the
                // form contents and the login user.
                OR_Supplier_BO _cbo = new OR_Supplier_BO();

                _cbo._sid = tv_sid.Text.Trim();
                _cbo._cc = _me._cc.ToString();
                _cbo._snm = et_supp_name.Text.Trim();
                _cbo._add = et_sup_address.Text.Trim();
                _cbo._email = et_supp_email.Text.Trim();
                _cbo._mob = et_mobile.Text.Trim();
                _cbo._pnm = et_person_name.Text.Trim();
                _cbo._agdt = tv_date.Text.Trim();
                _cbo._uid = _me._uid;
                // The operation code is sent as a string: 1 insert, 2 update, 3 delete, chosen by
                // the calling dialog.
                _cbo._op = Option.ToString();

                try
                {
                    // SelectedItemPosition is -1 when nothing is selected, and any index outside
                    // list_status throws. Both cases land in the catch and stop the save with a
                    // message.
                    _cbo._st = list_status[spinner_status.SelectedItemPosition]._Code;
                }
                catch (Exception ex)
                {
                    new MyMessageForm().Information_Message(this, "Please select supplier status.");
                    return;
                }

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending...");
                prodialog.Show();

                // The web call runs on a new thread, so every view change after it is posted back
                // with RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        Result_BO rbo = new Result_BO();

                        rbo = await new LT_WebService_Access().Set_Supplier(_cbo);

                        if (rbo._Result)
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                clear_form();
                                // Marks the data as changed so the next back press refreshes
                                // cached static data.
                                _is_modified = true;
                                // Returns to the default mode and clears the form after success.
                                // On failure the form is kept so the user can correct it.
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
                    }
                    // Runs after success, failure or a caught exception, so the progress dialog is
                    // closed in each case.
                    prodialog.Dismiss();
                })).Start();
            }
            catch(Exception ex)
            {
                
            }
        }


        /// <summary>
        /// Hides every button and clears the form. The mode methods below call it first and then
        /// show their own buttons.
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
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }
        /// <summary>
        /// New mode shows only Undo and Send, and tv_sid stays empty, so Send inserts with
        /// operation 1.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// Edit mode adds Delete to the default buttons and is used after a supplier is loaded from
        /// search.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
        public override void OnBackPressed()
        {
            try
            {
                // After a save, the first back press stays on this screen, resets the flag and
                // reloads cached static data on a background thread; a later press leaves
                // normally.
                if (_is_modified)
                {
                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    prodialog.Show();

                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            _is_modified = false;
                            // Users with _has_access_mm equal to "1" reload with argument 2, and
                            // all others with 1.
                            if (_me._has_access_mm == "1")
                            {
                                new TempDatabase_Update().Load_Initial_Static_Variable(2);
                            }
                            else
                            {
                                new TempDatabase_Update().Load_Initial_Static_Variable(1);
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        prodialog.Dismiss();
                    })).Start();
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                // If anything above throws, back still closes the screen.
                base.OnBackPressed();
            }
        }
    }
}
