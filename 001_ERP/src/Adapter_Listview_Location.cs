/*
 * Binds user location records to list rows showing name, Active or Inactive status, and unique id.
 * A recycled row is reused when one is offered, otherwise one is inflated, and each label is
 * looked up by id on every bind. Each row plays the right_left animation when it is bound.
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
    public class Adapter_Listview_Location : ArrayAdapter
    {
        Context _context;
        /// <summary>
        /// The same list is passed to the base adapter; Count and GetView read from it by position.
        /// </summary>
        private List<BO.LT_User_Location_BO> _lists = new List<BO.LT_User_Location_BO>();
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;

        public Adapter_Listview_Location(Context context, int resource, List<BO.LT_User_Location_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;

        }

        /// <summary>
        /// The id is simply the position.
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
            // The record is read first, so an invalid position throws before inflating.
            var _obj_list = _lists[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = "Name : " + _obj_list._name;            
            // Only an exact "A" reads Active; any other value reads Inactive.
            _view.FindViewById<TextView>(Resource.Id.tv_status).Text = "Status : " + (_obj_list._status == "A" ? "Active" : "Inactive");
            // The unique id appears with no label.
            _view.FindViewById<TextView>(Resource.Id.tv_unique_id).Text = _obj_list._uni_id;

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.right_left));
            return _view;
        }
    }
}
