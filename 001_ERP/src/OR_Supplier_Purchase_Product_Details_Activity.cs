/*
 * Shows one product's name, type, unit, quantity and rate, keeps a live net amount of rate times
 * quantity, and edits the shared order product list in MyStatic_Class._sales_order. On start the
 * product is looked up first in that order list and then in MyStatic_Class._list_product_pbo, so a
 * product already on the order opens with its saved quantity and rate. The order button replaces
 * the entry with the same id or appends a new one. The cancel button removes every entry with that
 * id. Both rebuild the list and assign it back rather than editing it in place. Exceptions in
 * these steps are caught and ignored, leaving the screen as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ERP;
using ERP;
using BO;
using Android.Net;

using System.Globalization;
using BO;
using ERP;
using ERP;

namespace ERP
{
    [Activity(Label = "Product Details", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Supplier_Purchase_Product_Details_Activity : Activity
    {
        #region Global Variables

        TextView tv_product_name, tv_type_name, tv_unit_name;
        EditText et_qty, et_rate;
        TextView tv_net_amount;
        Button btn_cancel, btn_order;
        /// <summary>
        /// Product id from the "prdid" extra; every lookup, replace and remove on this screen
        /// matches it against _pid.
        /// </summary>
        string _prd_id;
        /// <summary>
        /// Screen mode from the "option" extra, 1 when absent; only the value 4 is checked, and it
        /// hides the button row so nothing can be saved or removed from here.
        /// </summary>
        int Option = 0;
        decimal bonus_percentage = 0;
        LinearLayout lout_button;

        #endregion

        #region OnCreate()

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Sales_Product_Details);


            _prd_id = Intent.GetStringExtra("prdid");
            // Option must be read before FindViews, which uses it to choose the button row's
            // visibility. FindViews must run before HandleEvents and Populate_Product_Details
            // because both use the views it assigns.
            Option = Intent.GetIntExtra("option", 1);
            FindViews();
            HandleEvents();
            Populate_Product_Details(_prd_id.ToString());
        }

        #endregion

        #region FindViews()

        private void FindViews()
        {
            try
            {
                FindViewById<TextView>(Resource.Id.action_bar_title).Text = "Product Details";
                tv_product_name = FindViewById<TextView>(Resource.Id.lt_product_details_productname_textview);
                tv_type_name = FindViewById<TextView>(Resource.Id.lt_product_details_type_textview);
                tv_unit_name = FindViewById<TextView>(Resource.Id.lt_product_details_unit_textview);
                et_qty = FindViewById<EditText>(Resource.Id.lt_product_details_qty_edittext);
                et_rate = FindViewById<EditText>(Resource.Id.lt_product_details_rate_edittext);
                tv_net_amount = FindViewById<TextView>(Resource.Id.lt_product_details_netamount_textview);
                btn_cancel = FindViewById<Button>(Resource.Id.lt_product_details_cancel_button);
                btn_order = FindViewById<Button>(Resource.Id.lt_product_details_order_button);
                lout_button = FindViewById<LinearLayout>(Resource.Id.LT_Product_Details_Button);

                if (Option == 4)
                {
                    lout_button.Visibility = ViewStates.Gone;
                }
                else
                {
                    lout_button.Visibility = ViewStates.Visible;
                }

                // Focus is requested on the scroll view so it does not start in one of the edit
                // texts.
                ScrollView fclose = FindViewById<ScrollView>(Resource.Id.scrollView1);
                fclose.RequestFocus();

            }
            catch (Exception)
            {
            }

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.action_bar));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.action_bar_title).Text);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region HandleEvents()

        private void HandleEvents()
        {
            // Rate edits reuse the quantity handler, so changing either field recomputes the net
            // amount.
            et_qty.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(et_qty_TextChanged);
            et_rate.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(et_qty_TextChanged);
            btn_order.Click += new EventHandler(Btn_order_Click);
            btn_cancel.Click += new EventHandler(Btn_cancel_Click);
        }


        private void Btn_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds a new list holding every entry whose _pid differs from this product's id;
                // if the shared list is null it ends up as an empty list.
                List<BO.OR_Product_BO> list_so_product = new List<BO.OR_Product_BO>();
                List<BO.OR_Product_BO> list = new List<BO.OR_Product_BO>();

                if (MyStatic_Class._sales_order._product_list != null)
                {
                    foreach (BO.OR_Product_BO v in MyStatic_Class._sales_order._product_list)
                    {
                        if (v._pid != _prd_id)
                        {
                            list.Add(v);
                        }
                    }
                }

                list_so_product = list;

                MyStatic_Class._sales_order._product_list = list_so_product;

                Toast.MakeText(this, "Successfully remove from product list.", ToastLength.Short).Show();

                // Result.Ok is reported to the starting activity before the screen closes.
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception)
            {
            }
        }


        private void Btn_order_Click(object sender, EventArgs e)
        {
            try
            {
                // A quantity that converts to 0 is rejected before the shared list is touched.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_qty.Text.Trim()) == 0)
                {
                    Toast.MakeText(this, "Please enter valid quantity.", ToastLength.Long).Show();
                    return;
                }

                List<BO.OR_Product_BO> list_so_product = new List<BO.OR_Product_BO>();
                List<BO.OR_Product_BO> list = new List<BO.OR_Product_BO>();

                BO.OR_Product_BO bo = new BO.OR_Product_BO();
                bool _IsUpdate = false;
                if (MyStatic_Class._sales_order._product_list != null)
                {
                    // The list is rebuilt in its existing order. An entry with this id is swapped
                    // for the new object, which keeps that entry's stored name and type but takes
                    // rate and quantity from the edit texts and the unit from the screen; every
                    // other entry is copied as is.
                    foreach (BO.OR_Product_BO v in MyStatic_Class._sales_order._product_list)
                    {
                        if (v._pid == _prd_id)
                        {
                            _IsUpdate = true;

                            bo._pid = _prd_id;
                            bo._rate = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim());
                            bo._qty = new MyCommon_BLL().Convert_Decimal_Value(et_qty.Text.Trim());
                            bo._pnm = v._pnm;
                            bo._unm = tv_unit_name.Text;
                            bo._tnm = v._tnm;

                            list.Add(bo);
                        }
                        else
                        {
                            list.Add(v);
                        }
                    }
                }

                // When no entry matched, or the shared list was null, the product is appended with
                // name, unit and type read from the screen.
                if (_IsUpdate == false)
                {

                    bo._pid = _prd_id;
                    bo._rate = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim());
                    bo._qty = new MyCommon_BLL().Convert_Decimal_Value(et_qty.Text.Trim());
                    bo._pnm = tv_product_name.Text.Trim();
                    bo._unm = tv_unit_name.Text;
                    bo._tnm = tv_type_name.Text;
                    list.Add(bo);
                }
                list_so_product = list;
                MyStatic_Class._sales_order._product_list = list_so_product;

                Toast.MakeText(this, "Product added succesfully.", ToastLength.Short).Show();
                Finish();
            }
            catch (Exception)
            {
            }
        }

        private void et_qty_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            Populate_Total();
        }

        /// <summary>
        /// Net amount is rate times quantity, rounded to two places with Math.Round's default
        /// to-even rule and shown in N2 format with group separators. For example, rate 1.125 and
        /// quantity 1 give 1.12, and rate 1250 and quantity 2 give 2,500.00 under a culture that
        /// groups with commas.
        /// </summary>
        private void Populate_Total()
        {
            try
            {
                decimal price = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim()) * new MyCommon_BLL().Convert_Decimal_Value(et_qty.Text.Trim());
                tv_net_amount.Text = (Math.Round(price, 2)).ToString("N2");
            }
            catch
            {
            }
        }

        #endregion


        #region Populate Product Detail

        private void Populate_Product_Details(string _prd_id)
        {
            try
            {
                OR_Product_BO bo = new OR_Product_BO();

                bool _IsExists = false;
                // The order list is searched first so a product already on the order shows its
                // saved quantity and rate; a null order list is treated as empty.
                foreach (OR_Product_BO v in MyStatic_Class._sales_order._product_list ?? new List<OR_Product_BO>())
                {
                    if (_prd_id.ToString() == v._pid)
                    {
                        _IsExists = true;
                        bo = v;
                        break;
                    }
                }

                // The catalog list is searched only when the product is not on the order; if
                // neither list holds the id, bo stays the newly created object.
                if (_IsExists == false)
                {
                    foreach (OR_Product_BO v in MyStatic_Class._list_product_pbo)
                    {
                        if (_prd_id.ToString() == v._pid)
                        {
                            bo = v;
                            break;
                        }
                    }
                }

                if (bo != null)
                {
                    tv_product_name.Text = bo._pnm;
                    tv_unit_name.Text = bo._unm;
                    tv_type_name.Text = bo._tnm;
                    // A stored quantity of 0 is shown as 1, so an entry without a quantity starts
                    // at one unit.
                    et_qty.Text = bo._qty == 0 ? "1" : bo._qty.ToString();
                    et_rate.Text = bo._rate.ToString();
                    Populate_Total();
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

    }
}
