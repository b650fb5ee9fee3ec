/*
 * Shows a date range, supplier and report format picker, then asks the web service for a supplier
 * report and displays the returned bytes. OnCreate reads the "option" extra, which chooses both
 * the page title and the report operation sent later. FindViews loads the logged-in user's record.
 * Initial_View then fills the spinners and sets both dates to that user's login date, and
 * HandleEvents wires the date fields and the show button. The two date fields share one
 * DatePickerFragment, and the Option field records which field the next OnDateSet writes to.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using System.Globalization;
using Android.Views;
using BO;
using ERP;
using BO;
using System.Threading;

namespace ERP
{
    [Activity(Label = "Sales Order Status",
                       ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Supplier_Ledger_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        TextView tv_fr_date, tv_to_date;
        DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker writes to: 1 for from, 2 for to. It is set just before
        /// the picker is shown and read in UpdateDisplay.
        /// </summary>
        int Option;
        Button btn_show;
        Spinner spinner_supplier, spinner_rpt_format;
        /// <summary>
        /// Supplier list in the same order as spinner_supplier, so the spinner position indexes
        /// straight into it.
        /// </summary>
        List<BO.Master_BO> list_supplier;

        /// <summary>
        /// Logged-in user's record, replaced in FindViews. Its company code, user id and login date
        /// feed the date fields and the report request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        bool IsInitial = true;
        string _from_option = "";
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Summary_Info);
            _from_option = Intent.GetStringExtra("option");

            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            DataBase Db = new DataBase();
            _me = Db.LT_User_Own_Info_Select();

            // Option "1" titles the page as a payment report and "2" as a supplier ledger; any
            // other value keeps the layout's title.
            if (_from_option == "1")
                FindViewById<TextView>(Resource.Id.tv_store_name).Text = "Payment Report";
            else if (_from_option == "2")
                FindViewById<TextView>(Resource.Id.tv_store_name).Text = "Supplier Ledger";

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_dt);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_dt);
            spinner_supplier = FindViewById<Spinner>(Resource.Id.spinner_supplier);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_report_format);
            btn_show = FindViewById<Button>(Resource.Id.btn_show);
            FindViewById<RelativeLayout>(Resource.Id.layoutMain).RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.linear_actionbar));
                TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                string PageName = textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_store_name).Text);
            }
            catch (Exception)
            {

            }
        }
        private void Initial_View()
        {
            try
            {
                Initial_List();

                LT_Load_Spinner spinner = new LT_Load_Spinner();
                spinner.LT_Load_Common_Spinner(this, spinner_supplier, list_supplier);
                spinner.Load_Report_Format(this, spinner_rpt_format);

                // Both dates start at the login date, so a one-day range is shown until the user
                // picks others.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception)
            {

            }
        }
        private void Initial_List()
        {
            TempDatabase_Update update = new TempDatabase_Update();
            // Initial_View fills spinner_supplier from this same list right after this call, so
            // the list must be set first.
            list_supplier = update.Get_Supplier_List_With_All();
        }
        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };
                tv_to_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_to_date, 2);
                };
                btn_show.Click += Btn_show_Click;

            }
            catch (Exception ex)
            {

            }
        }
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker at today. Otherwise the field's text is parsed, so
            // it must hold a date Convert.ToDateTime can read, such as the yyyy-MM-dd text
            // UpdateDisplay writes.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;
            dialog.Show(this.FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android passes a zero-based month, so March arrives as 2 and becomes 3 here.
            DateTime selectedDate = new DateTime(year, (monthOfYear + 1), dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                // Any other Option value, including the initial 0, writes the date to both fields.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Result_BO sbo = new BO.Result_BO();
                BO.Report_BO rbo = new Report_BO();
                BO.Payment_BO bo = new BO.Payment_BO();
                try
                {
                    bo._cc = _me._cc;
                    bo._uid = _me._uid;
                    // The displayed dates are parsed again and reformatted to yyyy-MM-dd before
                    // being sent.
                    bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                    bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                    // A from date later than the to date shows a message and returns before the
                    // progress dialog or any request.
                    if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                    {
                        new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                        return;
                    }
                    // The supplier position indexes list_supplier, and the format position indexes
                    // a freshly read format list, so both lists must keep their spinners' order.
                    bo._sid = list_supplier[spinner_supplier.SelectedItemPosition]._Code;
                    bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    bo._op = 1;
                    bo._op1 = _from_option;
                    // Option "1" switches the operation from 1 to 2; any other option keeps 1.
                    if (bo._op1 == "1")
                    {
                        bo._op = 2; //payment report
                    }

                }
                catch (Exception)
                {
                }
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The request runs on a new thread while the progress dialog shows. The dialog is
                // dismissed after the try block, whether the request and display succeeded or
                // threw.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Supplier_Ledger(bo);
                        // The returned bytes go to Show_Report with the chosen format, and a false
                        // result shows its message as a toast.
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);
                        if (!sbo._Result)
                            new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                    }
                    catch (Exception ex)
                    {

                    }
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message_Toast(this, ex.Message);
            }
        }
    }
}
