/*
 * Binds user records to list rows showing id, name, designation, department, location, a serial
 * number and a profile picture. The constructor loads the signed-in user's own record from the
 * local database. Its _cc value, together with each row's id, builds the picture URL. The Option
 * value given at construction decides whether rows also show a details icon and an active or
 * inactive status.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Graphics;


using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_User : ArrayAdapter
    {
        private Context _context;
        private List<BO.LT_User_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        int Option;

        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();



        public LT_Adapter_User(Context _context, int resource, List<BO.LT_User_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;

            _me = new DataBase().LT_User_Own_Info_Select();

        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _list.Count; }
        }


        /// <summary>
        /// The whole binding is wrapped in a try, so an exception in any step stops filling the
        /// row, and the view is returned in whatever state it reached.
        /// </summary>
        public override View GetView(int position, View _view, ViewGroup parent)
        {

            try
            {

                BO.LT_User_BO _row = _list[position];

                if (inflater == null)
                {
                    inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
                }

                if (_view == null)
                {
                    _view = inflater.Inflate(resource, parent, false);
                }

                _view.FindViewById<TextView>(Resource.Id.lblUserID).Text = _row._id;
                // Options 3 and 6 append a status. _st "A" reads "Active", and any other value,
                // null included, reads "Inactive". For example, _fn "N", _id "U7" and _st "A" give
                // "N | U7 | Active".
                if (Option == 3 || Option == 6)
                {
                    _view.FindViewById<ImageView>(Resource.Id.profile_detail).Visibility = ViewStates.Visible; 
                    _view.FindViewById<TextView>(Resource.Id.lblFullName).Text = _row._fn+" | "+_row._id +" | "+(_row._st == "A" ? "Active" : "Inactive");
                }
                else
                {
                    _view.FindViewById<TextView>(Resource.Id.lblFullName).Text = _row._fn + " | " + _row._id;
                }
                _view.FindViewById<TextView>(Resource.Id.lblDesignation).Text = _row._dgn;
                _view.FindViewById<TextView>(Resource.Id.lblDepartment).Text = _row._dtn;
                _view.FindViewById<TextView>(Resource.Id.lblLocation).Text = _row._ln;


                // Serial numbers count from one: position 0 shows "SN-1" and position 9 shows
                // "SN-10".
                _view.FindViewById<TextView>(Resource.Id.list_item_serial_number).Text = "SN-" + (position + 1).ToString();

                // A failure while building the URL or loading the picture is caught here, so the
                // text fields already set stay in place.
                try
                {
                    string Imagepath = new MyCommon_BLL().Get_User_Image_URL_UserId(_row._id,_me._cc);
                    ImageHelper _img = new ImageHelper();
                    _img.Load_Image(Imagepath, _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.user_image));
                }
                catch (Exception ex)
                {
                }

            }
            catch (System.Exception)
            {

               
            }


            return _view;

        }
    }



}
