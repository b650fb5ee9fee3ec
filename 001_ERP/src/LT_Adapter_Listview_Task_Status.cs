/*
 * Shows the feedback records for a task, one row per person, with name, role, contact number,
 * feedback text, date and a profile picture. The constructor reads the signed-in user's own record
 * from the local database once. Its _cc value is then passed with each row's _sid to build the
 * picture URL. GetView recycles row views, so every text, colour and visibility it may change is
 * set again on every call. Rows with empty feedback are shown as pending.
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

namespace ERP
{
    public class LT_Adapter_Listview_Task_Status : ArrayAdapter
    {
        private Context _context;
        private List<BO.LT_Task_Feedback_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;


        /// <summary>
        /// Replaced in the constructor; every GetView call uses the value read there.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();



        public LT_Adapter_Listview_Task_Status(Context _context, int resource, List<BO.LT_Task_Feedback_BO> _list, int Option) : base(_context, resource, _list)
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
            BO.LT_Task_Feedback_BO _row = _list[position];


            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);              

            }            

            _view.FindViewById<TextView>(Resource.Id.lblFullName).Text = _row._nm;		
			_view.FindViewById<TextView>(Resource.Id.lblDesignation).Text = _row._dgn;
 _view.FindViewById<TextView>(Resource.Id.lblDepartment).Text = _row._dtn;
 _view.FindViewById<TextView>(Resource.Id.lblLocation).Text = _row._ln;
 _view.FindViewById<TextView>(Resource.Id.container_number).Text = _row._mob;
 _view.FindViewById<TextView>(Resource.Id.txtMessage).Text = "Feedback : " + _row._fm;
_view.FindViewById<TextView>(Resource.Id.txtName).Text = "Feedback Date : "+_row._fd;

            // Only an empty string counts as no feedback. A null _fm goes to the else branch and
            // shows an empty message after the label.
            if(_row._fm == "")
            {

                // The message line is hidden here and made visible again in the else branch,
                // because a recycled view may still be hidden from an earlier pending row.
                _view.FindViewById<TextView>(Resource.Id.txtMessage).Visibility = ViewStates.Gone;
                _view.FindViewById<TextView>(Resource.Id.txtName).Text = "Feedback Status : Pending" ;
                // Inside this branch _fm is empty, so the first colour is the one applied.
                _view.FindViewById<TextView>(Resource.Id.txtName).SetTextColor(_row._fm == "" ? Color.ParseColor("#cc00ff") : Color.ParseColor("#0066ff"));
            }
            else
            {
                _view.FindViewById<TextView>(Resource.Id.txtName).SetTextColor(_row._fm != "" ? Color.ParseColor("#0066ff") : Color.ParseColor("#cc00ff"));
                _view.FindViewById<TextView>(Resource.Id.txtMessage).Visibility = ViewStates.Visible;
            }
            

            try
            {
                // URL building and picture loading sit in a try, so a failure leaves the row
                // showing its text without the picture.
                string Imagepath = new MyCommon_BLL().Get_User_Image_URL_UserId(_row._sid, _me._cc);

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
