/*
 * Shows users to pick for an assignment, each row with id, name, designation, department,
 * location, picture and a checkbox. Selections are kept in each record's _ha flag. GetView sets
 * the box from the flag, and the click handler stores the box's new state back, so the list itself
 * carries the current picks. ViewHolders kept under a keyed tag spare repeated FindViewById calls
 * on recycled rows. The signed-in user's own record, read once from the local database, supplies
 * the _cc value for picture URLs.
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
    public class LT_Adapter_User_Search_Assign : ArrayAdapter
    {
        private Context _context;
        private List<BO.LT_User_Basic_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        int Option;

        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();



        public LT_Adapter_User_Search_Assign(Context _context, int resource, List<BO.LT_User_Basic_BO> _list, int Option) : base(_context, resource, _list)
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
        /// One holder exists per inflated row view. Its fields are looked up once at inflation and
        /// reused on every later bind, and being a Java.Lang.Object lets it be stored in the view's
        /// tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _userid;
            public TextView _name;
            public TextView _desig;
            public TextView _dept;
            public TextView _loc;
            public ImageViewAsync _user_image;
            public CheckBox _checkbox;




        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            // Stays null unless the view is freshly inflated; the tag lookup after the inflate
            // block supplies it in both cases.
            ViewHolder holder = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);


                holder = new ViewHolder();
                holder._userid = _view.FindViewById<TextView>(Resource.Id.lblUserID);
                holder._name = _view.FindViewById<TextView>(Resource.Id.lblFullName);
                holder._desig = _view.FindViewById<TextView>(Resource.Id.lblDesignation);
                holder._dept = _view.FindViewById<TextView>(Resource.Id.lblDepartment);
            
                holder._loc = _view.FindViewById<TextView>(Resource.Id.lblLocation);

                holder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.list_item_checkbox_one);
                holder._user_image = _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.user_image);

                // The keyed tag needs an id from resources as its key, and GetTag below uses the
                // same one.
                _view.SetTag(Resource.Id.lblUserID, holder);


            }

            holder = (ViewHolder)_view.GetTag(Resource.Id.lblUserID);

            


            BO.LT_User_Basic_BO _row = _list[position];
            holder._userid.Text = _row._id;
             
            holder._name.Text = _row._nm;
            holder._desig.Text = _row._dgn;
            holder._dept.Text = _row._dtn;
            holder._loc.Text = _row._ln;
            holder._checkbox.Checked = _row._ha;
            // Keeps the position on the box so the shared handler can map a tap to its record.
            holder._checkbox.Tag = position;
            // Removing and then adding the same handler keeps one subscription per recycled box
            // instead of one per bind.
            holder._checkbox.Click -= CheckBox_Checked_Changed;
            holder._checkbox.Click += CheckBox_Checked_Changed;


            // URL building and picture loading run in a try, so a failure leaves the row's text
            // and checkbox intact.
            try
            {
                string Imagepath = new MyCommon_BLL().Get_User_Image_URL_UserId(_row._id, _me._cc);
                ImageHelper _img = new ImageHelper();
                _img.Load_Image(Imagepath, holder._user_image);
            }
            catch (Exception ex)
               	{

                    }

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.bouncing));


            return _view;

        }



/// <summary>
/// Runs on user taps. For example, a tap that unchecks the box on row 0 sets _list[0]._ha to false,
/// and the next bind of row 0 shows it unchecked.
/// </summary>
private void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox _ckb = sender as CheckBox;
            int position = (int)_ckb.Tag;
            _list[position]._ha = _ckb.Checked; 
            _ckb.Checked = _list[position]._ha; 
        }


    }
}
