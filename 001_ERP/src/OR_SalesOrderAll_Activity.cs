/*
 * An Android screen that lists sales orders for a date range, filtered by location, officer,
 * customer and status, and fetched from a web service. OnCreate finds the views, attaches
 * handlers, then fills the spinners and date fields and clicks the search button in code, so a
 * first search runs at once. Populate_ListView builds a Sales_BO from the current selections,
 * fetches on a worker thread and hands the result to the UI thread. The fetched rows are kept in
 * order_list, and the rows on screen in order_list_current. The search box filters order_list into
 * order_list_current, and a tapped row opens the order in OR_SalesOrder_Activity; an Ok result
 * from that screen triggers a reload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize))]

    public class OR_SalesOrderAll_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the stored user record, whose _cc, _uid and _login_date feed
        /// the search and the initial dates.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Full result of the last fetch; the search box always filters from this list, not from
        /// the filtered one.
        /// </summary>
        List<BO.Sales_Order_View_BO> order_list = new List<BO.Sales_Order_View_BO>();
        /// <summary>
        /// Rows currently bound to the list view; item clicks index into it, so it must be the same
        /// list the adapter shows.
        /// </summary>
        List<BO.Sales_Order_View_BO> order_list_current = new List<BO.Sales_Order_View_BO>();
        bool IsInitial = true;
        private TextView tv_fr_date, tv_to_date;
        DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Tells OnDateSet which field to write: 1 for the from date, 2 for the to date, any other
        /// value for both.
        /// </summary>
        int Option;
        private Button btn_search;
        private Spinner spinner_location, spinner_officer, spinner_customer, spinner_status;
        /// <summary>
        /// Each list is indexed by its spinner's SelectedItemPosition, so it must hold the same
        /// entries in the same order as its spinner.
        /// </summary>
        private List<Master_BO> list_location, list_officer, list_customer, list_order_status;
        SpinnerAdapterCommon adapter;
        private ListView lv_sales_order;
        private SearchView sv_search_list;
        private TextView tv_lb_pending_status;
        private OR_Adapter_Sales_Order adapter_listview;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_SalesOrderAll_Form);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            try
            {
                // Loaded first so _me is set before Initial_View copies the login date into the
                // date fields.
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tvPageTitle).Text = "Order Status";
                tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);
                tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
                tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
                spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
                spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
                spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
                btn_search = FindViewById<Button>(Resource.Id.btn_search);
                lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
                sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);
                RelativeLayout myLayout = FindViewById<RelativeLayout>(Resource.Id.rl_data_entry);
                // Stays hidden until a fetch returns at least one row.
                sv_search_list.Visibility = Android.Views.ViewStates.Gone;
                sv_search_list.SetQueryHint("Search By customer name or salesid");

                // Moves focus to the container layout instead of an input view.
                myLayout.RequestFocus();
            }
            catch (Exception) { }

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_page_title));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.tvPageTitle).Text);
            }
            catch (Exception) { }
        }
        private void Initial_View()
        {
            try
            {
                // The lists are filled before the spinners are loaded, because Load_User takes
                // list_officer and selection handlers index these lists.
                Initial_List();
                new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
                new LT_Load_Spinner().LT_Load_Sales_Order_Status_With_All(this, spinner_status);
                new LT_Load_Spinner().Load_User(this, spinner_officer, list_officer);
                // Fills the customer spinner with code "0" before any location is chosen; a later
                // location selection replaces it.
                Load_Customer("0");
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;

                // Runs Btn_show_Click, so orders for the login date (both dates are equal) appear
                // without user input.
                btn_search.PerformClick();
            }
            catch (Exception) { }
        }
        private void Initial_List()
        {
            list_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
            list_order_status = new TempDatabase_Update().Get_Order_Status_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }
        private void HandleEvents()
        {
            try
            {
                btn_search.Click += Btn_show_Click;
                
                sv_search_list.QueryTextChange += SearchView_prdSearch_QueryTextChange;
                lv_sales_order.ItemClick += listView_item_ItemClick;
                spinner_location.ItemSelected += spinner_location_ItemSelected;
                
                tv_fr_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };
                tv_to_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_to_date, 2);
                };
                

                lv_sales_order.FastScrollEnabled = true;
                lv_sales_order.TextFilterEnabled = true;
            }
            catch (Exception) { }
        }
      
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                // With an empty field the picker opens on today; otherwise the field text is
                // parsed, and a parse failure is caught so no dialog appears.
                if (tv_control.Text=="")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                // Set before Show so the later OnDateSet callback knows which field the picker
                // belongs to.
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception) { }
        }
        public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            try
            {
                // Android gives a zero-based month, so 0 becomes January (1).
                DateTime selectedDate = new DateTime(year, (monthOfYear + 1), dayOfMonth);
                UpdateDisplay(selectedDate);
            }
            catch (Exception) { }
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            try
            {
                if (Option == 1)
                {
                    // Written as yyyy-MM-dd, which Populate_ListView parses back with
                    // DateTime.Parse.
                    this.tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                }
                else if (Option == 2)
                {
                    this.tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
                }
                else
                {
                    this.tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                    this.tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
                }
            }
            catch (Exception) { }
        }
        private void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
      

        private void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Uses the filtered list, since the adapter shows order_list_current and
                // e.Position refers to it.
                BO.Sales_Order_View_BO obj = order_list_current[e.Position];

                Intent activity2 = new Intent(this, typeof(OR_SalesOrder_Activity));
                activity2.PutExtra("sales_id", obj._sid);
                activity2.PutExtra("option", MyEnum.Order.all_order_view.ToString());
                // Request code 102 is the one OnActivityResult checks.
                StartActivityForResult(activity2, 102);
            }
            catch (Exception) { }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok result from the order screen reloads; a cancelled return leaves the list
            // as it is.
            if (resultCode == Result.Ok && requestCode == 102)
            {
                Populate_ListView();
            }
        }
        void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Filters from the full order_list, so deleting characters widens the result
                // again, and empty text brings back every row.
                order_list_current = Find_From_List(e.NewText, order_list);
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.CM_SalesOrderItem, order_list_current, 1);
                lv_sales_order.Adapter = adapter_listview;

                // The total reflects the filtered rows, not the fetched count.
                tv_lb_pending_status.Text = "Total : " + order_list_current.Count.ToString();
            }
            catch
            {
                // ignored
            }

        }
        public int Get_Options()
        {
            // Converts the code of the selected status entry through the MyCommon_BLL helper.
            return new MyCommon_BLL().Convert_Integer_Value(list_order_status[spinner_status.SelectedItemPosition]._Code);
        }
        async void Populate_ListView()
        {
            try
            {
                Sales_BO bo = new Sales_BO();
                bo._c_code = _me._cc;
                bo._User_Id = _me._uid;
                // Dates are parsed and reformatted; text that does not parse throws, and the outer
                // catch ends the search silently with no fetch.
                bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                // Checked before the progress dialog is shown, so an invalid range only shows the
                // message and nothing is fetched.
                if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                // Each spinner position picks the code from its matching list; an empty list or a
                // position of -1 throws here and the search is dropped.
                bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
                bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                bo._loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
                bo._status_code = list_order_status[spinner_status.SelectedItemPosition]._Code;
                bo._op = (int)MyEnum.Sales_Function_For_Android.customer_order;

                // Shown on the UI thread before the worker starts, and dismissed by the worker
                // after the fetch, whether or not the fetch threw.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    new Thread(async delegate () {
                        try
                        {
                            // The network call runs on the worker thread so the UI is not blocked;
                            // order_list is assigned from this thread.
                            order_list = new LT_WebService_Access().Get_Sales_Order_Customer(bo);
                            // Adapter and view changes are posted to the UI thread, since Android
                            // views may only be touched there.
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // Both fields point to the same fresh list, dropping any
                                    // earlier filter result.
                                    order_list_current = order_list;
                                    adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.CM_SalesOrderItem, order_list, 2);
                                    lv_sales_order.Adapter = adapter_listview;

                                    if (order_list.Count == 0)
                                    {
                                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                    }

                                    // With no rows the search box is hidden, since there is
                                    // nothing to filter.
                                    if (order_list.Count == 0)
                                    {
                                        sv_search_list.Visibility = Android.Views.ViewStates.Gone;
                                    }
                                    else
                                    {
                                        sv_search_list.Visibility = Android.Views.ViewStates.Visible;
                                    }
                                    
                                    tv_lb_pending_status.Text = "Total : " + order_list.Count.ToString();
                                    lv_sales_order.NestedScrollingEnabled = true;
                                }
                                catch (Exception) { }
                            });
                        }
                        catch (Exception) { }
                        prodialog.Dismiss();
                    }).Start();
                }
                catch { }
            } catch (Exception) { }
            
           
        }
        private List<Sales_Order_View_BO> Find_From_List(string text, List<BO.Sales_Order_View_BO> pending_list)
        {
            List<Sales_Order_View_BO> return_list = new List<Sales_Order_View_BO>();
            try
            {
                // Null or empty text returns pending_list itself, not a copy.
                if (text != null && text.Length > 0)
                {
                    foreach (Sales_Order_View_BO item in pending_list)
                    {
                        if (item != null)
                        {
                            // Both sides are lowercased, so matching ignores case.
                            text = text.ToLower();
                            // _cnm and _sid are joined into one string, so a query can match
                            // either, or the join: for _cnm "Ann" and _sid "12" the text is
                            // "ann12", and "n1" matches.
                            string temp_text = (item._cnm + item._sid).ToLower();
                            if (temp_text.Contains(text))
                            {
                                return_list.Add(item);
                            }
                        }
                    }

                    return return_list;
                }
            }
            catch (Exception) { }

            // Reached on empty text or on an exception, and gives back the unfiltered list.
            return pending_list;
        }
        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The position indexes list_location, and the customer spinner is rebuilt for that
            // location, so any earlier customer choice is lost.
            Load_Customer(list_location[e.Position]._Code);
        }
        private void Load_Customer(string _loc_id)
         {
            try
            {
               
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Active(_loc_id);
                // The result backs spinner_customer, so positions in that spinner index this list
                // in Populate_ListView.
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                adapter = new SpinnerAdapterCommon(this, list_customer);
                spinner_customer.Adapter = adapter;
            }
            catch (Exception) { }
        }
    }
}
