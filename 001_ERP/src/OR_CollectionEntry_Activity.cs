/*
 * Lets the user enter a customer collection (collection-for and collection modes, date, amount,
 * receipt, remarks) and send, delete, approve or decline it through
 * LT_WebService_Access.Set_Collection_Customer. OnCreate runs FindViews, HandleEvents,
 * Initial_View and Clear_View, then uses the "option" extra to load an existing collection or a
 * passed-in customer. The customer comes from a search screen (request 2) and an existing
 * collection from another search (request 3); OnActivityResult handles both. Each action builds a
 * Collection_BO from the form with Get_Collection_Object, sets _op, checks a few fields and calls
 * the web service. _clist holds the single customer the collection is for.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using BO;

namespace ERP
{
    /// <summary>
    /// ConfigurationChanges covers ScreenSize and Orientation. Rotating the device therefore does
    /// not recreate the activity, and the typed values, the spinner choices and _clist stay in
    /// place.
    /// </summary>
    [Activity(Label = "Collection Entry", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class OR_CollectionEntry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {

        #region Global Variables
        /// <summary>
        /// Tells UpdateDisplay which date field a picked date belongs to. ShowDatePickerDialog sets
        /// it just before the picker opens. Only the value 1 is ever passed.
        /// </summary>
        private int Option;
        private TextView tv_ref_no;
        private TextView tv_fr_date;

        private DateTime date;
        private DatePickerFragment dialog;

        private Button btn_edit;
        private Button btn_undo;
        private Button btn_delete;
        private Button btn_send;
        private Button btn_cancel;
        private Button btn_approve;
        private Spinner spinner_sales_mode;
        private Spinner spinner_paymode;
        private SpinnerAdapterCommon adapter;

        private EditText et_amount;
        private EditText et_receipt;
        private EditText et_remark;

        /// <summary>
        /// This is the logged-in user's record, which FindViews replaces with the row from the
        /// local DataBase. Its _cc and _uid are stamped on every Collection_BO sent, and
        /// _login_date seeds the date field.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();

        private int option;
        /// <summary>
        /// These lists run parallel to the spinners. list_mode is indexed by spinner_sales_mode's
        /// selected position, and list_collection_mode by spinner_paymode's. Each list must be in
        /// the same order as the items its spinner was filled with.
        /// </summary>
        private List<Master_BO> list_mode;
        private List<Master_BO> list_collection_mode;

        /// <summary>
        /// Holds the "option" extra of the starting intent. "2" selects the verification undo flow
        /// and "3" a customer passed in; any other value means plain entry. OnCreate, OnBackPressed
        /// and Populate_Collection_Info each check it.
        /// </summary>
        private string _from_option = "";
        /// <summary>
        /// Holds the "refno" extra. It is only used when _from_option is "2", to load that
        /// collection at start.
        /// </summary>
        private string _sales_id = "0";
        private string _cid = "";
        private ListView lv_customer;
        /// <summary>
        /// Every assignment in this class makes a new list with zero or one customer.
        /// Get_Collection_Object reads the customer id from element 0 only, and an empty list means
        /// no customer is chosen.
        /// </summary>
        private List<LT_Customer_View_BO> _clist = new List<LT_Customer_View_BO>();
        private LT_Adapter_Listview_Customer_Short adapter_customer_lv;
        private Button btn_add;

        private bool IsInitial = true;

        #endregion
        DataBase db = new DataBase();
        #region Main Methods

        /// <summary>
        /// The order of the calls matters. FindViews fills _me and the view fields that all later
        /// steps use. Initial_View loads the lists that Populate_Collection_Info's Set_Spinner
        /// calls search. Clear_View puts the default button set in place before the mode-specific
        /// steps change it.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.Activity_OR_CollectionEntry);
            // For a plain start both extras may be absent. GetStringExtra then returns null, which
            // matches neither "2" nor "3".
            _sales_id = Intent.GetStringExtra("refno");
            _from_option = Intent.GetStringExtra("option");
            FindViews();
            HandleEvents();
            Initial_View();
            Clear_View();
            if (_from_option == "2")
            {
                //option no 2 means, this activity come from verification=>undo activity
                Populate_Collection_Info(_sales_id);
            }
            try
            {
                if (_from_option == "3")
                {
               //option no 3 means, this activity come from other application

                    LT_Customer_View_BO _cus = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Customer_View_BO>(Intent.GetStringExtra("LT_Customer_BO"));
                    // The customer arrives as JSON in the "LT_Customer_BO" extra. If that extra is
                    // missing or unreadable, the exception lands in the empty catch, and the
                    // screen stays as Clear_View left it.
                    _clist = new List<LT_Customer_View_BO>();
                    _clist.Add(_cus);
                    if (_clist != null)
                    {
                        adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.ListContent_LT_Customer_Home, _clist, 2);
                    }
                    this.lv_customer.Adapter = adapter_customer_lv;
                    // Clear_View had hidden undo, so this makes undo available again for a
                    // customer supplied at start, next to edit and send.
                    this.btn_edit.Visibility = ViewStates.Visible;
                    this.btn_undo.Visibility = ViewStates.Visible;
                    this.btn_send.Visibility = ViewStates.Visible;
                    this.lv_customer.NestedScrollingEnabled=true;

                }

            }
            catch (Exception ex)
            {

            }

        }

        private void FindViews()
        {
            // The user record is read from the local database each time the screen is created.
            // Initial_View and Get_Collection_Object read _me later, so this call has to come
            // first.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_pagetitle).Text = "Collection Entry";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);

            spinner_sales_mode = FindViewById<Spinner>(Resource.Id.sp_sale_mode);
            spinner_paymode = FindViewById<Spinner>(Resource.Id.sp_pay_mode);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_cancel = FindViewById<Button>(Resource.Id.btn_cancel);
            btn_approve = FindViewById<Button>(Resource.Id.btn_approve);

            lv_customer = FindViewById<ListView>(Resource.Id.lv_content);
            btn_add = FindViewById<Button>(Resource.Id.btn_add);
            et_amount = FindViewById<EditText>(Resource.Id.et_amount);
            et_remark = FindViewById<EditText>(Resource.Id.et_remarks);
            et_receipt = FindViewById<EditText>(Resource.Id.et_receipt);
            // Moving focus to the root layout means no input field holds focus when the screen
            // first opens.
            FindViewById<RelativeLayout>(Resource.Id.RootView).RequestFocus();


            //Actionbar Background Color
            try
            {
                // The theme and title-case steps are wrapped in a try, so a failure here leaves
                // the default look and does not stop the screen from opening.
                MyTheme _Theme = new MyTheme();
                _Theme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar_background));
                System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US", false);
                System.Globalization.TextInfo textInfo = cultureInfo.TextInfo;
                textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_pagetitle).Text);
            }
            catch (Exception ex)
            {

            }
        }

        private void Et_amount_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            et_amount.TextChanged -= Et_amount_TextChanged;
            try
            {

                MyCommon_BLL comBll = new MyCommon_BLL();
                int Amount = comBll.Convert_Integer_Value(et_amount.Text);

                et_amount.Text = Amount.ToString("N2").Split('.')[0];
                et_amount.SetSelection(et_amount.Text.Length);
            }
            catch (Exception ex)
            {

            }

            et_amount.TextChanged += Et_amount_TextChanged;

        }

        private void Initial_View()
        {

            Initial_List();
            // The date field starts with the login date text. Get_Collection_Object later parses
            // whatever this field holds with DateTime.Parse, so it has to stay a parseable date.
            tv_fr_date.Text = _me._login_date;
            LT_Load_Spinner _load = new LT_Load_Spinner();
            // spinner_sales_mode is filled by LT_Load_PayMode and spinner_paymode by
            // LT_Load_Collection_Mode. Initial_List pairs the lists the same way: the pay-mode
            // list goes with spinner_sales_mode and the collection-mode list with spinner_paymode.
            _load.LT_Load_PayMode(this, spinner_sales_mode);
            _load.LT_Load_Collection_Mode(this, spinner_paymode);
          
        }

        private void Initial_List()
        {
            // Both lists are read again on every call. Get_Collection_Object and
            // Populate_Collection_Info index or search them, so they must be loaded before either
            // of those runs.
            list_mode = new TempDatabase_Update().Get_PayMode_List();
            list_collection_mode = new TempDatabase_Update().Get_CollectionMode_List();
        }

        private void HandleEvents()
        {
            // Tapping the date text opens the picker for field option 1. The chosen date comes
            // back through OnDateSet.
            tv_fr_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };

            btn_send.Click += Btn_send_Click;
            btn_edit.Click += btn_edit_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
            // btn_approve leads to Btn_Collected_Click (_op 4) and btn_cancel to Btn_Decline_Click
            // (_op 5). Only the verification flow in Populate_Collection_Info makes these two
            // buttons visible.
            btn_approve.Click += Btn_Collected_Click;
            btn_cancel.Click += Btn_Decline_Click;

            btn_add.Click += Btn_add_Click;
        }

        private void Btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                Intent _order = new Intent(this, typeof(LT_Customer_Search_View_Activity));
                _order.PutExtra("option", "1");
                // OnActivityResult uses request code 2 to recognise the customer search result.
                // The search screen is started with option "1".
                StartActivityForResult(_order, 2);
            }
            catch
            {

            }
        }


        /// <summary>
        ////Method to show popup set date for the specified activity in controls
        /// </summary>
        /// 

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today's date. Otherwise the shown text is parsed,
            // so the picker opens on the date already displayed.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Option is set before the dialog is shown, so that UpdateDisplay knows which field to
            // write when OnDateSet fires.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android's date picker counts months from 0, so adding 1 gives the calendar month: 0
            // becomes January and 11 becomes December.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                // The date is stored as yyyy-MM-dd text, a format that both Convert.ToDateTime in
                // ShowDatePickerDialog and DateTime.Parse in Get_Collection_Object read back.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // All the work happens in the Yes handler after the user confirms; No only closes
                // the dialog. The Yes and No buttons are looked up after Show, once the dialog's
                // content view is in place.
                Android.App.AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?").Create();
                ad.Show();
                // The form is read only when Yes is pressed, so any edits made while the dialog
                // was open are included.
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                {
                    ad.Dismiss();
                    bool isAllow = true;
                    Result_BO _ret = new Result_BO();
                    Collection_BO _collect = new Collection_BO();
                    _collect = Get_Collection_Object();
                  
                    // The checks run in order, and each failure overwrites _ret._Message, so the
                    // toast shows only the last failing check. With amount 0 and no customer, the
                    // toast reads "please select customer."
                    if (_collect._amt == 0)
                    {
                        _ret._Message = "Please enter amount.";
                        isAllow = false;
                    }
                    // Send rejects a customer id of "" or "0" and a collection mode of "" or "0".
                    // Delete, approve and decline check only the amount and an empty customer id.
                    if (_collect._cid == "" || _collect._cid == "0")
                    {
                        _ret._Message = "please select customer.";
                        isAllow = false;
                    }
                    if (_collect._cm_id == "" || _collect._cm_id == "0")
                    {
                        _ret._Message = "please select collection mode.";
                        isAllow = false;
                    }

                    if (isAllow)
                    {
                        // Get_Collection_Object sets _op to 1 when no reference number is shown
                        // and to 2 when one was loaded. The same call therefore serves both new
                        // and edited collections.
                        _ret = new LT_WebService_Access().Set_Collection_Customer(_collect);
                        if (_ret._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, _ret._Message);
                            // Clear_View empties the reference, remarks, receipt and customer, and
                            // resets the buttons. The amount, date and spinner choices keep their
                            // values.
                            Clear_View();
                            try
                            {
                                // After a successful save, the SMS app opens addressed to
                                // _General_No with _Message1 as the body; the user still has to
                                // press send there. If starting the SMS app fails, the error is
                                // swallowed, and the save has already gone through.
                                string numberString = "" + _ret._General_No + "";
                                string messageBody = "" + _ret._Message1 + "";
                                Android.Net.Uri uri = Android.Net.Uri.Parse("smsto:" + numberString);
                                Intent smsintent = new Intent(Intent.ActionSendto, uri);
                                smsintent.PutExtra("sms_body", messageBody);
                                StartActivity(smsintent);
                                new MyMessageForm().Information_Message_Toast(Android.App.Application.Context, "Please send message.");
                            }
                            catch
                            {

                            }

                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, _ret._Message);
                            // On failure the form is left as it is, so the user can correct it and
                            // try again.
                            return;
                        }

                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, _ret._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }

        private void btn_edit_Click(object sender, EventArgs e)
        {
            // Request code 3 returns the chosen collection's "ref_no" extra, which
            // OnActivityResult then loads with Populate_Collection_Info.
            Intent _order = new Intent(this, typeof(OR_Collection_Search_Activity));
            StartActivityForResult(_order, 3);
        }

        private void Btn_undo_Click(object sender, EventArgs e)
        {
            // Undo only resets the form on the device; nothing is sent to the web service.
            Clear_View();
        }

        private void Btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                {
                    ad.Dismiss();
                    bool isAllow = true;
                    Result_BO _ret = new Result_BO();
                    Collection_BO _collection = new Collection_BO();
                    _collection = Get_Collection_Object();
                    // Setting _op to 3 replaces the 1 or 2 that Get_Collection_Object chose, so
                    // the same web service call acts on the loaded reference number.
                    _collection._op = 3;

                    if (_collection._amt == 0)
                    {
                        _ret._Message = "Please enter amount.";
                        isAllow = false;
                    }
                     // Unlike send, these checks accept a customer id of "0" and do not look at
                     // the collection mode.
                     if (_collection._cid == "")
                    {
                        _ret._Message = "please select customer.";
                        isAllow = false;
                    }
                    if (isAllow)
                    {
                        _ret = new LT_WebService_Access().Set_Collection_Customer(_collection);
                        if (_ret._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, _ret._Message);
                            Clear_View();

                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, _ret._Message);
                            return;
                        }

                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, _ret._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }


        }

        private void Btn_Collected_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Approve Info", "Do you want to approve ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                {
                    ad.Dismiss();
                    bool isAllow = true;
                    Result_BO _ret = new Result_BO();
                    Collection_BO _collection = new Collection_BO();
                    _collection = Get_Collection_Object();
                    // _op 4 is sent for approve. On success the screen returns to its caller
                    // rather than clearing for new entry.
                    _collection._op = 4;

                    if (_collection._amt == 0)
                    {
                        _ret._Message = "Please enter amount.";
                        isAllow = false;
                    }
                     if (_collection._cid == "")
                    {
                        _ret._Message = "please select customer.";
                        isAllow = false;
                    }

                    if (isAllow)
                    {
                        _ret = new LT_WebService_Access().Set_Collection_Customer(_collection);
                        if (_ret._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, _ret._Message);                           
                            try
                            {
                                Intent returnIntent = new Intent(this, typeof(OR_Collection_Verify_Activity));
                                // The intent only carries the result. SetResult does not start
                                // OR_Collection_Verify_Activity; Finish closes this screen and the
                                // caller receives Result.Ok.
                                SetResult(Result.Ok, returnIntent);
                                Finish();

                            }
                            catch (Exception ex)
                            {

                            }

                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, _ret._Message);
                            return;
                        }

                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, _ret._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }

        }

        private void Btn_Decline_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Decline Info", "Do you want to decline ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                {
                    ad.Dismiss();
                    bool isAllow = true;
                    Result_BO _ret = new Result_BO();
                    Collection_BO _collection = new Collection_BO();
                    _collection = Get_Collection_Object();
                    // _op 5 is sent for decline. Apart from that value, this follows the same
                    // steps as approve, including returning Result.Ok and finishing.
                    _collection._op = 5;
                    if (_collection._amt == 0)
                    {
                        _ret._Message = "Please enter amount.";
                        isAllow = false;
                    }
                    if (_collection._cid == "")
                    {
                        _ret._Message = "please select customer.";
                        isAllow = false;
                    }

                    if (isAllow)
                    {
                        _ret = new LT_WebService_Access().Set_Collection_Customer(_collection);
                        if (_ret._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, _ret._Message);
                            try
                            {
                                Intent returnIntent = new Intent(this, typeof(OR_Collection_Verify_Activity));
                                SetResult(Result.Ok, returnIntent);
                                Finish();
                            }
                            catch (Exception ex)
                            {

                            }

                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, _ret._Message);
                            return;
                        }

                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, _ret._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }

        }
        #endregion 
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The collection search returns the reference number under "ref_no", and that
            // collection is then loaded into the form, replacing what was shown.
            if (requestCode == 3 && resultCode == Result.Ok)
            {
                String _Ref_No = data.GetStringExtra("ref_no");
                Populate_Collection_Info(_Ref_No);
            }
            // The customer search result replaces _clist with a new one-item list, so a new choice
            // takes the place of the previous customer instead of adding to it.
            if (requestCode == 2 && resultCode == Result.Ok)
            {
                LT_Customer_View_BO _cus = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Customer_View_BO>(data.GetStringExtra("LT_Customer_BO"));
                _clist = new List<LT_Customer_View_BO>();
                _clist.Add(_cus);
                if (_clist != null)
                {
                    adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.ListContent_LT_Customer_Home, _clist, 2);
                }
                this.lv_customer.Adapter = adapter_customer_lv;
            }
        }

        #region Method

        /// <summary>
        /// On back press, system show a Prompt that ask for confirmation to exit.
        /// </summary>
        public override void OnBackPressed()
        {
            // In normal entry, Back opens a confirmation popup, and only Yes calls
            // base.OnBackPressed, which closes the screen. In the verification flow, Back closes
            // at once.
            if (_from_option != "2")
            //two means activity come from verification=>undo option
            {
                Android.App.AlertDialog ad;
                Android.App.AlertDialog.Builder alt_bld = new Android.App.AlertDialog.Builder(this);
                // The layout is inflated with no parent because the builder's SetView attaches it
                // to the dialog.
                View view = LayoutInflater.Inflate(Resource.Layout.popup_single_option, null);
                //Enter the Dialog option
                Button btnyes1 = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button btnno1 = view.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_head = view.FindViewById<TextView>(Resource.Id.tv_pagetitle);
                TextView tv_message = view.FindViewById<TextView>(Resource.Id.po_tvmessage1);

                tv_head.Text = "Back Info";
                tv_message.Text = "Do you want to back?";

                alt_bld.SetView(view);
                ad = alt_bld.Create();

                ad.Show();
                btnyes1.Click += (a, c) =>
                {
                    ad.Dismiss();
                    base.OnBackPressed();
                };
                btnno1.Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            else
            {
                base.OnBackPressed();
            }
        }

        private void Populate_Collection_Info(String ref_no)
        {
            Collection_BO _collect = new Collection_BO();
            // The lookup request carries the company code, the user and the reference number with
            // _op 1. The other filter fields are sent as empty strings.
            _collect._c_code = _me._cc;
            _collect._entry_by = _me._uid;
            _collect._ref_no = ref_no;
            _collect._fr_date = "";
            _collect._to_date = "";
            _collect._cid = "";
            _collect._l_id = "";
            _collect._cm_id = "";
            _collect._c_type = "";  
            _collect._l_id = "";          
              
            _collect._op = 1;
            // The reference number is shown before the lookup. It stays in tv_ref_no even when
            // nothing is found, and Get_Collection_Object reads it from there.
            tv_ref_no.Text = _collect._ref_no;
            Collection_BO _collect_get = new Collection_BO();
            _collect_get = new LT_WebService_Access().Get_Collection_Customer_Single(_collect);

            // The lookup signals "not found" by returning an empty _ref_no. The method then stops,
            // and the rest of the form keeps its current values.
            if (_collect_get._ref_no == "")
            {
                new MyMessageForm().Information_Message(this, "No collection found.");
                return;
            }
            _cid = _collect_get._cid;
            // Set_Spinner selects an item by its code: _coll_for_id is matched in list_mode and
            // _cm_id in list_collection_mode. This mirrors how Get_Collection_Object reads the two
            // codes back.
            new LT_Load_Spinner().Set_Spinner(spinner_sales_mode, list_mode, _collect_get._coll_for_id);
            new LT_Load_Spinner().Set_Spinner(spinner_paymode, list_collection_mode, _collect_get._cm_id);
            try
            {
                // A customer view object is built from the collection's customer fields. This lets
                // the same short-list adapter used for searched customers display it, and makes it
                // _clist[0] for later requests.
                LT_Customer_View_BO _cus = new LT_Customer_View_BO();
                _cus._cid = _collect_get._cid;
                _cus._cnm = _collect_get._cnm;
                _cus._lnm = _collect_get._cloc;
                _cus._cad = _collect_get._cadd;
                _cus._ty_nm = _collect_get._c_type_nm;
                _cus._off_nm = _collect_get._unm;
                _clist = new List<LT_Customer_View_BO>();
                _clist.Add(_cus);
                if (_clist != null)
                {
                    adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.ListContent_LT_Customer_Home, _clist, 2);
                }
                this.lv_customer.Adapter = adapter_customer_lv;

            }
            catch
            {

            }
           
            et_remark.Text = _collect_get._rmk;
            tv_fr_date.Text = _collect_get._date;
            et_receipt.Text = _collect_get._receipt;
            // The amount is written back as text, and Get_Collection_Object converts it to a
            // number again when a request is built.
            et_amount.Text = _collect_get._amt.ToString();

            // Loaded records show undo and delete. A checking status of "2" then hides send and
            // delete again, leaving only undo and edit.
            btn_undo.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            if (_collect_get._cs_id == "2")//checkingstatus => verify
            {
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
            }
            // In the verification flow only approve and decline stay visible, and the inputs are
            // disabled, so ops 4 and 5 are sent with the values that were loaded.
            if (_from_option == "2")
            {
                //verification call
                btn_edit.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Gone;
                btn_cancel.Visibility = ViewStates.Visible;
                btn_approve.Visibility = ViewStates.Visible;

                // Disabling the date text also stops its click handler from opening the picker.
                tv_fr_date.Enabled = false;

                spinner_sales_mode.Enabled = false;
                spinner_sales_mode.Enabled = false;
                spinner_paymode.Enabled = false;
                et_amount.Enabled = false;
                et_receipt.Enabled = false;
                et_remark.Enabled = false;


            }
        }

        private void Clear_View()
        {
            try
            {
                // This is the default button set for a new entry: edit and send are visible, while
                // undo, delete, approve and cancel are hidden.
                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_edit.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                btn_cancel.Visibility = ViewStates.Gone;
                btn_approve.Visibility = ViewStates.Gone;

                tv_ref_no.Text = "";

                et_remark.Text = "";
                et_receipt.Text = "";
                try
                {

                    // An empty customer list makes Get_Collection_Object send _cid as "" until a
                    // customer is picked, which the checks in each action reject.
                    _clist = new List<LT_Customer_View_BO>();
                    adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.ListContent_LT_Customer_Home, _clist, 2);
                    this.lv_customer.Adapter = adapter_customer_lv;
                }
                catch (Exception ex)
                {

                }
            }
            catch (Exception ex)
            {

            }

        }

        private Collection_BO Get_Collection_Object()
        {
            // DateTime.Parse needs the date field to hold a parseable date. Both spinner positions
            // must also be valid indexes into list_mode and list_collection_mode.
            Collection_BO _coll = new Collection_BO
            {
                _ref_no = tv_ref_no.Text,
                _date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd"),
                _coll_for_id = list_mode[spinner_sales_mode.SelectedItemPosition]._Code,
                _cm_id = list_collection_mode[spinner_paymode.SelectedItemPosition]._Code,
                _amt = new MyCommon_BLL().Convert_Decimal_Value(et_amount.Text),
                _rmk = et_remark.Text.Trim(),
                _receipt = et_receipt.Text.Trim()

            };
            _coll._c_code = _me._cc;
            _coll._entry_by = _me._uid;
            // The operation is picked by whether a reference number is shown. An empty tv_ref_no
            // after Clear_View gives 1; "R10" after a load gives 2. The action handlers may then
            // overwrite this value.
            _coll._op = (tv_ref_no.Text == "") ? 1 : 2;
            // Only the first customer is used, and _clist never holds more than one.
            if (_clist.Count > 0)
            {
                _coll._cid = _clist[0]._cid;
            }
            else
            {
                _coll._cid = "";
            }



            return _coll;


        }
        #endregion


    }
}
