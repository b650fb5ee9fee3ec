/*
 * Binds vehicle log records to rows showing the person, date, distance, and in and out meter
 * readings with times, plus a profile picture. When the signed-in user's access record allows it,
 * a row also shows the incoming and outgoing meter photos. The constructor reads that record once
 * from the local DataBase. GetView tags the two meter layouts with the row position, and their
 * click handlers use it to find the record, download the full meter photo and show it in a dialog
 * that can save it to the gallery.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Net;
using System.Collections.Generic;
using Android.Graphics;
using FFImageLoading.Work;
using FFImageLoading;
using Android.Provider;
using Android.Views.Animations;
using BO;
using FFImageLoading.Views;
using Android.App;

namespace ERP
{
    public class LT_Adapter_Listview_Vehicle_View : ArrayAdapter
    {

        Context _context;
        List<LT_Vehicle_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        int Option = 0;
        /// <summary>
        /// Replaced in the constructor by the stored own-user record; its _meter_image flag
        /// controls the meter photos for the life of the adapter.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        public LT_Adapter_Listview_Vehicle_View(Context _context, int resource, List<LT_Vehicle_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            _me = new ERP.DataBase().LT_User_Own_Info_Select();
        }


        public override long GetItemId(int position)
        {
            // The id is the position itself, so it names a slot in the list rather than a
            // particular vehicle record.
            return position;
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Vehicle_BO list = _list[position];

            // The inflater is fetched on the first call and kept for later rows.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            // Recycled rows still hold the previous record's text, so every text field below is
            // set again on each bind.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

            }
            _view.FindViewById<TextView>(Resource.Id.tvUsername).Text = list._nm;
            _view.FindViewById<TextView>(Resource.Id.tvDesignation).Text = list._dg;
            _view.FindViewById<TextView>(Resource.Id.tvDepartment).Text = list._dp;
            _view.FindViewById<TextView>(Resource.Id.tvLocation).Text = list._ln;
            _view.FindViewById<TextView>(Resource.Id.tvDate).Text = "Date : " + list._bdt;
            _view.FindViewById<TextView>(Resource.Id.tvDistance).Text = "Distance : " + list._dist;
            _view.FindViewById<TextView>(Resource.Id.tvInReading).Text = list._bst;
            _view.FindViewById<TextView>(Resource.Id.tvOutReading).Text = list._bend;
            _view.FindViewById<TextView>(Resource.Id.tvInTime).Text = list._st_dt;
            _view.FindViewById<TextView>(Resource.Id.tvOutTime).Text = list._end_dt;
            // An empty start reference means no start reading. The reading line then shows "No
            // Reading Found." and its time is cleared, overriding the values written just above.
            if (list._ref_s == "")
            {
                _view.FindViewById<TextView>(Resource.Id.tvInReading).Text = "No Reading Found.";
                _view.FindViewById<TextView>(Resource.Id.tvInTime).Text = "";
            }
            // The end side follows the same rule, keyed on the end reference.
            if (list._ref_e == "")
            {
                _view.FindViewById<TextView>(Resource.Id.tvOutReading).Text = "No Reading Found.";
                _view.FindViewById<TextView>(Resource.Id.tvOutTime).Text = "";
            }
            // Profile picture errors are swallowed so the row is still bound and returned.
            try
            {
                ImageHelper img = new ImageHelper();
                MyCommon_BLL _bll = new MyCommon_BLL();
                var img_url = _bll.Get_User_Image_URL_Using_UserId(list._uid);
                img.Load_Image(img_url, _view.FindViewById<ImageViewAsync>(Resource.Id.ivProfilePic));
            }
            catch (Exception e)
            {

            }

            // A flag of "0" hides both meter photos and leaves the layouts without click handlers,
            // so no preview can be opened.
            if (_me._meter_image == "0")
            {
                _view.FindViewById<ImageViewAsync>(Resource.Id.ivIncomingMeter).Visibility = ViewStates.Gone;
                _view.FindViewById<ImageViewAsync>(Resource.Id.ivOutgoingMeter).Visibility = ViewStates.Gone;
            }
            else
            {
                try
                {
                    // The handlers get only the sender, so the layout's Tag carries the position
                    // they need to find the record.
                    _view.FindViewById<LinearLayout>(Resource.Id.llIncomingMeter).Tag = position;
                    // Unsubscribing first means a recycled layout never ends up with a second
                    // subscription, so one tap opens one dialog.
                    _view.FindViewById<LinearLayout>(Resource.Id.llIncomingMeter).Click -= Layout_IN_Clicked;
                    _view.FindViewById<LinearLayout>(Resource.Id.llIncomingMeter).Click += Layout_IN_Clicked;

                    _view.FindViewById<LinearLayout>(Resource.Id.llOutgoingMeter).Tag = position;
                    _view.FindViewById<LinearLayout>(Resource.Id.llOutgoingMeter).Click -= Layout_OUT_Clicked;
                    _view.FindViewById<LinearLayout>(Resource.Id.llOutgoingMeter).Click += Layout_OUT_Clicked;

                    MyCommon_BLL _bll = new MyCommon_BLL();
                    ImageHelper img = new ImageHelper();
                    // The start and end references each yield their own photo URL, loaded into
                    // their own image view.
                    var img_url = _bll.Get_Vehicle_Image_URL(list._ref_s);
                    img.Load_Image(img_url, _view.FindViewById<ImageViewAsync>(Resource.Id.ivIncomingMeter));
                    var img_url_out = _bll.Get_Vehicle_Image_URL(list._ref_e);
                    img.Load_Image(img_url_out, _view.FindViewById<ImageViewAsync>(Resource.Id.ivOutgoingMeter));
                }
                catch (Exception e)
                {

                }
            }

           

            // Plays on every bind, including rows rebound during scrolling.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.grow_from_bottom));
            return _view;
        }

        /// <summary>
        /// Handles a tap on the incoming-meter layout. It reads the position from the Tag, builds
        /// the URL from the record's start reference, downloads and decodes the photo, and shows it
        /// in a preview dialog once the await completes. A download that throws ends in the empty
        /// catch with no dialog. An empty response leaves the bitmap null, so the dialog shows no
        /// picture.
        /// </summary>
        private async void Layout_IN_Clicked(object sender, EventArgs e)
        {
            try
            {
                LinearLayout imageview = sender as LinearLayout;
                int position = (int)imageview.Tag;
                LT_Vehicle_BO list = new LT_Vehicle_BO();
                list = _list[position];

                Bitmap imageBitmap = null;
                MyCommon_BLL _bll = new MyCommon_BLL();

                var image_url = _bll.Get_Vehicle_Image_URL(list._ref_s);
                // Disposed right after the bytes arrive, before any dialog work.
                using (var webClient = new WebClient())
                {
                    var imageWebBytes = await webClient.DownloadDataTaskAsync(image_url);
                    if (imageWebBytes != null && imageWebBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageWebBytes, 0, imageWebBytes.Length);
                    }
                }
                Android.App.AlertDialog.Builder dialogView = new Android.App.AlertDialog.Builder(_context);
                // The dialog layout comes from the application context, while the builder above
                // uses the adapter's context.
                View promptsView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.alert_show_image, null);

                promptsView.FindViewById<ImageView>(Resource.Id.ivPreview).SetImageBitmap(imageBitmap);
                var dialogY = promptsView.FindViewById<Button>(Resource.Id.btnyes);
                Button dialogN = promptsView.FindViewById<Button>(Resource.Id.btndow);
                dialogView.SetView(promptsView);
                Android.App.AlertDialog dialogs = dialogView.Create();
                dialogs.Show();
                // btnyes only dismisses the preview.
                dialogY.Click += delegate
                {
                    dialogs.Hide();
                };
                // btndow dismisses the preview and inserts the bitmap into the device image store
                // titled "image_" plus the position, e.g. "image_0" for the first row. The in and
                // out photos of one row get the same title.
                dialogN.Click += delegate
                {
                    dialogs.Hide();
                    MediaStore.Images.Media.InsertImage(_context.ContentResolver, imageBitmap, "image_" + position.ToString(), "Picture");
                    Toast.MakeText(_context, "Picture has been downloaded successfully.", ToastLength.Long).Show();
                };
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same flow as the incoming handler, but the URL comes from the record's end reference, so
        /// this previews and saves the outgoing meter photo.
        /// </summary>
        private async void Layout_OUT_Clicked(object sender, EventArgs e)
        {
            try
            {
                LinearLayout imageview = sender as LinearLayout;
                int position = (int)imageview.Tag;
                LT_Vehicle_BO list = new LT_Vehicle_BO();
                list = _list[position];

                Bitmap imageBitmap = null;
                MyCommon_BLL _bll = new MyCommon_BLL();

                var image_url = _bll.Get_Vehicle_Image_URL(list._ref_e);
                using (var webClient = new WebClient())
                {
                    var imageWebBytes = await webClient.DownloadDataTaskAsync(image_url);
                    if (imageWebBytes != null && imageWebBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageWebBytes, 0, imageWebBytes.Length);
                    }
                }
                Android.App.AlertDialog.Builder dialogView = new Android.App.AlertDialog.Builder(_context);
                View promptsView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.alert_show_image, null);

                promptsView.FindViewById<ImageView>(Resource.Id.ivPreview).SetImageBitmap(imageBitmap);
                var dialogY = promptsView.FindViewById<Button>(Resource.Id.btnyes);
                Button dialogN = promptsView.FindViewById<Button>(Resource.Id.btndow);
                dialogView.SetView(promptsView);
                Android.App.AlertDialog dialogs = dialogView.Create();
                dialogs.Show();
                dialogY.Click += delegate
                {
                    dialogs.Hide();
                };
                dialogN.Click += delegate
                {
                    dialogs.Hide();
                    MediaStore.Images.Media.InsertImage(_context.ContentResolver, imageBitmap, "image_" + position.ToString(), "Picture");
                    Toast.MakeText(_context, "Picture has been downloaded successfully.", ToastLength.Long).Show();
                };
            }
            catch (Exception ex)
            {

            }
        }

    }
}
