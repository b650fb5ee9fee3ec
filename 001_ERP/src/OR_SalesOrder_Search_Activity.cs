/*
 * Shows a list of sales orders for a date range and a chosen dealer, fetched from a web service,
 * with a text box that narrows the rows shown. OnCreate binds the views, attaches handlers, sets
 * the default dates and dealer list, and then loads once; the Search button loads again. Loading
 * runs on a worker thread and posts the results to the UI thread. order_list keeps the full
 * result, while order_list_current holds the rows the list view shows after text filtering.
 * Tapping a row either returns the order id to the calling screen or opens the order screen, and
 * an OK return from that screen reloads the list.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using BO;
using Java.Lang;
using System.Threading;
using Exception = System.Exception;

namespace ERP
{
    /// <summary>
    /// These configuration changes are handled by the activity without recreating it, so a rotation
    /// or keyboard change keeps the loaded orders, the chosen dates and the dealer selection.
    /// </summary>
    [Activity(Label = "Sales Order Status", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Control Variable
        private TextView tv_fr_date;
        private TextView tv_to_date;
        private DateTime date;
        private DatePickerFragment dialog;
        /// <summary>
        /// Records which date field the open picker is for: 1 is the from date and 2 is the to
        /// date. ShowDatePickerDialog sets it before the picker opens, and UpdateDisplay reads it
        /// when the picker reports back.
        /// </summary>
        private int Option;

        private Button btn_search;
        private Spinner spinner_dealer;
        /// <summary>
        /// Backs the dealer spinner. Populate_ListView reads the customer code at the spinner's
        /// selected position, so this list must stay in the same order as the spinner adapter.
        /// </summary>
        private List<Master_BO> list_dealer;
        private SpinnerAdapterCommon adapter;

        private ListView lv_sales_order;
        private SearchView sv_search_list;
        private OR_Adapter_Sales_Order adapter_listview;
        #endregion


        #region Local Variables
        private LT_User_Access_BO _me = new LT_User_Access_BO();

        /// <summary>
        /// Full result of the last web call. The search filter always starts from this list, so
        /// deleting characters widens the shown rows again.
        /// </summary>
        private List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        /// <summary>
        /// Rows the list view currently shows. Row clicks index into this list, so it must be
        /// replaced every time the adapter is replaced.
        /// </summary>
        private List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();

        private bool IsInitial = true;

        /// <summary>
        /// Set from the "option" intent extra and compared with MyEnum.Order names. It decides
        /// which query Populate_ListView sends and what a row click does.
        /// </summary>
        private string _from_option = "0";
        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.s_order_search_activity);
            _from_option = Intent.GetStringExtra("option");

            // FindViews must run first because the later steps use the fields it fills.
            // Initial_View sets the dates and the dealer list that Populate_ListView parses, so it
            // must run before the first load.
            FindViews();
            HandleEvents();
            Initial_View();
            Populate_ListView();
        }

        private void FindViews()
        {
            // Local user record that supplies the login date, company code and user id used by
            // later loads.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.toolbar_title).Text = "Order Status";
            tv_fr_date = FindViewById<TextView>(Resource.Id.salesOrderSeachActivity_tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.salesOrderSeachActivity_tv_to_date);

            spinner_dealer = FindViewById<Spinner>(Resource.Id.salesOrderSeachActivity_spinner_dealer);
            btn_search = FindViewById<Button>(Resource.Id.salesOrderSeachActivity_btn_search);

            lv_sales_order = FindViewById<ListView>(Resource.Id.reportView_lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.reportView_sv_search_list);

            RelativeLayout ll = FindViewById<RelativeLayout>(Resource.Id.reportView_rl_root);

            // The search box stays hidden until a load returns at least one row.
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or salesid");
            // Gives focus to the root layout so that no input field starts with focus.
            ll.RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.toolbr));
                new CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.toolbar_title).Text);
            }
            catch (Exception)
            {

            }
        }

        private void Initial_View()
        {
            // Both fields start on the login date, so the first load covers that one day. The text
            // must stay parseable by DateTime.Parse, which Populate_ListView and the picker use.
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;

            Initial_List();
            new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_dealer, list_dealer);

        }

        private void Initial_List()
        {
            try
            {
                list_dealer = new MyCommon_BLL().Get_Customer_Under_Location_Active("0");
                list_dealer = new MyCommon_BLL().Master_Object_With_All(list_dealer);
                adapter = new SpinnerAdapterCommon(this, list_dealer);
                spinner_dealer.Adapter = adapter;
            }
            catch (Exception)
            {

            }
        }

        private void HandleEvents()
        {
            try
            {
                // Each date field passes its own option number, so the picked date is written back
                // to the field that was tapped.
                tv_fr_date.Click += (a, c) =>
                {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };

                tv_to_date.Click += (a, c) =>
                {
                    ShowDatePickerDialog(tv_to_date, 2);
                };

                btn_search.Click += Btn_show_Click;
                
                sv_search_list.QueryTextChange += SearchView_prdSearch_QueryTextChange;
                lv_sales_order.ItemClick += listView_item_ItemClick;
                lv_sales_order.TextFilterEnabled = true;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        ///  Show the date picker dialog 
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today's date. Otherwise the picker opens on the
            // field's date, and Convert.ToDateTime throws if that text cannot be parsed.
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

        /// <summary>
        ///  Update the actual date 
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The Android picker counts months from zero, so monthOfYear 0 becomes month 1 here.
            DateTime picked_date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(picked_date);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                // The yyyy-MM-dd form is the same format that Populate_ListView sends to the
                // service.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                // Any other option value writes the date to both fields.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        
        private void Btn_show_Click(object sender, System.EventArgs e)
        {
            Populate_ListView();
        }

        private void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // When opened for a new order, the tapped order's id goes back to the caller under
                // the key "salesid", and this screen closes. Otherwise the order screen opens in
                // invoice_pending mode, with the id under the key "sales_id".
                if (_from_option == MyEnum.Order.new_order.ToString())
                {
                    // e.Position points into the filtered list on screen, not into the full
                    // order_list.
                    Sales_Order_View_BO obj = order_list_current[e.Position];

                    Intent nintent = new Intent(this, typeof(OR_SalesOrder_Activity));
                    nintent.PutExtra("salesid", obj._sid);
                    nintent.PutExtra("option", Get_Options());

                    SetResult(global::Android.App.Result.Ok, nintent);
                    Finish();
                }
                else
                {
                    Sales_Order_View_BO obj_current = order_list_current[e.Position];
                    Intent intent = new Intent(this, typeof(OR_SalesOrder_Activity));
                    intent.PutExtra("sales_id", obj_current._sid);
                    intent.PutExtra("option", MyEnum.Order.invoice_pending.ToString());
                    // Request code 102 is the code that OnActivityResult checks before reloading.
                    StartActivityForResult(intent, 102);
                }
            }
            catch(Exception)
            {

            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Result.Ok has the value -1. Only an OK return from the screen opened with code 102
            // reloads the orders.
            if ((int)resultCode == -1 && requestCode == 102)
            {
                Populate_ListView();
            }
        }

        private void SearchView_prdSearch_QueryTextChange(object sender, global::Android.Widget.SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Filters against the full order_list each time and rebuilds the adapter with mode
                // 1. A full load uses mode 2.
                order_list_current = Find_From_List(e.NewText, order_list);
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.lv_order_adapter, order_list_current, 1);
                lv_sales_order.Adapter = adapter_listview;
            }
            catch
            {

            }
        }

        private async void Populate_ListView()
        {
            Sales_BO bo = new Sales_BO();
            bo._c_code = _me._cc;
            bo._User_Id = _me._uid;
            bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
            bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
            // The date range check runs before any network call. If the to date comes before the
            // from date, it shows a message and stops the load.
            if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                return;
            }

            bo._inv_type_id = "0";
            // The customer code of the dealer at the spinner's selected position.
            bo._cid = list_dealer[spinner_dealer.SelectedItemPosition]._Code;
            bo._status_code = "0";

            // new_order and all_order_view send op 8, limited to orders entered by this user.
            // invoice_pending sends op 14 and delivery_pending sends op 15, both with entry_by
            // "0". Any other option leaves op and entry_by at the Sales_BO defaults.
            if (_from_option == MyEnum.Order.new_order.ToString() || _from_option == MyEnum.Order.all_order_view.ToString())
            {
                bo._op = 8;
                bo._entry_by = bo._User_Id;
            }
            else if (_from_option == MyEnum.Order.invoice_pending.ToString())
            {
                bo._op = 14;
                bo._entry_by = "0";
            }
            else if (_from_option == MyEnum.Order.delivery_pending.ToString())
            {
                bo._op = 15;
                bo._entry_by = "0";
            }

            Dialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();

                // The web call runs on a new thread so the screen is not blocked. All view changes
                // are posted back through RunOnUiThread.
                new System.Threading.Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        order_list = new LT_WebService_Access().Get_Sales_Order_Customer(bo);

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // After a load, both fields refer to the same list instance until
                                // the user types a search.
                                order_list_current = order_list;
                                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.lv_order_adapter, order_list, 2);
                                lv_sales_order.Adapter = adapter_listview;

                                if (order_list.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }

                                // The search box is shown only when the load returned rows.
                                if (order_list.Count == 0)
                                {
                                    sv_search_list.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    sv_search_list.Visibility = ViewStates.Visible;
                                }

                                lv_sales_order.NestedScrollingEnabled = true;
                            }
                            catch (Exception)
                            {

                            }
                        });
                    }
                    catch (Exception)
                    {

                    }

                    // Runs whether the web call succeeded or threw, so the progress dialog is
                    // closed in both cases.
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Always returns 1. The value is sent as the "option" extra when a new-order pick is
        /// returned.
        /// </summary>
        public int Get_Options()
        {
            return 1;
        }

        /// <summary>
        /// Keeps the items whose customer name joined to the sales id contains the text, ignoring
        /// case. For example, name "Rose" and id "S12" give "roses12", which the text "s1" matches.
        /// Null items are skipped. Null or empty text, or any exception, returns pending_list
        /// itself, so clearing the box shows every row again.
        /// </summary>
        private List<Sales_Order_View_BO> Find_From_List(string text, List<Sales_Order_View_BO> pending_list)
        {
            List<Sales_Order_View_BO> objs = new List<Sales_Order_View_BO>();
            try
            {
                if ((text != null && text.Length > 0))
                {
                    foreach (Sales_Order_View_BO item in pending_list)
                    {
                        if (item != null)
                        {
                            text = text.ToLower();
                            if ((item._cnm + item._sid).ToLower().Contains(text))
                            {
                                objs.Add(item);
                            }
                        }
                    }

                    return objs;
                }
            }
            catch (Exception)
            {

            }

            return pending_list;
        }

    }
}
