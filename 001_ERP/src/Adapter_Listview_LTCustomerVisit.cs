/*
 * Binds customer visit records to list rows and lets the user view a visit's photo, open a map of
 * the visit, or send supervisor feedback. GetView inflates a row only when it is not handed a
 * recycled one. It caches the row's child views in a ViewHolder kept as a keyed tag and rewrites
 * every label from the record at that position, showing the supervisor feedback lines only when a
 * message is present. Each icon carries its row position in Tag. The handlers look that record up
 * in the shared list and then either download an image and show it in a dialog or start another
 * activity with values from the record. Option 2 hides the serial, and Option 5 enables the
 * feedback icon.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;

namespace ERP
{
    public class LT_Adapter_Listview_Customer_Visit : ArrayAdapter
    {
        /// <summary>
        /// Holds a row's child views so a recycled row is refilled without repeated FindViewById
        /// calls; it derives from Java.Lang.Object so it can be stored as a view tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView tv_ref;
            public TextView tv_serial;
            public TextView tv_customer_name;
            public TextView tv_customer_address;
            public TextView tv_visit_date;
            public TextView tv_visit_remark;
            public TextView tv_visit_feedback;
            public TextView tv_collection;
            public TextView tv_distance;
            public TextView tv_visit_type;
            public TextView tv_visit_by;
            public TextView tv_feedback_sup;
            public TextView tv_feedback_sup_name;
            public TextView tv_feedback_time;
            public ImageView img_map;
            public ImageView img_detail;
            public ImageView img_feedback;
        }

        Context _context;
        /// <summary>
        /// Shared with the base ArrayAdapter and read by position in Count, GetView and all three
        /// click handlers.
        /// </summary>
        private List<BO.LT_Visit_BO> _lists = new List<BO.LT_Visit_BO>();
        int resource;
        LayoutInflater inflater;
        /// <summary>
        /// GetView reads this value: 2 hides the serial label, and 5 shows and wires the feedback
        /// icon.
        /// </summary>
        int Option;
        public event EventHandler ItemButtonClick;

        public LT_Adapter_Listview_Customer_Visit(Context context, int resource, List<BO.LT_Visit_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The position doubles as the id, so ids follow list slots rather than visits.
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
            // The inflater is looked up once by the service name "layout_inflater" and kept for
            // later rows.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                _viewHolder = new ViewHolder();

                _viewHolder.tv_ref = _view.FindViewById<TextView>(Resource.Id.tv_ref);
                _viewHolder.tv_serial = _view.FindViewById<TextView>(Resource.Id.tv_serial);
                _viewHolder.tv_customer_name = _view.FindViewById<TextView>(Resource.Id.tv_customer_name);
                _viewHolder.tv_customer_address = _view.FindViewById<TextView>(Resource.Id.tv_customer_address);
                _viewHolder.tv_visit_date = _view.FindViewById<TextView>(Resource.Id.tv_visit_date);
                _viewHolder.tv_visit_remark = _view.FindViewById<TextView>(Resource.Id.tv_visit_remark);
                _viewHolder.tv_visit_feedback = _view.FindViewById<TextView>(Resource.Id.tv_visit_feedback);
                _viewHolder.tv_collection = _view.FindViewById<TextView>(Resource.Id.tv_collection);
                _viewHolder.tv_distance = _view.FindViewById<TextView>(Resource.Id.tv_distance);
                _viewHolder.tv_visit_type = _view.FindViewById<TextView>(Resource.Id.tv_visit_type);
                _viewHolder.tv_visit_by = _view.FindViewById<TextView>(Resource.Id.tv_visit_by);
                _viewHolder.tv_feedback_sup_name = _view.FindViewById<TextView>(Resource.Id.tv_feedback_sup_name);                
                _viewHolder.tv_feedback_sup = _view.FindViewById<TextView>(Resource.Id.tv_feedback_sup);
                _viewHolder.tv_feedback_time = _view.FindViewById<TextView>(Resource.Id.tv_feedback_time);

                _viewHolder.img_map = _view.FindViewById<ImageView>(Resource.Id.img_map);
                _viewHolder.img_detail = _view.FindViewById<ImageView>(Resource.Id.img_detail);
                _viewHolder.img_feedback = _view.FindViewById<ImageView>(Resource.Id.img_feedback);
                // The tv_ref view id serves as the tag key because the keyed SetTag needs a
                // resource id; the GetTag below must use the same key.
                _view.SetTag(Resource.Id.tv_ref, _viewHolder);
            }
            _viewHolder = (ViewHolder)_view.GetTag(Resource.Id.tv_ref);
            BO.LT_Visit_BO _obj_list = _lists[position];

            
            _viewHolder.tv_ref.Text = _obj_list._ref;
            // The serial is one-based with no prefix: position 4 shows "5".
            _viewHolder.tv_serial.Text = (position + 1).ToString();
            _viewHolder.tv_customer_name.Text = "Customer : " + _obj_list._cnm;
            _viewHolder.tv_customer_address.Text = "Address : " + _obj_list._cad;
            _viewHolder.tv_visit_date.Text = "Date : " + _obj_list._endt;
            _viewHolder.tv_visit_remark.Text = "Purpose : " + _obj_list._desc;
            _viewHolder.tv_visit_feedback.Text = "Feedback : " + _obj_list._fed;
            // The helper turns _amt into a number, and N2 formats it with group separators and two
            // decimals; for example, 1234.5 shows as "1,234.50" under an en-US culture.
            _viewHolder.tv_collection.Text = "Collection : " + new MyCommon_BLL().Convert_Decimal_Value(_obj_list._amt).ToString("N2");
            _viewHolder.tv_distance.Text = "Distance : " + _obj_list._dist;
            _viewHolder.tv_visit_type.Text = "Visit Type : " + _obj_list._vtn;
            _viewHolder.tv_visit_by.Text = "Visited By : " + _obj_list._eby;
            // Only an empty message hides the three supervisor lines, and any other value shows
            // them. Both branches set visibility because a recycled row may still be in the other
            // state.
            if (_obj_list._sup_feedback_msg == "")
            {
                _viewHolder.tv_feedback_sup_name.Visibility = ViewStates.Gone;
                _viewHolder.tv_feedback_sup.Visibility = ViewStates.Gone;
                _viewHolder.tv_feedback_time.Visibility = ViewStates.Gone;
            }
            else
            {
                _viewHolder.tv_feedback_sup_name.Visibility = ViewStates.Visible;
                _viewHolder.tv_feedback_sup.Visibility = ViewStates.Visible;
                _viewHolder.tv_feedback_time.Visibility = ViewStates.Visible;
                _viewHolder.tv_feedback_sup_name.Text = "Supervisor Feedback : " + _obj_list._sup_feedback_msg;
                _viewHolder.tv_feedback_sup.Text = "Feedback By : " + _obj_list._sup_feeback_by;
                _viewHolder.tv_feedback_time.Text = "Feedback Time : " + _obj_list._sup_feedback_time;
            }

            // Option is fixed for the adapter's lifetime, so every row in one list takes the same
            // branch here and below.
            if (Option == 2)
            {
                _viewHolder.tv_serial.Visibility = ViewStates.Gone;
            }

            _viewHolder.img_detail.Tag = position;
            // Removing before adding keeps one subscription per icon across rebinds, so one tap
            // runs the handler once.
            _viewHolder.img_detail.Click -= Img_detail_Clicked;
            _viewHolder.img_detail.Click += Img_detail_Clicked;            


            _viewHolder.img_map.Tag = position;
            _viewHolder.img_map.Click -= Visit_map_Clicked;
            _viewHolder.img_map.Click += Visit_map_Clicked;

            // When Option is not 5, the feedback icon keeps the layout's visibility and gets no
            // handler from this adapter.
            if (Option==5)
            {
                _viewHolder.img_feedback.Visibility = ViewStates.Visible;
                _viewHolder.img_feedback.Tag = position;
                _viewHolder.img_feedback.Click -= Img_feedback_Clicked;
                _viewHolder.img_feedback.Click += Img_feedback_Clicked;
            }

            // The slide-in animation replays on every bind, including when a row scrolls back into
            // view.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.right_left));
            return _view;
        }

        /// <summary>
        /// This is async void so it can await the download from a click event. It builds the image
        /// URL from the record's _ref through MyCommon_BLL, decodes the bytes into a Bitmap and
        /// shows it in a dialog with close and download buttons. Any exception, including a failed
        /// download, is caught, and then no dialog appears.
        /// </summary>
        private async void Img_detail_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imageView = sender as ImageView;
                int position = (int)imageView.Tag;

                BO.LT_Visit_BO _obj_list = new BO.LT_Visit_BO();
                _obj_list = _lists[position];

                Bitmap imageBitmap = null;
                string url = ( new MyCommon_BLL().Get_Customer_Visit_Image_URL(_obj_list._ref));

                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(new System.Uri(url));
                    // When no bytes come back, the bitmap stays null and the dialog still opens
                    // with an empty image view.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }

                AlertDialog.Builder _build = new AlertDialog.Builder(_context);

                // The dialog layout is inflated through the application context, while the dialog
                // builder itself uses _context.
                View view = (Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater)
                    .Inflate(Resource.Layout.dialog_picture_view, null);

                view.FindViewById<ImageView>(Resource.Id.img_full_view).SetImageBitmap(imageBitmap);

                var _btn_close = view.FindViewById<Button>(Resource.Id.btn_close);
                var _btn_download = view.FindViewById<Button>(Resource.Id.btn_download);
                
                _build.SetView(view);
                AlertDialog _dialog = _build.Create();
                _dialog.Show();

                _btn_close.Click += delegate
                {
                    _dialog.Hide();
                };

                // The download button reuses the bitmap captured from the earlier fetch rather
                // than downloading it again.
                _btn_download.Click += delegate
                {
                    _dialog.Hide();
                    // Stores the bitmap in the device's image store, titled "image_" plus the row
                    // position (for example "image_3") and described as "Picture".
                    MediaStore.Images.Media.InsertImage(_context.ContentResolver, imageBitmap, "image_" + position.ToString(), "Picture");
                    Toast.MakeText(_context, "Picture has been downloaded successfully.", ToastLength.Long).Show();
                };
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Opens the visit location view with a user object built from the visit's customer name
        /// and _uid. It also passes two coordinate pairs: _lat/_lng under clat/clng and _vlat/_vlng
        /// under vlat/vlng.
        /// </summary>
        private void Visit_map_Clicked(object sender, EventArgs e)
        {
            // A failed cast or an out-of-range position is caught and dropped, and then no screen
            // opens.
            try
            {
                var imageView = sender as ImageView;
                int position = (int)imageView.Tag;

                BO.LT_Visit_BO _obj_list = new BO.LT_Visit_BO();
                _obj_list = _lists[position];

                BO.LT_User_BO _obj_usr = new BO.LT_User_BO();
                _obj_usr._nm = _obj_list._cnm;
                _obj_usr._id = _obj_list._uid;
                Intent secondActivity = new Intent(_context, typeof(LT_Customer_Visit_Location_View_Activity));
                secondActivity.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_obj_usr));
                secondActivity.PutExtra("clat", _obj_list._lat);
                secondActivity.PutExtra("clng", _obj_list._lng);
                secondActivity.PutExtra("vlat", _obj_list._vlat);
                secondActivity.PutExtra("vlng", _obj_list._vlng);
                _context.StartActivity(secondActivity);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Opens the feedback screen with the whole visit as JSON under "LT_Visit_BO" and option as
        /// the int 10.
        /// </summary>
        private void Img_feedback_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imageView = sender as ImageView;
                int position = (int)imageView.Tag;

                BO.LT_Visit_BO _obj_list = new BO.LT_Visit_BO();
                _obj_list = _lists[position];
                Intent secondActivity = new Intent(_context, typeof(LT_Customer_Visit_Feedback_Send_Activity));
                secondActivity.PutExtra("LT_Visit_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_obj_list));
                secondActivity.PutExtra("option", 10);
                _context.StartActivity(secondActivity);
            }
            catch (Exception)
            {

            }
        }
    }
}
