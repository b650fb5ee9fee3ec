/*
 * Lists users' current locations with name, designation, department, location name, address,
 * battery, speed, tracking time and distance from home, plus a profile picture. The picture URL is
 * built from the row's user id and the current user's _cc value. That value is read once from the
 * local database in the constructor and shared by every row. Rows are reused when offered, and all
 * texts are rewritten on each bind.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_Listview_CurrLoc : ArrayAdapter
    {
        Context _context;
        List<LT_User_Location_Info_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        /// <summary>
        /// Replaced in the constructor by the database result; only its _cc field is used here.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        public LT_Adapter_Listview_CurrLoc(Context _context, int resource,
            List<LT_User_Location_Info_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;

            // Runs once per adapter, so every row uses the same _cc value.
            _me = new DataBase().LT_User_Own_Info_Select();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count => _list.Count;

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_User_Location_Info_BO _temp = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

            }


            _view.FindViewById<TextView>(Resource.Id.tv_user_name).Text = _temp._full_name;
            _view.FindViewById<TextView>(Resource.Id.tv_desig_name).Text = _temp._desig_name;
            _view.FindViewById<TextView>(Resource.Id.tv_dept_name).Text = _temp._dept_name;
            _view.FindViewById<TextView>(Resource.Id.tv_loc_name).Text = _temp._loc_name;


            _view.FindViewById<TextView>(Resource.Id.tv_address).Text = "Address : " + _temp._add;
            _view.FindViewById<TextView>(Resource.Id.tv_bat).Text = "Battery Level : " + _temp._bat + "%";
            _view.FindViewById<TextView>(Resource.Id.tv_spd).Text = "Speed : " + _temp._spd + " (Km)";
            _view.FindViewById<TextView>(Resource.Id.tv_time).Text = "Tracking Time : " + _temp._time;
            // The distance shown is the _dtype field with a " KM" suffix.
            _view.FindViewById<TextView>(Resource.Id.tv_home_distance).Text = "Distance From Home : " + _temp._dtype + " KM";


            // An exception while building the URL or loading the image is caught, and the row
            // keeps the texts already set above.
            try
            {
                ImageViewAsync _image_view2 = _view.FindViewById<ImageViewAsync>(Resource.Id.img_profile);
                string _img_url1 = new MyCommon_BLL().Get_User_Image_URL_UserId(_temp._user_id, _me._cc);
                new ImageHelper().Load_Image(_img_url1, _image_view2);
            }
            catch (Exception ex)
            {
            }


            // The slide-down animation runs on every bind.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Drawable.slide_down_animation));
            return _view;
        }
    }
}
