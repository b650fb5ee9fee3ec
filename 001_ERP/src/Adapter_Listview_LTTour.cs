/*
 * Binds tour records to list rows showing reference, serial, location, purpose, feedback, date and
 * who made the tour. GetView reuses a recycled row or inflates one, then fills each label by id
 * lookup on every bind. Option 2 hides the serial label.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace ERP
{
    public class LT_Adapter_Listview_Tour : ArrayAdapter
    {
        Context _context;
        private List<BO.LT_Tour_BO> _lists = new List<BO.LT_Tour_BO>();
        int resource;
        LayoutInflater inflater;
        /// <summary>
        /// GetView only checks this against 2; any other value leaves the serial as the layout
        /// shows it.
        /// </summary>
        int Option;
        public event EventHandler ItemButtonClick;

        public LT_Adapter_Listview_Tour(Context context, int resource, List<BO.LT_Tour_BO> _lists, int Option): base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;

        }

        /// <summary>
        /// The position is returned as the id.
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
            // The record is fetched before inflating, so a bad position fails before any view is
            // created.
            var _obj_list = _lists[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_ref).Text = _obj_list._ref;
            // The serial is one-based: position 0 reads "S.N : 1".
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "S.N : " + (position + 1).ToString();
            _view.FindViewById<TextView>(Resource.Id.tv_location).Text = "Location : " + _obj_list._tloc;
            _view.FindViewById<TextView>(Resource.Id.tv_remark).Text = "Purpose : " + _obj_list._desc;
            _view.FindViewById<TextView>(Resource.Id.tv_feedback).Text = "Feedback : " + _obj_list._fed;
            // The date is shown as stored, with no formatting.
            _view.FindViewById<TextView>(Resource.Id.tv_datetime).Text = "Date : " + _obj_list._tdt;
            _view.FindViewById<TextView>(Resource.Id.tv_entryby).Text = "Tour By : " + _obj_list._eby;

            // The serial text is still set above and only hidden here. Option is fixed for the
            // adapter, so every row in a list follows the same rule.
            if (Option == 2)
            {
                _view.FindViewById<TextView>(Resource.Id.tv_serial).Visibility = ViewStates.Gone;
            }

            // The slide-in animation replays on each bind.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.right_left));
            return _view;
        }
    }
}
