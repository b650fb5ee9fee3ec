/*
 * Drives one Android screen for building, sending and moving a sales order through its stages:
 * picking a customer, adding products, choosing pay mode, invoice type and warehouse, then
 * sending, deleting, invoicing, delivering or cancelling it through a web service. The product
 * lines live in the shared static MyStatic_Class._sales_order._product_list, which child product
 * activities also reach; Populate_ListView redraws the list and totals from it. Each action button
 * builds a Sales_BO with Get_SalesOrder_Object, checks it, sets an _op code and posts it with
 * Set_Sales_Order_Customer. The "option" extra picks the mode, and Populate_Sales_Info loads an
 * existing order and shows or hides buttons to match it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using ERP;
using BO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Android.Views;
using Android.Graphics;
using Android.Views.InputMethods;
using System.Timers;
using System.Linq;

namespace ERP
{
    [Activity(Label = "Sales Order", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class OR_SalesOrder_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// The pay mode, invoice type and warehouse spinners are filled by LT_Load_Spinner, while
        /// their selected positions are used as indexes into list_paymode, list_invtype and
        /// list_warehouse, so each list must keep the same order as its spinner items.
        /// </summary>
        private Spinner spinner_pay_mode, spinner_invtype, spinner_warehouse;
        private Button button_add_product;
        private TextView tv_grand_total,tv_total_items, tv_ref_no, tv_inv_date, tv_del_date;
        private EditText et_ord_remark, et_inv_remark;
        private LinearLayout lout_order, lout_invoice, lout_delivery;
        private ListView lv_product;
        private OR_Adapter_Listview_Product adapter_listview;
        /// <summary>
        /// Not an own copy: Populate_ListView points this at the static
        /// MyStatic_Class._sales_order._product_list, so item clicks and the back check read the
        /// same list the adapter shows.
        /// </summary>
        private List<OR_Product_BO> list_product;

        private List<Master_BO> list_customer;
        /// <summary>
        /// Lookup lists read from TempDatabase_Update in Initial_View; each entry's _Code is the id
        /// sent to or matched against the web service.
        /// </summary>
        private List<Master_BO> list_location, list_invtype, list_warehouse, list_paymode;

        private ListView lv_customer;
        private LT_Adapter_Listview_Customer_Short adapter_customer_lv;
        /// <summary>
        /// Holds the selected customer; each assignment in this class puts exactly one entry in it,
        /// and Get_SalesOrder_Object reads index 0 as the order's customer id.
        /// </summary>
        private List<LT_Customer_View_BO> _clist = new List<LT_Customer_View_BO>();


        private Button btn_add, btn_edit, btn_undo, btn_delete, btn_send, btn_cancel, btn_deliver, btn_approve;

        /// <summary>
        /// Logged-in user's info, loaded in FindViews; supplies the company code, user id and login
        /// date used in requests and as default dates.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Mode this screen was opened in, from the "option" extra; compared with MyEnum.Order
        /// names and with "2", which marks a start from the customer list carrying a serialized
        /// customer.
        /// </summary>
        private string _from_option = "";
        /// <summary>
        /// Sales id passed in the intent and the customer id of the last loaded order; the request
        /// itself takes its customer from _clist.
        /// </summary>
        string _sales_id = "0", _cid = "";

        DatePickerFragment dialog;
        /// <summary>
        /// Tells UpdateDisplay which field the date picker was opened for: 1 is the invoice date,
        /// any other value the delivery date.
        /// </summary>
        int Option;

        /// <summary>
        /// Builds the screen in a fixed order: views must be found before lookups and spinners
        /// load, and Clear_View resets the shared product list before any order is loaded.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.oe_sales_order_main);
            // GetStringExtra returns null when the extra is absent; null matches none of the
            // option checks below, so the screen then stays as a blank new order.
            _sales_id = Intent.GetStringExtra("sales_id") as string;
            _from_option = Intent.GetStringExtra("option") as string;

            // FindViews also loads _me, which Clear_View needs for the default dates, so it has to
            // run first.
            FindViews();
            Initial_View();
            Populate_ListView();
            HandleEvents();
            // Clear_View empties the static product list left by an earlier screen; it must run
            // before Populate_Sales_Info, or it would wipe the order that call loads.
            Clear_View();

            // Only these three modes open an existing order; any other option leaves the blank
            // form from Clear_View.
            if (_from_option == MyEnum.Order.all_order_view.ToString() ||
                _from_option == MyEnum.Order.invoice_pending.ToString() ||
                _from_option == MyEnum.Order.delivery_pending.ToString())
            {
                Populate_Sales_Info(_sales_id);
            }

            #region !..from customer list..!
            try
            {
                _from_option = Intent.GetStringExtra("option") as string;
                // Option "2" means the caller passed a customer as JSON; it is shown as the
                // selected customer and the edit, undo and send buttons are made visible.
                if (_from_option == "2")
                {
                    // If the extra is missing or the JSON does not parse, the exception is
                    // swallowed by the empty catch and the screen stays without a customer.
                    LT_Customer_View_BO custentity = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Customer_View_BO>(Intent.GetStringExtra("LT_Customer_BO") as string);
                    _clist = new List<LT_Customer_View_BO>();
                    _clist.Add(custentity);
                    if (_clist != null)
                    {
                        adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.lt_style_group, _clist, 2);
                    }
                    lv_customer.Adapter = adapter_customer_lv;

                    btn_edit.Visibility = ViewStates.Visible;
                    btn_undo.Visibility = ViewStates.Visible;
                    btn_send.Visibility = ViewStates.Visible;
                    lv_customer.NestedScrollingEnabled = true;
                }
            }
            catch (Exception) { }
            #endregion
        }

        /// <summary>
        /// Besides binding views, loads the logged-in user's record, sets the title text and
        /// applies the theme colour to the title bar.
        /// </summary>
        private void FindViews()
        {
            // Read once here; later methods take company code, user id and login date from this
            // object without reloading it.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_title).Text = "SALES ORDER";

            spinner_pay_mode = FindViewById<Spinner>(Resource.Id.spinner_pay_mode);
            spinner_invtype = FindViewById<Spinner>(Resource.Id.spinner_invtype);
            spinner_warehouse = FindViewById<Spinner>(Resource.Id.spinner_warehouse);


            lv_customer = FindViewById<ListView>(Resource.Id.lv_customer);

            lv_product = FindViewById<ListView>(Resource.Id.lv_product);

            button_add_product = FindViewById<Button>(Resource.Id.button_add_product);

            tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
            tv_grand_total = FindViewById<TextView>(Resource.Id.tv_grand_total);
            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            et_ord_remark = FindViewById<EditText>(Resource.Id.et_ord_remark);
            et_inv_remark = FindViewById<EditText>(Resource.Id.et_inv_remark);
            tv_inv_date = FindViewById<TextView>(Resource.Id.tv_inv_date);
            tv_del_date = FindViewById<TextView>(Resource.Id.tv_del_date);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_cancel = FindViewById<Button>(Resource.Id.btn_cancel);
            btn_approve = FindViewById<Button>(Resource.Id.btn_approve);
            btn_deliver = FindViewById<Button>(Resource.Id.btn_deliver);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_add = FindViewById<Button>(Resource.Id.btn_add);

            lout_order = FindViewById<LinearLayout>(Resource.Id.lout_order);
            lout_invoice = FindViewById<LinearLayout>(Resource.Id.lout_invoice);
            lout_delivery = FindViewById<LinearLayout>(Resource.Id.lout_delivery);

            // Gives initial focus to the rl_order layout instead of one of the input fields.
            FindViewById<RelativeLayout>(Resource.Id.rl_order).RequestFocus();

            #region Title Set
            // Theme and title work is wrapped so a failure here cannot stop the screen from
            // opening; the title-cased string is computed but not used.
            try
            {
                MyTheme mytheme = new MyTheme();
                mytheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_title));

                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                string title = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_title).Text);
            }
            catch (Exception) { }
            #endregion
        }
        /// <summary>
        /// Loads the lookup lists and fills the spinners; if any load throws, the empty catch
        /// leaves the later lists and spinners unset.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                // Each call creates a new TempDatabase_Update; the lists filled here are the ones
                // later indexed by spinner position.
                list_location = new TempDatabase_Update().Get_SalesLocation_List();
                list_invtype = new TempDatabase_Update().Get_InvoiceType_List();
                list_warehouse = new TempDatabase_Update().Get_Warehouse_List();
                list_paymode = new TempDatabase_Update().Get_PayMode_List();

                new LT_Load_Spinner().LT_Load_PayMode(this, spinner_pay_mode);
                new LT_Load_Spinner().LT_Load_Invoice_Type(this, spinner_invtype);
                new LT_Load_Spinner().LT_Load_Warehouse(this, spinner_warehouse);

                // Preselects the invoice type whose code is "1"; if none has that code the spinner
                // keeps its default position.
                for (int a = 0; a < list_invtype.Count; a++)
                {
                    if (list_invtype[a]._Code == "1")
                    {
                        spinner_invtype.SetSelection(a); break;
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Resets the form to a blank new order: only edit and send stay visible, inputs are
        /// enabled, invoice and delivery panels are hidden and both dates default to the login
        /// date.
        /// </summary>
        private void Clear_View()
        {
            try
            {
                // disable view visibility
                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_cancel.Visibility = ViewStates.Gone;
                btn_approve.Visibility = ViewStates.Gone;
                btn_deliver.Visibility = ViewStates.Gone;


                btn_edit.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;

                spinner_invtype.Enabled = true;
                spinner_pay_mode.Enabled = true;
                et_ord_remark.Enabled = true;

                lv_product.Enabled = true;
                button_add_product.Enabled = true;


                lout_invoice.Visibility = ViewStates.Gone;
                lout_delivery.Visibility = ViewStates.Gone;



                tv_ref_no.Text = "";
                et_ord_remark.Text = "";
                tv_grand_total.Text = "Amount : 0.0";
                tv_total_items.Text = "Total Items : 0";
                tv_inv_date.Text = _me._login_date + "";
                tv_del_date.Text = _me._login_date + "";


                // Clearing the shared static list in place also empties any list that refers to
                // it, including list_product, before the redraw below.
                if (MyStatic_Class._sales_order._product_list != null)
                {
                    MyStatic_Class._sales_order._product_list.Clear();
                }
                Populate_ListView();


                // Replaces the customer list with an empty one, so a following send finds no
                // customer at index 0 and fails its customer check.
                try
                {
                    _clist = new List<LT_Customer_View_BO>();
                    adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.lt_style_group, _clist, 2);
                    lv_customer.Adapter = adapter_customer_lv;
                }
                catch (Exception) { }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Wires every button, the product list and both date fields; called once from OnCreate,
        /// since calling it again would attach each handler twice.
        /// </summary>
        private void HandleEvents()
        {
            button_add_product.Click += Button_add_product_Click;
            btn_send.Click += Btn_send_Click;
            btn_edit.Click += btn_edit_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
            btn_approve.Click += Btn_Invoice_Click;
            btn_deliver.Click += Btn_Deliver_Click;
            btn_cancel.Click += Btn_Cancel_Click;
            btn_add.Click += Btn_add_Click;

            lv_product.ItemClick += Lv_product_ItemClick;
            // Both date fields share one picker flow; the number passed is stored in Option so
            // OnDateSet knows which field to update.
            tv_inv_date.Click+= (object sender, EventArgs e) => { ShowDatePickerDialog(tv_inv_date, 1); };
            tv_del_date.Click += (object sender, EventArgs e) => { ShowDatePickerDialog(tv_del_date, 2); };
        }

        /// <summary>
        /// Opens the customer search with request code 2; OnActivityResult reads the chosen
        /// customer from the "LT_Customer_BO" extra.
        /// </summary>
        private void Btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Customer_Search_View_Activity));
                intent.PutExtra("option", "1");

                StartActivityForResult(intent, 2);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the picker on the field's current date, or today when the field is empty;
        /// non-empty text must be something Convert.ToDateTime can parse, such as the yyyy-MM-dd
        /// values UpdateDisplay writes.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "") { dialog = new DatePickerFragment(this, DateTime.Now, this); }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Option is set before the dialog is shown, since OnDateSet has no other way to tell
            // which field opened it.
            Option = local_option;


            dialog.Show(FragmentManager, null);

        }
        /// <summary>
        /// Callback from the date picker; Android passes the month zero-based, so picking March
        /// gives monthOfYear 2 and the DateTime gets month 3.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        /// <summary>
        /// Writes the date as yyyy-MM-dd, for example 2 and 15 for a chosen year give "YYYY-03-15";
        /// this is the text later trimmed into _i_date or _d_date for the request.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_inv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_del_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Asks for confirmation, then sends the order as new or updated: Get_SalesOrder_Object
        /// sets _op to 1 when there is no reference number and 2 otherwise.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {

            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?").Create();
                ad.Show();
                // All the work runs only when the yes button of the custom dialog layout is
                // clicked; the dialog is dismissed first so messages show over the screen.
                ad.FindViewById<Button>(Resource.Id.btn_message_yes).Click += (s, arg) =>
                  {

                      ad.Dismiss();

                      bool isok = true;
                      Result_BO result_bo = new Result_BO();
                      Sales_BO sales_bo = new Sales_BO();
                      sales_bo = Get_SalesOrder_Object();

                      // A null XML string means Get_SalesOrder_Object failed before building it,
                      // for example with no product list; the default string means the list is
                      // empty.
                      if (sales_bo._xml_str == MyStatic_Class.Default_Xml_String || sales_bo._xml_str == null)
                      {
                          result_bo._Message = "No product found. please add product first.";
                          isok = false;
                      }
                      // The checks do not stop at the first failure: each failing check overwrites
                      // the message, so with no customer and no pay mode the user sees only "No
                      // pay mode found.".
                      if (sales_bo._cid == "0")
                      {
                          result_bo._Message = "No customer found.";
                          isok = false;
                      }
                      if (sales_bo._paymode_id == "0")
                      {
                          result_bo._Message = "No pay mode found.";
                          isok = false;
                      }

                      // The request goes to the web service only when all checks passed; otherwise
                      // the last message is shown as a toast.
                      if (isok)
                      {
                          result_bo = new LT_WebService_Access().Set_Sales_Order_Customer(sales_bo);
                          if (result_bo._Result)
                          {
                              new MyMessageForm().Succesfull_Message(this, result_bo._Message);

                              // After a successful send the form is reset to a blank new order,
                              // clearing the shared product list and the customer.
                              Clear_View();
                          }
                          else
                          {
                              new MyMessageForm().Failure_Message(this, result_bo._Message);
                              return;
                          }
                      }
                      else
                      {
                          new MyMessageForm().Information_Message_Toast(this, result_bo._Message);
                      }

                  };

                ad.FindViewById<Button>(Resource.Id.btn_message_no).Click += (s, arg) =>
                 {
                     ad.Dismiss();
                     return;
                 };
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Wired to btn_approve; turns the loaded sales order into an invoice by sending it with
        /// _op 4, then closes this screen with Result.Ok.
        /// </summary>
        private void Btn_Invoice_Click(object sender, EventArgs e)
        {
            try
            {

                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Invoice Info", "Do you want to create invoice from sales order ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_message_yes).Click += (s, arg) =>
                {

                    ad.Dismiss();

                    bool isok = true;
                    Result_BO result_bo = new Result_BO();
                    Sales_BO sales_bo = new Sales_BO();

                    sales_bo = Get_SalesOrder_Object();

                    // Same product, customer and pay mode checks as sending, plus a warehouse
                    // check, since the warehouse is only set in the invoice panel.
                    if (sales_bo._xml_str == MyStatic_Class.Default_Xml_String || sales_bo._xml_str == null)
                    {
                        result_bo._Message = "No product found. please add product first.";
                        isok = false;
                    }
                    if (sales_bo._cid == "0")
                    {
                        result_bo._Message = "No customer found.";
                        isok = false;
                    }
                    if (sales_bo._paymode_id == "0")
                    {
                        result_bo._Message = "No pay mode found.";
                        isok = false;
                    }
                    // _wh_id is set in its own try in Get_SalesOrder_Object; if that lookup failed
                    // it keeps whatever Sales_BO starts with.
                    if (sales_bo._wh_id == "0")
                    {
                        result_bo._Message = "No warehouse found.";
                        isok = false;
                    }

                    // _op is set after the checks and overrides the 1 or 2 chosen in
                    // Get_SalesOrder_Object, so the service gets 4 whatever the reference number.
                    sales_bo._op = 4;

                    if (isok)
                    {
                        result_bo = new LT_WebService_Access().Set_Sales_Order_Customer(sales_bo);
                        if (result_bo._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, result_bo._Message);

                            try
                            {
                                // Returns Result.Ok to the activity that started this one and
                                // closes it; the intent only carries the target type, with no
                                // extras.
                                Intent intent = new Intent(this, typeof(OR_SalesOrder_To_Invoice_Activity));
                                base.SetResult(Result.Ok, intent);
                                this.Finish();
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, result_bo._Message);
                            return;
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result_bo._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_message_no).Click += (s, arg) =>
                {
                    ad.Dismiss();
                    return;
                };
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends the invoiced order for delivery with _op 5 after confirmation, then closes this
        /// screen with Result.Ok.
        /// </summary>
        private void Btn_Deliver_Click(object sender, EventArgs e)
        {
            try
            {

                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Delivery Info", "Do you want to deliver your invoice ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_message_yes).Click += (s, arg) =>
                {

                    ad.Dismiss();

                    bool isok = true;
                    Result_BO result_bo = new Result_BO();
                    Sales_BO sales_bo = new Sales_BO();

                    sales_bo = Get_SalesOrder_Object();

                    if (sales_bo._xml_str == MyStatic_Class.Default_Xml_String || sales_bo._xml_str == null)
                    {
                        result_bo._Message = "No product found. please add product first.";
                        isok = false;
                    }
                    if (sales_bo._cid == "0")
                    {
                        result_bo._Message = "No customer found.";
                        isok = false;
                    }
                    if (sales_bo._paymode_id == "0")
                    {
                        result_bo._Message = "No pay mode found.";
                        isok = false;
                    }
                    if (sales_bo._wh_id == "0")
                    {
                        result_bo._Message = "No warehouse found.";
                        isok = false;
                    }
                    // Checks for an empty delivery date; Clear_View and Populate_Sales_Info fill
                    // the field, so this fails only when the loaded order has an empty _d_date.
                    if (sales_bo._d_date == "")
                    {
                        result_bo._Message = "No delivery date found.";
                        isok = false;
                    }

                    // Set after all checks, so it replaces the 1 or 2 from Get_SalesOrder_Object.
                    sales_bo._op = 5; // for delivery option

                    if (isok)
                    {
                        result_bo = new LT_WebService_Access().Set_Sales_Order_Customer(sales_bo);
                        if (result_bo._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, result_bo._Message);

                            try
                            {
                                Intent intent = new Intent(this, typeof(OR_SalesOrder_Inv_To_Delivery_Activity));
                                base.SetResult(Result.Ok, intent);
                                this.Finish();
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, result_bo._Message);
                            return;
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result_bo._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_message_no).Click += (s, arg) =>
                {
                    ad.Dismiss();
                    return;
                };
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Cancels the loaded order after confirmation; only the product check applies here, so
        /// customer, pay mode and warehouse are not required.
        /// </summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            try
            {

                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Cancel Info", "Do you want to cancel ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_message_yes).Click += (s, arg) =>
                {

                    ad.Dismiss();

                    bool isok = true;
                    Result_BO result_bo = new Result_BO();
                    Sales_BO sales_bo = new Sales_BO();

                    sales_bo = Get_SalesOrder_Object();

                    // The check messages are not cleared between steps, so this message stays when
                    // only the product check fails.
                    if (sales_bo._xml_str == MyStatic_Class.Default_Xml_String || sales_bo._xml_str == null)
                    {
                        result_bo._Message = "No product found. please add product first.";
                        isok = false;
                    }

                   

                    sales_bo._op = 6; // for cancel order

                    // In delivery-pending mode _op 7 replaces 6, and on success the screen returns
                    // to the delivery list flow instead of the invoice one.
                    if (_from_option == MyEnum.Order.delivery_pending.ToString())
                    {
                        sales_bo._op = 7;
                    }

                    if (isok)
                    {
                        result_bo = new LT_WebService_Access().Set_Sales_Order_Customer(sales_bo);
                        if (result_bo._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, result_bo._Message);

                            try
                            {
                                // Both branches return Result.Ok and finish; only the intent's
                                // target type differs with the mode.
                                if(_from_option == MyEnum.Order.delivery_pending.ToString())
                                {
                                    Intent intent = new Intent(this, typeof(OR_SalesOrder_Inv_To_Delivery_Activity));
                                    base.SetResult(Result.Ok, intent);
                                    this.Finish();
                                }
                                else
                                {
                                    Intent intent = new Intent(this, typeof(OR_SalesOrder_To_Invoice_Activity));
                                    base.SetResult(Result.Ok, intent);
                                    this.Finish();
                                }
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, result_bo._Message);
                            return;
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result_bo._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_message_no).Click += (s, arg) =>
                {
                    ad.Dismiss();
                    return;
                };
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Undo has no confirmation: it resets the whole form through Clear_View, dropping the
        /// product list and the customer.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            Clear_View();
        }

        /// <summary>
        /// Opens the sales order search with request code 1; the chosen order comes back as the
        /// "salesid" extra and is loaded by Populate_Sales_Info.
        /// </summary>
        private void btn_edit_Click(object sender, EventArgs e)
        {
            // A start from the customer list is turned into new_order mode, and the change stays
            // in _from_option for the rest of this screen's life.
            if (_from_option == "2")
            {
                _from_option = MyEnum.Order.new_order.ToString ();
            }


            Intent intent = new Intent(this, typeof(OR_SalesOrder_Search_Activity));
            intent.PutExtra("option", _from_option);

            StartActivityForResult(intent, 1);
        }
        

        /// <summary>
        /// Deletes the loaded order with _op 3 and _op2 0 after confirmation, then resets the form.
        /// </summary>
        private void Btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_message_yes).Click += (s, arg) =>
                {
                    ad.Dismiss();

                    bool isok = true;
                    Result_BO result_bo = new Result_BO();
                    Sales_BO sales_bo = new Sales_BO();
                    sales_bo = Get_SalesOrder_Object();

                    sales_bo._op = 3;
                    sales_bo._op2 = 0;

                    // Unlike the other actions this does not test for a null XML string, so a
                    // failed build goes on to the customer and pay mode checks.
                    if (sales_bo._xml_str == MyStatic_Class.Default_Xml_String)
                    {
                        result_bo._Message = "No product found.";
                        isok = false;
                    }
                    if (sales_bo._cid == "0")
                    {
                        result_bo._Message = "No customer found.";
                        isok = false;
                    }
                    if (sales_bo._paymode_id == "0")
                    {
                        result_bo._Message = "No pay mode found.";
                        isok = false;
                    }

                    if (isok)
                    {
                        result_bo = new LT_WebService_Access().Set_Sales_Order_Customer(sales_bo);
                        if (result_bo._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, result_bo._Message);

                            Clear_View();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, result_bo._Message);
                            return;
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result_bo._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_message_no).Click += (s, arg) =>
                {
                    ad.Dismiss();
                    return;
                };
            }
            catch (Exception) { }
        }

        private void Button_cus_signature_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens product entry with request code 100; the int extra "option" is 2 here and 3 for
        /// editing from the list.
        /// </summary>
        private void Button_add_product_Click(object sender, EventArgs e)
        {
            Intent intent_add_product = new Intent(this, typeof(OR_ProductInfo_Activity));
            intent_add_product.PutExtra("option", 2);
            StartActivityForResult(intent_add_product, 100);
        }

        /// <summary>
        /// Dispatches child results by request code: 100 redraws products, 1 loads a chosen order,
        /// 2 sets the chosen customer; any exception, such as null data, is swallowed.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Redraws regardless of result code, so changes the child made to the shared
                // static product list show even when it was closed with back.
                if (requestCode == 100)
                {
                    Populate_ListView();
                }

                if (requestCode == 1)
                {
                    
                    // -1 is Android's RESULT_OK; a cancelled search leaves the screen unchanged.
                    if ((int)resultCode == -1)
                    {
                        string salesid = data.GetStringExtra("salesid") as string;

                        Populate_Sales_Info(salesid);

                    }
                }
                
                if (requestCode == 2)
                {
                    if ((int)resultCode == -1)
                    {
                        // The chosen customer replaces any earlier one, so _clist keeps exactly
                        // one entry.
                        LT_Customer_View_BO custentity = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Customer_View_BO>(data.GetStringExtra("LT_Customer_BO") as string);
                        _clist = new List<LT_Customer_View_BO>();
                        _clist.Add(custentity);
                        if (_clist != null)
                        {
                            adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.lt_style_group, _clist, 2);
                        }
                        lv_customer.Adapter = adapter_customer_lv;
                    }
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the details of the tapped product; the position indexes list_product, which is the
        /// same list the adapter shows, and request code 100 triggers a redraw on return.
        /// </summary>
        private void Lv_product_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
                OR_Product_BO sales_list_entity = list_product[e.Position];
                Intent intent = new Intent(this, typeof(OR_ProductDetails_Activity));
                intent.PutExtra("prdid", sales_list_entity._pid);

                intent.PutExtra("option", 3);
                StartActivityForResult(intent, 100);
            
        }
        
        /// <summary>
        /// Asks before leaving only when products are listed; if list_product is null, Count throws
        /// and the catch lets the back press through.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (list_product.Count > 0)
                {
                    AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Back Info", "Do you want to back ?").Create();
                    ad.Show();
                    ad.FindViewById<Button>(Resource.Id.btn_message_yes).Click += (s, arg) =>
                    {
                        ad.Dismiss();
                        base.OnBackPressed();
                    };

                    ad.FindViewById<Button>(Resource.Id.btn_message_no).Click += (s, arg) =>
                    {
                        ad.Dismiss();
                        return;
                    };
                }
                else
                {
                    base.OnBackPressed();
                }

            }
            catch (Exception)
            {
                // Any failure while building the prompt still lets the user leave the screen.
                base.OnBackPressed();
            }
        }

        
        /// <summary>
        /// Loads one order from the web service by its id, fills the customer, spinners, products,
        /// remarks and dates, then sets which buttons and fields are usable for the current mode
        /// and status.
        /// </summary>
        private void Populate_Sales_Info(string sales_id)
        {
            #region >> Populate Order Info <<
            Sales_BO sales_bo = new Sales_BO();
            sales_bo._c_code = _me._cc;
            sales_bo._From_Date = "";
            sales_bo._To_Date = "";
            sales_bo._cid = "";
            sales_bo._loc_id = "";
            sales_bo._paymode_id = "";
            sales_bo._dealer_type = "";
            sales_bo._loc_id = "";
               
            sales_bo._prdid = "";
            sales_bo._status_code = "";
            sales_bo._s_id = sales_id;

            // _op 1 with only company code and sales id set asks the service for a single order;
            // the other filters are sent empty.
            sales_bo._op = 1;


            // The reference number is shown before the lookup, so it stays on screen even when no
            // order is found.
            tv_ref_no.Text = sales_bo._s_id + "";
            
            Sales_BO getinfo = new Sales_BO();

            getinfo = new LT_WebService_Access().Get_Sales_Order_Customer_Single(sales_bo);
            // A null _s_id in the reply means no order; the method returns before touching the
            // customer, products or buttons.
            if (getinfo._s_id == null)
            {
                new MyMessageForm().Information_Message(this, "No sales order found.");
                return;
            }
            // The customer row is rebuilt from the order's dealer fields, so the list shows the
            // same short customer view as a search result.
            _cid = getinfo._cid;
            try
            {
                LT_Customer_View_BO custentity = new LT_Customer_View_BO();
                custentity._cid = getinfo._cid;
                custentity._cnm = getinfo._dealer_name;
                custentity._lnm = getinfo._dealer_location;
                custentity._cad = getinfo._dealer_address;
                custentity._ty_nm = getinfo._dealer_type;
                custentity._off_nm = getinfo._order_by_name;


                _clist = new List<LT_Customer_View_BO>();
                _clist.Add(custentity);
                if (_clist != null)
                {
                    adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.lt_style_group, _clist, 2);
                }
                lv_customer.Adapter = adapter_customer_lv;
            }
            catch { }
            

            try
            {
                // Pay mode and warehouse are selected by matching codes to positions; a code not
                // in the list leaves the spinner as it was, and a null code throws into the empty
                // catch. Invoice type is not reselected.
                for (int a = 0; a < list_paymode.Count; a++)
                {
                    if(getinfo._paymode_id.Equals(list_paymode[a]._Code))
                    {
                        spinner_pay_mode.SetSelection(a);
                        break;
                    }
                }
            }
            catch { }

            try
            {
                for (int a = 0; a < list_warehouse.Count; a++)
                {
                    if (getinfo._wh_id.Equals(list_warehouse[a]._Code))
                    {
                        spinner_warehouse.SetSelection(a);
                        break;
                    }
                }
            }
            catch { }

            // The shared static list now refers to the order's own product list, so later product
            // edits and the send build use it directly.
            MyStatic_Class._sales_order._product_list = getinfo._product_list;
            Populate_ListView();

            et_ord_remark.Text = getinfo._rmk_order;
            et_inv_remark.Text = getinfo._rmk_invoice;
            tv_inv_date.Text = getinfo._i_date;
            tv_del_date.Text = getinfo._d_date;

            btn_undo.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;

            
            // For status codes "2" and "3" the order can no longer be sent or deleted from here,
            // so those buttons are hidden.
            if (getinfo._status_code == "2" || getinfo._status_code == "3")
            {
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
            }
            
            // In all-order view, only the user who placed the order may send or delete it; the id
            // is compared as a string.
            if (_from_option == MyEnum.Order.all_order_view.ToString() && _me._uid.ToString() != getinfo._order_by_user_id)
            {
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
            }
            // Invoice-pending mode locks the order fields and products and offers only cancel and
            // invoice, with the invoice panel shown for date, warehouse and remark.
            if (_from_option == MyEnum.Order.invoice_pending.ToString())
            {
                btn_edit.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;

                btn_cancel.Visibility = ViewStates.Visible;
                btn_approve.Visibility = ViewStates.Visible;

                lout_invoice.Visibility = ViewStates.Visible;

                spinner_invtype.Enabled = false;
                spinner_pay_mode.Enabled = false;
                et_ord_remark.Enabled = false;

                lv_product.Enabled = false;
                button_add_product.Enabled = false;
            }
            // Delivery-pending mode also locks the invoice panel's fields and shows the delivery
            // panel, leaving cancel and deliver as the only actions.
            if (_from_option == MyEnum.Order.delivery_pending.ToString())
            {
                btn_edit.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;

                btn_cancel.Visibility = ViewStates.Visible;
                btn_deliver.Visibility = ViewStates.Visible;

                lout_invoice.Visibility = ViewStates.Visible;
                lout_delivery.Visibility = ViewStates.Visible;


                spinner_invtype.Enabled = false;
                spinner_pay_mode.Enabled = false;
                et_ord_remark.Enabled = false;

                tv_inv_date.Enabled = false;
                spinner_warehouse.Enabled = false;
                et_inv_remark.Enabled = false;

                lv_product.Enabled = false;
                button_add_product.Enabled = false;

                lout_invoice.Enabled = false;
            }
            #endregion
        }
        
        private void Clear_After_Send()
        {
            et_ord_remark.Text = "";
            tv_ref_no.Text = "";
            if (MyStatic_Class._sales_order._product_list != null)
            {
                MyStatic_Class._sales_order._product_list.Clear();
            }

            Populate_ListView();
        }
        /// <summary>
        /// Collects the form into a Sales_BO; any exception stops filling at that step, so fields
        /// after the failing one keep Sales_BO's starting values and the callers' checks see that.
        /// </summary>
        private Sales_BO Get_SalesOrder_Object()
        {
            Sales_BO bo = new Sales_BO();
            try
            {
                bo._s_id = tv_ref_no.Text.Trim();
                bo._i_date = tv_inv_date.Text.Trim();
                bo._d_date = tv_del_date.Text.Trim();
                bo._rmk_order = et_ord_remark.Text.Trim();
                bo._rmk_invoice = et_inv_remark.Text.Trim();

                // SelectedItemPosition is -1 when a spinner has no selection, which throws here
                // and skips everything below, including the XML string.
                bo._paymode_id = list_paymode[spinner_pay_mode.SelectedItemPosition]._Code;
                bo._inv_type_id = list_invtype[spinner_invtype.SelectedItemPosition]._Code;
                // The warehouse has its own try so that an empty or unselected warehouse spinner
                // does not stop the product list and customer from being read.
                try
                {
                    bo._wh_id = list_warehouse[spinner_warehouse.SelectedItemPosition]._Code;
                }
                catch (Exception) { }
                bo._c_code = _me._cc;
                bo._User_Id = _me._uid;

                bo._product_list = MyStatic_Class._sales_order._product_list;

                bo._xml_str = Get_XmlString_From_Object(bo);
                // A blank reference number means the order has not been saved yet: 1 creates it, 2
                // updates the existing one; action handlers may override this.
                bo._op = tv_ref_no.Text.Trim() == "" ? 1 : 2;

                // Read last; with no customer selected, _clist[0] throws into the catch and _cid
                // keeps its starting value.
                bo._cid = _clist[0]._cid; 
            }
            catch (Exception)
            {

            }
            return bo;
        }
        /// <summary>
        /// Flattens the product lines into a DataTable with one row per product and converts it to
        /// XML through MyCommon_BLL; a null product list throws here and is caught by the caller.
        /// </summary>
        private string Get_XmlString_From_Object(Sales_BO bo)
        {
            DataTable product_dt = new DataTable();
            product_dt.Columns.Add(new DataColumn("pro_id"));
            product_dt.Columns.Add(new DataColumn("sale_qty"));
            product_dt.Columns.Add(new DataColumn("vat"));
            product_dt.Columns.Add(new DataColumn("rate"));
            product_dt.Columns.Add(new DataColumn("discount"));
            product_dt.Columns.Add(new DataColumn("bonus"));
            product_dt.Columns.Add(new DataColumn("discount_id"));
            
            int n = 0;

            foreach (OR_Product_BO e in bo._product_list)
            {
                // A row is added with 1 in its first column, then every used cell is set by index
                // n, which always matches the new row because rows are only added here.
                product_dt.Rows.Add(new object[]{
                1});

                product_dt.Rows[n]["pro_id"] = e._pid;
                product_dt.Rows[n]["sale_qty"] = e._qty;
                product_dt.Rows[n]["vat"] = e._vat;
                product_dt.Rows[n]["rate"] = e._rate;
                product_dt.Rows[n]["discount"] = e._dis;
                product_dt.Rows[n]["discount_id"] = e._discount_id;
                n++;
            }
            // With no products the table has only columns; the callers treat the resulting string,
            // MyStatic_Class.Default_Xml_String, as "no product".
            return new MyCommon_BLL().Get_XmlString_From_DataTable(product_dt);
        }

        /// <summary>
        /// Redraws the product list and totals from the shared static list; with a null list it
        /// shows no adapter change, zero items and an amount of 0.00.
        /// </summary>
        private void Populate_ListView()
        {
            try
            {
                decimal temp_grandtot;
                temp_grandtot = 0;
                tv_total_items.Text = "Total Items : 0";

                list_product = new List<OR_Product_BO>();
                // Points at the static list instead of copying it, so later changes to it show up
                // on the next redraw.
                list_product = MyStatic_Class._sales_order._product_list;
                if (list_product != null)
                {
                    list_product = MyStatic_Class._sales_order._product_list;
                    adapter_listview = new OR_Adapter_Listview_Product(this, Resource.Layout.or_style_product, list_product,2);
                    lv_product.Adapter = adapter_listview;

                    foreach (OR_Product_BO bo in list_product)
                    {
                        // The amount is the sum of each line's _net_amt; two lines of 120.50 and
                        // 79.25 give 199.75.
                        temp_grandtot += bo._net_amt;
                    }
                    tv_total_items.Text = "Total Items : " + list_product.Count.ToString();
                }

                // Rounds with Math.Round's default to-even rule and formats with two decimals and
                // the current culture's group separator, so 1234.5 shows as "Amount : 1,234.50"
                // under en-US.
                tv_grand_total.Text = "Amount : " + Math.Round(temp_grandtot, 2).ToString("N2");

                MyCommon_BLL myBLL = new MyCommon_BLL();

                // Converts the screen height from pixels to density-independent units, e.g. 1920
                // px at density 3.0 gives 640, and passes it to setListViewHeightBasedOnChildren
                // as the height bound for the product list.
                int height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                myBLL.setListViewHeightBasedOnChildren(lv_product, height);
                lv_product.NestedScrollingEnabled = true;
            }
            catch (Exception) { }
        }

    }
}
