/*
 * Lists BO.LT_Vehicle_BO trip entries with a date, a distance and start and end readings. When the
 * current user's _meter_image is not "0", rows also show pictures of the start and end readings.
 * The user record is loaded once in the constructor. GetView binds the text, then either hides
 * both pictures or loads them through ImageHelper and stores the position on two tappable layouts.
 * Tapping a layout runs Layout_IN_Clicked or Layout_OUT_Clicked, which download the same picture
 * again, show it in a dialog and can save it to the device gallery.
 */
using System.Collections.Generic;
using System.Net;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Provider;

using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using FFImageLoading.Views;
using Java.Lang;

namespace ERP
{
    public class LT_Adapter_Listview_Vehicle : ArrayAdapter
    {
        Context _context;
        List<BO.LT_Vehicle_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        public LT_Adapter_Listview_Vehicle(Context _context, int resource, List<BO.LT_Vehicle_BO> _list, int Option) : base(_context, resource, _list)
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
            BO.LT_Vehicle_BO lists = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            {
                _view.FindViewById<TextView>(Resource.Id.lvv_txt_date).Text = "Date : " + lists._bdt;
                _view.FindViewById<TextView>(Resource.Id.lvv_txt_distance).Text = "Distance : " + lists._dist; ;
                // The start and end texts come from _bst and _bend, but the checks below test
                // _ref_s and _ref_e. So an item with an empty _ref_s shows "No Reading Found." on
                // the start line, whatever _bst holds.
                _view.FindViewById<TextView>(Resource.Id.lvv_ref_start).Text = lists._bst;
                _view.FindViewById<TextView>(Resource.Id.lvv_ref_end).Text = lists._bend;

                if (lists._ref_s == "")
                {
                    _view.FindViewById<TextView>(Resource.Id.lvv_ref_start).Text = "No Reading Found.";
                }
                if (lists._ref_e == "")
                {
                    _view.FindViewById<TextView>(Resource.Id.lvv_ref_end).Text = "No Reading Found.";
                }
                // The string "0" from the current user's record hides both pictures. Any other
                // value, including an empty string, takes the else path.
                if (_me._meter_image == "0")
                {
                    _view.FindViewById<ImageViewAsync>(Resource.Id.lvv_img_start).Visibility = ViewStates.Gone;
                    _view.FindViewById<ImageViewAsync>(Resource.Id.lvv_img_end).Visibility = ViewStates.Gone;
                }
                else
                {
                    try
                    {
                        // The position goes into each layout's Tag for the click handlers. Each
                        // handler is removed before being added, so a rebound row keeps a single
                        // subscription per layout.
                        _view.FindViewById<LinearLayout>(Resource.Id.lvv_lout_in).Tag = position;
                        _view.FindViewById<LinearLayout>(Resource.Id.lvv_lout_in).Click -= Layout_IN_Clicked;
                        _view.FindViewById<LinearLayout>(Resource.Id.lvv_lout_in).Click += Layout_IN_Clicked;

                        _view.FindViewById<LinearLayout>(Resource.Id.lvv_lout_out).Tag = position;
                        _view.FindViewById<LinearLayout>(Resource.Id.lvv_lout_out).Click -= Layout_OUT_Clicked;
                        _view.FindViewById<LinearLayout>(Resource.Id.lvv_lout_out).Click += Layout_OUT_Clicked;


                        // Both URLs come from Get_Vehicle_Image_URL, using the start reference
                        // _ref_s and the end reference _ref_e.
                        new ImageHelper().Load_Image(new MyCommon_BLL().Get_Vehicle_Image_URL(lists._ref_s), _view.FindViewById<ImageViewAsync>(Resource.Id.lvv_img_start));
                        new ImageHelper().Load_Image(new MyCommon_BLL().Get_Vehicle_Image_URL(lists._ref_e), _view.FindViewById<ImageViewAsync>(Resource.Id.lvv_img_end));
                    }
                    catch (System.Exception ex)
                    {

                    }
                }
            }

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.animation_slide_in_left));
            return _view;
        }
        /// <summary>
        /// Handles taps on the start picture. It reads the position from the layout's Tag and
        /// rebuilds the URL from that item's _ref_s. It then downloads the bytes with WebClient,
        /// awaiting them so the UI thread is not blocked, and builds and shows a dialog from
        /// act_edit_image.
        /// </summary>
        private async void Layout_IN_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                LinearLayout imgclick = sender as LinearLayout;
                int positon = (int)imgclick.Tag;
                BO.LT_Vehicle_BO lists = new BO.LT_Vehicle_BO();
                lists = _list[positon];

                // Get bitmap from url
                Bitmap imageBitmap = null;
                string src = new MyCommon_BLL().Get_Vehicle_Image_URL(lists._ref_s);

                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(src);
                    // Only a non-empty byte array is decoded. Otherwise imageBitmap stays null and
                    // the dialog still opens with it.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                AlertDialog.Builder alert = new AlertDialog.Builder(_context);
                // The dialog content is inflated through the application context's inflater with
                // no parent, while the builder itself uses the adapter's _context.
                View customView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.act_edit_image, null);
                customView.FindViewById<ImageView>(Resource.Id.iv_show).SetImageBitmap(imageBitmap);
                Button cancel, download;
                cancel = customView.FindViewById<Button>(Resource.Id.bt_cancel);
                download = customView.FindViewById<Button>(Resource.Id.bt_download);

                alert.SetView(customView);

                AlertDialog dialog;
                dialog = alert.Create();
                dialog.Show();
                // The button handlers are attached after Show. Each tap on cancel or download
                // hides the dialog.
                cancel.Click += delegate
                {
                    dialog.Hide();
                };
                download.Click += delegate
                {
                    dialog.Hide();
                    // The saved title is "image_" plus the row position, e.g. "image_4" for
                    // position 4. Pictures saved from the same position get the same title.
                    MediaStore.Images.Media.InsertImage(_context.ContentResolver, imageBitmap, "image_" + positon.ToString(), "Picture");
                    Toast.MakeText(_context, "Picture has been downloaded successfully.", ToastLength.Long).Show();
                };
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Follows the same flow as Layout_IN_Clicked, but for the end picture, so the URL is built
        /// from the item's _ref_e.
        /// </summary>
        private async void Layout_OUT_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                LinearLayout imgclick = sender as LinearLayout;
                int positon = (int)imgclick.Tag;
                BO.LT_Vehicle_BO lists = new BO.LT_Vehicle_BO();
                lists = _list[positon];

                // Get bitmap from url
                Bitmap imageBitmap = null;
                string src = new MyCommon_BLL().Get_Vehicle_Image_URL(lists._ref_e);

                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(src);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                AlertDialog.Builder alert = new AlertDialog.Builder(_context);
                View customView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.act_edit_image, null);
                customView.FindViewById<ImageView>(Resource.Id.iv_show).SetImageBitmap(imageBitmap);
                Button cancel, download;
                cancel = customView.FindViewById<Button>(Resource.Id.bt_cancel);
                download = customView.FindViewById<Button>(Resource.Id.bt_download);

                alert.SetView(customView);

                AlertDialog dialog;
                dialog = alert.Create();
                dialog.Show();
                cancel.Click += delegate
                {
                    dialog.Hide();
                };
                download.Click += delegate
                {
                    dialog.Hide();
                    // Titles use the same "image_" plus position pattern as the start picture, so
                    // the start and end pictures of one row share a title.
                    MediaStore.Images.Media.InsertImage(_context.ContentResolver, imageBitmap, "image_" + positon.ToString(), "Picture");
                    Toast.MakeText(_context, "Picture has been downloaded successfully.", ToastLength.Long).Show();
                };
            }
            catch (System.Exception ex)
            {

            }
        }
    }
}
