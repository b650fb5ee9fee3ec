/*
 * Lists users a task can be assigned to, each row with id, name, designation, department,
 * location, picture and a send button. Each row's button is wired to the public ItemButtonClick
 * event. The button's Tag carries its row's user id, so a handler can tell from the sender which
 * user was chosen. The signed-in user's own record is read once in the constructor, and its _cc
 * value builds each picture URL.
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
    public class LT_Adapter_User_Task_Assign : ArrayAdapter
    {
        private Context _context;
        private List<BO.LT_User_Basic_BO> _list;
        private int resource;
        private LayoutInflater inflater;
      
        int Option;
        /// <summary>
        /// Subscribers receive the row's Button as sender.
        /// </summary>
        public event EventHandler ItemButtonClick;

        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();



        public LT_Adapter_User_Task_Assign(Context _context, int resource, List<BO.LT_User_Basic_BO> _list, int Option) : base(_context, resource, _list)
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

            _view.FindViewById<TextView>(Resource.Id.lblFullName).Text = _row._nm;
            _view.FindViewById<TextView>(Resource.Id.lblDesignation).Text = _row._dgn;
            _view.FindViewById<TextView>(Resource.Id.lblDepartment).Text = _row._dtn;
            _view.FindViewById<TextView>(Resource.Id.lblLocation).Text = _row._ln;


            Button _send = _view.FindViewById<Button>(Resource.Id.list_item_btn_one);
            // Lets a handler read the chosen user's id from the sender's Tag.
            _send.Tag = _row._id.ToString();
                // Removing before adding keeps one subscription on a recycled button. The event's
                // current delegate is copied at this point, so handlers added to ItemButtonClick
                // later reach a button only when its row is bound again.
                _send.Click -= ItemButtonClick;
                _send.Click += ItemButtonClick; 


            try
            {
                string Imagepath = new MyCommon_BLL().Get_User_Image_URL_UserId(_row._id, _me._cc);
                ImageHelper _img = new ImageHelper();
                // A failure building the URL or loading the picture is caught, so the row keeps
                // its text and button.
                _img.Load_Image(Imagepath, _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.user_image));
            }
            catch (Exception ex)
            {

               
            }




            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.bouncing));

            return _view;

        }

    }



}
