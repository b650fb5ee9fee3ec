/*
 * Shows the periods when location was off, one row per LT_GPS_Info_BO, with start time, end time
 * and duration. Rows are inflated only when no recycled view is offered, and all three texts are
 * set on each bind, so recycled rows show only current values.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    public class LT_Adapter_Listview_Location_OFF : ArrayAdapter
    {
        Context _context;
        List<LT_GPS_Info_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Location_OFF(Context _context, int resource, List<LT_GPS_Info_BO> _list, int Option) : base(_context, resource, _list)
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
            LT_GPS_Info_BO _temp = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }


            _view.FindViewById<TextView>(Resource.Id.tv_st).Text = "From : " + _temp._st;
            // The spaces after "To" pad the label to the length of "From".
            _view.FindViewById<TextView>(Resource.Id.tv_et).Text = "To   : " + _temp._et;
            _view.FindViewById<TextView>(Resource.Id.tv_dur).Text = "Duration : " + _temp._dur;


            // No animation is started here, so these rows appear without the slide-down effect.
            return _view;
        }
    }
}
