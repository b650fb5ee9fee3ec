/*
 * Shows a list of LT_Weekend_BO days as rows with a name and a checkbox, and writes each checkbox
 * tap back into the matching item's _isweekend flag. The constructor keeps the caller's list by
 * reference, so the edited flags are visible in that same list afterwards. GetView caches the text
 * view and checkbox in a ViewHolder keyed by tv_name and sets the checkbox from the item. It also
 * stores the position in the checkbox Tag for the click handler to read.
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

namespace ERP
{
    public class LT_Adapter_Weekend : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<LT_Weekend_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        private int Option;

        #endregion
        #region Constructor
        public LT_Adapter_Weekend(Context _context, int resource, List<LT_Weekend_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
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



        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder._name = ((TextView)_view.FindViewById(Resource.Id.tv_name));
                holder._checkbox = ((CheckBox)_view.FindViewById(Resource.Id.ch_ic));
                _view.SetTag(Resource.Id.tv_name, holder);


            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_name);

            LT_Weekend_BO _weekend = _list[position];

            holder._name.Text = _weekend._name;
            // The checkbox is set from the item on every bind, so a recycled row shows its new
            // item's state rather than the old one's.
            holder._checkbox.Checked = _weekend._isweekend;
            // The Tag is reset on each bind because a recycled checkbox may have served another
            // position.
            holder._checkbox.Tag = position;
            // Unsubscribing first leaves exactly one handler on the checkbox however many times
            // the row is rebound.
            holder._checkbox.Click -= CheckBox_Checked_Changed;
            holder._checkbox.Click += CheckBox_Checked_Changed;


            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));
            return _view;
        }

        /// <summary>
        /// This is subscribed to Click, so only a user tap reaches it. Setting Checked in GetView
        /// does not.
        /// </summary>
        void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox _sender = sender as CheckBox;

            // It expects the int position that GetView stored in the Tag.
            int position = (int)_sender.Tag;

            _list[position]._isweekend = _sender.Checked;
            _sender.Checked = _list[position]._isweekend;
        }




        #region Helper Class
        class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public CheckBox _checkbox;
        }
        #endregion
    }
}
