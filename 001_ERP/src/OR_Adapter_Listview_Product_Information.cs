/*
 * Binds OR_Product_BO items to detail rows showing code, serial, name, type, unit, rate, a
 * labelled discount, the VAT or GST percent and the net sales amount with its currency name, plus
 * a product image. The constructor reads the user record once into _me. Each bind passes that
 * record's _cc and the product's _pid to MyCommon_BLL for the image URL, and hands the URL to
 * ImageHelper.Load_Product_Image. No holder is kept, so every bind looks the views up by id and
 * fully rewrites recycled rows.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using BO;
using FFImageLoading;
using FFImageLoading.Views;


namespace ERP
{
    public class OR_Adapter_Listview_Product_Information : ArrayAdapter
    {


        #region Fields
        private Context _context;
        private List<OR_Product_BO> Products;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        #endregion
        #region Constructor
        public OR_Adapter_Listview_Product_Information(Context context, int resource, List<OR_Product_BO> Products, int Option) : base(context, resource, Products)
        {
            _context = context;
            this.resource = resource;
            this.Products = Products;
            this.Option = Option;
            // Read once here, this record's _cc is used for every row's image URL.
            _me = new DataBase().LT_User_Own_Info_Select();
        }
        #endregion
        #region Override methods
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get
            {
                return Products.Count;
            }
        }
        #endregion
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            OR_Product_BO _product = Products[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }


            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }



            _view.FindViewById<TextView>(Resource.Id.tv_pid).Text = "Code : " + _product._pid;
            // The serial is 1-based, so the row at position 0 shows "Serial No : 1".
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "Serial No : " + (position + 1).ToString();
            _view.FindViewById<TextView>(Resource.Id.tv_pnm).Text = "Name : " + _product._pnm;
            _view.FindViewById<TextView>(Resource.Id.tv_type).Text = "Type : " + _product._tnm;
            _view.FindViewById<TextView>(Resource.Id.tv_unit).Text = "Unit : " + _product._unm;
            _view.FindViewById<TextView>(Resource.Id.tv_rate).Text = "Rate : " + _product._rate.ToString();
            // The label takes its name from _discount_nm. With _discount_nm "X" and _dis 5, the
            // row reads "Discount (X): 5".
            _view.FindViewById<TextView>(Resource.Id.tv_discount).Text = "Discount ("+ _product._discount_nm +"): "  + _product._dis.ToString();
            _view.FindViewById<TextView>(Resource.Id.tv_vat).Text = "VAT OR GST (%): " + _product._vat.ToString();
            // tv_ttl holds only the caption with the currency name. The amount goes into tv_amt as
            // the plain ToString of _net_amt, with no fixed decimal places.
            _view.FindViewById<TextView>(Resource.Id.tv_ttl).Text = "Net Sales Amount ("+ _product._curr_nm +") : " ;
            _view.FindViewById<TextView>(Resource.Id.tv_amt).Text = _product._net_amt.ToString();
            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));

            // Image lookup and loading failures are caught, so the row is still returned with all
            // its text filled.
            try
            {
                string _str = new MyCommon_BLL().Get_Product_Image_URL(_me._cc , _product._pid );
                new ImageHelper().Load_Product_Image(_str, _view.FindViewById<ImageViewAsync>(Resource.Id.img_user));
            }
            catch (Exception ex)
            {
            }
            return _view;
        }

  

    }
}
