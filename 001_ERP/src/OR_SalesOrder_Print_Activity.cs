/*
 * Lets the user pick a date range, location, officer, customer, order status and report type,
 * fetch the matching sales orders from the web service, narrow them with a search box, and tap one
 * to fetch and show a report for that single order. OnCreate runs FindViews, then HandleEvents,
 * then Initial_View, because the handlers and the loaders all use the views that FindViews looks
 * up. Each spinner has a matching list field, and every read takes the spinner's
 * SelectedItemPosition as an index into that list. Both network calls run on new threads, and the
 * list updates go back to the UI thread through RunOnUiThread. order_list holds the last fetch;
 * the search filter and the item click both read it.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using BO;
using ERP;
using System.Threading;
using System;
using Android.Content;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Print_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Hold the dates as text. They start as the login date, and after a pick they hold
        /// yyyy-MM-dd; Populate_ListView parses them back.
        /// </summary>
        TextView tv_fr_date, tv_to_date;
        private DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Tells OnDateSet which field the open picker writes: 1 is the from date, 2 is the to
        /// date, and any other value sets both.
        /// </summary>
        int Option;

        Button btn_search;
        Spinner spinner_location, spinner_officer,spinner_customer, spinner_status, spinner_rpt_type;
        /// <summary>
        /// These lists are read at the matching spinner's SelectedItemPosition, so each must hold
        /// its entries in the same order as that spinner's items.
        /// </summary>
        List<Master_BO> list_location = new List<Master_BO>();
        List<Master_BO> list_officer = new List<Master_BO>();
        List<Master_BO> list_customer = new List<Master_BO>();
        List<Master_BO> list_order_status = new List<Master_BO>();
        List<Master_BO> list_report_type = new List<Master_BO>();
        SpinnerAdapterCommon adapter;
        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        OR_Adapter_Sales_Order adapter_listview;
        /// <summary>
        /// order_list is the full result of the last search; order_list_current is the subset the
        /// search box last produced.
        /// </summary>
        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();
        LT_User_Access_BO _me = new LT_User_Access_BO();
        bool IsInitial = true;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.OR_SalesOrder_Print_Layout);

            FindViews();

            HandleEvents();

            Initial_View();
        }

        private void FindViews()
        {
            // Supplies the company code, user id and login date used to fill the dates and every
            // request.
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView tv_title = FindViewById<TextView>(Resource.Id.tv_toolbar_title);
            tv_title.Text = "Order Print";

            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);

            //Find Search
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
            spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_sales_order = FindViewById<ListView>(Resource.Id.mobileList);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);
            // Hidden until a fetch returns at least one row.
            sv_search_list.Visibility = Android.Views.ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or salesid");
            RelativeLayout relative_layout_focus = FindViewById<RelativeLayout>(Resource.Id.layout_focus);
            relative_layout_focus.RequestFocus();

            try
            {
                //Set Theme
                LinearLayout layout_toolbar;
                layout_toolbar = FindViewById<LinearLayout>(Resource.Id.layout_toolbar);
                new MyTheme().Set_Actionbar_Background_Color(layout_toolbar);
                CultureInfo usCulture = new CultureInfo("en-US");
                usCulture.TextInfo.ToTitleCase(tv_title.Text);
            }
            catch (Exception e)
            {

            }
        }
        private void Initial_View()
        {
            try
            {
                // list_report_type and the report spinner are filled from one list inside
                // Load_Report_Info, so their positions match.
                Initial_List();
                Load_Report_Info();

                new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
                // Fills list_customer and the customer spinner together, so the list is ready
                // before any search. A location selection reloads both.
                Load_Customer("0");
                new LT_Load_Spinner().LT_Load_Sales_Order_Status_With_All(this, spinner_status);
                new LT_Load_Spinner().Load_User(this, spinner_officer, new TempDatabase_Update().Get_Officer_List_With_All());

                // Both dates default to the login date, so a first search covers that one day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception e)
            {

            }
        }
        private void Initial_List()
        {
            try
            {
                list_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
                list_order_status = new TempDatabase_Update().Get_Order_Status_List_With_All();
                list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
            }
            catch (Exception e)
            {

            }
        }
        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_fr_date,1);
                };
                
                tv_to_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_to_date,2);
                };

                btn_search.Click += Btn_show_Click;
                sv_search_list.QueryTextChange += SearchView_prdSearch_QueryTextChange;
                lv_sales_order.ItemClick += listView_item_ItemClick;

                // A location change reloads the customer spinner for that location.
                spinner_location.ItemSelected += Spinner_location_ItemSelected;

                lv_sales_order.FastScrollEnabled = true;
                lv_sales_order.TextFilterEnabled = true;

            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Opens the picker on today if the field is empty, otherwise on the date it shows.
        /// Convert.ToDateTime throws on text that is not a date.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control,int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Set before the dialog shows so that the shared OnDateSet callback knows which field
            // to update.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The Android picker's month is zero-based, so 0 becomes January and 11 becomes
            // December.
            var selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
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
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            
        }
        private void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        private async void Populate_ListView()
        {
            Sales_BO bo = new Sales_BO();
            bo._c_code = _me._cc;
            bo._User_Id = _me._uid;
            // The dates are parsed and re-formatted, so the service always gets yyyy-MM-dd.
            bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
            bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
            // The range is checked before any spinner is read. If it fails, a message is shown and
            // no request is sent.
            if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                return;
            }

            // Each filter is the _Code of the list entry at the spinner's current position.
            bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
            bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
            bo._loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
            bo._status_code = list_order_status[spinner_status.SelectedItemPosition]._Code;

            bo._op = 11;
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();

                // The web call runs on a new thread so the UI stays responsive. All view changes
                // inside go through RunOnUiThread.
                new Thread(new ThreadStart(async delegate
                {

                    try
                    {
                        // Replaces the stored result, which the search filter and the item click
                        // read later.
                        order_list = new LT_WebService_Access().Get_Sales_Order_Customer(bo);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // A new adapter is built on every fetch, and the list is not
                                // updated in place.
                                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_SalesOrder_Customer_Layout_Item, order_list, 2);
                                lv_sales_order.Adapter = adapter_listview;
                                if (order_list.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }
                                // The search box only appears when there are rows to filter.
                                if (order_list.Count == 0)
                                {
                                    sv_search_list.Visibility = Android.Views.ViewStates.Gone;
                                }
                                else
                                {
                                    sv_search_list.Visibility = Android.Views.ViewStates.Visible;
                                }
                                // For example, 5 orders shows "Total : 5".
                                tv_lb_pending_status.Text = "Total : " + order_list.Count.ToString();
                                lv_sales_order.NestedScrollingEnabled = true;
                            }
                            catch (Exception e)
                            {

                            }
                        });
                    }
                    catch (Exception e)
                    {
                        // A failed call shows the exception message as a toast on the UI thread.
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message_Toast(this, e.Message);
                        });
                    }



                    prodialog.Dismiss();

                })).Start();
            }
            catch { }
        }
        void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Applies the current query again to order_list to rebuild the list the adapter
                // shows, so e.Position points at the tapped row. With an empty query this is the
                // whole order_list.
                Sales_Order_View_BO data = Find_From_List(sv_search_list.Query, order_list)[e.Position];
                try
                {
                    BO.Result_BO sbo = new Result_BO();
                    Report_BO rbo = new Report_BO();
                    Sales_BO bo = new Sales_BO();
                    bo._c_code = _me._cc;
                    bo._User_Id = _me._uid;
                    // Only the order id selects the data. The list filters are sent as empty
                    // strings.
                    bo._s_id = data._sid;
                    bo._From_Date = "";
                    bo._To_Date = "";
                    bo._cid = "";
                    bo._entry_by = "";
                    bo._loc_id = "";
                    bo._status_code = "";
                    // The format is fixed to "1" here and is passed unchanged to Show_Report.
                    bo._Report_Format = "1";

                    // The report file name comes from the _Name_One of the selected report type.
                    bo._Report_File_Name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    bo._op = 1;
                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                    prodialog.Show();
                    new Thread(new ThreadStart(async delegate
                    {
                        try
                        {
                            // Fetches the report bytes first, then hands them to Show_Report under
                            // MyStatic_Class._Report_Name.
                            rbo = new LT_WebService_Access().Report_Get_Sales_Order_Info_Customer(bo);
                            sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._Report_Format, this);

                            for (int i = 0; i < 1; i++)
                            {
                                await Task.Delay(2);
                            }
                            // If Show_Report reports failure, its message is shown as a toast.
                            if (!sbo._Result)
                            {
                                new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                            }
                        }
                        catch (Exception e)
                        {

                        }



                        prodialog.Dismiss();

                    })).Start();
                }
                catch (Exception excp)
                {
                    new MyMessageForm().Information_Message_Toast(this, excp.Message);
                }
            }
            catch (Exception ex)
            {
            }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
            }

        }
        private void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Runs on every keystroke. It filters the stored full result, so deleting
                // characters brings rows back. Then it rebuilds the adapter and the total.
                order_list_current = Find_From_List(e.NewText, order_list);
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_SalesOrder_Customer_Layout_Item, order_list_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                tv_lb_pending_status.Text = "Total : " + order_list_current.Count.ToString();
            }
            catch
            { }
        }

        public void Load_Report_Info()
        {
            // The same list fills the spinner and is kept for lookups, so a spinner position
            // indexes straight into it.
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info(4);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }

        public int Get_Options()
        {
            int obj = new MyCommon_BLL().Convert_Integer_Value(list_order_status[spinner_status.SelectedItemPosition]._Code);
            return obj;
        }
        /// <summary>
        /// Case-insensitive substring match against _cnm and _sid joined with no separator, so a
        /// match can span both. For example, "Delta" and "S10" give "deltas10", and the query "AS1"
        /// matches. Null entries are skipped. Null or empty text, or an exception, returns
        /// pending_list itself rather than a copy.
        /// </summary>
        private List<Sales_Order_View_BO> Find_From_List(String text, List<Sales_Order_View_BO> pending_list)
        {
            List<Sales_Order_View_BO> new_res = new List<Sales_Order_View_BO>();

            try
            {
                if ((text != null) && (text.Length > 0))
                {
                    foreach (Sales_Order_View_BO pBO in pending_list)
                    {
                        if (pBO != null)
                        {
                            text = text.ToLower();
                            if ((pBO._cnm + pBO._sid).ToLower().Contains(text))
                            {
                                new_res.Add(pBO);
                            }
                        }
                    }
                    return new_res;
                }
            }
            catch (Exception e)
            {

            }
            return pending_list;
        }
        private void Spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Passes the selected location's _Code. The customer spinner gets a new adapter, so
            // the customer choice goes back to its first entry.
            Load_Customer(list_location[e.Position]._Code);
        }
        private void Load_Customer(String _loc_id)
        {
            try
            {
                // The customer list and the spinner adapter are built from the same list, so
                // spinner positions index list_customer correctly.
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Active(_loc_id);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                adapter = new SpinnerAdapterCommon(this, list_customer);
                spinner_customer.Adapter = adapter;
            }
            catch { }
        }
    }
}
