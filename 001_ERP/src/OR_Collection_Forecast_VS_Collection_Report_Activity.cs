/*
 * Collects a date range, an officer, a report type and an output format on an Android screen, then
 * requests a forecast-versus-collection report from the web service and displays the returned
 * file. OnCreate runs FindViews, which also loads the signed-in user into _me, then HandleEvents,
 * then Initial_View, which fills the spinners and sets both dates to the user's login date. Both
 * date fields share one DatePickerFragment and the Option field, which tells UpdateDisplay which
 * field a chosen date belongs to. Btn_show_Click checks the range, builds a Sales_Target_BO from
 * spinner positions, and downloads and shows the report on a background thread behind a progress
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using static ERP.SQL_Access_Class.LT_User_Access_DBController;

namespace ERP
{
    /// <summary>
    /// Orientation and keyboard-hidden changes are declared as handled, so Android does not
    /// recreate the activity on rotation and the entered dates and spinner choices survive.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden, Label = "Sales Order Status")]
    public class OR_Collection_Forecast_VS_Collection_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        TextView tv_fr_date, tv_to_date;

        DateTime date;

        DatePickerFragment dialog;
        /// <summary>
        /// Stays 0 until a picker opens, then holds 1 for the from date or 2 for the to date;
        /// UpdateDisplay reads it once the user confirms a date.
        /// </summary>
        int Option = 0;

        Button btn_show;

        Spinner spinner_location, spinner_officer,spinner_rpt_format, spinner_rpt_type;

        List<Master_BO> list_location;
        /// <summary>
        /// Indexed by the officer spinner's selected position in Btn_show_Click, so it must hold
        /// the same entries in the same order that Load_User bound to that spinner.
        /// </summary>
        List<Master_BO> list_officer;
        List<Master_BO> list_report_type;

        List<Master_BO> list_retailer;

        SpinnerAdapterCommon adapter;

        /// <summary>
        /// Replaced in FindViews by the stored user record; its _cc, _uid and _login_date feed the
        /// default dates and every report request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;

        OR_Adapter_Sales_Order adapter_listview;

        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();

        Boolean IsInitial = true;

        protected override void OnCreate(Bundle bundle)
        {
            // FindViews must assign the views and _me before HandleEvents attaches handlers to
            // them and Initial_View writes _me._login_date into the date fields.
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.re_forecast_vs_collection_report);
            FindViews();
            HandleEvents();

            Initial_View();

        }
        private void FindViews()
        {

            _me = new DataBase().LT_User_Own_Info_Select();

            var tv_lb_title = FindViewById<TextView>(Resource.Id.tv_ams_lb_title);
            tv_lb_title.Text = "Forecast VS Collection Report";

            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_sol_lb_pending_status);

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_ar_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_ar_to_date);

            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_cr_location);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_cr_officer);
            
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_cr_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_cr_rpt_type);

            btn_show = FindViewById<Button>(Resource.Id.btn_ot_show);

            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sl_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.svSearchList);

            // Gives initial focus to the outer layout rather than to an input view such as the
            // search box.
            FindViewById<RelativeLayout>(Resource.Id.rl_outer_background).RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_p_middle));
				System.Globalization.TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
				myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_ams_lb_title).Text);
            }
            catch (Exception) { }
        }

        private void Initial_View()
        {
            try
            {
                // Initial_List must run before Load_User, which receives list_officer; an
                // exception anywhere in this chain is swallowed, and the spinners after it stay
                // empty.
                Load_Report_Info();
                Initial_List();
                new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
                new LT_Load_Spinner().Load_User(this, spinner_officer, list_officer);
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);

                // Both dates start on the login date, and DateTime.Parse in Btn_show_Click must be
                // able to read this text.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;

            }
            catch (Exception) { }
        }

        private void Initial_List()
        {
            list_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }

        private void HandleEvents()
        {
            try
            {
                // Each field passes its own option number, so the shared OnDateSet callback knows
                // which field to update.
                tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };

                btn_show.Click += Btn_show_Click;
            }
            catch (Exception) { }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {

            // An empty field opens the picker on today; otherwise it opens on the date already
            // shown in the field.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Set before the dialog shows, because OnDateSet arrives later and relies on it to
            // choose the target field.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android's DatePicker reports zero-based months, so monthOfYear 0 becomes January and
            // 11 becomes December.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        /// <summary>
        /// Writes yyyy-MM-dd, the same form sent to the server; the else branch runs only when
        /// Option is neither 1 nor 2 and sets both fields.
        /// </summary>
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
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                Result_BO sbo = new Result_BO();
                Report_BO rbo = new Report_BO();

                Sales_Target_BO bo = new Sales_Target_BO();

                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                // Checked after both dates are parsed but before any spinner lookup; returning
                // here leaves no progress dialog showing.
                if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;

                bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                // Fetches the format list again and relies on it having the same order as the list
                // Load_Report_Format placed in the spinner.
                bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._op = 1;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                // Shown on the UI thread before the worker starts; the worker dismisses it whether
                // the request succeeds or throws.
                prodialog.Show();

                // The network request and report display run off the UI thread, so the screen is
                // not blocked during the download.
                new Thread(async delegate ()
                {

                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Collection_Target_VS_Collection_Customer(bo);
                        // Receives the raw file bytes, the shared report name and the chosen
                        // format; a false _Result carries a message that is shown as a toast.
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);

                        if (!sbo._Result)
                        {
                            new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                        }
                    }
                    catch (Exception) { }

                    // Outside the inner try, so the dialog closes even when the request throws.
                    prodialog.Dismiss();

                }).Start();

            }
            catch (Exception ex)
            {
                // Failures before the thread starts, such as date text that cannot be parsed, are
                // shown as a toast with the exception message.
                new MyMessageForm().Information_Message_Toast(this, ex.Message);
                return;
            }
        }

        public void Load_Report_Info()
        {
            // The selected entry's _Name_One becomes the report file name sent to the server.
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum_ReportInfo._Collection_Forecast_VS_Collection_Report_Info);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }

    }
}
