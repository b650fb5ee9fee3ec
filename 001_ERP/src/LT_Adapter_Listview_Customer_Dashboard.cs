/*
 * Binds dashboard detail records to rows of four labelled lines, with the sales figure formatted
 * to two decimals. A ViewHolder created when a row is first inflated is stored on the view under a
 * keyed tag, so recycled rows skip the FindViewById lookups.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using BO;


namespace ERP
{
    public class LT_Adapter_Listview_Customer_Dashboard : ArrayAdapter
    {

        Context _context;
        List<OR_Dashboard_Detail_BO> _lists;
        private int resource;
        private LayoutInflater inflater;
        int Option = 0;

       
        /// <summary>
        /// Holds the four TextViews of one row; it derives from Java.Lang.Object because a view tag
        /// can only hold Java objects.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _address;
            public TextView _location;
            public TextView _amount;
        }

        public LT_Adapter_Listview_Customer_Dashboard(Context context, int resource, List<OR_Dashboard_Detail_BO> _lists, int Option) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count => _lists.Count;
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder viewHolder = null;
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                viewHolder = new ViewHolder();
                viewHolder._name = _view.FindViewById<TextView>(Resource.Id.tvUsername);
                viewHolder._address = _view.FindViewById<TextView>(Resource.Id.tvAddress);
                viewHolder._location = _view.FindViewById<TextView>(Resource.Id.tvLocation);
                viewHolder._amount = _view.FindViewById<TextView>(Resource.Id.tvAmount);
                // The holder is stored under a resource-id key rather than the plain Tag; the
                // GetTag call below must use the same key.
                _view.SetTag(Resource.Id.tvCid, viewHolder);
            }
            // Runs for both new and recycled rows, since only newly inflated views enter the
            // branch above.
            viewHolder = (ViewHolder)_view.GetTag(Resource.Id.tvCid);
            OR_Dashboard_Detail_BO list = _lists[position];
            viewHolder._name.Text = "Customer : " + list._id;
            viewHolder._address.Text = "Address : " + list._nm;
            viewHolder._location.Text = "Location : " + list._dg;

            // Convert_Decimal_Value turns _sal into a decimal, and "N2" adds group separators and
            // two decimals, e.g. 1234.5 shows as "1,234.50" in an en-US culture.
            viewHolder._amount.Text = "Sales Amount : " + new MyCommon_BLL().Convert_Decimal_Value(list._sal).ToString("N2");


            return _view;
        }
    }
}
