using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using BO;

namespace ERP
{
    public class OR_Adapter_Sales_Order : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<Sales_Order_View_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        #endregion
        #region Constructor
        public OR_Adapter_Sales_Order(Context context, int resource, List<Sales_Order_View_BO> _list, int Option) : base(context, resource, _list)
        {
            _context = context;
            this.resource = resource;
            this._list = _list;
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
                return _list.Count;
            }
        }
        #endregion

        public Context Context1
        {
            get
            {
                return _context;
            }

            set
            {
                _context = value;
            }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)Context1.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder._sid = _view.FindViewById<TextView>(Resource.Id.tv_refno);
                holder._date = _view.FindViewById<TextView>(Resource.Id.tv_date);
                holder._customer = _view.FindViewById<TextView>(Resource.Id.tv_customer);
                holder._by = _view.FindViewById<TextView>(Resource.Id.tv_by);
                holder._amt = _view.FindViewById<TextView>(Resource.Id.tv_amount);
                holder._st = _view.FindViewById<TextView>(Resource.Id.tv_status);
                _view.SetTag(Resource.Id.combine_tag_viewholder, holder);
            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.combine_tag_viewholder);

            Sales_Order_View_BO _order_bo = _list[position];

            holder._sid.Text = "Order No. : " + _order_bo._sid;
            holder._date.Text = "Order Date : " + _order_bo._odt;
            holder._customer.Text = "Customer : " + _order_bo._cnm;
            holder._by.Text = "Order By : " + _order_bo._oby;
            holder._amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_order_bo._amt).ToString("N2");
            holder._st.Text = "Status : " + _order_bo._st;

            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));
            return _view;
        }

        #region Helper Class
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _sid, _date, _customer, _by, _amt, _st;
        }
        #endregion
    }
}
