/*
 * Binds basic user records to list rows for placing calls. Each row shows id, name, designation,
 * department, location, the _lc value in the number field, and a profile picture. The signed-in
 * user's own record is read from the local database once, in the constructor. Its _cc value is
 * combined with each row's id to build the picture URL. Row views are reused when the list
 * supplies one, and each bound row starts the bouncing animation.
 */
using Android.App;
using Android.Content;

using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;

using BO;

namespace ERP
{
    using Android.Views.Animations;

    using FFImageLoading;
    using FFImageLoading.Work;
    using FFImageLoading.Views;

    public class LT_Adapter_User_For_Call : ArrayAdapter
    {

        private Context _context;
        private List<BO.LT_User_Basic_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        int Option;

        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();



        public LT_Adapter_User_For_Call(Context _context, int resource, List<BO.LT_User_Basic_BO> _list, int Option) : base(_context, resource, _list)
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
        /// Rewrites every text field on each call, so a recycled view shows only the current row's
        /// data.
        /// </summary>
        public override View GetView(int position, View _view, ViewGroup parent)
        {

            BO.LT_User_Basic_BO _row = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }


            _view.FindViewById<TextView>(Resource.Id.lblUserID).Text = _row._id;
               _view.FindViewById<TextView>(Resource.Id.lblFullName).Text =  _row._nm ;
               _view.FindViewById<TextView>(Resource.Id.lblDesignation).Text = _row._dgn;
               _view.FindViewById<TextView>(Resource.Id.lblDepartment).Text = _row._dtn;
               _view.FindViewById<TextView>(Resource.Id.lblLocation).Text = _row._ln;
            // The container_number view shows _lc as given, with no label.
            _view.FindViewById<TextView>(Resource.Id.container_number).Text = _row._lc;



            // The URL is built outside the try below, so that try catches only errors from the
            // picture load. An exception here propagates out of GetView.
            string Imagepath = new MyCommon_BLL().Get_User_Image_URL_UserId(_row._id, _me._cc);

           try
            {
                ImageHelper _img = new ImageHelper();
                _img.Load_Image(Imagepath, _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.user_image));
            }
            catch(Exception ex)
            {
            }



            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.bouncing));


            return _view;

        }

    }
}
