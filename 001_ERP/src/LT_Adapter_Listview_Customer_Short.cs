/*
 * Binds customer records to rows showing customer id, serial number, name, address, type, location
 * and assigned officer. The seven TextViews are looked up once when a row is inflated and kept in
 * a ViewHolder under a keyed tag, so each later bind only writes text. Binding runs inside a try,
 * so an exception leaves a row partly filled instead of stopping the list. Every returned row
 * plays the grow-from-bottom animation.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using BO;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_Listview_Customer_Short : ArrayAdapter
    {

        Context _context;
        List<LT_Customer_View_BO> _lists;
        private int resource;
        private LayoutInflater inflater;
        int Option = 0;
        public event EventHandler ItemButtonClick;
        /// <summary>
        /// One row's TextViews, kept in the view's tag; it derives from Java.Lang.Object because
        /// view tags hold Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _cid;
            public TextView _serial;
            public TextView _name;
            public TextView _address;
            public TextView _type;
            public TextView _location;
            public TextView _officer;
        }

        public LT_Adapter_Listview_Customer_Short(Context context, int resource, List<LT_Customer_View_BO> _lists, int Option) : base(context, resource, _lists)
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
            
            try
            {
                if (inflater == null)
                {
                    // The inflater is created on the first call and reused for every later row.
                    inflater = (LayoutInflater) _context.GetSystemService(Context.LayoutInflaterService);
                }
                if (_view == null)
                {
                    _view = inflater.Inflate(resource, parent, false);
                    viewHolder = new ViewHolder();
                    viewHolder._cid = _view.FindViewById<TextView>(Resource.Id.tvCid);
                    viewHolder._serial = _view.FindViewById<TextView>(Resource.Id.tvSerial);
                    viewHolder._name = _view.FindViewById<TextView>(Resource.Id.tvTitle);
                    viewHolder._address = _view.FindViewById<TextView>(Resource.Id.tvAddress);
                    viewHolder._type = _view.FindViewById<TextView>(Resource.Id.tvTypeName);
                    viewHolder._location = _view.FindViewById<TextView>(Resource.Id.tvLocation);
                    viewHolder._officer = _view.FindViewById<TextView>(Resource.Id.tvNM);
                    // Keyed by tvCid; the GetTag call just below must use the same key to get the
                    // holder back.
                    _view.SetTag(Resource.Id.tvCid, viewHolder);
                }
                viewHolder = (ViewHolder)_view.GetTag(Resource.Id.tvCid);
                LT_Customer_View_BO list = _lists[position];
                viewHolder._cid.Text = "Customer ID : " + list._cid;
                // The serial is the 1-based position, e.g. position 0 shows "SN-1", so it follows
                // the current list order rather than a stored number.
                viewHolder._serial.Text = "SN-" + (position + 1).ToString();
                viewHolder._name.Text = "Customer : " + list._cnm;
                viewHolder._address.Text = "Address : " + list._cad;
                viewHolder._type.Text = "Type : " + list._ty_nm;
                viewHolder._location.Text = "Location : " + list._lnm;

                viewHolder._officer.Text = "Assigned Officer : " + list._off_nm;
            }
            catch (Exception e)
            {
                // ignored
            }

            // This call sits outside the try, so the animation plays even when binding failed part
            // way.
            _view.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.grow_from_bottom));
            return _view;
        }
    }
}
