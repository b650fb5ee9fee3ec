/*
 * Binds attendance records to list rows. Each row shows the person, shift, in and out times,
 * addresses, home distances and remarks, plus a profile picture. When the signed-in user's access
 * record allows it, a row also shows the in and out attendance photos. The constructor reads that
 * access record once from the local DataBase, and GetView checks it on every row. GetView stores
 * each row's position in the Tag of its in and out layouts, and the click handlers read it back to
 * download the full photo and show it in a dialog that can save it to the device gallery.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.Content;
using Android.Graphics;
using Android.Provider;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_Listview_Attendance_View : ArrayAdapter
    {

        Context _context;
        List<LT_User_Attendance_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        int Option = 0;
        /// <summary>
        /// The instance made here is replaced in the constructor by the stored own-user record; its
        /// _attendance_image flag decides whether attendance photos are shown.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        public LT_Adapter_Listview_Attendance_View(Context _context, int resource, List<LT_User_Attendance_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            // Read once per adapter, so a change to the user's access flags takes effect only in a
            // newly created adapter.
            _me = new ERP.DataBase().LT_User_Own_Info_Select();
        }


        public override long GetItemId(int position)
        {
            // The row id is simply the position, so it identifies a slot rather than a particular
            // record.
            return position;
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_User_Attendance_BO list = _list[position];

            // The inflater is fetched on the first GetView call and reused for every later row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            // A recycled row comes back with another record's text still in it, which is why every
            // text field below is assigned again on each call.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

            }
            _view.FindViewById<TextView>(Resource.Id.tvUsername).Text = list._nm;
            _view.FindViewById<TextView>(Resource.Id.tvDesignation).Text = list._dg;
            _view.FindViewById<TextView>(Resource.Id.tvDepartment).Text = list._dp;
            _view.FindViewById<TextView>(Resource.Id.tvLocation).Text = list._ln;
            _view.FindViewById<TextView>(Resource.Id.tvDate).Text = "Date : " + list._dt;
            _view.FindViewById<TextView>(Resource.Id.tvDuration).Text = "Duration : " + list._dur;
            _view.FindViewById<TextView>(Resource.Id.tvShift).Text = list._dnm;
            _view.FindViewById<TextView>(Resource.Id.tvTimeIn).Text = "IN : " + list._i;
            _view.FindViewById<TextView>(Resource.Id.tvAddressIn).Text = "In Address : " + list._ia;
            _view.FindViewById<TextView>(Resource.Id.tvTimeOut).Text = "OUT : " + list._o;
            _view.FindViewById<TextView>(Resource.Id.tvAddressOut).Text = "Out Address : " + list._oa;
            // Distances are appended as stored, e.g. an _in_distance of "2.5" shows as "Home
            // Distance : 2.5 KM".
            _view.FindViewById<TextView>(Resource.Id.tvHomeDistanceIn).Text = "Home Distance : " + list._in_distance + " KM";
            _view.FindViewById<TextView>(Resource.Id.tvHomeDistanceOut).Text = "Home Distance : " + list._out_distance + " KM";
            // The remark label appears only for a non-empty remark; an empty remark leaves the
            // line blank rather than showing a bare "Remark : ".
            _view.FindViewById<TextView>(Resource.Id.tvRemarkIn).Text = list._in_rmk.Length > 0 ? "Remark : " + list._in_rmk : "";
            _view.FindViewById<TextView>(Resource.Id.tvRemarkOut).Text = list._out_rmk.Length > 0 ? "Remark : " + list._out_rmk : "";
            // An empty in-reference means there is no in punch, so the in-side lines written above
            // are overwritten; these checks must stay after the normal assignments for that to
            // work.
            if (list._ref_in == "")
            {
                _view.FindViewById<TextView>(Resource.Id.tvTimeIn).Text = "No In Attendance Found.";
                _view.FindViewById<TextView>(Resource.Id.tvAddressIn).Text = "";
                _view.FindViewById<TextView>(Resource.Id.tvHomeDistanceIn).Text = "";
                _view.FindViewById<TextView>(Resource.Id.tvRemarkIn).Text = "";
            }
            if (list._ref_out == "")
            {
                _view.FindViewById<TextView>(Resource.Id.tvTimeOut).Text = "No Out Attendance Found.";
                _view.FindViewById<TextView>(Resource.Id.tvAddressOut).Text = "";
                _view.FindViewById<TextView>(Resource.Id.tvHomeDistanceOut).Text = "";
                _view.FindViewById<TextView>(Resource.Id.tvRemarkOut).Text = "";
            }
            // Errors while building or loading the profile picture are caught, so the row is still
            // returned.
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

            // A flag of "0" hides both attendance photos and skips wiring the click handlers, so
            // such rows never open the preview dialog.
            if (_me._attendance_image == "0")
            {
                _view.FindViewById<ImageViewAsync>(Resource.Id.ivAttendanceIn).Visibility = ViewStates.Gone;
                _view.FindViewById<ImageViewAsync>(Resource.Id.ivAttendanceOut).Visibility = ViewStates.Gone;
            }
            else
            {
                try
                {
                    // The shared click handlers receive only the sender, so the position is stored
                    // in the layout's Tag for them to find the record.
                    _view.FindViewById<LinearLayout>(Resource.Id.llTimeIn).Tag = position;
                    // Removing the handler before adding it keeps a single subscription on a
                    // recycled layout; without this, each reuse would add another and one tap
                    // would open several dialogs.
                    _view.FindViewById<LinearLayout>(Resource.Id.llTimeIn).Click -= Layout_IN_Clicked;
                    _view.FindViewById<LinearLayout>(Resource.Id.llTimeIn).Click += Layout_IN_Clicked;

                    _view.FindViewById<LinearLayout>(Resource.Id.llTimeOut).Tag = position;
                    _view.FindViewById<LinearLayout>(Resource.Id.llTimeOut).Click -= Layout_OUT_Clicked;
                    _view.FindViewById<LinearLayout>(Resource.Id.llTimeOut).Click += Layout_OUT_Clicked;
                    MyCommon_BLL _bll = new MyCommon_BLL();
                    ImageHelper img = new ImageHelper();
                    // The in and out references each produce their own photo URL, so the two
                    // images load independently.
                    var img_url = _bll.Get_Attendance_Image_URL(list._ref_in);
                    img.Load_Image(img_url, _view.FindViewById<ImageViewAsync>(Resource.Id.ivAttendanceIn));
                    var img_url_out = _bll.Get_Attendance_Image_URL(list._ref_out);
                    img.Load_Image(img_url_out, _view.FindViewById<ImageViewAsync>(Resource.Id.ivAttendanceOut));
                }
                catch (Exception e)
                {

                }
            }

            // The grow-from-bottom animation plays on every bind, including when a recycled row is
            // rebound while scrolling.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.grow_from_bottom));
            return _view;
        }

        /// <summary>
        /// Handles a tap on the in-time layout. It reads the position from the Tag, builds the
        /// photo URL from the record's in reference and downloads the bytes. The dialog is built
        /// only after the await completes. A download that throws lands in the empty catch, so no
        /// dialog appears.
        /// </summary>
        private async void Layout_IN_Clicked(object sender, EventArgs e)
        {
            try
            {
                LinearLayout imageview = sender as LinearLayout;
                int position = (int)imageview.Tag;
                LT_User_Attendance_BO list = new LT_User_Attendance_BO();
                list = _list[position];

                Bitmap imageBitmap = null;
                MyCommon_BLL _bll = new MyCommon_BLL();

                var image_url = _bll.Get_Attendance_Image_URL(list._ref_in);
                // The WebClient is disposed as soon as the bytes are read, before the dialog is
                // created.
                using (var webClient = new WebClient())
                {
                    var imageWebBytes = await webClient.DownloadDataTaskAsync(image_url);
                    // Only a non-empty response is decoded; otherwise imageBitmap stays null and
                    // the preview opens with no picture.
                    if (imageWebBytes != null && imageWebBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageWebBytes, 0, imageWebBytes.Length);
                    }
                }
                Android.App.AlertDialog.Builder dialogView = new Android.App.AlertDialog.Builder(_context);
                // The dialog layout is inflated from the application context, while the builder
                // uses the adapter's context.
                View promptsView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.alert_show_image, null);

                promptsView.FindViewById<ImageView>(Resource.Id.ivPreview).SetImageBitmap(imageBitmap);
                var dialogY = promptsView.FindViewById<Button>(Resource.Id.btnyes);
                Button dialogN = promptsView.FindViewById<Button>(Resource.Id.btndow);
                dialogView.SetView(promptsView);
                Android.App.AlertDialog dialogs = dialogView.Create();
                dialogs.Show();
                // btnyes only closes the dialog.
                dialogY.Click += delegate
                {
                    dialogs.Hide();
                };
                // btndow closes the dialog, then inserts the bitmap into the device image store
                // under a title built from the row position, e.g. "image_3" for the fourth row,
                // and shows a confirmation toast.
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
        /// Same steps as the in-time handler, but the URL is built from the record's out reference,
        /// so this previews and saves the out photo.
        /// </summary>
        private async void Layout_OUT_Clicked(object sender, EventArgs e)
        {
            try
            {
                LinearLayout imageview = sender as LinearLayout;
                int position = (int)imageview.Tag;
                LT_User_Attendance_BO list = new LT_User_Attendance_BO();
                list = _list[position];

                Bitmap imageBitmap = null;
                MyCommon_BLL _bll = new MyCommon_BLL();

                var image_url = _bll.Get_Attendance_Image_URL(list._ref_out);
                using (var webClient = new WebClient())
                {
                    var imageWebBytes = await webClient.DownloadDataTaskAsync(image_url);
                    if (imageWebBytes != null && imageWebBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageWebBytes, 0, imageWebBytes.Length);
                    }
                }
                Android.App.AlertDialog.Builder dialogView = new Android.App.AlertDialog.Builder(_context);
                View promptsView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.alert_show_image, null);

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
