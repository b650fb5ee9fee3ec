/*
 * Lists BO.Master_BO records as rows that show a serial number, name, status and code, reusing a
 * recycled row when the ListView supplies one. The binding runs inside a try block, and the
 * slide-in animation starts after it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using static Android.Provider.MediaStore;

namespace ERP
{
    public class OR_Adapter_Listview_ProductType : ArrayAdapter
    {
        Context _context;
        List<BO.Master_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public OR_Adapter_Listview_ProductType(Context context, int resource, List<BO.Master_BO> _lists, int Option) : base(context, resource, _lists)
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

        public override int Count
        {
            get
            {
                return this._lists.Count;
            }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            // The try covers the item lookup, inflation and text binding. The animation and return
            // below run after it.
            try
            {
                BO.Master_BO lists = _lists[position];
                if (inflater == null)
                {
                    inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
                }
                if (_view == null)
                {
                    _view = inflater.Inflate(resource, parent, false);
                }
                {
                    // SN is the position plus one, e.g. position 0 shows "SN : 1".
                    _view.FindViewById<TextView>(Resource.Id.lvl_tv_sn).Text = "SN : " + (position + 1).ToString();
                    _view.FindViewById<TextView>(Resource.Id.lvl_tv_name).Text = "Name : " + lists._Name;
                    // Only a _Status_Desc of exactly "A" reads Active. Any other value, including
                    // "a", an empty string or null, reads Inactive.
                    _view.FindViewById<TextView>(Resource.Id.lvl_tv_status).Text = "Status : " + (lists._Status_Desc == "A" ? "Active" : "Inactive");
                    _view.FindViewById<TextView>(Resource.Id.lvl_tv_code).Text = "Code : " + lists._Code;
                }
            }
            catch (System.Exception ex)
            {
            }
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.animation_slide_in_left));
            return _view;
        }
    }
}
