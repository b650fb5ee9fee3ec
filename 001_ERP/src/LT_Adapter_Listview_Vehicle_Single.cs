/*
 * Lists LT_Vehicle_BO entries with reference, date and a meter reading. When the user record
 * allows it, the row also shows a meter photo that can be tapped to view it larger and save it to
 * the device's media store. The _Option value given to the constructor picks the side of each
 * entry: 1 shows the _bst reading and the _ref_s image, and 2 shows the _bend reading and the
 * _ref_e image. Whether the photo block appears depends on _meter_image in the user record read
 * once in the constructor. GetView stores the row position in the image view's Tag, and
 * Layout_IN_Clicked reads it back to find the entry whose picture it downloads.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using BO;
using FFImageLoading;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_Listview_Vehicle_Single : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<LT_Vehicle_BO> _lists;
        private int resource;
        private LayoutInflater inflater;
        private int _Option;

        #endregion
        #region Constructor
        public LT_Adapter_Listview_Vehicle_Single(Context context, int resource, List<LT_Vehicle_BO> _lists, int Option) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;
            _Option = Option;
            // This is read once here and consulted on every bind to decide whether the photo block
            // is shown.
            _me = new DataBase().LT_User_Own_Info_Select();
        }
        #endregion
        #region Override methods
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get
            {
                return _lists.Count;
            }
        }
        #endregion

        public event EventHandler ItemButtonClick;

        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Vehicle_BO _Vehicle_bo = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_ref).Text = _Vehicle_bo._ref;
            _view.FindViewById<TextView>(Resource.Id.tv_date).Text = "Date : " + _Vehicle_bo._bdt.ToString();
            // The start reading is written first and replaced just below when _Option is 2, so
            // every other option shows _bst.
            _view.FindViewById<TextView>(Resource.Id.tv_m).Text = "Meter Reading : " + _Vehicle_bo._bst;

            if(_Option == 2)
            {
                _view.FindViewById<TextView>(Resource.Id.tv_m).Text = "Meter Reading : " + _Vehicle_bo._bend;
            }

            // A value of "0" hides the whole ll_mi block. Any other value, null included, goes on
            // to the image branch.
            if (_me._meter_image == "0")
            {
                _view.FindViewById<LinearLayout>(Resource.Id.ll_mi).Visibility = ViewStates.Gone;
            }
            else
            {

                try
                {
                    // The position goes into the Tag so the shared click handler knows which entry
                    // was tapped. It is rewritten on each bind because a recycled view moves
                    // between positions.
                    _view.FindViewById<ImageViewAsync>(Resource.Id.imageView).Tag = position;
                    // Removing the handler before adding it keeps a recycled view at one
                    // subscription, so a tap opens one dialog rather than one per earlier bind.
                    _view.FindViewById<ImageViewAsync>(Resource.Id.imageView).Click -= Layout_IN_Clicked;
                    _view.FindViewById<ImageViewAsync>(Resource.Id.imageView).Click += Layout_IN_Clicked;
                    string _str = "";
                    // In GetView, option 1 loads the _ref_s image and every other option loads
                    // _ref_e.
                    if (_Option == 1)
                    {
                        _str = new MyCommon_BLL().Get_Vehicle_Image_URL(_Vehicle_bo._ref_s);
                    }
                    else
                    {
                        _str = new MyCommon_BLL().Get_Vehicle_Image_URL(_Vehicle_bo._ref_e);
                    }
                    new ImageHelper().Load_Image(_str, _view.FindViewById<ImageViewAsync>(Resource.Id.imageView));
                }
                catch (Exception ex)
                {

                }
            }


            _view.StartAnimation(global::Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.account_opening_up));
            //end function GetView
            return _view;
        }

        /// <summary>
        /// Handles a tap on a row image. It resolves the image URL for the tapped entry, downloads
        /// the bytes, decodes them to a bitmap and shows it in a dialog built from
        /// layout_image_view with close and save buttons. Saving inserts the bitmap into the media
        /// store titled "image_" plus the position, e.g. "image_3" for the fourth row. Any
        /// exception from the download, decoding or dialog setup is caught, so a failed tap shows
        /// nothing.
        /// </summary>
        async void Layout_IN_Clicked(object sender, EventArgs e)
        {
            try
            {
                var _sender = sender as ImageViewAsync;
                int position = (int)_sender.Tag;
                LT_Vehicle_BO _vehicle_bo = new LT_Vehicle_BO();
                _vehicle_bo = _lists[position];
                Android.Graphics.Bitmap imageBitmap = null;
                // Here _ref_s is the default and only option 2 switches to _ref_e.
                string _str = new MyCommon_BLL().Get_Vehicle_Image_URL(_vehicle_bo._ref_s);

                if (_Option == 2)
                {
                    _str = new MyCommon_BLL().Get_Vehicle_Image_URL(_vehicle_bo._ref_e);
                }
                using (var webClient = new System.Net.WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(_str);
                    // A null or empty download leaves imageBitmap null, and the dialog still opens
                    // with an empty image view.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }

                AlertDialog.Builder x;
                x = new AlertDialog.Builder(_context);
                var view = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.layout_image_view, null);
                ImageView imv = view.FindViewById<ImageView>(Resource.Id.imageview);
                imv.SetImageBitmap(imageBitmap);
                Button btn_close = view.FindViewById<Button>(Resource.Id.btn_close);
                Button btnsae = view.FindViewById<Button>(Resource.Id.btn_save);
                x.SetView(view);
                AlertDialog _alert;
                _alert = x.Create();
                _alert.Show();


                // The handlers are attached after Show and capture _alert and imageBitmap from
                // this call, so each dialog closes and saves only its own picture.
                btn_close.Click += delegate
                {
                    _alert.Hide();
                };


                btnsae.Click += delegate
                {
                    _alert.Hide();

                    MediaStore.Images.Media.InsertImage(_context.ContentResolver, imageBitmap, "image_" + position.ToString(), "Picture");
                    Toast.MakeText(_context, "Picture has been downloaded successfully.", ToastLength.Long).Show();

                };

            }
            catch (Exception r)
            {

            }
        }

    }
}
