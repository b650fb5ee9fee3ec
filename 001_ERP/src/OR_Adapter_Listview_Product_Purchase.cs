/*
 * Shows OR_Product_BO items as purchase lines with name, type, rate, quantity and a line amount
 * computed as rate times quantity. The list given to the constructor backs both Count and GetView.
 * Each GetView call looks up the text views by id again and overwrites them, so a recycled row
 * carries nothing over from its previous item.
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
    public class OR_Adapter_Listview_Product_Purchase : ArrayAdapter
    {


        #region Fields
        private Context _context;
        private List<OR_Product_BO> Products;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        #endregion
        #region Constructor
        public OR_Adapter_Listview_Product_Purchase(Context context, int resource, List<OR_Product_BO> Products, int Option) : base(context, resource, Products)
        {
            _context = context;
            this.resource = resource;
            this.Products = Products;
            this.Option = Option;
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

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            // The item is read before the view is inflated, so an out-of-range position throws
            // first.
            OR_Product_BO _product = Products[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false); 
            }

            _view.FindViewById<TextView>(Resource.Id.tv_pnm).Text = "Name : " + _product._pnm;
            _view.FindViewById<TextView>(Resource.Id.tv_type).Text = "Type : " + _product._tnm;
            _view.FindViewById<TextView>(Resource.Id.tv_rate).Text = "Rate : " + _product._rate.ToString();
            _view.FindViewById<TextView>(Resource.Id.tv_qty).Text = "Qty: " + _product._qty.ToString();
            // The amount is rate times qty, rounded to 2 places and formatted N2 with the current
            // culture's separators. For example, rate 500 and qty 3 give "1,500.00" under an en-US
            // culture.
            _view.FindViewById<TextView>(Resource.Id.tv_amt).Text = Math.Round((_product._rate * _product._qty),2).ToString("N2");
            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));

            
            return _view;
        }

  

    }
}
