/*
 * Collects filter choices for an opening stock report, asks a web service to produce it, and hands
 * the returned file bytes to a viewer. Initial_View fills the report type, warehouse, product type
 * and format spinners and loads the products for type "0"; choosing a product type reloads the
 * product spinner. The show button reads each spinner's position into a Purchase_BO, and a worker
 * thread fetches and displays the report while a progress dialog is shown.
 */
using ERP;
using BO;
using ERP;
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using static Android.Widget.AdapterView;
using System.Threading;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class OR_Stock_Opening_Report_Activity : Activity
    {
        int Option;
        Button btn_show;
        Spinner spinner_warehouse, spinner_prd_type, spinner_prd, spinner_rpt_format, spinner_rpt_type;
        List<Master_BO> list_warehouse;
        List<Master_BO> list_product_type;
        List<Master_BO> list_product;
        List<Master_BO> list_report_type;
        List<Master_BO> list_retailer;
        SpinnerAdapterCommon adapter;
        LT_User_Access_BO _me = new LT_User_Access_BO();
        private bool IsInitial = true;
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            this.SetContentView(Resource.Layout.Activity_OR_Stock_Opening_Report);
            this.FindViews();
            this.HandleEvents();
            // FindViews assigns the spinners that HandleEvents and Initial_View use, so it must
            // run first.
            this.Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            this.FindViewById<Android.Widget.TextView>(Resource.Id.c_tv_header_title).Text = "Opening Stock Report";
            this.spinner_warehouse = (Spinner)this.FindViewById(Resource.Id.c_Spinner_warehouse);
            this.spinner_prd_type = (Spinner)this.FindViewById(Resource.Id.c_Spinner_product_type);
            this.spinner_prd = (Spinner)this.FindViewById(Resource.Id.c_Spinner_product);
            this.spinner_rpt_format = (Spinner)this.FindViewById(Resource.Id.c_Spinner_rpt_format);
            this.spinner_rpt_type = (Spinner)this.FindViewById(Resource.Id.c_Spinner_rpt_type);
            this.btn_show = (Button)this.FindViewById(Resource.Id.c_btn_show);
            this.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.c_rl_top).RequestFocus();
            try
            {
                MyTheme _myTheme = new MyTheme();
                _myTheme.Set_Actionbar_Background_Color(this.FindViewById<Android.Widget.LinearLayout>(Resource.Id.c_ll_ActionBarColor));

                string header_text = new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(this.FindViewById<Android.Widget.TextView>(Resource.Id.c_tv_header_title).Text);
            }
            catch (Exception) { }
        }
        private void Initial_View()
        {
            try
            {
                // Initial_List must run before the spinner loads below, because they take
                // list_warehouse and list_product_type as their data.
                this.Load_Report_Info();
                this.Initial_List();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, this.spinner_warehouse, this.list_warehouse);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, this.spinner_prd_type, this.list_product_type);
                new LT_Load_Spinner().Load_Report_Format(this, this.spinner_rpt_format);
                // Fills the product spinner for type code "0" before the user picks a type.
                this.Load_Product("0");
            }
            catch (Exception) { }
        }
        private void Initial_List()
        {
            this.list_warehouse = new TempDatabase_Update().Get_Warehouse_List_With_All();
            this.list_product_type = new TempDatabase_Update().Get_ProductType_List_With_All();
        }
        private void HandleEvents()
        {
            try
            {
                this.spinner_prd_type.ItemSelected += spinner_product_type_ItemSelected;
                this.btn_show.Click += Btn_show_Click;

            }
            catch (Exception) { }
        }
        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                // Each list is read at its spinner's SelectedItemPosition, so every list and its
                // spinner must stay in the same order. A failure while reading the selections is
                // swallowed, and the request still goes out with whatever fields were set.
                Purchase_BO bo = new Purchase_BO();
                try
                {
                    bo._cc = _me._cc;
                    bo._uid = _me._uid;
                    bo._type_id = this.list_product_type[this.spinner_prd_type.SelectedItemPosition]._Code;
                    bo._prdid = this.list_product[this.spinner_prd.SelectedItemPosition]._Code;
                    bo._wh_id = this.list_warehouse[this.spinner_warehouse.SelectedItemPosition]._Code;
                    bo._rpt_fn = this.list_report_type[this.spinner_rpt_type.SelectedItemPosition]._Name_One;
                    // The format code comes from a freshly read format list, indexed by the
                    // position in the spinner filled by Load_Report_Format, so both must list
                    // formats in the same order.
                    bo._rpt_fmt = new TempDatabase_Update().Get_Report_Format_List()[this.spinner_rpt_format.SelectedItemPosition]._Code;
                    bo._op = "2";
                }
                catch (Exception) { }

                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The report is fetched on a new thread, and Btn_show_Click_ dismisses the
                // progress dialog.
                new Thread(new ThreadStart(() => this.Btn_show_Click_(bo, prodialog))).Start();
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message_Toast(this, ex.Message);
            }
        }
        /// <summary>
        /// Runs on the worker thread. Report_Get_Opening_Stock is called without await, and its
        /// file bytes, the report name and the chosen format go to Show_Report; a failed result
        /// shows its message. Any exception is swallowed, so the progress dialog is dismissed at
        /// the end.
        /// </summary>
        private async void Btn_show_Click_(Purchase_BO bo, Android.App.ProgressDialog prodialog)
        {
            Result_BO? sbo;
            Report_BO? rbo = new Report_BO();
            try
            {
                rbo = new LT_WebService_Access().Report_Get_Opening_Stock(bo);
                sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_fmt, this);
                if (!sbo._Result)
                {
                    new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                }
            }
            catch (Exception)
            {

            }
            prodialog.Dismiss();
        }
        public void Load_Report_Info()
        {
            try
            {
                // list_report_type feeds the report type spinner, and Btn_show_Click later reads
                // its _Name_One at the selected position.
                this.list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info(11);
                new LT_Load_Spinner().Load_Report_Information(this, this.spinner_rpt_type, this.list_report_type);
            }
            catch (Exception) { }
        }
        private void spinner_product_type_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
            // The selected type's code, found by the event's position in list_product_type,
            // decides which products are loaded.
            this.Load_Product(this.list_product_type[e.Position]._Code);
        }
        private void Load_Product(string _type_id)
        {
            try
            {
                // Fetches products for the type code and passes them through
                // Master_Object_With_All before binding, so positions in the product spinner match
                // list_product.
                this.list_product = new MyCommon_BLL().Get_Products(_type_id);
                this.list_product = new MyCommon_BLL().Master_Object_With_All(this.list_product);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, this.spinner_prd, this.list_product);
            }
            catch (Exception) { }
        }
    }
}
