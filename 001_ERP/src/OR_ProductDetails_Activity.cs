/*
 * Shows one product as an editable order line and keeps the line's totals up to date. OnCreate
 * reads the product id and an option from the Intent. Populate_Product_Details looks the product
 * up in the shared sales order's product list first, then in MyStatic_Class._list_product_pbo.
 * Every change to the five inputs runs Populate_Total, which writes the rounded net amount into
 * prd_bo. Btn_order_Click copies that amount, with the parsed inputs, into the order list, and
 * Btn_cancel_Click removes the entry with the same id from the order list.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Globalization;
using BO;
using Android.Content;
using Android.Content.PM;
using ERP;
using Java.Util;

namespace ERP
{
    /// <summary>
    /// Because ScreenSize and Orientation are declared as handled configuration changes, rotating
    /// the device does not recreate the activity, so typed values and prd_bo survive rotation.
    /// </summary>
    [Activity(Label = "Product Details", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class OR_ProductDetails_Activity : Activity
    {
        TextView tv_product_name, tv_type_name, tv_unit_name;
        EditText et_sale_qty, et_vat, et_rate, et_bns_qty, et_discount;
        TextView tv_total_sales_amount, tv_total_discount_amount, tv_sales_after_discount, tv_total_vat_amt, tv_net_sales_amount;
        TextView tv_discount_type;
        Button btn_cancel, btn_order;
        string _prd_id;
        int Option;
        decimal bonus_percentage = 0;
        LinearLayout lout_button;
        /// <summary>
        /// This is the product being shown. Populate_Product_Details replaces it, Populate_Total
        /// writes its _net_amt, Btn_order_Click reads that _net_amt, and its _discount_id chooses
        /// how the discount is computed.
        /// </summary>
        OR_Product_BO prd_bo = new OR_Product_BO();

        protected override void OnCreate(Bundle savedInstanceState)
        {

            // The layout draws its own header (lout_header, themed in FindViews), so the platform
            // action bar is hidden.
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.OR_ProductDetails_Layout);
            // The product id is used as a string match against _pid in both shared lists.
            _prd_id = Intent.GetStringExtra("prdid");
            // Option defaults to 1 when the caller passes no "option" extra.
            Option = Intent.GetIntExtra("option", 1);
            // FindViews must run first because HandleEvents and Populate_Product_Details both use
            // the view fields it assigns.
            FindViews();
            HandleEvents();

            // This runs after the handlers are attached, so setting each field's text also fires
            // Populate_Total.
            Populate_Product_Details(_prd_id.ToString());
        }

        private void FindViews()
        {
            try
            {
                FindViewById<TextView>(Resource.Id.tv_headerText).Text = "Product Details";
                tv_product_name = FindViewById<TextView>(Resource.Id.tv_product_name);
                tv_type_name = FindViewById<TextView>(Resource.Id.tv_tp_name);
                tv_unit_name = FindViewById<TextView>(Resource.Id.tv_unit_name);
                et_sale_qty = FindViewById<EditText>(Resource.Id.et_sales_qty);
                et_vat = FindViewById<EditText>(Resource.Id.et_vat);
                et_rate = FindViewById<EditText>(Resource.Id.et_rate);
                et_bns_qty = FindViewById<EditText>(Resource.Id.et_bonus_qty);
                et_discount = FindViewById<EditText>(Resource.Id.et_discount);
                tv_total_sales_amount = FindViewById<TextView>(Resource.Id.tv_totalSalesAmount);
                tv_total_discount_amount = FindViewById<TextView>(Resource.Id.tv_totalDiscountAmount);
                tv_sales_after_discount = FindViewById<TextView>(Resource.Id.tv_saleAfterDiscount);
                tv_total_vat_amt = FindViewById<TextView>(Resource.Id.tv_totalVatAmount);
                tv_net_sales_amount = FindViewById<TextView>(Resource.Id.tv_netSalesAmount);
                tv_discount_type = FindViewById<TextView>(Resource.Id.tv_discountType);
                btn_cancel = FindViewById<Button>(Resource.Id.btn_cancel);
                btn_order = FindViewById<Button>(Resource.Id.btn_order);
                lout_button = FindViewById<LinearLayout>(Resource.Id.lout_button);



                // With Option 4 the button row is hidden, so neither order nor cancel can be
                // reached and the screen only displays the product.
                if (Option == 4)
                {
                    lout_button.Visibility = ViewStates.Gone;
                }
                else
                {
                    lout_button.Visibility = ViewStates.Visible;
                }

                // Focus is given to the scroll view so that no EditText holds focus when the
                // screen opens.
                FindViewById<ScrollView>(Resource.Id.scv_product_details).RequestFocus();

            }
            catch (Exception ex)
            {
            }

            // This is a separate try block, so a failure in theming cannot undo or skip the view
            // lookups above.
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_header));
                CultureInfo myCult = new CultureInfo("en-US", false);
                TextInfo myTI = myCult.TextInfo;
                string myHead = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_headerText).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            // All five inputs share one handler, so editing any of them recomputes every total.
            et_sale_qty.TextChanged += Et_sale_qty_TextChanged;
            et_rate.TextChanged += Et_sale_qty_TextChanged;
            et_vat.TextChanged += Et_sale_qty_TextChanged;
            et_bns_qty.TextChanged += Et_sale_qty_TextChanged;
            et_discount.TextChanged += Et_sale_qty_TextChanged;
            btn_order.Click += Btn_order_Click;
            btn_cancel.Click += Btn_cancel_Click;
        }

        /// <summary>
        /// Removes the order entry whose _pid equals this screen's id. The loop stops right after
        /// Remove because changing a List ends its enumeration. The toast and Result.Ok are sent
        /// even when no entry matched.
        /// </summary>
        private void Btn_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                List<OR_Product_BO> _prd_list = new List<OR_Product_BO>();

                _prd_list = MyStatic_Class._sales_order._product_list;
                if (MyStatic_Class._sales_order._product_list != null)
                {
                    _prd_list = MyStatic_Class._sales_order._product_list;

                    foreach (var _prdList in _prd_list)
                    {
                        if (_prdList._pid == _prd_id)
                        {
                            _prd_list.Remove(_prdList);
                            break;
                        }
                    }
                }
                MyStatic_Class._sales_order._product_list = _prd_list;
                Android.Widget.Toast.MakeText(this, "Successfully removed from your order list.", Android.Widget.ToastLength.Short).Show();
                SetResult(Result.Ok);
                Finish();

            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Saves the line into the shared order. A quantity that converts to 0 is rejected before
        /// anything is changed.
        /// </summary>
        private void Btn_order_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim()) == 0)
                {
                    Toast.MakeText(this, "Please enter valid sales quantity.", ToastLength.Long).Show();
                    return;
                }

                List<OR_Product_BO> _prd_list = new List<OR_Product_BO>();
                OR_Product_BO prod_bo = new OR_Product_BO();

                _prd_list = MyStatic_Class._sales_order._product_list;

                Boolean _IsProductExists = false;
                if (_prd_list.Count > 0)
                {
                    foreach (var _prdList in _prd_list)
                    {
                        if (_prdList._pid == _prd_id)
                        {
                            _IsProductExists = true;
                            _prdList._rate = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim());
                            _prdList._vat = new MyCommon_BLL().Convert_Decimal_Value(et_vat.Text.Trim());
                            _prdList._qty = new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                            _prdList._dis = new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim());
                            _prdList._bns = new MyCommon_BLL().Convert_Decimal_Value(et_bns_qty.Text.Trim());
                            // The net amount is not recomputed here; it is the value the last
                            // Populate_Total run stored in prd_bo.
                            _prdList._net_amt = prd_bo._net_amt;

                            break;
                        }

                    }

                }


                // When the product is not yet in the order, the catalog entry with the same id
                // gets the input values and is appended. If no catalog entry matches, nothing is
                // added, but the success toast still shows.
                if (!_IsProductExists)
                {
                    foreach (var _prodList in MyStatic_Class._list_product_pbo)
                    {
                        if (_prd_id.ToString() == _prodList._pid)
                        {
                            prod_bo = _prodList;
                            prod_bo._rate = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim());
                            prod_bo._vat = new MyCommon_BLL().Convert_Decimal_Value(et_vat.Text.Trim());
                            prod_bo._qty = new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                            prod_bo._dis = new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim());
                            prod_bo._bns = new MyCommon_BLL().Convert_Decimal_Value(et_bns_qty.Text.Trim());
                            prod_bo._net_amt = prd_bo._net_amt;
                            _prd_list.Add(prod_bo);
                            break;
                        }

                    }
                }

                MyStatic_Class._sales_order._product_list = _prd_list;
                Toast.MakeText(this, "Product added succesfully.", ToastLength.Short).Show();
                Finish();

            }
            catch (Exception ex)
            {
            }
        }

        private void Et_sale_qty_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            Populate_Total();
        }

        /// <summary>
        /// Recomputes the line totals from the inputs. By default the discount is a per-unit amount
        /// times the quantity. When _discount_id is "2", it is instead a percentage of the sales
        /// amount. Example: rate 50, qty 4, discount 5, VAT 15 gives sales 200, discount 20, 180
        /// after discount, VAT 27 and net 207. With discount type "2" the same inputs give discount
        /// 10, 190 after discount, VAT 28.50 and net 218.50.
        /// </summary>
        private void Populate_Total()
        {
            try
            {
                decimal salesAmount = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim()) * new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                decimal discountAmount = new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim()) * new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());

                if (prd_bo._discount_id == "2")
                {
                    discountAmount = Math.Round(salesAmount * (new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim()) / 100), 2);
                }
                decimal saleAfterDiscount = salesAmount - discountAmount;
                // VAT is charged on the amount after discount, not on the gross sales amount.
                decimal vatAmount = Math.Round((saleAfterDiscount) * (new MyCommon_BLL().Convert_Decimal_Value(et_vat.Text.Trim()) / 100), 2);

                tv_total_sales_amount.Text = Math.Round(salesAmount, 2).ToString("N2");
                tv_total_discount_amount.Text = Math.Round(discountAmount, 2).ToString("N2");
                tv_sales_after_discount.Text = Math.Round(saleAfterDiscount, 2).ToString("N2");
                tv_total_vat_amt.Text = Math.Round(vatAmount, 2).ToString("N2");
                tv_net_sales_amount.Text = Math.Round((saleAfterDiscount + vatAmount), 2).ToString("N2");
                // The net amount is kept on prd_bo so that Btn_order_Click can copy it without
                // recomputing.
                prd_bo._net_amt = Math.Round((saleAfterDiscount + vatAmount), 2);

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The order list is searched first, so a product already in the order reopens with its
        /// saved quantity, rate and discount. Otherwise the catalog entry is used. If the order
        /// list is null, the loop throws and the catch leaves the fields empty.
        /// </summary>
        private void Populate_Product_Details(string _prd_id)
        {
            try
            {
                prd_bo = new OR_Product_BO();

                Boolean _IsOrderPrdExists = false;
                foreach (var _prodList in MyStatic_Class._sales_order._product_list)
                {
                    if (_prd_id.ToString() == _prodList._pid)
                    {
                        _IsOrderPrdExists = true;
                        prd_bo = _prodList;
                        break;
                    }

                }

                if (!_IsOrderPrdExists)
                {
                    foreach (var _prodList in MyStatic_Class._list_product_pbo)
                    {
                        if (_prd_id.ToString() == _prodList._pid)
                        {
                            prd_bo = _prodList;
                            break;
                        }

                    }
                }

                if (prd_bo != null)
                {
                    tv_product_name.Text = prd_bo._pnm;
                    tv_unit_name.Text = prd_bo._unm;
                    tv_type_name.Text = prd_bo._tnm;
                    // A stored quantity of 0 is shown as 1, so a product not yet ordered starts at
                    // one unit.
                    et_sale_qty.Text = prd_bo._qty == 0 ? "1" : prd_bo._qty.ToString();
                    et_rate.Text = prd_bo._rate.ToString(); ;
                    et_vat.Text = prd_bo._vat.ToString();
                    et_bns_qty.Text = prd_bo._bns.ToString();
                    et_discount.Text = prd_bo._dis.ToString();
                    tv_discount_type.Text = prd_bo._discount_nm;
                    
                    // Totals are computed once more after all the fields are filled, so the totals
                    // shown match the loaded values.
                    Populate_Total();
                }

            }
            catch (Exception ex)
            {
            }
        }

    }
}
