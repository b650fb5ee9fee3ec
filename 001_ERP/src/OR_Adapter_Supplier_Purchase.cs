/*
 * Binds Purchase_BO records to rows with reference number, date, supplier name, warehouse name and
 * an amount formatted to two decimals. The caller's list is held by reference and backs Count and
 * GetView. The Context1 property exposes the stored context. GetView uses it for a one-time
 * inflater lookup, after which the cached inflater is reused. Text views are cached in a
 * ViewHolder attached to each new row view under the tv_refno key, so recycled rows only have
 * their text rewritten.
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

namespace ERP
{
    public class OR_Adapter_Supplier_Purchase : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<Purchase_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        #endregion
        #region Constructor
        public OR_Adapter_Supplier_Purchase(Context context, int resource, List<Purchase_BO> _list, int Option) : base(context, resource, _list)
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

        /// <summary>
        /// Reads or replaces the stored context. The inflater, once created, is kept regardless of
        /// later changes.
        /// </summary>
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

            // Only a newly inflated view gets a holder. A recycled view reuses the one set when it
            // was created.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder._refno = ((TextView)_view.FindViewById(Resource.Id.tv_refno));
                holder._date = ((TextView)_view.FindViewById(Resource.Id.tv_date));
                holder._name = ((TextView)_view.FindViewById(Resource.Id.tv_name));
                holder._amt = ((TextView)_view.FindViewById(Resource.Id.tv_amount));
                holder._wh = ((TextView)_view.FindViewById(Resource.Id.tv_warehouse));
                // The holder is stored under the tv_refno key, which the GetTag below must match.
                _view.SetTag(Resource.Id.tv_refno, holder);


            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_refno);

            Purchase_BO _purchase_bo = _list[position];

            holder._refno.Text = "Ref. No. : " + _purchase_bo._ref;
            holder._date.Text = "Date : " + _purchase_bo._date;
            holder._name.Text = "Name : " + _purchase_bo._snm;
            holder._wh.Text = "Warehouse : " + _purchase_bo._wh_nm;
             
            // The raw _amount goes through MyCommon_BLL.Convert_Decimal_Value before N2
            // formatting, so 1234.5 shows as "1,234.50" under an en-US culture.
            holder._amt.Text =  "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_purchase_bo._amount).ToString("N2");

            // The animation restarts on each bind, so rebound rows animate again while scrolling.
            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));
            return _view;
        }





        #region Helper Class
        class ViewHolder : Java.Lang.Object
        {
            public TextView _refno ,_date,_name,_amt,_wh;
        }
        #endregion
    }
}
