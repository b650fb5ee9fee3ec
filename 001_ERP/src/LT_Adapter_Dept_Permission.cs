/*
 * Shows department rows, each with a unique code, a name and a checkbox bound to the record's
 * _has_access flag, and lets the user toggle that flag in place. GetView caches child views in a
 * ViewHolder kept under the tv_unique_code tag key and stores the row position in the checkbox
 * Tag. The click handler uses that position to write the new checked state back into _lists, so
 * the caller's list ends up holding the edited permissions.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;

namespace ERP
{
    public class LT_Adapter_Dept_Permission : ArrayAdapter
    {
        Context _context;
        List<LT_User_Location_BO> _lists;
        int resource;
        LayoutInflater inflater;

        int Option;

        public event EventHandler ItemButtonClick;

        public LT_Adapter_Dept_Permission(Context context, int resource, List<LT_User_Location_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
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
            ViewHolder holder = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder.tv_unique_code = _view.FindViewById<TextView>(Resource.Id.tv_unique_code);
                holder.tv_dept_name = _view.FindViewById<TextView>(Resource.Id.tv_dept_name);
                holder.chk_box_single = _view.FindViewById<CheckBox>(Resource.Id.chk_box_single);


                // The holder is keyed by the tv_unique_code id, and the else branch reads it back
                // with the same key.
                _view.SetTag(Resource.Id.tv_unique_code, holder);
            }
            else holder = (ViewHolder)_view.GetTag(Resource.Id.tv_unique_code);

            LT_User_Location_BO BO = _lists[position];

            holder.tv_unique_code.Text = BO._uni_id;
            holder.tv_dept_name.Text = BO._dept_name;
            // Checked is set from the record on every bind, so a recycled checkbox never shows
            // another row's state; setting it in code does not raise Click, so nothing is written
            // back here.
            holder.chk_box_single.Checked = BO._has_access;

            holder.chk_box_single.Tag = position;
            // Removing the handler before adding it keeps a single handler on a recycled checkbox.
            holder.chk_box_single.Click -= CheckBox_Checked_Changed;
            holder.chk_box_single.Click += CheckBox_Checked_Changed;

            // The slide-down animation runs every time a row is bound, including when scrolling
            // back to it.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Drawable.slide_down_animation));


            return _view;
        }

        private void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox _checkbox = sender as CheckBox;
            int position = (int)_checkbox.Tag;
            // By the time Click fires the checkbox has already toggled, so Checked holds the new
            // value; the list entry is the state that survives recycling.
            _lists[position]._has_access = _checkbox.Checked;
            _checkbox.Checked = _lists[position]._has_access;
        }


        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_unique_code;
            public TextView tv_dept_name;
            public CheckBox chk_box_single;
        }

    }
}
