/*
 * Binds a list of OR_Product_BO items to Android list rows, one row per item, showing the product
 * id, the quantity and a labelled name, type and unit. The constructor keeps the caller's list by
 * reference, and both Count and GetView read it, so the rows follow whatever that list holds when
 * the list view asks. GetView inflates a row only when no recycled view is passed in. It caches
 * the five text views in a ViewHolder stored as a keyed tag, then refills them from the item at
 * the requested position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using FFImageLoading;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_Listview_Product_Opening : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<OR_Product_BO> _lists;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        #endregion

        #region Constructor
        public LT_Adapter_Listview_Product_Opening(Context context, int resource, List<OR_Product_BO> _lists, int Option) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }
        #endregion

        #region Override methods
        /// <summary>
        /// The row position serves as the id, so an item's id shifts whenever items are inserted or
        /// removed ahead of it.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get
            {
                return _lists.Count;
            }
        }
        #endregion



        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;

            // The inflater is fetched on the first GetView call and reused for every later row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder.tv_prdid = ((TextView)_view.FindViewById(Resource.Id.tv_prdid));
                holder.tv_qty = ((TextView)_view.FindViewById(Resource.Id.tv_qty));
                holder.tv_name = ((TextView)_view.FindViewById(Resource.Id.tv_name));
                holder.tv_type = ((TextView)_view.FindViewById(Resource.Id.tv_type));
                holder.tv_unit = ((TextView)_view.FindViewById(Resource.Id.tv_unit));
                // The holder is stored under the tv_prdid id as its key. The GetTag below must use
                // the same key, or recycled rows get no holder and the field access fails.
                _view.SetTag(Resource.Id.tv_prdid, holder);


            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_prdid);

            OR_Product_BO _product = _lists[position];

            holder.tv_prdid.Text = _product._pid;
            holder.tv_qty.Text = _product._qty.ToString();
            holder.tv_name.Text = "Name : " + _product._pnm;
            holder.tv_type.Text = "Type : " + _product._tnm;
            holder.tv_unit.Text = "Unit : " + _product._unm;


            // The animation runs on every bind, including when a recycled view is rebound during
            // scrolling.
            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));
            return _view;
        }





        #region Helper Class
        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_prdid, tv_qty, tv_name, tv_type, tv_unit;
        }
        #endregion
    }
}
