/*
 * Binds a list of customer records to list rows and turns taps on a row's icons into navigation to
 * other screens. GetView inflates a row only when it is not handed a recycled one. It caches the
 * row's child views in a ViewHolder stored as a keyed tag, then fills the labels from the record
 * at the requested position. Each icon carries its row position in its Tag, and that icon's click
 * handler reads the position back, serializes the matching record to JSON and starts the target
 * activity with it. The Option value given at construction decides whether the order and
 * collection icons are shown and wired.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP
{
    public class LT_Adapter_Listview_Customer : ArrayAdapter
    {
        /// <summary>
        /// Caches a row's child views so a recycled row is refilled without searching its view tree
        /// again; it derives from Java.Lang.Object because Android view tags hold Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _cid;
            public TextView _serial;
            public TextView _name;
            public TextView _address;
            public TextView _email;
            public TextView _mobile;
            public TextView _contact_person;
            public TextView _designaion;
            public TextView _person_email;
            public TextView _person_mobile;
            public TextView _status;
            public TextView _loc_status;
            public TextView _location;
            public TextView _officer;
            public ImageView img_edit;
            public ImageView img_visit;
            public ImageView img_location;
            public ImageView img_order;
            public ImageView img_collection;
        }

        Context _context;
        /// <summary>
        /// This is the same list handed to the base ArrayAdapter; Count, GetView and every click
        /// handler index into it by position, so it must stay in step with what the list view
        /// shows.
        /// </summary>
        private List<BO.LT_Customer_BO> _lists = new List<BO.LT_Customer_BO>();
        int resource;
        LayoutInflater inflater;
        /// <summary>
        /// GetView only compares this against 2, which shows and wires the order and collection
        /// icons.
        /// </summary>
        int Option;
        public event EventHandler ItemButtonClick;        

        public LT_Adapter_Listview_Customer(Context context, int resource, List<BO.LT_Customer_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// Returns the position itself, so an id names a slot rather than a customer and changes
        /// when the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _lists.Count; }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder _viewHolder = null;
            // The inflater is fetched once from the context by the service name "layout_inflater"
            // and reused for every later row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }
            if (_view == null)
            {
                // Passing the parent with attachToRoot false lets the row take the parent's layout
                // params while the list view stays in charge of adding it.
                _view = inflater.Inflate(resource, parent, false);
                _viewHolder = new ViewHolder();
                _viewHolder._cid = _view.FindViewById<TextView>(Resource.Id.tv_cid);
                _viewHolder._serial = _view.FindViewById<TextView>(Resource.Id.tv_serial);
                _viewHolder._name = _view.FindViewById<TextView>(Resource.Id.tv_customer_name);
                _viewHolder._address = _view.FindViewById<TextView>(Resource.Id.tv_customer_address);
                _viewHolder._email = _view.FindViewById<TextView>(Resource.Id.tv_customer_email);
                _viewHolder._mobile = _view.FindViewById<TextView>(Resource.Id.tv_customer_mobile);
                _viewHolder._contact_person = _view.FindViewById<TextView>(Resource.Id.tv_contact);
                _viewHolder._person_mobile = _view.FindViewById<TextView>(Resource.Id.tv_contact_Mobile);                
                _viewHolder._designaion = _view.FindViewById<TextView>(Resource.Id.tv_designation);
                _viewHolder._person_email = _view.FindViewById<TextView>(Resource.Id.tv_contact_email);
                _viewHolder._status = _view.FindViewById<TextView>(Resource.Id.tv_status);
                _viewHolder._loc_status = _view.FindViewById<TextView>(Resource.Id.tv_status_lock);
                _viewHolder._location = _view.FindViewById<TextView>(Resource.Id.tv_location);
                _viewHolder._officer = _view.FindViewById<TextView>(Resource.Id.tv_officer);

                _viewHolder.img_edit = _view.FindViewById<ImageView>(Resource.Id.img_edit);
                _viewHolder.img_visit = _view.FindViewById<ImageView>(Resource.Id.img_visit);
                _viewHolder.img_location = _view.FindViewById<ImageView>(Resource.Id.img_location);
                _viewHolder.img_order = _view.FindViewById<ImageView>(Resource.Id.img_order);
                _viewHolder.img_collection = _view.FindViewById<ImageView>(Resource.Id.img_collection);
                // The keyed SetTag overload needs a resource id as its key, so the tv_cid view id
                // serves as that key; the GetTag call below must use the same id.
                _view.SetTag(Resource.Id.tv_cid, _viewHolder);
            }
            // This runs for new and recycled rows alike, so every label is rewritten from here on;
            // anything not set below keeps what the previous record left in it.
            _viewHolder = (ViewHolder)_view.GetTag(Resource.Id.tv_cid);
            BO.LT_Customer_BO _obj_list = _lists[position];

            
            _viewHolder._cid.Text = "Customer ID : " + _obj_list._cid;
            // The serial is one-based: position 0 shows "SN-1" and position 9 shows "SN-10".
            _viewHolder._serial.Text = "SN-" + (position + 1).ToString();
            _viewHolder._name.Text = "Customer : " + _obj_list._cnm + " | " + _obj_list._cid;
            _viewHolder._address.Text = "Address : " + _obj_list._cad;
            _viewHolder._email.Text = "Email : " + _obj_list._cem;
            _viewHolder._mobile.Text = "Mobile : " + _obj_list._cmo;
            _viewHolder._contact_person.Text = "Contact Person : " + _obj_list._pnm;
            _viewHolder._designaion.Text = "Designation : " + _obj_list._pdg;
            _viewHolder._person_email.Text = "Person Email : " + _obj_list._pem;
            _viewHolder._person_mobile.Text = "Person Mobile : " + _obj_list._pmo;
            // The match is exact and case-sensitive: only "A" reads Active, while "a" or any other
            // value reads Inactive.
            _viewHolder._status.Text = "Status : " + (_obj_list._st_a=="A" ? "Active":"Inactive") ;
            _viewHolder._loc_status.Text = "Lock Status : " + _obj_list._st ;
            _viewHolder._location.Text = "Location : " + _obj_list._lnm;
            _viewHolder._officer.Text = "Assigned Officer : " + _obj_list._onm;
            // Upper-casing makes "lock", "Lock" and "LOCK" all DarkRed; every other status text is
            // Blue.
            _viewHolder._loc_status.SetTextColor(_obj_list._st.ToUpper()=="LOCK"? Color.DarkRed:Color.Blue);
            _viewHolder._loc_status.Visibility = ViewStates.Visible;

            // The position is rewritten on every bind because a recycled row may now stand for a
            // different record; the click handler reads it back from Tag.
            _viewHolder.img_edit.Tag = position;
            // Removing before adding keeps exactly one subscription. Without it, each rebind of a
            // recycled row would add another handler, and one tap would open the screen several
            // times.
            _viewHolder.img_edit.Click -= Img_edit_Clicked;
            _viewHolder.img_edit.Click += Img_edit_Clicked;

            _viewHolder.img_visit.Tag = position;
            _viewHolder.img_visit.Click -= Img_visit_Clicked;
            _viewHolder.img_visit.Click += Img_visit_Clicked;
            
            _viewHolder.img_location.Tag = position;
            _viewHolder.img_location.Click -= Img_location_Clicked;
            _viewHolder.img_location.Click += Img_location_Clicked;

            // When Option is not 2, these two icons keep whatever visibility the layout gives them
            // and get no handler from this adapter.
            if (Option==2)
            {
                _viewHolder.img_order.Visibility = ViewStates.Visible;
                _viewHolder.img_order.Tag = position;
                _viewHolder.img_order.Click -= Img_order_Clicked;
                _viewHolder.img_order.Click += Img_order_Clicked;

                _viewHolder.img_collection.Visibility = ViewStates.Visible;
                _viewHolder.img_collection.Tag = position;
                _viewHolder.img_collection.Click -= Img_collection_Clicked;
                _viewHolder.img_collection.Click += Img_collection_Clicked;
            }

            // The right_left animation plays on every bind, so rows also slide in when they scroll
            // back into view.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.right_left));
            return _view;
        }
        /// <summary>
        /// Opens the customer entry screen with the tapped record as JSON under "LT_Customer_BO"
        /// and option as the int 2.
        /// </summary>
        private void Img_edit_Clicked(object sender, EventArgs e)
        {
            // Any exception, such as a failed cast or a position past the end of the list, is
            // caught and dropped, so the tap then simply does nothing.
            try
            {
                var imageView = sender as ImageView;
                // Reads back the int position stored on the icon in GetView.
                int position = (int)imageView.Tag;

                BO.LT_Customer_BO _obj_list = new BO.LT_Customer_BO();
                _obj_list = _lists[position];
                Intent secondActivity = new Intent(_context, typeof(LT_Customer_Entry_Activity));
                secondActivity.PutExtra("LT_Customer_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_obj_list));
                secondActivity.PutExtra("option", 2);
                _context.StartActivity(secondActivity);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Follows the same steps as the edit handler but starts the visit screen, again with
        /// option as the int 2.
        /// </summary>
        private void Img_visit_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imageView = sender as ImageView;
                int position = (int)imageView.Tag;

                BO.LT_Customer_BO _obj_list = new BO.LT_Customer_BO();
                _obj_list = _lists[position];
                Intent secondActivity = new Intent(_context, typeof(LT_Customer_Visit_Activity));
                secondActivity.PutExtra("LT_Customer_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_obj_list));
                secondActivity.PutExtra("option", 2);
                _context.StartActivity(secondActivity);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Follows the same steps but starts the sales order screen and puts option as the string
        /// "2", so the receiving screen must read it as a string extra.
        /// </summary>
        private void Img_order_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imageView = sender as ImageView;
                int position = (int)imageView.Tag;

                BO.LT_Customer_BO _obj_list = new BO.LT_Customer_BO();
                _obj_list = _lists[position];
                Intent secondActivity = new Intent(_context, typeof(OR_SalesOrder_Activity));
                secondActivity.PutExtra("LT_Customer_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_obj_list));
                secondActivity.PutExtra("option", "2");
                _context.StartActivity(secondActivity);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Follows the same steps but starts the on-map location screen, with option as the int 2.
        /// </summary>
        private void Img_location_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imageView = sender as ImageView;
                int position = (int)imageView.Tag;

                BO.LT_Customer_BO _obj_list = new BO.LT_Customer_BO();
                _obj_list = _lists[position];
                Intent secondActivity = new Intent(_context, typeof(LT_Customer_Location_OnMap_Activity));
                secondActivity.PutExtra("LT_Customer_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_obj_list));
                secondActivity.PutExtra("option", 2);
                _context.StartActivity(secondActivity);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Follows the same steps but starts the collection entry screen and puts option as the
        /// string "3".
        /// </summary>
        private void Img_collection_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imageView = sender as ImageView;
                int position = (int)imageView.Tag;

                BO.LT_Customer_BO _obj_list = new BO.LT_Customer_BO();
                _obj_list = _lists[position];
                Intent secondActivity = new Intent(_context, typeof(OR_CollectionEntry_Activity));
                secondActivity.PutExtra("LT_Customer_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_obj_list));
                secondActivity.PutExtra("option", "3");
                _context.StartActivity(secondActivity);
            }
            catch (Exception)
            {

            }
        }
    }
}
