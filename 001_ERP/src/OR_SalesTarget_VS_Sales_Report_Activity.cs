/*
 * Android screen that requests a sales target versus sales report for a chosen date range,
 * officer, report type and format, then opens the file the web service returns. OnCreate runs
 * FindViews, HandleEvents and Initial_View in that order: the first binds the views and loads the
 * user record, the second wires the date boxes and the Show button, and the third fills the dates
 * and spinners. Both date boxes share one picker callback, and the Option field tells it which box
 * to fill. The Show click turns spinner positions into codes by indexing the backing lists, then
 * fetches and displays the report on a worker thread behind a progress dialog.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using ERP;
using BO;
using System.Threading;
using Plugin.Geolocator;
using System.Globalization;


namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SalesTarget_VS_Sales_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the stored user record. Its company code, user id and login
        /// date feed the default dates and every report request.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        //control

        private TextView tv_fr_date, tv_to_date;
        DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Set by ShowDatePickerDialog just before the dialog opens and read by UpdateDisplay when
        /// a date comes back: 1 fills the from box and 2 fills the to box.
        /// </summary>
        int Option;
        private Button btn_show;

        private Spinner spinner_location;
        private Spinner spinner_officer;
        private Spinner spinner_rpt_format;
        private Spinner spinner_rpt_type;


        //list
        private List<Master_BO> list_location, list_officer, list_report_type, list_retailer;

        private SpinnerAdapterCommon adapter;


        //sales list
        private ListView lv_sales_order;
        private SearchView sv_search_list;
        private TextView tv_lb_pending_status;

        private List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>(),
                                                  order_list_current = new List<Sales_Order_View_BO>();
        private OR_Adapter_Sales_Order adapter_listview;
        private bool IsInitial = true;


        /// <summary>
        /// The call order matters here: FindViews assigns the view fields and _me, which
        /// HandleEvents and Initial_View then use.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.order_sales_order_report);


            FindViews();
            HandleEvents();

            Initial_View();
        }

        private void FindViews()
        {

            // Loaded before anything else so Initial_View can default both date boxes to the login
            // date.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_title).Text = "Target VS Sales Report";

            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_status);

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);

            spinner_location = FindViewById<Spinner>(Resource.Id.SpinnerLocation);
            spinner_officer = FindViewById<Spinner>(Resource.Id.Spinnerofficer);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.Spinner_Report_Format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.Spinner_Report_Type);

            btn_show = FindViewById<Button>(Resource.Id.btnshow);

            lv_sales_order = FindViewById<ListView>(resource: Resource.Id.listview);
            sv_search_list = FindViewById<SearchView>(Resource.Id.searchlist);

            var headerLayout = FindViewById<RelativeLayout>(Resource.Id.headerLayout);
            headerLayout.RequestFocus();

            // Theme or title errors are swallowed so the screen still opens without styling.
            try
            {
                MyTheme _theme = new MyTheme();
                _theme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.layout_title));

                TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                string textform = textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_title).Text);

            }
            catch (Exception)
            {

            }

        }

        private void Initial_View()
        {


            try
            {
                // Both boxes start with the login date string. The Show click later passes this
                // text to DateTime.Parse, so it must be in a form that parses.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;


                // Load_Report_Info fills list_report_type, and Initial_List fills list_officer
                // from the same source as the officer spinner. A spinner position i therefore maps
                // to entry i of its list. Any exception stops the remaining loads silently.
                Load_Report_Info();
                Initial_List();
                new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
                new LT_Load_Spinner().Load_User(this, spinner_officer, new TempDatabase_Update().Get_Officer_List_With_All());
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);

            }
            catch (Exception)
            {


            }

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
                // Each box passes its own option number so the single OnDateSet callback knows
                // which box to write.
                tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };

                tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };

                btn_show.Click += Btn_show_Click;

            }
            catch (Exception)
            {


            }

        }


        /// <param name="local_option">1 =fr_date 2= to date</param>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty box opens the picker at today. Otherwise the box text is parsed, so a
            // yyyy-MM-dd value opens the picker on that day.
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

        //attach date to textview
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Picker months are zero-based, so 1 is added: monthOfYear 0 becomes January.
            DateTime _selected_date = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(_selected_date);
        }

        /// <summary>
        /// If Option is neither 1 nor 2, for example still 0 because no box was clicked, both boxes
        /// get the date.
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

                // Both dates are normalised to yyyy-MM-dd whatever form the box text had. Text
                // that does not parse throws here, and the outer catch shows the error as a toast.
                bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                // The range check runs only after both parses succeed. When it fails, no request
                // is built and no dialog is shown.
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                // The spinner position indexes the list directly. This holds only while the
                // officer spinner and list_officer come from the same list in the same order.
                bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;

                bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                // The format list is fetched again and indexed by the spinner position. Its order
                // must match the entries shown in spinner_rpt_format.
                bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._op = 1;

                // The dialog is shown before the worker starts and is closed at the end of the
                // worker.
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                // The web request and report display run off the UI thread. Exceptions inside are
                // swallowed, so only a false _Result from Show_Report reaches the user, as a
                // toast.
                new Thread(async () =>
                {

                    try
                    {

                        rbo = new LT_WebService_Access().Report_Get_SalesTarget_VS_Sales(bo);

                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);

                        if (!sbo._Result)
                        {

                            new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                        }

                    }
                    catch (Exception)
                    {

                    }

                    // Placed after the try/catch so the dialog closes on both success and failure.
                    prodialog.Dismiss();

                }).Start();






            }
            catch (Exception exception)
            {


                new MyMessageForm().Information_Message_Toast(this, exception.Message);
            }
        }

        public void Load_Report_Info()
        {
            // Argument 6 selects the report list for this screen. Each entry's _Name_One later
            // becomes the report file name sent with the request.
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info(6); //sales target vs sales

            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);


        }
    }
}
