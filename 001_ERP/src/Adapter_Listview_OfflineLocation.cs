/*
 * Binds stored location fixes to list rows, showing a one-based serial, the fix time, latitude and
 * longitude. A recycled row is reused when supplied, otherwise one is inflated, and each label is
 * looked up by id on every bind. Each bound row plays the right_left animation.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP
{
    public class Adapter_Listview_OfflineLocation : ArrayAdapter
    {
        Context _context;
        /// <summary>
        /// The same list backs the base adapter; Count and GetView use it by position.
        /// </summary>
        private List<BO.LT_Location_BO> _lists = new List<BO.LT_Location_BO>();
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;

        public Adapter_Listview_OfflineLocation(Context context, int resource, List<BO.LT_Location_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;

        }

        /// <summary>
        /// The position doubles as the id, so it shifts when earlier entries are removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _lists.Count; }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            // The record is fetched before inflating, so an out-of-range position throws first.
            var _obj_list = _lists[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // The serial is one-based: position 2 reads "SN-3".
            _view.FindViewById<TextView>(Resource.Id.tv_sn).Text = "SN-" + (position + 1).ToString();
            _view.FindViewById<TextView>(Resource.Id.tv_time).Text = "Time : " + _obj_list._loc_datetime;
            // Latitude and longitude are concatenated as given, with no rounding or formatting.
            _view.FindViewById<TextView>(Resource.Id.tv_latitude).Text = "Latitude : " +_obj_list._latitude;
            _view.FindViewById<TextView>(Resource.Id.tv_longitude).Text = "Longitude : " +_obj_list._longitude;
            // The slide-in animation replays every time a row is bound.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.right_left));
            return _view;
        }
    }
}
