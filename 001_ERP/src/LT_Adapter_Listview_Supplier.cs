/*
 * Fills list rows from a list of OR_Supplier_BO, one per item, with the supplier id, a 1-based
 * serial number and labelled name, address, contact number, contact person and status. No holder
 * is kept. Each GetView call looks up every text view by id again, whether the row view is new or
 * recycled. Count reads the list passed to the constructor, so the row count and the row contents
 * stay in step with that list.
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
    public class LT_Adapter_Listview_Supplier : ArrayAdapter
    {

        #region Fields
        private Context _context;
        private List<OR_Supplier_BO> _lists;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        #endregion

        #region Constructor
        public LT_Adapter_Listview_Supplier(Context context, int resource, List<OR_Supplier_BO> _lists, int Option) : base(context, resource, _lists)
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

        public event EventHandler ItemButtonClick;

        public override View GetView(int position, View _view, ViewGroup parent)
        {


            // The item is read before any view work, so a position outside the list throws before
            // anything is inflated.
            OR_Supplier_BO _supplier = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            // A recycled view is reused as it is. Every field is overwritten below, so nothing
            // from the item it showed before stays visible.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_ref).Text = _supplier._sid;
            // The serial is the position plus one, so the row at position 0 shows "S.N : 1".
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "S.N : " + (position + 1).ToString();
            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = "Name : " + _supplier._snm;
            _view.FindViewById<TextView>(Resource.Id.tv_address).Text = "Address : " + _supplier._add;
            _view.FindViewById<TextView>(Resource.Id.tv_number).Text = "Contact Number : " + _supplier._mob;
            _view.FindViewById<TextView>(Resource.Id.tv_person).Text = "Contact Person : " + _supplier._pnm;
            _view.FindViewById<TextView>(Resource.Id.tv_status).Text = "Status : " + _supplier._st_a;



            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));
            //end function GetView
            return _view;
        }


    }
}
