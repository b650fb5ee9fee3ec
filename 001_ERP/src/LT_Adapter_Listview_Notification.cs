/*
 * Binds BO.LT_Notification_BO records to ListView rows that show a serial number, a date, the _new
 * text, a subject and a message. GetView reuses a recycled row when one is given, inflates a new
 * one otherwise, and plays a slide-in animation on each bind.
 */
using System.Collections.Generic;

using Android.Content;

using Android.Views;
using Android.Views.Animations;

using Android.Widget;
using FFImageLoading.Views;
using Java.Lang;

namespace ERP
{
    public class LT_Adapter_Listview_Notification : ArrayAdapter
    {
        Context _context;
        List<BO.LT_Notification_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event System.EventHandler ItemButtonClick;

        public LT_Adapter_Listview_Notification(Context context, int resource, List<BO.LT_Notification_BO> _lists, int Option) : base(context, resource, _lists)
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

            BO.LT_Notification_BO lists = _lists[position];
            // The inflater is fetched once from the context and reused for every later row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            {
                // The serial number is the list position plus one, so position 0 shows "S.N : 1".
                // It follows the current list order, not anything stored in the notification.
                _view.FindViewById<TextView>(Resource.Id.lvn_tv_sn).Text = "S.N : " + (position + 1).ToString();
                _view.FindViewById<TextView>(Resource.Id.lvn_tv_date).Text = "Date : " + lists._dt;
                // _new is shown as it is, with no label, as is the message text below.
                _view.FindViewById<TextView>(Resource.Id.lvn_tv_newold).Text = lists._new;
                _view.FindViewById<TextView>(Resource.Id.lvn_tv_subject).Text = "Subject : " + lists._sub;
                _view.FindViewById<TextView>(Resource.Id.lvn_tv_message).Text = lists._mes;
            }

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.animation_slide_in_left));
            return _view;
        }
    }
}
