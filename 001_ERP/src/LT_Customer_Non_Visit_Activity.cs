/*
 * Records a non-visit customer entry: the user picks one customer through a search screen, fills
 * in purpose, feedback, amount, a follow-up flag with its date and a communication type, then
 * sends it to a web service as operation 1, 2 or 3. Two child activities report back through
 * OnActivityResult: request code 1 supplies a customer, and request code 3 supplies a saved visit
 * that is loaded into the form to be sent again or deleted. The customer list _clist, the
 * reference number text and the two Master_BO lists from Initial_View are shared state, and
 * spinner positions are used as indexes into those lists. Button visibility and form clearing are
 * reset together through Initialize_Button, which runs at creation, on undo, after a successful
 * send and before a picked visit is loaded.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using BO;
using System.Collections.Generic;
using Newtonsoft.Json;
using static Android.App.DatePickerDialog;
using System.Globalization;
using Android.Content.PM;

namespace ERP
{
    /// <summary>
    /// Handling orientation and screen-size changes in the activity keeps the same instance on
    /// rotation, so the typed fields and _clist stay in place without saving state.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Non_Visit_Activity : Activity, IOnDateSetListener
    {
        #region Global

        /// <summary>
        /// Rebuilt each time _clist is replaced, and always over a list holding zero or one
        /// customer.
        /// </summary>
        private LT_Adapter_Listview_Customer_Short adapter_listview = null;
        
        private EditText et_desc ;
        private EditText et_feedback ;
        private EditText et_amount ;
        private TextView tv_fol_date ;
        private TextView lb_fol_date ;
        private TextView tv_ref_no;
        private Spinner spinner_followup;
        private Spinner spinner_comm_type;

        private Button btn_add;
        private Button btn_edit;
        private Button btn_send;
        private Button btn_delete;
        private Button btn_undo;
        
        private ListView lv_customer;


        /// <summary>
        /// Replaced in FindViews from the local database; supplies _uid, _cc and _login_date, which
        /// is both the default follow-up date and the earliest follow-up date accepted.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO(); 
        /// <summary>
        /// Indexed by spinner_followup.SelectedItemPosition, so its order is taken to match the
        /// spinner's items.
        /// </summary>
        private List<Master_BO> _list_yesno = new List<Master_BO>();
        /// <summary>
        /// Loaded into spinner_comm_type, so a spinner position maps straight to an entry here.
        /// </summary>
        private List<Master_BO> _list_visit_type = new List<Master_BO>();
        /// <summary>
        /// The code only ever holds one customer here, and sending uses _clist[0]._cid.
        /// </summary>
        List<LT_Customer_View_BO> _clist = new List<LT_Customer_View_BO>();
        
        DatePickerFragment dialog;
        /// <summary>
        /// Set by ShowDatePickerDialog before the picker opens, so UpdateDisplay knows which text
        /// view the chosen date is for.
        /// </summary>
        int Option = 0;
        string _ref_no = "";
        int _option;
        #endregion

        /// <summary>
        /// HandleEvents must follow FindViews because it subscribes to the controls FindViews
        /// assigns; Initial_View runs last, once those handlers exist.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Customer_NonVisit_Activity);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // _me must be loaded before Initialize_Button, because clear_form writes
            // _me._login_date into tv_fol_date.
            _me = new DataBase().LT_User_Own_Info_Select();
            ((TextView)FindViewById(Resource.Id.textView1)).Text = "NON VISIT ENTRY";
            new MyCommon_BLL().Set_Login_User_Image((ImageView)FindViewById(Resource.Id.imageView1));

            et_desc = FindViewById<EditText>(Resource.Id.et_desc);
            et_feedback = FindViewById<EditText>(Resource.Id.et_feedback);
            et_amount = FindViewById<EditText>(Resource.Id.et_amount);

            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);

            lv_customer = FindViewById<ListView>(Resource.Id.lv_customer);

            spinner_followup = FindViewById<Spinner>(Resource.Id.spinner_followup);
            spinner_comm_type = FindViewById<Spinner>(Resource.Id.spinner_comm_type);

            tv_fol_date = FindViewById<TextView>(Resource.Id.tv_fol_date);
            lb_fol_date = FindViewById<TextView>(Resource.Id.lb_fol_date);


            btn_add = FindViewById<Button>(Resource.Id.btn_add);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            
            // Shows edit and send, hides undo and delete, and clears the form, giving the starting
            // state for a new entry.
            Initialize_Button();

            ((RelativeLayout)FindViewById(Resource.Id.Content)).RequestFocus();

            #region Set Action Bar Design
            // Any failure while theming the header is swallowed so it cannot stop the activity
            // from opening.
            try
            {
                new MyTheme().Set_Actionbar_Background_Color((LinearLayout)FindViewById(Resource.Id.linear_1));
                TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                string _title = textInfo.ToTitleCase(((TextView)FindViewById(Resource.Id.textView1)).Text);


            }
            catch (Exception ex) { }
            #endregion
        }

        private void HandleEvents()
        {
            // Option 2 marks the follow-up date as the picker's target.
            tv_fol_date.Click += (a, c) => { ShowDatePickerDialog((TextView)tv_fol_date, 2); };
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
            btn_add.Click += Btn_add_Click;
            spinner_followup.ItemSelected += Spinner_Followup_ItemSelected;
        }

        private void Initial_View()
        {
            try
            {
                // The follow-up date defaults to the login date, the same value clear_form
                // restores.
                tv_fol_date.Text = _me._login_date;
                
                _list_yesno = new TempDatabase_Update().Get_YES_NO_List();
                _list_visit_type = new TempDatabase_Update().Get_Customer_Visit_Type_List_Except_One();

                // The spinner is filled by Load_YES_NO while the code indexes _list_yesno by its
                // position, so both need the same item order.
                new LT_Load_Spinner().Load_YES_NO(this, spinner_followup);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_comm_type, _list_visit_type);
                // Called directly so the follow-up date row starts with the right visibility for
                // the initial selection.
                Load_Followup();

            }
            catch (Exception ex) { }
        }


        /// <summary>
        /// With an empty text the picker opens on today; otherwise it opens on the date parsed by
        /// Convert.ToDateTime from the current text, which UpdateDisplay writes as yyyy-MM-dd.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Stored before the dialog opens because OnDateSet only receives the date, not the
            // target.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so monthOfYear 0 becomes month 1 and 11 becomes
            // 12.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 2)
            {
                // Written as yyyy-MM-dd; this same text later goes into _fdt and is read back with
                // DateTime.Parse for the follow-up check.
                tv_fol_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fol_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        #region Button Event

        private void Btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                // The chosen customer comes back under request code 1 and is handled in
                // OnActivityResult.
                Intent i = new Intent(this, typeof(LT_Customer_Search_View_Activity));
                i.PutExtra("option", "1");
                StartActivityForResult(i, 1);
            }
            catch { }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_Yes).Click += (a, c) =>
                {
                    ad.Dismiss();

                    // A form with no reference number is sent as operation 1; one filled by
                    // Populate_Visit_Info carries a reference and is sent as operation 2.
                    int _option_upd_del = 1;
                    if(tv_ref_no.Text.Trim() != "")
                    {
                        _option_upd_del = 2;
                    }
                    // Validation runs inside this call, after the dialog has already closed.
                    Set_LT_Customer_Visit_Ins_Upd_Del(_option_upd_del);               
                };

                ad.FindViewById<Button>(Resource.Id.btn_No).Click += (a, c) =>
                {
                    ad.Dismiss();
                };

            }
            catch (Exception ex) { }
        }

        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_Yes).Click += (a, c) =>
                {
                    ad.Dismiss();

                    // Delete goes through the same checks as send, so the loaded visit still needs
                    // a purpose of at least five characters and a customer.
                    Set_LT_Customer_Visit_Ins_Upd_Del(3);                       
                };

                ad.FindViewById<Button>(Resource.Id.btn_No).Click += (a, c) =>
                {
                    ad.Dismiss();
                };

            }
            catch (Exception ex) { }
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {

                // Only the user id is set; it travels as JSON in the extras.
                LT_User_BO _bo = new LT_User_BO();
                _bo._id = _me._uid;

                Intent i = new Intent(this, typeof(LT_Customer_Visit_Search_Activity));
                i.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_bo));
                i.PutExtra("option", 7);
                // The login date is passed as both the from and the to date.
                i.PutExtra("fr_date", _me._login_date);
                i.PutExtra("to_date", _me._login_date);
                // The picked visit comes back under request code 3.
                StartActivityForResult(i, 3);

            }
            catch (Exception ex) { }
        }
        
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }
        #endregion

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Request code 1 replaces _clist with a list holding just the returned customer,
                // so picking again swaps the customer rather than adding one.
                if ((requestCode == 1) && (resultCode == Result.Ok))
                {
                    LT_Customer_View_BO _cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Customer_View_BO>(data.GetStringExtra("LT_Customer_BO"));

                    _clist = new List<LT_Customer_View_BO>();
                    _clist.Add(_cbo);
                    if (_clist != null)
                    {
                        adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_SearchCustomer_Row_Item2, _clist, 2);
                    }

                    lv_customer.Adapter = adapter_listview;
                    lv_customer.NestedScrollingEnabled = true;

                }else if ((requestCode == 3) && (resultCode == Result.Ok))
                {
                    // The form is cleared and buttons reset first; undo and delete are then shown
                    // next to edit and send, and the visit fills the cleared form.
                    Initialize_Button();
                    LT_Visit_BO _vbo = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Visit_BO>(data.GetStringExtra("LT_Visit_BO"));
                    btn_undo.Visibility = Android.Views.ViewStates.Visible;
                    btn_delete.Visibility = Android.Views.ViewStates.Visible;
                    Populate_Visit_Info(_vbo);
                }
            

            }
            catch (Exception ex) { }
        }


        private void Spinner_Followup_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Each change of the follow-up choice shows or hides the follow-up date row again.
            Load_Followup();
        }

        private void Populate_Visit_Info(LT_Visit_BO _cbo)
        {
            try
            {
                tv_ref_no.Text = _cbo._ref;
                et_desc.Text = _cbo._desc;
                et_feedback.Text = _cbo._fed;
                tv_fol_date.Text = _cbo._fdt;
                et_amount.Text = _cbo._amt;
               
                // Matches by code; when no code matches, the spinner keeps its previous selection.
                for (int i = 0; i < _list_yesno.Count; i++)
                {
                    if (_cbo._fol.Equals(_list_yesno[i]._Code))
                    {
                        spinner_followup.SetSelection(i);
                        break;
                    }
                }

                
                for (int i = 0; i < _list_visit_type.Count; i++)
                {
                    if (_cbo._vtc.Equals(_list_visit_type[i]._Code))
                    {
                        spinner_comm_type.SetSelection(i);
                        break;
                    }
                }

                
                // Called after SetSelection so the date row reflects the loaded follow-up flag at
                // once.
                Load_Followup();

                // The customer row is rebuilt from the visit's own fields, with the visit's _add
                // mapped to the customer's _cad.
                _clist = new List<LT_Customer_View_BO>();
                LT_Customer_View_BO _cust = new LT_Customer_View_BO();

                _cust._cid = _cbo._cid;
                _cust._cnm = _cbo._cnm;
                _cust._cad = _cbo._add;
                _cust._lnm = _cbo._lnm;
                _cust._lat = _cbo._lat;
                _cust._lng = _cbo._lng;

                _clist.Add(_cust);

                if (_clist != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_SearchCustomer_Row_Item2, _clist, 2);
                }

                lv_customer.Adapter = adapter_listview;
                lv_customer.NestedScrollingEnabled = true;
            }
            catch (Exception ex) { }
        }

        private void Load_Followup()
        {
            try
            {
                // Code "0" hides the follow-up date row and any other code shows it; a position
                // outside the list throws and is swallowed, leaving visibility unchanged.
                string _code = new TempDatabase_Update().Get_YES_NO_List()[spinner_followup.SelectedItemPosition]._Code;
                if (_code == "0")
                {
                    lb_fol_date.Visibility = Android.Views.ViewStates.Gone;
                    tv_fol_date.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    lb_fol_date.Visibility = Android.Views.ViewStates.Visible;
                    tv_fol_date.Visibility = Android.Views.ViewStates.Visible;
                }

            }
            catch { }
        }

        private void clear_form()
        {
            try
            {               
                // Resets to the login date rather than empty, so the follow-up date check passes
                // unless the user changes it.
                tv_fol_date.Text = _me._login_date;

                et_desc.Text = "";
                et_feedback.Text = "";
                tv_ref_no.Text = "";

                // The amount resets to "0.0", not an empty string.
                et_amount.Text = "0.0";

                lv_customer.Adapter = null;

                et_desc.Enabled = true;

                _clist = new List<LT_Customer_View_BO>();
                // A fresh empty _clist means the customer check in
                // Set_LT_Customer_Visit_Ins_Upd_Del blocks sending until a customer is picked
                // again.
                adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_SearchCustomer_Row_Item2, _clist, 2);

                lv_customer.Adapter = adapter_listview;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The parameter Option is the operation code (1, 2 or 3) and hides the date-picker field
        /// of the same name. Checks run in order: purpose, customer, follow-up date present, then
        /// follow-up not before the login date; the first failure shows a message and returns
        /// before any network call.
        /// </summary>
        private async void Set_LT_Customer_Visit_Ins_Upd_Del(int Option)
        {
            try
            {
                // The purpose must reach five characters once trimmed; "call" with four is
                // rejected.
                if (et_desc.Text.Trim().Length < 5)
                {
                    new MyMessageForm().Information_Message(this, "Please enter visit purpose. Length minimum 5 character.");
                    return;
                }

                if (_clist.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please add customer for visit.");
                    return;
                }

                // A follow-up code of "1" requires a non-empty follow-up date.
                if (_list_yesno[spinner_followup.SelectedItemPosition]._Code == "1")
                {
                    if(tv_fol_date.Text.Trim() == "")
                    {
                        new MyMessageForm().Information_Message(this, "Please enter follow up date.");
                        return;
                    }
                }

                LT_Visit_BO _bo = new LT_Visit_BO();

                _bo._ref = tv_ref_no.Text.Trim();
                _bo._desc = et_desc.Text.Trim();
                _bo._fol = _list_yesno[spinner_followup.SelectedItemPosition]._Code;
                // The selected communication type's code is taken by spinner position from
                // _list_visit_type.
                _bo._vtc = _list_visit_type[spinner_comm_type.SelectedItemPosition]._Code;
                

                _bo._fdt = string.Format(tv_fol_date.Text.Trim(), "yyyy-MM-dd");

                
                // Only the first customer in _clist is sent.
                _bo._cid = _clist[0]._cid;
                _bo._uid = _me._uid;
                _bo._cc = _me._cc.ToString();
                _bo._op = Option.ToString();

                _bo._fed = et_feedback.Text.Trim();
                _bo._amt = et_amount.Text.Trim();

                if (_list_yesno[spinner_followup.SelectedItemPosition]._Code == "1")
                {
                    if (tv_fol_date.Text.Trim() != "")
                    {
                        // Login date minus follow-up date: a login on day 10 with a follow-up on
                        // day 8 gives 2 days and is rejected, while the same day gives 0 and
                        // passes. Text that DateTime.Parse cannot read throws to the outer catch
                        // without a message.
                        TimeSpan _ts = DateTime.Parse(_me._login_date).Subtract(DateTime.Parse(_bo._fdt));
                        if(_ts.Days > 0)
                        {
                            new MyMessageForm().Information_Message(this, "Follow up date cannot less than visit date. Please enter valid date.");
                            return;
                        }
                    }
                }

                Result_BO _rbo = new Result_BO();


                // The progress dialog is shown here and dismissed by the worker after the call
                // ends, on success and on failure alike.
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                try
                {
                    prodialog.Show();
                
                    // The web call runs off the UI thread, and every message it shows is posted
                    // back through RunOnUiThread.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {

                        try
                        {
                            _rbo = await new LT_WebService_Access().Set_LT_Customer_Visit_Ins_Upd_Del(_bo);
                            if (_rbo._Result)
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, _rbo._Message);
                                    // On success the form is cleared, so the next send starts with
                                    // no reference and goes out as operation 1.
                                    Initialize_Button();
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, _rbo._Message);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            RunOnUiThread(() =>
                            {
                                // Any exception from the call, network or otherwise, shows this
                                // same message.
                                new MyMessageForm().Information_Message(this, "Unable to send. Please check your connection and try again.");
                            });
                        }
                        prodialog.Dismiss();

                    })).Start();
                }
                catch
                {
                    
                }


            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Hides undo, delete, send and edit, then clears the form, so each of the set-up methods
        /// below starts from an empty form.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = Android.Views.ViewStates.Gone;

            btn_delete.Visibility = Android.Views.ViewStates.Gone;
            btn_send.Visibility = Android.Views.ViewStates.Gone;
            btn_edit.Visibility = Android.Views.ViewStates.Gone;
            clear_form();
        }

        /// <summary>
        /// Edit and send are the two buttons shown for a fresh entry.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;
            clear_form();
        }

        /// <summary>
        /// Undo and send are shown, and the purpose field is enabled again.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;
            et_desc.Enabled = true;
            clear_form();
        }

        /// <summary>
        /// Shows all four action buttons; the form is still cleared through Invisible_All_Button.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = Android.Views.ViewStates.Visible;
            btn_edit.Visibility = Android.Views.ViewStates.Visible;
            btn_delete.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;
        }


        

    }
}
