/*
 * Collects report filters and asks the web service for a sales order report, which is then
 * displayed through MyCommon_BLL.Show_Report. On create, the report type, location, status,
 * officer and format spinners are filled, both date fields start at the user's login date, and the
 * customer spinner is loaded for location "0". Changing location reloads the customer spinner, and
 * the date fields open a DatePickerFragment whose choice comes back through OnDateSet. Pressing
 * Show reads each spinner's position as an index into the matching list field, builds a Sales_BO
 * with op 3, and fetches and displays the report on a background thread.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using BO;
using System;

namespace ERP
{

    [Activity(Label = "Sales Order Status",
  ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener

    {
        TextView tv_fr_date, tv_to_date;
        DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker is for: 1 for from, 2 for to. It is set by
        /// ShowDatePickerDialog and read by UpdateDisplay.
        /// </summary>
        int Option;
        Button btn_show;
        Spinner spinner_location, spinner_officer, spinner_customer, spinner_status, spinner_rpt_format, spinner_rpt_type;
        /// <summary>
        /// Btn_show_Click indexes each of these lists by its spinner's SelectedItemPosition, so
        /// each must hold the same entries in the same order as its spinner.
        /// </summary>
        System.Collections.Generic.List<Master_BO> list_location, list_officer, list_customer, list_order_status, list_report_type, list_retailer;
        SpinnerAdapterCommon adapter;
        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        System.Collections.Generic.List<Sales_Order_View_BO> order_list = new System.Collections.Generic.List<Sales_Order_View_BO>();
        System.Collections.Generic.List<Sales_Order_View_BO> order_list_current = new System.Collections.Generic.List<Sales_Order_View_BO>();
        OR_Adapter_Sales_Order adapter_listview;
        bool IsInitial = true;
        LT_User_Access_BO _me = new LT_User_Access_BO();
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Sales_Order_Report_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        void FindViews()
        {
            // The user record supplies _cc and _uid for the request and _login_date for the
            // default dates.
            _me = (new DataBase()).LT_User_Own_Info_Select();
            (FindViewById<TextView>(Resource.Id.tv_title_bar)).Text = "Order Report";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
            spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            btn_show = FindViewById<Button>(Resource.Id.btn_show);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);
            (FindViewById<RelativeLayout>(Resource.Id.rl_parent)).RequestFocus();
            try
            {

                MyTheme MyTheme = new MyTheme();
                var ll_title_bg = FindViewById<LinearLayout>(Resource.Id.ll_title_bg);
                MyTheme.Set_Actionbar_Background_Color(ll_title_bg);

                System.Globalization.CultureInfo cultureinfo = new System.Globalization.CultureInfo("en-US");
                string msg = cultureinfo.TextInfo.ToTitleCase((FindViewById<TextView>(Resource.Id.tv_title_bar)).Text);
            }
            catch (Exception ex)
            {

            }

        }

        void Initial_View()
        {
            try
            {
                // Load_Report_Info and Initial_List fill list_report_type, list_location,
                // list_order_status and list_officer, which Btn_show_Click later indexes. An
                // exception here is swallowed and leaves any later lists and spinners unset.
                Load_Report_Info();
                Initial_List();
                LT_Load_Spinner LT_Load_Spinner = new LT_Load_Spinner();
                LT_Load_Spinner.LT_Load_Sales_Location_With_All(this, spinner_location);
                // Loads customers before the location spinner reports a selection, so
                // spinner_customer and list_customer are filled from the start.
                Load_Customer("0");
                LT_Load_Spinner.LT_Load_Sales_Order_Status_With_All(this, spinner_status);
                LT_Load_Spinner.Load_User(this, spinner_officer, list_officer);
                LT_Load_Spinner.Load_Report_Format(this, spinner_rpt_format);

                // Both dates default to the login date, giving a one-day range until the user
                // changes one.
                tv_fr_date.Text = _me._login_date; ;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {

            }
        }

        void Initial_List()
        {
            // Each list is read fresh from TempDatabase_Update. The officer list is passed into
            // Load_User, but the location and status spinners are filled by separate
            // LT_Load_Spinner calls, so their order must agree with these lists.
            list_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
            list_order_status = new TempDatabase_Update().Get_Order_Status_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }



        void HandleEvents()
        {
            try
            {
                // Each date field passes its own option number, so the one shared dialog knows
                // which field to write.
                tv_fr_date.Click += (a, c) => { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += (a, c) => { ShowDatePickerDialog(tv_to_date, 2); };
                // Selecting a location rebuilds the customer list for that location.
                spinner_location.ItemSelected += spinner_location_ItemSelected;
                btn_show.Click += Btn_show_Click;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (Exception ex)
            {


            }
        }

        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker at today. Otherwise the field text is parsed with
            // Convert.ToDateTime, so it must hold a readable date, such as the yyyy-MM-dd text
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
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so monthOfYear 0 becomes month 1, January.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        void UpdateDisplay(DateTime selectedDate)
        {
            // Option 1 writes the from date, 2 the to date, and any other value writes both.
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

        void Btn_show_Click(System.Object sender, System.EventArgs e)
        {
            try
            {


                Result_BO sbo = new Result_BO();
                Report_BO rbo = new Report_BO();

                Sales_BO _sales_bo = new BO.Sales_BO();
                _sales_bo._c_code = _me._cc;
                _sales_bo._User_Id = _me._uid;
                // Parsing and reformatting gives the service yyyy-MM-dd text whatever format the
                // field holds. Unreadable text throws, and the outer catch reports it.
                _sales_bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                _sales_bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                // The range is checked before any filter is read; a failing check shows a message
                // and sends nothing.
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                // Spinner positions index the list fields directly. An empty or shorter list
                // throws here and lands in the outer catch, which toasts the exception message.
                _sales_bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
                _sales_bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                _sales_bo._loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
                _sales_bo._Report_File_Name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                _sales_bo._status_code = list_order_status[spinner_status.SelectedItemPosition]._Code;

                // The format code comes from a fresh copy of the format list, indexed by the
                // position of spinner_rpt_format, which Load_Report_Format fills.
                _sales_bo._Report_Format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                // Operation code 3 goes with this report request. The pending screens instead send
                // 12 and 13 through Get_Sales_Order_Customer.
                _sales_bo._op = 3;


                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);

                prodialog.Show();

                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    {

                        try
                        {
                            // Fetches the report bytes and passes them, with the format code, to
                            // Show_Report, whose Result_BO says whether the display worked.
                            rbo = new LT_WebService_Access().Report_Get_Sales_Order_Info_Customer(_sales_bo);
                            sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, _sales_bo._Report_Format, this);
                            for (int i = 0; i < 1; i++)
                            {
                                await System.Threading.Tasks.Task.Delay(2);
                            }

                            // A failed display is reported by a toast carrying Show_Report's
                            // message. Exceptions on this thread are swallowed without a message.
                            if (sbo._Result == false)
                            {
                                new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                            }

                        }
                        catch (Exception)
                        {
                        }
                        // Placed after the try/catch, so the dialog closes on both success and
                        // failure.
                        prodialog.Dismiss();
                    }
                })).Start();
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message_Toast(this, ex.Message);
            }
        }

        public void Load_Report_Info()
        {
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info(1);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }
        void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The location list is indexed by the selected position, the same mapping
            // Btn_show_Click relies on.
            string _loc_id = list_location[e.Position]._Code;
            Load_Customer(_loc_id);
        }
        /// <summary>
        /// Rebuilds list_customer through Master_Object_With_All and binds that same list as the
        /// adapter, so spinner positions line up with list_customer indexes.
        /// </summary>
        void Load_Customer(string _loc_id)
        {
            try
            {
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Active(_loc_id);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                adapter = new SpinnerAdapterCommon(this, list_customer);
                spinner_customer.Adapter = adapter;

            }
            catch (Exception e)
            {


            }
        }
    }
}
