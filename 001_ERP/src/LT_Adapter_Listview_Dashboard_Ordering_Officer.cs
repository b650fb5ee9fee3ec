/*
 * Binds dashboard rows for officers. Each row shows name with id, designation, location, mobile, a
 * profile picture, an assign checkbox, and an amount line whose label and format depend on the
 * option string passed in. A ViewHolder is built when a row is inflated and stored under a keyed
 * tag. Each checkbox carries its row position in its Tag, and its click handler writes the new
 * state into the record's _ha field. GetView reads _ha on the next bind, so the tick survives row
 * recycling.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using BO;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_Listview_Dashboard_Ordering_Officer : ArrayAdapter
    {

        Context _context;
        List<OR_Dashboard_Detail_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        string _option;
        LT_User_Access_BO _me = new LT_User_Access_BO();

        public LT_Adapter_Listview_Dashboard_Ordering_Officer(Context _context, int resource, List<OR_Dashboard_Detail_BO> _list, string Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            _option = Option;
            // Read once from the local database; only its _cc value is used, as part of each
            // profile picture URL.
            _me = new ERP.DataBase().LT_User_Own_Info_Select();
        }

        /// <summary>
        /// One row's views, including the checkbox and async image view; it derives from
        /// Java.Lang.Object so it can sit in a view tag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _desig;
            public TextView _loc;
            public TextView _mobile;
            public TextView _amount;
            public ImageViewAsync _user_image;
            public CheckBox _checkbox;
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
            ViewHolder viewHolder = null;
            if (inflater == null)
            {
                // The inflater is created on the first call and reused afterwards.
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                viewHolder = new ViewHolder();
                viewHolder._name = _view.FindViewById<TextView>(Resource.Id.tvUsername);
                viewHolder._desig = _view.FindViewById<TextView>(Resource.Id.tvDesignation);
                viewHolder._loc = _view.FindViewById<TextView>(Resource.Id.tvLocation);
                viewHolder._mobile = _view.FindViewById<TextView>(Resource.Id.tvMobile);
                viewHolder._amount = _view.FindViewById<TextView>(Resource.Id.tvAmount);
                viewHolder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.chkAssign);
                viewHolder._user_image = _view.FindViewById<ImageViewAsync>(Resource.Id.ivProfilePic);
                // Stored under the tvRate id as key; the GetTag call below must use the same key.
                _view.SetTag(Resource.Id.tvRate, viewHolder);
            }
            viewHolder = (ViewHolder)_view.GetTag(Resource.Id.tvRate);
            OR_Dashboard_Detail_BO list = _list[position];
            viewHolder._name.Text = list._nm + " | " + list._id;
            viewHolder._desig.Text = list._dg;
            viewHolder._loc.Text = list._loc;
            viewHolder._mobile.Text = list._mob;

            // The option string is compared against each number's text, e.g. "10" matches only the
            // tenth branch. A value with no branch, such as "15", "16" or any other text, leaves
            // the amount line unassigned in this call.
            if (_option == 1.ToString())
            {
                // Options 1 and 2 parse the value and format it to two decimals; options 3 to 9,
                // 11 to 14, 17 and 18 print _sal exactly as stored, with only the label differing.
                viewHolder._amount.Text = "Sales Amount : " + new MyCommon_BLL().Convert_Decimal_Value(list._sal).ToString("N2");
            }
            else if (_option == 2.ToString())
            {
                viewHolder._amount.Text = "Collection Amount : " + new MyCommon_BLL().Convert_Decimal_Value(list._sal).ToString("N2");
            }
            else if (_option == 3.ToString())
            {
                viewHolder._amount.Text = "Total Order : " + list._sal;
            }
            else if (_option == 4.ToString())
            {
                viewHolder._amount.Text = "Total Invoice: " + list._sal;
            }
            else if (_option == 5.ToString())
            {
                viewHolder._amount.Text = "Total Delivered: " + list._sal;
            }
            else if (_option == 6.ToString())
            {
                viewHolder._amount.Text = "Total Cancelled: " + list._sal;
            }
            else if (_option == 7.ToString())
            {
                viewHolder._amount.Text = "Total Collection: " + list._sal;
            }
            else if (_option == 8.ToString())
            {
                viewHolder._amount.Text = "Total Verify: " + list._sal;
            }
            else if (_option == 9.ToString())
            {
                viewHolder._amount.Text = "Total Declined: " + list._sal;
            }
            else if (_option == 10.ToString())
            { // Sales target achievement Percentage
                // The percentage is sales times 100 divided by target, e.g. target 2000 and sales
                // 1500 give "75.00". A target of zero or less prints "0" instead, which also keeps
                // the decimal division from throwing on a zero divisor.
                viewHolder._amount.Text = "Target : " + new MyCommon_BLL().Convert_Decimal_Value(list._tar).ToString("N2") + "\nSales : " + new MyCommon_BLL().Convert_Decimal_Value(list._sal).ToString("N2")
                + ", (%) : " + (new MyCommon_BLL().Convert_Decimal_Value(list._tar) > 0 ? ((new MyCommon_BLL().Convert_Decimal_Value(list._sal) * 100) / new MyCommon_BLL().Convert_Decimal_Value(list._tar)).ToString("N2") : "0");
                // In the two target-achievement views the location line is hidden.
                viewHolder._loc.Visibility = ViewStates.Gone;
            }
            else if (_option == 11.ToString())
            {
                viewHolder._amount.Text = "Sales Amount: " + list._sal;
            }
            else if (_option == 12.ToString())
            {
                viewHolder._amount.Text = "Collection Amount: " + list._sal;
            }
            else if (_option == 13.ToString())
            {
                viewHolder._amount.Text = "Sales Amount: " + list._sal;
            }
            else if (_option == 14.ToString())
            {
                viewHolder._amount.Text = "Collection Amount: " + list._sal;
            }
            else if (_option == 17.ToString())
            {
                viewHolder._amount.Text = "Target Amount: " + list._sal;
            }
            else if (_option == 18.ToString())
            {
                viewHolder._amount.Text = "Collection Amount: " + list._sal;
            }
            else if (_option == 19.ToString()) // Collection target
            {
                // Same formula as option 10, with _col as the achieved amount, e.g. target 400 and
                // collection 100 give "25.00".
                viewHolder._amount.Text = "Target : " + new MyCommon_BLL().Convert_Decimal_Value(list._tar).ToString("N2") + "\nCollection : " + new MyCommon_BLL().Convert_Decimal_Value(list._col).ToString("N2")
                + ", (%) : " + (new MyCommon_BLL().Convert_Decimal_Value(list._tar) > 0 ? ((new MyCommon_BLL().Convert_Decimal_Value(list._col) * 100) / new MyCommon_BLL().Convert_Decimal_Value(list._tar)).ToString("N2") : "0");
                viewHolder._loc.Visibility = ViewStates.Gone;
            }

            // The tick comes from the record, not the recycled view, so a reused row shows its own
            // record's state.
            viewHolder._checkbox.Checked = list._ha;
            viewHolder._checkbox.Tag = position;
            // Detaching before attaching keeps exactly one Click subscription on a checkbox view
            // however many times it is reused.
            viewHolder._checkbox.Click -= CheckBox_Checked_Changed;
            viewHolder._checkbox.Click += CheckBox_Checked_Changed;
            
            try
            {
                // The picture URL combines the row's _id with the signed-in user's _cc; lookup or
                // load errors are ignored so the row is still returned.
                string img_url = new MyCommon_BLL().Get_User_Image_URL_UserId(list._id, _me._cc);
                new ImageHelper().Load_Image(img_url, viewHolder._user_image);
            }
            catch (Exception e)
            {

               // ignored
           }

            return _view;
        }
        /// <summary>
        /// Finds the record from the position in the checkbox Tag and copies the new Checked value
        /// into its _ha. The selection therefore lives in the caller's record objects, where both
        /// later binds and the caller can read it.
        /// </summary>
        private void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox item = sender as CheckBox;
            var index = (int)item.Tag;

            _list[index]._ha = item.Checked;
            item.Checked= _list[index]._ha;
        }
    }
}
