/*
 * Shows service check entries as numbered rows, each with a time and a message, after fixed
 * labels. Row views are reused when recycled, their child views are looked up again on every bind,
 * and each bound row replays the alpha fade animation. The list is held by reference, so Count
 * follows the caller's list.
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
    public class Adapter_Listview_Service_Check : ArrayAdapter
    {
        Context _context;
        List<Service_Check_BO> _lists = new List<Service_Check_BO>();
        int resource;
        LayoutInflater inflater;

        int Option;

        public event EventHandler ItemButtonClick;

        public Adapter_Listview_Service_Check(Context context, int resource, List<Service_Check_BO> _lists, int Option) : base(context, resource, _lists)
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
            Service_Check_BO sbo = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            // A recycled row is reused; all three texts are rewritten below.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            TextView tv_sn = _view.FindViewById<TextView>(Resource.Id.tv_sn);
            // The time goes into the view with id tv_date.
            TextView tv_time = _view.FindViewById<TextView>(Resource.Id.tv_date);
            TextView tv_message = _view.FindViewById<TextView>(Resource.Id.tv_message);

            // Serial numbers count from 1: position 0 shows "SN-1" and position 9 shows "SN-10".
            tv_sn.Text = "SN-" + (position + 1).ToString();
            tv_time.Text = "Time : " + sbo._Date;
            tv_message.Text = "Message : " + sbo._Message;

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.Lt_Anim_Alpha));
            return _view;
        }
    }
}
