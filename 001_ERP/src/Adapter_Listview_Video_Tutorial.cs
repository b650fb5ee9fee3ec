/*
 * Lists app tutorials, one row per entry, showing a serial number padded to two digits, the module
 * name, and the title and description after fixed labels. Child views are looked up on every bind,
 * recycled rows are reused, and each bound row replays the alpha fade animation. The list is held
 * by reference, so Count follows the caller's list.
 */
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using System.Collections.Generic;
using System;
using Java.Util;

namespace ERP
{
    public class Adapter_Listview_Video_Tutorial : ArrayAdapter
    {
        Context _context;
        List<App_Tutorial_BO> _lists = new List<App_Tutorial_BO>();
        int resource;
        LayoutInflater inflater;

        int Option;

        public event EventHandler ItemButtonClick;

        public Adapter_Listview_Video_Tutorial(Context context, int resource, List<App_Tutorial_BO> _lists, int Option) : base(context, resource, _lists)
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
        public override int Count
        {
            get
            {
                return _lists.Count;
            }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            App_Tutorial_BO bo = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // tv_no shows the serial number, tv_module_name the module name and tv_name the title.
            TextView tv_sn = _view.FindViewById<TextView>(Resource.Id.tv_no);

            TextView tv_name = _view.FindViewById<TextView>(Resource.Id.tv_module_name);
            TextView tv_title = _view.FindViewById<TextView>(Resource.Id.tv_name);
            TextView tv_desc = _view.FindViewById<TextView>(Resource.Id.tv_desc);

            // Only numbers below 10 get a leading zero: position 3 shows "04", position 9 shows
            // "10" and position 99 shows "100".
            if ((position + 1) > 9)
            {
                tv_sn.Text = (position + 1).ToString();
            }
            else
            {
                tv_sn.Text = "0" + (position + 1).ToString();
            }

            // The module name is shown without a label, unlike the title and description.
            tv_name.Text = bo._module_name;
            tv_title.Text = "Title : " + bo._title;
            tv_desc.Text = "Description : " + bo._desc;

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.Lt_Anim_Alpha));
            return _view;
        }
    }
}
