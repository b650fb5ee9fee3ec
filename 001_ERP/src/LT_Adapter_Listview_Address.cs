/*
 * Fills each row of a location history list from an LT_User_Location_Basic_BO: address, battery
 * percentage, speed, tracking time, a one-based serial and the home distance. Recycled rows are
 * reused as given, and every text field is rewritten on each bind, so no value carries over from
 * another row.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
namespace ERP
{
    public class LT_Adapter_Listview_Address : ArrayAdapter
    {
        Context _context;
        List<LT_User_Location_Basic_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Address(Context _context, int resource, List<LT_User_Location_Basic_BO> _list, int Option) : base(_context, resource, _list)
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
            LT_User_Location_Basic_BO _temp = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            // No holder is kept, so each bind looks up all six text views again.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

            }

            _view.FindViewById<TextView>(Resource.Id.tv_address).Text = "Address : " + _temp._add;
            _view.FindViewById<TextView>(Resource.Id.tv_bat).Text = "Battery : " + _temp._bat + "%";
            _view.FindViewById<TextView>(Resource.Id.tv_spd).Text = "Speed : " + _temp._spd + " (Km)";
            _view.FindViewById<TextView>(Resource.Id.tv_time).Text = "Tracking Time : " + _temp._time;
            // Position is zero-based, so position 2 shows "SN- 3".
            _view.FindViewById<TextView>(Resource.Id.tv_sn).Text = "SN- " + (position + 1);

            // The distance text comes from the _dtype field and gets a " KM" suffix.
            _view.FindViewById<TextView>(Resource.Id.tv_home_distance).Text = "Home Distance : " + _temp._dtype + " KM";



            // The animation is started on every bind, including for recycled rows.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Drawable.slide_down_animation));
            return _view;
        }
    }
}
