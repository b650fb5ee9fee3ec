/*
 * Binds Payment_BO records to rows showing reference number, date, supplier name, mode, entry
 * user, an amount formatted to two decimals and a status line. Context1 reads and replaces the
 * stored context. The inflater is taken from it on the first GetView call only, so a context set
 * later does not change the inflater, while the row animation loads through whatever _context
 * holds at that moment. Row views keep their seven text views in a ViewHolder tagged under
 * tv_user_code.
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
    public class OR_Adapter_Supplier_Payment : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<Payment_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        #endregion
        #region Constructor
        public OR_Adapter_Supplier_Payment(Context context, int resource, List<Payment_BO> _list, int Option) : base(context, resource, _list)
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
        /// Reads or replaces the context that GetView uses for the inflater lookup and the
        /// animation.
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
                // The inflater is fetched once and cached, so replacing Context1 after the first
                // bind has no effect on it.
                inflater = (LayoutInflater)Context1.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder._refno = ((TextView)_view.FindViewById(Resource.Id.tv_refno));
                holder._date = ((TextView)_view.FindViewById(Resource.Id.tv_date));
                holder._name = ((TextView)_view.FindViewById(Resource.Id.tv_name));
                holder._mode = ((TextView)_view.FindViewById(Resource.Id.tv_mode));
                holder._by = ((TextView)_view.FindViewById(Resource.Id.tv_by));
                holder._amt = ((TextView)_view.FindViewById(Resource.Id.tv_amount));
                holder._add = ((TextView)_view.FindViewById(Resource.Id.tv_address));
                // The holder is keyed by tv_user_code, and the GetTag below must read the same
                // key.
                _view.SetTag(Resource.Id.tv_user_code, holder);


            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_user_code);

            Payment_BO _payment_bo = _list[position];

            holder._refno.Text = "Ref. No. : " + _payment_bo._ref_no;
            holder._date.Text = "Date : " + _payment_bo._date;
            holder._name.Text = "Name : " + _payment_bo._snm;
            holder._mode.Text = "Mode : " + _payment_bo._mod_nm;
            holder._by.Text = "Entry By : " + _payment_bo._entry_by;  
            // The raw _amt goes through MyCommon_BLL.Convert_Decimal_Value, and the result is
            // formatted N2: two decimals with group separators, e.g. 2500 shows as "2,500.00"
            // under an en-US culture.
            holder._amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_payment_bo._amt).ToString("N2");
            holder._add.Text = "Status : " + _payment_bo._add;

            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));
            return _view;
        }




        #region Helper Class
       private class ViewHolder : Java.Lang.Object
        {
            public TextView _refno ,_date,_name,_mode,_by,_amt,_add;
        }
        #endregion
    }
}
