/*
 * Lists locations with their department names and a checkbox per row that toggles whether the user
 * has access to that location. Row views are recycled with a ViewHolder stored in a keyed tag, so
 * child views are looked up once per inflated row. The checkbox state lives in the list's
 * _has_access fields. GetView copies that state into the box, and the click handler copies the
 * user's choice back, so the list itself holds the current selections.
 */
using Android.App;
using Android.Content;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;

using BO;

namespace ERP
{
    using Android.Views.Animations;

    public class LT_Adapter_Loc_Permission : ArrayAdapter
    {
        private Context _context;
        private List<BO.LT_User_Location_BO> _list;
        private int resource;
        private LayoutInflater inflater;



        int Option;

        /// <summary>
        /// Derives from Java.Lang.Object because View.SetTag stores only Java objects. One holder
        /// is created per inflated view and reused for every row later bound to it.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _loc_id;
            public TextView _loc_name;
            public TextView _dept_id;
            public TextView _dept_name;
            public TextView _loc;
            public CheckBox _checkbox;




        }


        public LT_Adapter_Loc_Permission(Context context, int resource, List<BO.LT_User_Location_BO> _list, int Option) : base(context, resource, _list)
        {

            this._context = context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            
        }



        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _list.Count; }
        }




        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder._loc_id = _view.FindViewById<TextView>(Resource.Id.loc_permi_uni_id);
                holder._loc_name = _view.FindViewById<TextView>(Resource.Id.loc_permi_loc);
                holder._dept_id = _view.FindViewById<TextView>(Resource.Id.loc_permi_dept_uni);
                holder._dept_name = _view.FindViewById<TextView>(Resource.Id.loc_permi_dept);
                holder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.list_item_checkbox_one);

                // The keyed form of SetTag needs a resource id as its key, and GetTag below uses
                // the same id.
                _view.SetTag(Resource.Id.lblUserID, holder);
            }

            // On a recycled view the holder was not set above, so it is read back from the tag in
            // both cases.
            holder = (ViewHolder)_view.GetTag(Resource.Id.lblUserID);            

            LT_User_Location_BO _row = _list[position];
            holder._loc_id.Text = _row._uni_id;
            holder._loc_name.Text = _row._name;
            holder._dept_id.Text = _row._dept_uni_code;
            holder._dept_name.Text = "Department : "+ _row._dept_name;
            holder._checkbox.Checked = _row._has_access;          
            // The position is kept on the box so the shared click handler knows which list entry
            // to update.
            holder._checkbox.Tag = position;
            // Removing before adding leaves one subscription on a recycled box, which would
            // otherwise gain another handler each time it is rebound.
            holder._checkbox.Click -= CheckBox_Checked_Changed;
            holder._checkbox.Click += CheckBox_Checked_Changed;
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.bouncing));

            return _view;
        }



        /// <summary>
        /// Click fires on user taps, so setting Checked from code in GetView does not write back
        /// into the list. For example, a tap on the box in row 2 reads Tag 2 and sets
        /// _list[2]._has_access to the box's new state.
        /// </summary>
        private void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox _ckb = sender as CheckBox;
            int position = (int)_ckb.Tag;
            _list[position]._has_access = _ckb.Checked; 
            _ckb.Checked = _list[position]._has_access; 
        }









    }
}
