/*
 * Shows OR_Supplier_BO items as rows with the supplier id, an amount and a labelled name, address,
 * contact number and contact person. The list given to the constructor is held by reference and
 * backs both Count and GetView. Row views are created only when none is recycled. Their six text
 * views are cached in a ViewHolder attached under the tv_ref key, so later binds skip the id
 * lookups and only rewrite the text.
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
    public class LT_Adapter_Listview_Supplier_Opening : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<OR_Supplier_BO> _lists;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        #endregion

        #region Constructor
        public LT_Adapter_Listview_Supplier_Opening(Context context, int resource, List<OR_Supplier_BO> _lists, int Option) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;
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
                return _lists.Count;
            }
        }
        #endregion



        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            // Only a newly inflated view gets a new holder. A recycled view already carries its
            // own holder from the bind that created it.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder.tv_ref = ((TextView)_view.FindViewById(Resource.Id.tv_ref));
                holder.tv_amount = ((TextView)_view.FindViewById(Resource.Id.tv_amount));
                holder.tv_name = ((TextView)_view.FindViewById(Resource.Id.tv_name));
                holder.tv_address = ((TextView)_view.FindViewById(Resource.Id.tv_address));
                holder.tv_number = ((TextView)_view.FindViewById(Resource.Id.tv_number));
                holder.tv_person = ((TextView)_view.FindViewById(Resource.Id.tv_person));
                // The key here and the key in the GetTag below must match, or the holder read back
                // is null for every row.
                _view.SetTag(Resource.Id.tv_ref, holder);


            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_ref);

            OR_Supplier_BO _supplier = _lists[position];

            holder.tv_ref.Text = _supplier._sid;
            // The amount is shown as stored, with no label and no number formatting applied.
            holder.tv_amount.Text = _supplier._amt;
            holder.tv_name.Text = "Name : " + _supplier._snm;
            holder.tv_address.Text = "Address : " + _supplier._add;
            holder.tv_number.Text = "Contact Number : " + _supplier._mob;
            holder.tv_person.Text = "Contact Person : " + _supplier._pnm;


            // The animation is restarted on every bind, so rows reappearing during scrolling
            // animate again.
            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));
            return _view;
        }





        #region Helper Class
        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_ref, tv_amount, tv_name, tv_address, tv_number, tv_person;
        }
        #endregion
    }
}
