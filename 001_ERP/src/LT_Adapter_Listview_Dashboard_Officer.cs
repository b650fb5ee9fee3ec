/*
 * Shows BO.LT_Dashboard_Detail_BO entries in a list, each row with a checkbox and a remote user
 * picture. The constructor loads the current user's record once from DataBase, and its _cc goes
 * into every picture URL. GetView keeps a ViewHolder on the row under combine_tag_viewholder, so
 * view lookups run only when a row is first inflated. CheckBox_Checked_Changed writes each click
 * back into the item's _ha, which GetView reads again when the row is rebound.
 */
using System.Collections.Generic;
using Android.Content;

using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using FFImageLoading.Views;
using Java.Lang;

namespace ERP
{
    public class LT_Adapter_Listview_Dashboard_Officer : ArrayAdapter
    {
        Context _context;
        List<BO.LT_Dashboard_Detail_BO> _list;
        int resource;
        LayoutInflater inflater;
        string Option;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        public LT_Adapter_Listview_Dashboard_Officer(Context _context, int resource, List<BO.LT_Dashboard_Detail_BO> _list, string Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            this._me = new DataBase().LT_User_Own_Info_Select();
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                return this._list.Count;
            }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            // Lookups happen only for a newly inflated row. A recycled row already carries its
            // holder under the same tag key, and the next line reads that holder back in both
            // cases.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                holder = new ViewHolder();
                holder._name = _view.FindViewById<TextView>(Resource.Id.lvdod_tv_name);
                holder._desig = _view.FindViewById<TextView>(Resource.Id.lvdod_tv_desig);
                holder._dept = _view.FindViewById<TextView>(Resource.Id.lvdod_tv_dept);
                holder._loc = _view.FindViewById<TextView>(Resource.Id.lvdod_tv_loc);
                holder._address = _view.FindViewById<TextView>(Resource.Id.lvdod_tv_address);
                holder._mobile = _view.FindViewById<TextView>(Resource.Id.lvdod_tv_mobile);
                holder._time = _view.FindViewById<TextView>(Resource.Id.lvdod_tv_time);
                holder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.lvdod_cb);
                holder._user_image = _view.FindViewById<ImageViewAsync>(Resource.Id.lvdod_iv_user);
                _view.SetTag(Resource.Id.combine_tag_viewholder, holder);
            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.combine_tag_viewholder);
            BO.LT_Dashboard_Detail_BO lists = _list[position];
            {
                holder._name.Text = lists._nm + " | " + lists._id; ;
                holder._desig.Text = lists._dg;
                holder._dept.Text = lists._dp;
                holder._loc.Text = lists._lo;
                holder._address.Text = "Address : " + lists._ad;
                holder._mobile.Text = lists._mo;
                holder._time.Text = "Last Time : " + lists._tm;
                holder._checkbox.Checked = lists._ha;
                // The position goes into the checkbox Tag, so the shared click handler knows which
                // item to update. Removing the handler before adding it keeps exactly one
                // subscription when the same checkbox is rebound many times.
                holder._checkbox.Tag = position;
                holder._checkbox.Click -= CheckBox_Checked_Changed;
                holder._checkbox.Click += CheckBox_Checked_Changed;

                try
                {
                    // The picture URL is built from the item's _id together with the current
                    // user's _cc. The text fields are already set before this step runs.
                    string url = new MyCommon_BLL().Get_User_Image_URL_UserId(lists._id, _me._cc);
                    new ImageHelper().Load_Image(url, holder._user_image);
                }
                catch (System.Exception ex)
                {
                }
            }
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.animation_slide_in_left));
            return _view;
        }
        /// <summary>
        /// Runs on click, after the checkbox has toggled. The new Checked value is stored in _ha of
        /// the item whose position is in Tag; for example, ticking the row at position 2 sets
        /// _list[2]._ha to true.
        /// </summary>
        void CheckBox_Checked_Changed(object sender, System.EventArgs e)
        {
            var checkbox = sender as CheckBox;
            int positon = (int)checkbox.Tag;
            this._list[positon]._ha = checkbox.Checked;
            checkbox.Checked = this._list[positon]._ha;
        }
        class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _desig;
            public TextView _dept;
            public TextView _loc;
            public TextView _address;
            public TextView _mobile;
            public TextView _time;
            public ImageViewAsync _user_image;
            public CheckBox _checkbox;
        }
    }
}
