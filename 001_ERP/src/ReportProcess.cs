/*
 * Two Android activities each collect report filters from date fields and spinners, send them to a
 * web service and display the returned report file. Each OnCreate runs FindViews, HandleEvents and
 * Initial_View in that order, so views exist before handlers attach and lists exist before
 * spinners bind to them. The spinners and the lists they were filled from share positions, and the
 * Show handler reads each list at the selected index. A single Option field tells the shared
 * date-set callback which date field to update. The report request runs on a background thread
 * while a progress dialog is shown.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The listed configuration changes are handled by the activity itself, so rotating the device
    /// or toggling the keyboard does not recreate it and the chosen filters stay in place.
    /// </summary>
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
    public class OR_Stock_Report_Activity : Activity, Android.App.DatePickerDialog.IOnDateSetListener
    {
        #region Field
        /// <summary>
        /// Holds the current user's record, replaced in FindViews by the row read from the local
        /// database; its login date fills the date fields and its _cc and _uid go into every
        /// request.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private TextView tv_fr_date, tv_to_date;
        DateTime date;
        private DatePickerFragment dialog;
        /// <summary>
        /// 1 means the from-date field opened the picker and 2 means the to-date field; it is set
        /// just before the dialog is shown and read when the date comes back.
        /// </summary>
        private int Option;
        private Button btn_show;
        private Spinner spinner_warehouse,spinner_prd_type,spinner_prd,spinner_rpt_format, spinner_rpt_type;
        private bool IsInitial = true;
        /// <summary>
        /// Each list is bound to the spinner of the same name, so a spinner's selected position
        /// indexes straight into its list.
        /// </summary>
        private List<BO.Master_BO> list_warehouse, list_product_type, list_product, list_report_type,list_retailer;
        private SpinnerAdapterCommon adapter;
        #endregion
        #region Core Function
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Stock_Report_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            // The user record is loaded here, before Initial_View reads its login date.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_top_bar_title).Text = "Stock Report";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date );
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date );
            spinner_warehouse= FindViewById<Spinner>(Resource.Id.spinnerWarehouse);
            spinner_prd_type = FindViewById<Spinner>(Resource.Id.spinnerPrdType);
            spinner_prd = FindViewById<Spinner>(Resource.Id.spinnerProduct);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type );
            btn_show= FindViewById<Button>(Resource.Id.buttonShow);
            FindViewById<RelativeLayout>(Resource.Id.ManinLayout).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.topbar));
                new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_top_bar_title).Text);
            }
            catch { }
        }
        /// <summary>
        /// Order matters: Initial_List has to fill the warehouse and product-type lists before they
        /// are bound to spinners. Load_Product("0") fills the product spinner before the user picks
        /// any product type. Any exception skips the remaining steps without a message.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                
                Load_Report_Info();
                Initial_List();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_warehouse, list_warehouse);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_prd_type, list_product_type);
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                Load_Product("0");

                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch { }


        }
        private void Initial_List()
        {
            list_warehouse = new TempDatabase_Update().Get_Warehouse_List_With_All();
            list_product_type = new TempDatabase_Update().Get_ProductType_List_With_All();
        }
        private void HandleEvents()
        {
            try {
                tv_fr_date.Click += (a, c) =>
                {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };
                tv_to_date.Click += (a, c) =>
                {
                    ShowDatePickerDialog(tv_to_date, 2);
                };
                // Changing the product type reloads the product spinner for the chosen type.
                spinner_prd_type.ItemSelected += spinner_supplier_ItemSelected;
                  btn_show.Click += Btn_show_Click;
            }
            catch
            {

            }
        }
        #region Show Date Piceker Dialog
        /// <summary>
        /// An empty field opens the picker on today; otherwise the field's text is parsed, which is
        /// either the login date or a yyyy-MM-dd value written by UpdateDisplay. Option is stored
        /// before the dialog opens so OnDateSet knows which field to update.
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
          
            Option = local_option;
            dialog.Show(base.FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker gives a zero-based month, so picking March gives monthOfYear 2, and
            // adding 1 yields month 3.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        /// <summary>
        /// Option 1 writes only the from date and Option 2 only the to date; any other value writes
        /// the same date into both fields.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                return;
            }

            if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
                return;
            }
            tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }
        #endregion
        /// <summary>
        /// The filter fields are copied into a Purchase_BO, the report is requested on a worker
        /// thread, and the returned bytes are shown in the chosen format.
        /// </summary>
        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Result_BO sbo = new BO.Result_BO();
                BO.Report_BO rbo = new Report_BO();
                BO.Purchase_BO bo = new BO.Purchase_BO();
                // Any exception while filling the request is swallowed here, and the request below
                // still runs with whatever fields were set before it.
                try
                {
                    bo._cc = _me._cc;
                    bo._uid = _me._uid;

                    bo._fr_dt = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                    bo._to_dt = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                    // The date order is checked only after both texts have been parsed; if the
                    // check fails, a message is shown and no request is made.
                    if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                    {
                        new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                        return;
                    }

                    // Each code is read from the list at the spinner's selected position, which
                    // depends on the list and spinner having the same order.
                    bo._type_id= list_product_type[spinner_prd_type.SelectedItemPosition]._Code;
                    bo._prdid = list_product[spinner_prd.SelectedItemPosition]._Code;
                    bo._wh_id = list_warehouse[spinner_warehouse.SelectedItemPosition]._Code;
                    // The report type supplies _Name_One, not _Code, as the report's function
                    // name.
                    bo._rpt_fn = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    // The format list is fetched again here, and the format spinner's position is
                    // used as an index into it.
                    bo._rpt_fmt = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    // The stock report sends "1" as the operation code; the purchase activity
                    // sends "2".
                    bo._op = "1";
                }
                catch { }

                // The dialog is shown before the worker thread starts and is dismissed at the end
                // of that thread, even when the request throws.
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                       rbo = new LT_WebService_Access().Report_Get_Stock(bo);
                       // The file bytes from the service go to Show_Report together with the
                       // shared report name and the chosen format; a false result shows its
                       // message as a toast.
                       sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_fmt, this);
                       if (!sbo._Result)
                       {
                         new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                        }
                    }
                    catch
                    {

                    }
                    prodialog.Dismiss();

                })).Start();


            }
            catch(Exception ex)
            {
                new MyMessageForm().Information_Message_Toast(this, ex.Message);
            }
        }
        #endregion

        #region Method      
        /// <summary>
        /// Loads the report types for this screen into the report-type spinner; this activity
        /// passes 12 and the purchase activity passes 10.
        /// </summary>
        public void Load_Report_Info()
        {
            try
            {
                list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info(12);
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
            }
            catch { }
        }
        #endregion
        #region Spinner_Related
        private void spinner_supplier_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // The selected position indexes list_product_type, so the spinner must still show that
            // list in the same order.
            Load_Product(list_product_type[e.Position]._Code);
        }
        /// <summary>
        /// Fetches the products for the given type code, passes them through Master_Object_With_All
        /// and rebinds the product spinner, which replaces list_product. A failure leaves the
        /// previous list and spinner unchanged.
        /// </summary>
        private void Load_Product(string _type_id)
        {
            try
            {
                list_product = new MyCommon_BLL().Get_Products(_type_id);
                list_product = new MyCommon_BLL().Master_Object_With_All(list_product); 
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_prd, list_product);
            }
            catch { }
        }
        #endregion
    }


    /// <summary>
    /// Uses the same flow as the stock report, with one more filter for the supplier, a different
    /// layout and title, report-info key 10, operation code "2" and the supplier-purchase service
    /// call.
    /// </summary>
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
    public class OR_Supplier_Purchase_Report_Activity : Activity, Android.App.DatePickerDialog.IOnDateSetListener
    {
        #region Field
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private TextView tv_fr_date, tv_to_date;
        DateTime date;
        private DatePickerFragment dialog;
        private int Option;
        private Button btn_show;
        private Spinner spinner_supplier, spinner_warehouse, spinner_prd_type, spinner_prd, spinner_rpt_format, spinner_rpt_type;
        private bool IsInitial = true;
        /// <summary>
        /// list_supplier is the extra list here and is bound to spinner_supplier.
        /// </summary>
        private List<BO.Master_BO> list_supplier,list_warehouse, list_product_type, list_product, list_report_type, list_retailer;
        private SpinnerAdapterCommon adapter;
        #endregion
        #region Core Function
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Purchase_Report_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        /// <summary>
        /// Besides the controls it shares with the stock report, it finds the supplier spinner, and
        /// it loads the user record before Initial_View needs it.
        /// </summary>
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_top_bar_title).Text = "Purchase Report";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            spinner_supplier = FindViewById<Spinner>(Resource.Id.spinnerSupplier);
            spinner_warehouse = FindViewById<Spinner>(Resource.Id.spinnerWarehouse);
            spinner_prd_type = FindViewById<Spinner>(Resource.Id.spinnerPrdType);
            spinner_prd = FindViewById<Spinner>(Resource.Id.spinnerProduct);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            btn_show = FindViewById<Button>(Resource.Id.buttonShow);
            FindViewById<RelativeLayout>(Resource.Id.ManinLayout).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.topbar));
                new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_top_bar_title).Text);
            }
            catch { }
        }
        /// <summary>
        /// The supplier spinner is bound first, and Initial_List has to run before any of the three
        /// list-backed spinners are loaded.
        /// </summary>
        private void Initial_View()
        {
            try
            {

                Load_Report_Info();
                Initial_List();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_supplier , list_supplier);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_warehouse, list_warehouse);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_prd_type, list_product_type);
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                Load_Product("0");

                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch { }


        }
        private void Initial_List()
        {
            // The supplier list is read from the same local store as the warehouse and
            // product-type lists.
            list_supplier = new TempDatabase_Update().Get_Supplier_List_With_All();
            list_warehouse = new TempDatabase_Update().Get_Warehouse_List_With_All();
            list_product_type = new TempDatabase_Update().Get_ProductType_List_With_All();
        }
        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += (a, c) =>
                {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };
                tv_to_date.Click += (a, c) =>
                {
                    ShowDatePickerDialog(tv_to_date, 2);
                };
                // The handler name mentions the supplier, but it is attached to the product-type
                // spinner and reloads products; the supplier spinner has no handler.
                spinner_prd_type.ItemSelected += spinner_supplier_ItemSelected;
                btn_show.Click += Btn_show_Click;
            }
            catch
            {

            }
        }
        #region Show Date Piceker Dialog
        /// <summary>
        /// Works the same way as the stock report's picker: an empty field starts at today, and
        /// Option records which field asked.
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

            Option = local_option;
            dialog.Show(base.FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Converts the picker's zero-based month to a DateTime month by adding 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        /// <summary>
        /// Writes the date into the field chosen by Option, or into both fields when Option is
        /// neither 1 nor 2.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                return;
            }

            if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
                return;
            }
            tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }
        #endregion
        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Result_BO sbo = new BO.Result_BO();
                BO.Report_BO rbo = new Report_BO();
                BO.Purchase_BO bo = new BO.Purchase_BO();
                // As in the stock report, a failure while filling these fields is swallowed and
                // the request below still runs with what was set.
                try
                {
                    bo._cc = _me._cc;
                    bo._uid = _me._uid;

                    bo._fr_dt = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                    bo._to_dt = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                    if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                    {
                        new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                        return;
                    }

                    // The supplier code comes from the supplier list at the spinner's position;
                    // the other filters match the stock report's.
                    bo._sid = list_supplier[spinner_supplier.SelectedItemPosition]._Code;
                    bo._type_id = list_product_type[spinner_prd_type.SelectedItemPosition]._Code;
                    bo._prdid = list_product[spinner_prd.SelectedItemPosition]._Code;
                    bo._wh_id = list_warehouse[spinner_warehouse.SelectedItemPosition]._Code;
                    bo._rpt_fn = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    bo._rpt_fmt = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    // Operation code "2" sets this request apart from the stock report's "1".
                    bo._op = "2";
                }
                catch { }

                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        // Calls the supplier-purchase report service instead of the stock service;
                        // its bytes go through the same Show_Report path.
                        rbo = new LT_WebService_Access().Report_Get_Supplier_Purchase(bo);
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_fmt, this);
                        if (!sbo._Result)
                        {
                            new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                        }
                    }
                    catch
                    {

                    }
                    // Dismissed on the worker thread after both success and a swallowed failure,
                    // so the dialog does not stay open.
                    prodialog.Dismiss();

                })).Start();


            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message_Toast(this, ex.Message);
            }
        }
        #endregion

        #region Method      
        public void Load_Report_Info()
        {
            try
            {
                // Passes 10 instead of 12, so the report-type spinner is filled with a different
                // set of report entries than the stock screen's.
                list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info(10);
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
            }
            catch { }
        }
        #endregion
        #region Spinner_Related
        private void spinner_supplier_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Relies on list_product_type keeping the same order as the product-type spinner.
            Load_Product(list_product_type[e.Position]._Code);
        }
        /// <summary>
        /// Rebuilds list_product and the product spinner for the type code; if this fails, the old
        /// list remains, so the Show handler keeps indexing the previous products.
        /// </summary>
        private void Load_Product(string _type_id)
        {
            try
            {
                list_product = new MyCommon_BLL().Get_Products(_type_id);
                list_product = new MyCommon_BLL().Master_Object_With_All(list_product);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_prd, list_product);
            }
            catch { }
        }
        #endregion
    }

}
