/*
 * Lets the user enter, load, cancel or delete a supplier purchase (supplier, warehouse, date,
 * remark and product list) and sends it to the web service through Set_Supplier_Purchase. The
 * product list lives in the shared MyStatic_Class._sales_order._product_list. Product screens
 * started with request code 100 work on that list, and Populate_ListView reads it back to draw the
 * list and totals. Get_SalesOrder_Object turns the screen into a Purchase_BO, with products
 * serialised to XML by Get_XmlString_From_Object, and the send, cancel and delete handlers
 * validate that object before sending. FindViews must run first in OnCreate, since every later
 * step uses the views and the user record it loads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Runtime;
using Views = Android.Views;
using System.IO;
using BO;
using System.Globalization;
using Android.Views;
using Android.Graphics.Drawables;
using BO;
using ERP;
using Android.Graphics;

namespace ERP
{
    [Activity(Label = "Sales Order",
                        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Supplier_Purchase_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region VIEWS DECLARATION
        Spinner spinner_supplier, spinner_warehouse;
        Button button_add_product;
        TextView tv_grand_total, tv_total_items, tv_ref_no, tv_date;
        EditText et_remark;
        ListView lv_product;
        OR_Adapter_Listview_Product_Purchase adapter_listview;
        /// <summary>
        /// Supplier and warehouse lists in the same order as their spinners. Spinner positions
        /// index into them, and Populate_Purchase_Info searches them for codes.
        /// </summary>
        List<BO.Master_BO> list_supplier, list_warehouse;
        /// <summary>
        /// After Populate_ListView runs this refers to the shared product list, so item clicks
        /// index the same list the adapter shows.
        /// </summary>
        List<BO.OR_Product_BO> list_product;
        Button btn_search, btn_undo, btn_delete, btn_send, btn_cancel, btn_approve;
        /// <summary>
        /// Option records which date field the picker targets; this screen has only tv_date, so
        /// UpdateDisplay does not read it.
        /// </summary>
        DatePickerFragment dialog; private int Option;
        LT_User_Access_BO _me = new LT_User_Access_BO();
        string _from_option = "";
        /// <summary>
        /// Reference of a purchase to load, read from the "ref_no" extra; OnCreate loads it only
        /// when the option is "2".
        /// </summary>
        string _sales_id = "0";
        string _cid = "";
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Supplier_Purchase);
            _sales_id = Intent.GetStringExtra("ref_no");
            _from_option = Intent.GetStringExtra("option");
            FindViews();
            Initial_View();
            Populate_ListView();
            HandleEvents();
            // Clear_View resets buttons and fields and empties the shared product list. A purchase
            // requested with option "2" is then loaded on top of the cleared view.
            Clear_View();
            if (_from_option == "2")
            {
                Populate_Purchase_Info(_sales_id);
            }
        }
        private void FindViews()
        {
            DataBase Db = new DataBase();
            _me = Db.LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_store_name).Text = "Purchase Entry";
            spinner_supplier = FindViewById<Spinner>(Resource.Id.spinner_supplier);
            spinner_warehouse = FindViewById<Spinner>(Resource.Id.spinner_warehouse);
            lv_product = FindViewById<ListView>(Resource.Id.lv_product);
            tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
            tv_grand_total = FindViewById<TextView>(Resource.Id.tv_grand_total);
            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            et_remark = FindViewById<EditText>(Resource.Id.et_remark);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            button_add_product = FindViewById<Button>(Resource.Id.btn_add_product);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_cancel = FindViewById<Button>(Resource.Id.btn_cancel);
            btn_approve = FindViewById<Button>(Resource.Id.btn_approve);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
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
                // These lists are read separately from the spinner loads below, so both sources
                // must return the same order for positions to match.
                list_warehouse = new ERP.TempDatabase_Update().Get_Warehouse_List();
                list_supplier = new ERP.TempDatabase_Update().Get_Supplier_List();

                LT_Load_Spinner spin = new LT_Load_Spinner();
                spin.LT_Load_Supplier(this, spinner_supplier);
                spin.LT_Load_Warehouse(this, spinner_warehouse);
            }
            catch (Exception ex)
            {

            }
        }
        private void Clear_View()
        {
            try
            {
                // New-entry state: only search and send are visible, and undo and delete reappear
                // once a purchase is loaded.
                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_cancel.Visibility = ViewStates.Gone;
                btn_approve.Visibility = ViewStates.Gone;
                btn_search.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                spinner_supplier.Enabled = true;
                et_remark.Enabled = true;
                lv_product.Enabled = true;
                button_add_product.Enabled = true;
                tv_ref_no.Text = "";
                et_remark.Text = "";
                tv_grand_total.Text = "Amount : 0.0";
                tv_total_items.Text = "Total Items : 0";
                tv_date.Text = _me._login_date.ToString();
                // Clearing the shared list in place also empties it for anything still holding the
                // same list object, such as list_product.
                if (MyStatic_Class._sales_order._product_list != null)
                    MyStatic_Class._sales_order._product_list.Clear();
                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }
        private void HandleEvents()
        {
            button_add_product.Click += Button_add_product_Click;
            btn_send.Click += Btn_send_Click;
            btn_search.Click += Btn_search_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
            btn_cancel.Click += Btn_Cancel_Click;
            lv_product.ItemClick += Lv_product_ItemClick;
            tv_date.Click += delegate
            {
                ShowDatePickerDialog(tv_date, 1);
            };
        }
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                // The date text is parsed here, so it must hold a date Convert.ToDateTime can
                // read, such as the yyyy-MM-dd text UpdateDisplay writes.
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;
            dialog.Show(this.FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android passes a zero-based month, so picking March gives 2, stored as 3.
            DateTime selectedDate = new DateTime(year, (monthOfYear + 1), dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }
        private async void Populate_Purchase_Info(string sales_id)
        {
            try
            {
                BO.Purchase_BO bo = new BO.Purchase_BO();
                bo._cc = _me._cc;
                // Only the reference carries a value; the other filters are sent empty or as "0".
                bo._fr_dt = "";
                bo._to_dt = "";
                bo._sid = "";
                bo._wh_id = "";
                bo._prdid = "0";
                bo._type_id = "0";
                bo._op = "1";
                bo._ref = sales_id;
                // The reference is shown before the request, so it stays on screen even if loading
                // fails, and Get_SalesOrder_Object then picks operation "2".
                tv_ref_no.Text = bo._ref;

                List<BO.Purchase_BO> sales_list = new List<BO.Purchase_BO>();
                // The method is async void, so OnCreate and OnActivityResult return before the
                // purchase appears; the view is filled when this await completes.
                sales_list = await new LT_WebService_Access().Get_Supplier_Purchase(bo);
                BO.Purchase_BO bo_purchase = new BO.Purchase_BO();
                // An empty result shows a message and leaves the view as it was; otherwise only
                // the first returned purchase is used.
                if (sales_list.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "No purchase found.");
                    return;
                }
                bo_purchase = sales_list[0];

                //this block is for set supplier
                try
                {
                    // The spinner moves to the first entry whose code equals the purchase's
                    // supplier code; with no match the selection is unchanged. The warehouse block
                    // below works the same way.
                    for (int i = 0; i < list_supplier.Count; i++)
                    {
                        if (bo_purchase._sid.Equals(list_supplier[i]._Code))
                        {
                            spinner_supplier.SetSelection(i);
                            break;
                        }
                    }
                }
                catch
                {

                }

                //this block is for set warehouse
                try
                {
                    for (int i = 0; i < list_warehouse.Count; i++)
                    {
                        if (bo_purchase._wh_id.Equals(list_warehouse[i]._Code))
                        {
                            spinner_warehouse.SetSelection(i);
                            break;
                        }
                    }
                }
                catch
                {

                }

                // The loaded product list replaces the shared list, so later product edits and
                // sends work on it.
                MyStatic_Class._sales_order._product_list = bo_purchase._product_list;
                Populate_ListView();
                et_remark.Text = bo_purchase._rmk;
                tv_date.Text = bo_purchase._date;
                btn_undo.Visibility = ViewStates.Visible;
                btn_delete.Visibility = ViewStates.Visible;
            }
            catch (Exception)
            {

            }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            // Confirmation dialog: the send runs only in the yes handler, and no just dismisses.
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);
            Views.View customView = LayoutInflater.Inflate(Resource.Layout.MyMessageLayout, null);
            var btnYes = customView.FindViewById<Button>(Resource.Id.btn_yes);
            var btnNo = customView.FindViewById<Button>(Resource.Id.btn_no);
            var tv_title = customView.FindViewById<TextView>(Resource.Id.tv_message_title);
            var tv_message = customView.FindViewById<TextView>(Resource.Id.tv_message);
            tv_title.Text = "Send Info"; tv_message.Text = "Do you want to Send ?";

            dialogBuilder.SetView(customView);
            AlertDialog dialog = dialogBuilder.Create();
            dialog.Show();

            btnYes.Click += (s, ev) =>
            {
                dialog.Dismiss();
                bool _is_Ok = true;
                BO.Result_BO bo = new BO.Result_BO();
                BO.Purchase_BO _bo_insert = new BO.Purchase_BO();
                // Get_SalesOrder_Object catches its own errors, so a failed build can leave _xml
                // null and the ids unset; the checks below test for null XML and "0" ids.
                _bo_insert = Get_SalesOrder_Object();
                // Every check runs and each overwrites the message. When several fail, the last
                // one's message is shown: no products plus warehouse code "0" shows the warehouse
                // check's text.
                if (_bo_insert._xml == MyStatic_Class.Default_Xml_String || _bo_insert._xml == null)
                {
                    bo._Message = "No product found. please add product first."; _is_Ok = false;
                }
                if (_bo_insert._sid == "0")
                {
                    bo._Message = "No customer found."; _is_Ok = false;
                }
                if (_bo_insert._wh_id == "0")
                {
                    bo._Message = "No pay mode found."; _is_Ok = false;
                }

                if (_is_Ok)
                {
                    // The request is made synchronously inside the click handler. Success clears
                    // the screen for a new entry, and failure keeps the entries on screen.
                    bo = new LT_WebService_Access().Set_Supplier_Purchase(_bo_insert);
                    if (bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                        Clear_View();
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bo._Message);
                    }
                }
                else
                {
                    new MyMessageForm().Information_Message_Toast(this, bo._Message);
                }
            };
            btnNo.Click += (s, ev) =>
            {
                dialog.Dismiss();
            };
        }
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);
            Views.View customView = LayoutInflater.Inflate(Resource.Layout.MyMessageLayout, null);
            var btnYes = customView.FindViewById<Button>(Resource.Id.btn_yes);
            var btnNo = customView.FindViewById<Button>(Resource.Id.btn_no);
            var tv_title = customView.FindViewById<TextView>(Resource.Id.tv_message_title);
            var tv_message = customView.FindViewById<TextView>(Resource.Id.tv_message);
            tv_title.Text = "Info"; tv_message.Text = "Do you want to cancel ?";

            dialogBuilder.SetView(customView);
            AlertDialog dialog = dialogBuilder.Create();
            dialog.Show();

            btnYes.Click += (s, ev) =>
            {
                dialog.Dismiss();
                bool _is_Ok = true;
                BO.Result_BO bo = new BO.Result_BO();
                BO.Purchase_BO _bo_insert = new BO.Purchase_BO();
                _bo_insert = Get_SalesOrder_Object();
                if (_bo_insert._xml == MyStatic_Class.Default_Xml_String || _bo_insert._xml == null)
                {
                    bo._Message = "No product found. please add product first."; _is_Ok = false;
                }
                if (_bo_insert._sid == "0")
                {
                    bo._Message = "No customer found."; _is_Ok = false;
                }
                if (_bo_insert._wh_id == "0")
                {
                    bo._Message = "No warehouse found."; _is_Ok = false;
                }
                // Operation "6" replaces the "1" or "2" set by Get_SalesOrder_Object, and it is
                // sent only when every check above passed.
                _bo_insert._op = "6";
                if (_is_Ok)
                {
                    bo = new LT_WebService_Access().Set_Supplier_Purchase(_bo_insert);
                    if (bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                        try
                        {
                            // After a successful cancel the screen finishes with Result.Ok. The
                            // intent's target class depends on whether the option equals the
                            // delivery_pending name.
                            if (_from_option == MyEnum.Order.delivery_pending.ToString())
                            {
                                Intent intent = new Intent(this, typeof(OR_SalesOrder_Inv_To_Delivery_Activity));
                                SetResult(Result.Ok, intent);
                                Finish();
                            }
                            else
                            {
                                Intent intent = new Intent(this, typeof(OR_SalesOrder_To_Invoice_Activity));
                                SetResult(Result.Ok, intent);
                                Finish();
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bo._Message);
                    }
                }
                else
                {
                    new MyMessageForm().Information_Message_Toast(this, bo._Message);
                }
            };
            btnNo.Click += (s, ev) =>
            {
                dialog.Dismiss();
            };
        }
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            Clear_View();
        }
        private void Btn_search_Click(object sender, EventArgs e)
        {
            // The search screen returns the chosen reference under "ref_no" with request code 1,
            // which OnActivityResult handles.
            Intent intent = new Intent(this, typeof(OR_Supplier_Purchase_Search_Activity));
            intent.PutExtra("option", _from_option);
            StartActivityForResult(intent, 1);
        }
        private void Btn_delete_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);
            Views.View customView = LayoutInflater.Inflate(Resource.Layout.MyMessageLayout, null);
            var btnYes = customView.FindViewById<Button>(Resource.Id.btn_yes);
            var btnNo = customView.FindViewById<Button>(Resource.Id.btn_no);
            var tv_title = customView.FindViewById<TextView>(Resource.Id.tv_message_title);
            var tv_message = customView.FindViewById<TextView>(Resource.Id.tv_message);
            tv_title.Text = "Delete Info"; tv_message.Text = "Do you want to delete order ?";

            dialogBuilder.SetView(customView);
            AlertDialog dialog = dialogBuilder.Create();
            dialog.Show();

            btnYes.Click += (s, ev) =>
            {
                dialog.Dismiss();
                bool _is_Ok = true;
                BO.Result_BO bo = new BO.Result_BO();
                BO.Purchase_BO _bo_insert = new BO.Purchase_BO();
                _bo_insert = Get_SalesOrder_Object();
                // Delete sends operation "3" after the same supplier and warehouse checks; its
                // product check compares only against Default_Xml_String.
                _bo_insert._op = "3";
                if (_bo_insert._xml == MyStatic_Class.Default_Xml_String)
                {
                    bo._Message = "No product found."; _is_Ok = false;
                }
                if (_bo_insert._sid == "0")
                {
                    bo._Message = "No customer found."; _is_Ok = false;
                }
                if (_bo_insert._wh_id == "0")
                {
                    bo._Message = "No warehouse found."; _is_Ok = false;
                }
                if (_is_Ok)
                {
                    bo = new LT_WebService_Access().Set_Supplier_Purchase(_bo_insert);
                    if (bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                        Clear_View();
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bo._Message);
                    }
                }
                else
                {
                    new MyMessageForm().Information_Message_Toast(this, bo._Message);
                }
            };
            btnNo.Click += (s, ev) =>
            {
                dialog.Dismiss();
            };
        }
        private void Button_add_product_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_ProductInfo_Activity));
            // Option 3 and request code 100 are shared with the item-click path, and both return
            // to OnActivityResult, which redraws from the shared list.
            intent.PutExtra("option", 3);
            StartActivityForResult(intent, 100);
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode,data);
            // Request 100 redraws for any result code, so the list and totals are re-read from the
            // shared list each time a product screen returns.
            if (requestCode == 100)
            {
                Populate_ListView();
            }
            if (requestCode == 1 && resultCode == Result.Ok)
            {
                // A searched purchase is written over the current view without clearing it first.
                string sales_id = data.GetStringExtra("ref_no");
                Populate_Purchase_Info(sales_id);
            }
        }
        private void Populate_ListView()
        {
            try
            {
                // Amount is the sum of qty times rate, rounded to two places. For example, qty 3
                // at 10.5 plus qty 1 at 4 shows "Amount : 35.50". With no shared list the counters
                // show zero and the previous adapter stays.
                decimal grand_total = 0;
                tv_total_items.Text = "Total Items : 0";
                list_product = new List<OR_Product_BO>();
                list_product = MyStatic_Class._sales_order._product_list;
                if (list_product != null)
                {
                    list_product = MyStatic_Class._sales_order._product_list;
                    adapter_listview = new OR_Adapter_Listview_Product_Purchase(this, Resource.Layout.OR_Listview_Product, list_product, 3);
                    lv_product.Adapter = adapter_listview;

                    foreach (BO.OR_Product_BO bo in list_product)
                    {
                        grand_total = grand_total + (bo._qty * bo._rate);
                    }
                    tv_total_items.Text = "Total Items : " + list_product.Count.ToString();
                }
                tv_grand_total.Text = "Amount : " + Math.Round(grand_total, 2).ToString("N2");
                lv_product.NestedScrollingEnabled = true;
            }
            catch (Exception)
            {

            }
        }
        private void Lv_product_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The click position indexes list_product, the list the adapter was built from.
            BO.OR_Product_BO bo = list_product[e.Position];
            Intent intent = new Intent(this, typeof(OR_Supplier_Purchase_Product_Details_Activity));
            intent.PutExtra("prdid", bo._pid);
            intent.PutExtra("option", 3);
            StartActivityForResult(intent, 100);
        }
        private string Get_XmlString_From_Object(BO.Purchase_BO bo)
        {
            // One row per product with pro_id, qty and rate columns. Rows.Add(1) creates the row
            // (putting 1 in pro_id), the assignments then overwrite it, and a tracks the row
            // index.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("pro_id"));
            dt.Columns.Add(new DataColumn("qty"));
            dt.Columns.Add(new DataColumn("rate"));

            int a = 0;
            // A null product list throws here, and the caller's catch leaves _xml null.
            foreach (BO.OR_Product_BO obo in bo._product_list)
            {
                dt.Rows.Add(1);
                dt.Rows[a]["pro_id"] = obo._pid;
                dt.Rows[a]["qty"] = obo._qty;
                dt.Rows[a]["rate"] = obo._rate;
                a++;
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }
        private Purchase_BO Get_SalesOrder_Object()
        {
            BO.Purchase_BO bo = new BO.Purchase_BO();
            try
            {
                bo._ref = tv_ref_no.Text.Trim();
                bo._date = tv_date.Text.Trim();
                bo._rmk = et_remark.Text.Trim();
                // Codes come from the lists at the spinner positions. An exception here skips the
                // remaining assignments, including the XML and operation.
                bo._sid = list_supplier[spinner_supplier.SelectedItemPosition]._Code;
                bo._wh_id = list_warehouse[spinner_warehouse.SelectedItemPosition]._Code;
                bo._cc = _me._cc;
                bo._uid = _me._uid;
                bo._product_list = MyStatic_Class._sales_order._product_list;
                bo._xml = Get_XmlString_From_Object(bo);
                // Operation "1" when no reference is shown and "2" when one is; cancel and delete
                // overwrite it afterwards.
                bo._op = tv_ref_no.Text.Trim() == "" ? "1" : "2";
            }
            catch (Exception)
            {

            }
            return bo;

        }
        /// <summary>
        /// Empties the remark, the reference and the shared product list, then redraws, leaving
        /// spinners, date and buttons as they are.
        /// </summary>
        private void Clear_After_Send()
        {
            et_remark.Text = "";
            tv_ref_no.Text = "";
            if (MyStatic_Class._sales_order._product_list != null)
            {
                MyStatic_Class._sales_order._product_list.Clear();
            }
            Populate_ListView();
        }
        public override void OnBackPressed()
        {
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);
            Views.View customView = LayoutInflater.Inflate(Resource.Layout.MyMessageLayout, null);
            var btnYes = customView.FindViewById<Button>(Resource.Id.btn_yes);
            var btnNo = customView.FindViewById<Button>(Resource.Id.btn_no);
            var tv_title = customView.FindViewById<TextView>(Resource.Id.tv_message_title);
            var tv_message = customView.FindViewById<TextView>(Resource.Id.tv_message);
            tv_title.Text = "Back Info"; tv_message.Text = "Do you want to back?";

            // Back asks for confirmation only when the option equals the new_order name; other
            // options leave at once.
            if (_from_option == MyEnum.Order.new_order.ToString())
            {
                dialogBuilder.SetView(customView);
                AlertDialog dialog = dialogBuilder.Create();
                dialog.Show();

                btnYes.Click += (s, ev) =>
                {
                    dialog.Dismiss();
                    base.OnBackPressed();
                };
                btnNo.Click += (s, ev) =>
                {
                    dialog.Dismiss();
                };
            }
            else
            {
                base.OnBackPressed();
            }
        }

    }
}
