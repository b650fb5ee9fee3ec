/*
 * Shows tasks together with their feedback: date, status, task, feedback date and feedback text. A
 * status containing "Pending" hides the feedback lines and uses one colour; any other status shows
 * them and uses the other colour. Each bind sets all texts, both visibilities and the colour, so
 * recycled rows carry nothing over.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;

namespace ERP
{
    public class LT_Adapter_Listview_Task_Feedback : ArrayAdapter
    {
        Context _context;
        List<LT_Task_View_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Task_Feedback(Context _context, int resource, List<LT_Task_View_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count => _list.Count;

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Task_View_BO _temp = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }


            _view.FindViewById<TextView>(Resource.Id.td).Text = "Date : " + _temp._td;
            _view.FindViewById<TextView>(Resource.Id.text_status).Text = "Status : " + _temp._st;
            _view.FindViewById<TextView>(Resource.Id.tm).Text = "Task : " + _temp._tm;
            _view.FindViewById<TextView>(Resource.Id.fd).Text = "Feedback Date : " + _temp._fd;
            _view.FindViewById<TextView>(Resource.Id.fm).Text = "Feedback : " + _temp._fm;


            // Contains is a case-sensitive substring test, so "Pending Review" matches but
            // "pending" does not; _st must not be null.
            if (_temp._st.Contains("Pending"))
            {
                _view.FindViewById<TextView>(Resource.Id.fd).Visibility = ViewStates.Gone;
                _view.FindViewById<TextView>(Resource.Id.fm).Visibility = ViewStates.Gone;

                _view.FindViewById<TextView>(Resource.Id.text_status).SetTextColor(Color.ParseColor("#cc00ff"));
            }
            else
            {
                // The lines are made visible again because a recycled row may come from a pending
                // row.
                _view.FindViewById<TextView>(Resource.Id.fd).Visibility = ViewStates.Visible;
                _view.FindViewById<TextView>(Resource.Id.fm).Visibility = ViewStates.Visible;

                _view.FindViewById<TextView>(Resource.Id.text_status).SetTextColor(Color.ParseColor("#0066ff"));
            }


            // The slide-down animation runs on every bind.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Drawable.slide_down_animation));
            return _view;
        }
    }
}
