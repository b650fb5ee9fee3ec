/*
 * Renders daily attendance rows with date, day name, in and out times, duration, addresses and
 * home distances, and can also show thumbnails of the in and out attendance images. Whether images
 * appear depends on the current user's _attendance_image setting, which is read once in the
 * constructor, so every row of one adapter takes the same branch. When images are shown, tapping
 * either image area downloads the full image by URL and shows it in a dialog, whose OK button
 * saves the bitmap to the device's image store. The two click handlers differ only in using
 * _ref_in or _ref_out.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_Listview_Attendance : ArrayAdapter
    {
        Context _context;
        List<LT_User_Attendance_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;


        /// <summary>
        /// Holds the current user's access settings; the initial instance is replaced by the
        /// database result in the constructor.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        public LT_Adapter_Listview_Attendance(Context _context, int resource, List<LT_User_Attendance_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;

            // This database read runs once per adapter, not once per row.
            _me = new DataBase().LT_User_Own_Info_Select();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count => _list.Count;

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_User_Attendance_BO _temp = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }


            // All texts are set on every bind before the empty-reference checks below, so a
            // recycled row that earlier showed "No In Attendance Found." gets its normal texts
            // back.
            _view.FindViewById<TextView>(Resource.Id.tv_line_1).Text = "Date : " + _temp._dt;
            _view.FindViewById<TextView>(Resource.Id.tv_day_name).Text = _temp._dnm;
            _view.FindViewById<TextView>(Resource.Id.tv_in).Text = "IN : " + _temp._i;
            _view.FindViewById<TextView>(Resource.Id.tv_out).Text = "OUT : " + _temp._o;
            _view.FindViewById<TextView>(Resource.Id.tv_dur).Text = "Duration : " + _temp._dur;
            _view.FindViewById<TextView>(Resource.Id.tv_line_2).Text = "In Address : " + _temp._ia;
            _view.FindViewById<TextView>(Resource.Id.tv_line_3).Text = "Out Address : " + _temp._oa;
            _view.FindViewById<TextView>(Resource.Id.tv_in_distance).Text = "Home Distance : " + _temp._in_distance + " KM";
            _view.FindViewById<TextView>(Resource.Id.tv_out_distance).Text = "Home Distance : " + _temp._out_distance + " KM";

            // An empty _ref_in means there is no in record: the IN line is replaced with a message
            // and its address and distance lines are blanked. A null value does not equal "" and
            // falls through.
            if (_temp._ref_in == "")
            {
                _view.FindViewById<TextView>(Resource.Id.tv_in).Text = "No In Attendance Found.";
                _view.FindViewById<TextView>(Resource.Id.tv_line_2).Text = "";
                _view.FindViewById<TextView>(Resource.Id.tv_in_distance).Text = "";
            }

            // The out side gets the same handling, keyed on _ref_out.
            if (_temp._ref_out == "")
            {
                _view.FindViewById<TextView>(Resource.Id.tv_out).Text = "No Out Attendance Found.";
                _view.FindViewById<TextView>(Resource.Id.tv_line_3).Text = "";
                _view.FindViewById<TextView>(Resource.Id.tv_out_distance).Text = "";
            }




            // When the setting is "0" both image views are hidden. Since the setting is fixed for
            // the adapter's life, no row of this adapter ever needs them made visible again.
            if (_me._attendance_image == "0")
            {
                _view.FindViewById<ImageViewAsync>(Resource.Id.img_att1).Visibility = ViewStates.Gone;
                _view.FindViewById<ImageViewAsync>(Resource.Id.img_att2).Visibility = ViewStates.Gone;
            }

            else
            {
                try
                {
                    // Both image containers carry the row position in their Tag, which the click
                    // handlers read back to find the record.
                    _view.FindViewById<LinearLayout>(Resource.Id.layout_img_in).Tag = position;
                    // Removing each handler before adding it keeps a single subscription on
                    // recycled rows.
                    _view.FindViewById<LinearLayout>(Resource.Id.layout_img_in).Click -= Layout_IN_Clicked;
                    _view.FindViewById<LinearLayout>(Resource.Id.layout_img_in).Click += Layout_IN_Clicked;

                    _view.FindViewById<LinearLayout>(Resource.Id.layout_img_out).Tag = position;
                    _view.FindViewById<LinearLayout>(Resource.Id.layout_img_out).Click -= Layout_OUT_Clicked;
                    _view.FindViewById<LinearLayout>(Resource.Id.layout_img_out).Click += Layout_OUT_Clicked;


                    // Thumbnail URLs are built from the in and out references and loaded into the
                    // async image views through ImageHelper.
                    new ImageHelper().Load_Image(new MyCommon_BLL().Get_Attendance_Image_URL(_temp._ref_in), _view.FindViewById<ImageViewAsync>(Resource.Id.img_att1));
                    new ImageHelper().Load_Image(new MyCommon_BLL().Get_Attendance_Image_URL(_temp._ref_out), _view.FindViewById<ImageViewAsync>(Resource.Id.img_att2));

                }
                catch (Exception ex)
                {
                }
            }


            // The slide-down animation runs on every bind.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Drawable.slide_down_animation));
            return _view;
        }


        /// <summary>
        /// Fetches the in image by its reference, decodes it, and shows it in a dialog with Cancel
        /// and OK buttons. As an async void event handler it awaits the download without blocking
        /// the UI thread. Any exception from the lookup, download, decode or dialog steps is caught
        /// here, and then no dialog appears.
        /// </summary>
        private async void Layout_IN_Clicked(object sender, EventArgs e)
        {
            try
            {

                LinearLayout _layout = sender as LinearLayout;

                int position = (int)_layout.Tag;

                LT_User_Attendance_BO _temp = new LT_User_Attendance_BO();
                _temp = _list[position];

                Bitmap imageBitmap = null;

                string _img_url1 = new MyCommon_BLL().Get_Attendance_Image_URL(_temp._ref_in);

                using (var webClient = new WebClient())
                {
                    // The URL is parsed with System.Uri; a malformed URL throws and ends the
                    // handler in the catch.
                    var imageBytes = await webClient.DownloadDataTaskAsync(new System.Uri(_img_url1));
                    // If the download returns no bytes, the bitmap stays null and the dialog opens
                    // with an empty image view.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }

                var _builder = new Android.App.AlertDialog.Builder(_context);
                // The dialog layout is inflated with the application context, while the builder
                // uses the adapter's context.
                var _inflater = Android.App.Application.Context.GetSystemService(Android.Content.Context.LayoutInflaterService) as Android.Views.LayoutInflater;
                var _view_dialog = _inflater.Inflate(Resource.Layout.layout_image_viewer, null);


                _view_dialog.FindViewById<ImageView>(Resource.Id.imageview_dialog).SetImageBitmap(imageBitmap);

                Button btnClose = _view_dialog.FindViewById<Button>(Resource.Id.btnCancel);
                Button btnOk = _view_dialog.FindViewById<Button>(Resource.Id.btnOk);


                _builder.SetView(_view_dialog);
                var _show_dialog = _builder.Create();
                _show_dialog.Show();

                // Cancel only hides the dialog and saves nothing.
                btnClose.Click += (c, ed) =>
                {
                    _show_dialog.Hide();
                };

                // OK hides the dialog, inserts the bitmap into the MediaStore titled "image_" plus
                // the row position, e.g. "image_4" for the fifth row, and confirms with a toast.
                btnOk.Click += (c, ed) =>
                {
                    _show_dialog.Hide();

                    MediaStore.Images.Media.InsertImage(_context.ContentResolver, imageBitmap, "image_" + position, "Picture");
                    Toast.MakeText(_context, "Picture has been downloaded successfully.", ToastLength.Long).Show();
                };
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Mirrors Layout_IN_Clicked but downloads the out image and offers it for saving.
        /// </summary>
        private async void Layout_OUT_Clicked(object sender, EventArgs e)
        {
            try
            {

                LinearLayout _layout = sender as LinearLayout;

                int position = (int)_layout.Tag;

                LT_User_Attendance_BO _temp = new LT_User_Attendance_BO();
                _temp = _list[position];

                Bitmap imageBitmap = null;

                // Only this reference differs from the in-image handler.
                string _img_url1 = new MyCommon_BLL().Get_Attendance_Image_URL(_temp._ref_out);

                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(new System.Uri(_img_url1));
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }

                var _builder = new Android.App.AlertDialog.Builder(_context);
                var _inflater = Android.App.Application.Context.GetSystemService(Android.Content.Context.LayoutInflaterService) as Android.Views.LayoutInflater;
                var _view_dialog = _inflater.Inflate(Resource.Layout.layout_image_viewer, null);


                _view_dialog.FindViewById<ImageView>(Resource.Id.imageview_dialog).SetImageBitmap(imageBitmap);

                Button btnClose = _view_dialog.FindViewById<Button>(Resource.Id.btnCancel);
                Button btnOk = _view_dialog.FindViewById<Button>(Resource.Id.btnOk);


                _builder.SetView(_view_dialog);
                var _show_dialog = _builder.Create();
                _show_dialog.Show();

                btnClose.Click += (c, ed) =>
                {
                    _show_dialog.Hide();
                };

                btnOk.Click += (c, ed) =>
                {
                    _show_dialog.Hide();

                    MediaStore.Images.Media.InsertImage(_context.ContentResolver, imageBitmap, "image_" + position, "Picture");
                    Toast.MakeText(_context, "Picture has been downloaded successfully.", ToastLength.Long).Show();
                };
            }
            catch (Exception ex)
            {

            }
        }
    }
}
