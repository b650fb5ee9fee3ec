/*
 * Collects customer ledger report filters and hands the returned report file to the viewer.
 * OnCreate finds the views, attaches handlers, and then Initial_View fills the report type,
 * location, officer and format spinners, plus customers for location "0". Choosing a location
 * reloads the customer spinner. The show button turns each spinner's selected position into a code
 * through a list held in the same order. It then fetches the report on a worker thread and passes
 * the bytes to Show_Report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading;
using ERP;
using BO;
using Java.Lang;
using Java.Util;
using System.Web;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Serialization;
using System.Net.Http.Headers;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Customer_Ledger_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the user read from the local database; it supplies the company
        /// code, the user id and the default dates.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        TextView tv_fr_date, tv_to_date;
        DateTime date;
        DatePickerFragment dialog;
        int Option;

        Button btn_show;
        Spinner spinner_location,spinner_officer, spinner_customer, spinner_rpt_format, spinner_rpt_type;
        /// <summary>
        /// Each of these lists mirrors the items of one spinner, so a selected position can be
        /// turned into that item's _Code or _Name_One.
        /// </summary>
        List<Master_BO> list_location = new List<Master_BO>();
        List<Master_BO> list_officer = new List<Master_BO>();
        List<Master_BO> list_customer = new List<Master_BO>();
        List<Master_BO> list_report_type = new List<Master_BO>();
        List<Master_BO> list_retailer = new List<Master_BO>();
        SpinnerAdapterCommon adapter;

        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        OR_Adapter_Sales_Order adapter_listview;
        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();
        bool IsInitial = true;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.or_customer_ledger_layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.textView_Caption).Text = "Customer Ledger";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.textView_total_page);
            tv_fr_date = FindViewById<TextView>(Resource.Id.textView_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.textView_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_sales_person);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
            spinner_rpt_format= FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            btn_show = FindViewById<Button>(Resource.Id.btn_show);
            lv_sales_order = FindViewById<ListView>(Resource.Id.listView_1);
            sv_search_list = FindViewById<SearchView>(Resource.Id.searchview_list);
            FindViewById<RelativeLayout>(Resource.Id.layout_focus).RequestFocus();

            try
            {
                MyTheme my_theme = new MyTheme();
                my_theme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.layout_1));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.textView_Caption).Text);
            }
            catch (System.Exception ex)
            { }
        }
        void Initial_View()
        {
            try
            {
                // Report types load first, which fills list_report_type and spinner_rpt_type from
                // the same list.
                Load_Report_Info();
                // Location and officer lists come from the local temp database. Btn_show_Click and
                // the location handler index them by the positions of the spinners loaded next.
                Initial_List();

                LT_Load_Spinner custom_spinner = new LT_Load_Spinner();
                custom_spinner.LT_Load_Sales_Location_With_All(this, spinner_location);
                custom_spinner.Load_User(this, spinner_officer, list_officer);
                custom_spinner.Load_Report_Format(this, spinner_rpt_format);

                // Fills the customer spinner for location code "0" before the user picks a
                // location.
                Load_Customer("0");
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (System.Exception ex)
            { }
        }
        void Initial_List()
        {
            list_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }
        void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += (a, c) => { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += (a, c) => { ShowDatePickerDialog(tv_to_date, 2); };
                spinner_location.ItemSelected += spinner_location_ItemSelected;
                btn_show.Click += Btn_show_Click;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (System.Exception ex)
            { }
        }

        void ShowDatePickerDialog(TextView tv_control, int local_option) // DatePicker
        {
            // An empty field opens the picker at today. Otherwise the picker opens at the date
            // parsed from the field text.
            if (tv_control.Text == "") dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            else dialog = new DatePickerFragment(this, System.Convert.ToDateTime(tv_control.Text), this);
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android months are zero-based, so 1 is added to get the month value DateTime
            // expects.
            DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(date);
        }
        void UpdateDisplay(DateTime selectedDate)
        {
            // Option 1 writes the from field and 2 the to field; any other value writes both.
            if (Option == 1) tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else if (Option == 2) tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                Result_BO sbo = new Result_BO();
                Report_BO rbo = new Report_BO();
                Collection_BO bo = new Collection_BO();
                try
                {
                    bo._c_code = _me._cc;
                    bo._uid = _me._uid;
                    bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                    bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                    // A to date before the from date shows a message and returns before any
                    // request is sent.
                    if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text))) { new MyMessageForm().Information_Message(this, "To date cannot less than from date."); return; }
                    // Each selected position indexes its matching list. A position outside the
                    // list throws, and the catch below shows that message as a toast and stops.
                    bo._l_id = list_location[spinner_location.SelectedItemPosition]._Code;
                    bo._cid= list_customer[spinner_customer.SelectedItemPosition]._Code;
                    bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                    bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    // The format code comes from a fresh call to Get_Report_Format_List, so that
                    // list must keep the order Load_Report_Format gave the spinner.
                    bo._rpt_format= new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    bo._op = 1;
                }
                catch (System.Exception ex) { new MyMessageForm().Information_Message_Toast(this, ex.Message); return; }
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // Fetching and rendering the report run on a worker thread while the progress
                // dialog is shown.
                new System.Threading.Thread(async () =>
                {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Ledger_Customer(bo);
                        // The returned bytes go to Show_Report with the shared report name and the
                        // chosen format. A false _Result shows its message as a toast.
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format,this);
                        if (sbo._Result == false) { new MyMessageForm().Information_Message_Toast(this, sbo._Message); }
                    }
                    catch (System.Exception ex) { }
                    // Closes the dialog after the attempt, whether it succeeded or threw.
                    prodialog.Dismiss();
                }).Start();
            }
            catch (System.Exception ex) { new MyMessageForm().Information_Message_Toast(this, ex.Message); }
        }
        public void Load_Report_Info()
        {
            try
            {
                // Report entries fetched with argument 9 are bound to spinner_rpt_type. Their
                // _Name_One is later sent as the report file name.
                list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info(9);
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
            }
            catch (System.Exception ex)
            {

            }
        }
        void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // e.Position indexes list_location, the list loaded in Initial_List, to get the
            // location code.
            Load_Customer(list_location[e.Position]._Code);
        }
        void Load_Customer(string _loc_id)
        {
            try
            {
                // The result of Master_Object_With_All is itself bound to the spinner, so
                // positions in spinner_customer index list_customer directly. If an exception is
                // thrown before the new adapter is set, the spinner keeps its previous adapter.
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Active(_loc_id);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                adapter = new SpinnerAdapterCommon(this, list_customer);
                spinner_customer.Adapter = adapter;

            }
            catch (System.Exception ex)
            {
            }
        }
    }
}
