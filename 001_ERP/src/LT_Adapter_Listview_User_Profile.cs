/*
 * Shows LT_User_BO records as rows with code, name joined with id, designation, department,
 * location, address, an SN serial and a user photo. The constructor reads the user record from
 * DataBase().LT_User_Own_Info_Select() once and keeps it in _me. GetView combines that record's
 * _cc with each row's _id through MyCommon_BLL to get a photo URL, which ImageHelper loads into an
 * ImageViewAsync. Row views are recycled through a ViewHolder tagged under tv_user_code. The whole
 * bind sits inside a try block, so an exception stops the remaining steps and the view is returned
 * as it stands.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using FFImageLoading;
using FFImageLoading.Views;

namespace ERP
{
    public class Adapter_Listview_User_Profile : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<LT_User_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        private int Option;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        #endregion
        #region Constructor
        public Adapter_Listview_User_Profile(Context _context, int resource, List<LT_User_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            // This record is read once per adapter, not per row, and every photo URL built in
            // GetView uses its _cc.
            _me = new DataBase().LT_User_Own_Info_Select();
        }
        #endregion
        #region Override methods
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get
            {
                return _list.Count;
            }
        }
        #endregion



        public override View GetView(int position, View _view, ViewGroup parent)
        {
            try
            {
                ViewHolder holder = null;

                if (inflater == null)
                {
                    inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
                }

                if (_view == null)
                {
                    _view = inflater.Inflate(resource, parent, false);

                    holder = new ViewHolder();
                    holder.tv_user_code = ((TextView)_view.FindViewById(Resource.Id.tv_user_code));
                    holder.tv_name = ((TextView)_view.FindViewById(Resource.Id.tv_name));
                    holder.tv_desig = ((TextView)_view.FindViewById(Resource.Id.tv_desig));
                    holder.tv_dept = ((TextView)_view.FindViewById(Resource.Id.tv_dept));
                    holder.tv_loc = ((TextView)_view.FindViewById(Resource.Id.tv_loc));
                    holder.tv_address = ((TextView)_view.FindViewById(Resource.Id.tv_address));
                    holder.tv_serial = ((TextView)_view.FindViewById(Resource.Id.tv_serial));
                    holder.img_gps = ((ImageView)_view.FindViewById(Resource.Id.img_gps));
                    holder.img_user = ((ImageViewAsync)_view.FindViewById(Resource.Id.img_user));
                    // The holder is keyed by tv_user_code, the same key the GetTag below reads.
                    _view.SetTag(Resource.Id.tv_user_code, holder);


                }
                holder = (ViewHolder)_view.GetTag(Resource.Id.tv_user_code);

                LT_User_BO _user = _list[position];

                holder.tv_user_code.Text = _user._id;
                // Name and id are joined by " | ". For example, _fn "A" with _id "7" shows "A |
                // 7".
                holder.tv_name.Text = _user._fn + " | " + _user._id;
                holder.tv_desig.Text = _user._dgn;
                holder.tv_dept.Text = _user._dtn;
                holder.tv_loc.Text = _user._ln;
                holder.tv_address.Text = "Address : " + _user._pre_add;
                // The serial is 1-based, so the row at position 0 shows "SN-1".
                holder.tv_serial.Text = "SN-" + (position + 1).ToString();

                // Photo failures are caught here on their own, so a missing image still lets the
                // animation run and the filled row be returned.
                try
                {
                    string _str = new MyCommon_BLL().Get_User_Image_URL_UserId(_user._id, _me._cc);
                    new ImageHelper().Load_Image(_str, holder.img_user);
                }
                catch (Exception ex)
                {
                }

                _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));

            }
            catch (Exception ex)
            {

            }
            return _view;
        }





        #region Helper Class
        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_user_code, tv_name, tv_desig, tv_dept, tv_loc, tv_address, tv_serial;
            public ImageView img_gps;
            public ImageViewAsync img_user;
        }
        #endregion
    }
}
