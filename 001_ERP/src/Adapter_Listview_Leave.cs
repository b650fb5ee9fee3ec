/*
 * Binds leave applications to list rows, showing application date, number of days, reason, leave
 * dates and status for the item at each position. Child views are looked up with FindViewById on
 * every bind rather than cached, and each bound row replays the alpha fade animation. The list is
 * held by reference, so Count follows the caller's list.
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
    public class Adapter_Listview_Leave : ArrayAdapter
    {
        Context _context;
        List<Leave_BO> _lists = new List<Leave_BO>();
        int resource;
        LayoutInflater inflater;

        int Option;

        public event EventHandler ItemButtonClick;

        public Adapter_Listview_Leave(Context context, int resource, List<Leave_BO> _lists, int Option) : base(context, resource, _lists)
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

        /// <summary>
        /// Works for both new and recycled rows because every displayed field is rewritten on each
        /// call.
        /// </summary>
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            Leave_BO bo = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            TextView tv_apply_date = _view.FindViewById<TextView>(Resource.Id.tv_apply_date);
            // The day count is written into the view with id tv_day, even though the local is
            // named tv_date.
            TextView tv_date = _view.FindViewById<TextView>(Resource.Id.tv_day);
            //Total day
            TextView tv_reason = _view.FindViewById<TextView>(Resource.Id.tv_reason);
            TextView tv_dates = _view.FindViewById<TextView>(Resource.Id.tv_dates);
            TextView tv_status = _view.FindViewById<TextView>(Resource.Id.tv_status);

            tv_apply_date.Text = "Application Date : " + bo._entry_date;
            // Calling ToString on _day or _reason throws if either is a null reference, while a
            // null _entry_date, _date_str or _status just concatenates as an empty string.
            tv_date.Text = "No of Days : " + bo._day.ToString();
            tv_reason.Text = "Reason : " + bo._reason.ToString();
            tv_dates.Text = "Leave Dates : " + bo._date_str;
            tv_status.Text = "Status : " + bo._status;

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.Lt_Anim_Alpha));
            return _view;
        }
    }
}
