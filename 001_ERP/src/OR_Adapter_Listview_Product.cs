/*
 * Binds order product lines to list rows. Each row shows code, serial number, name, type, unit,
 * rate, discount, VAT or GST, quantities, the net amount in the row's currency, and a product
 * picture. The constructor reads the signed-in user's own record from the local database once, and
 * its _cc value with each product id builds the picture URL. Recycled row views are reused, and
 * every field is rewritten on each bind, so no text carries over between rows.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Graphics;

using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Views;

namespace ERP
{
    public class OR_Adapter_Listview_Product : ArrayAdapter
    {
        private Context c;
        private List<BO.OR_Product_BO> Products;
        private int resource;
        private LayoutInflater inflater;
        int Option;

        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        public OR_Adapter_Listview_Product(Context context, int resource, List<BO.OR_Product_BO> Products, int Option) : base(context, resource, Products)
        {
            this.c = context;
            this.resource = resource;
            this.Products = Products;
            this.Option = Option;

            _me = new DataBase().LT_User_Own_Info_Select();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return Products.Count; }
        }


        public override View GetView(int position, View _view, ViewGroup parent)
        {

            BO.OR_Product_BO _row = Products[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService("layout_inflater");
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

            }
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_four).Text = "Code : "+ _row._pid;
            // Serial numbers start at one: position 0 shows "Serial No : 1".
            _view.FindViewById<TextView>(Resource.Id.line_number).Text = "Serial No : "+ (position + 1).ToString();

            _view.FindViewById<TextView>(Resource.Id.title).Text = "Name : "+ _row._pnm ;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_uni_id).Text ="Type : " +  _row._tnm;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_unit).Text = "Unit : "+ _row._unm;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_rate).Text = "Rate : "+ _row._rate.ToString();
            // The discount line names the discount kind in brackets; for example, _discount_nm
            // "Flat" with _dis 5 gives "Discount (Flat): 5".
            _view.FindViewById<TextView>(Resource.Id.page_com_text_01).Text = "Discount (" + _row._discount_nm + "): " + _row._dis.ToString();
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_six).Text = "VAT OR GST (%): " + _row._vat.ToString(); 
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_btd).Text = "Net Sales Amount (" + _row._curr_nm + ") : ";
            _view.FindViewById<TextView>(Resource.Id.line_quantity).Text = "Sales Qty : "+ _row._qty.ToString();
            _view.FindViewById<TextView>(Resource.Id.bonus).Text ="Bonus Qty : "+ _row._bns.ToString();
            // The total adds sales and bonus quantity, so _qty 10 with _bns 2 shows "Total Qty :
            // 12".
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_q1).Text = "Total Qty : " + (_row._qty + _row._bns).ToString();
            // Replaces the text written to the same view a few lines above, so the row shows this
            // version, with spaces inside the brackets.
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_btd).Text = "Net Sales Amount( " + _row._curr_nm + " ) : ";
            // Rounds to two places (Math.Round rounds halves to even by default) and then formats
            // with group separators. For example, 1234.567 shows as "1,234.57" under an English
            // culture.
            _view.FindViewById<TextView>(Resource.Id.line_total).Text = Math.Round(_row._net_amt, 2).ToString("N2"); 

            try
            {
                // The product URL helper takes _cc first and the product id second, the reverse
                // order of the user picture helper. Errors while building or loading are caught,
                // so the row keeps its text.
                string Imagepath = new MyCommon_BLL().Get_Product_Image_URL(_me._cc, _row._pid);
                ImageHelper _img = new ImageHelper();
                _img.Load_Product_Image(Imagepath, _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.user_image));

            }
            catch (Exception ex)
            {


            }
                
            
            return _view;

        }


    }



}
