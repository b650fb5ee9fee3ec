using System;
using System.Net;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Essentials;
using Plugin.Media;
using System.IO;
using ERP;
using ERP;
using System.Threading;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Plugin.Geolocator;
using System.Globalization;
using System.Threading.Tasks;
using AndroidX.Core.App;
using Android.OS;
using BO;
using Android.Widget;
using FFImageLoading.Views;
using FFImageLoading;

namespace ERP
{
    public class ImageHelper
    {
        public static Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            try
            {
                using (var webClient = new WebClient())
                {
                    var imageBytes = webClient.DownloadData(url);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return imageBitmap;
        }

        public async Task<Bitmap> GetImageBitmapFromUrlAsync(string url)
        {
            Bitmap imageBitmap = null;

            try
            {
                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(
                        new Uri(url));
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(
                            imageBytes, 0, imageBytes.Length);
                    }
                }
            }
            catch
            {

            }

            return imageBitmap;
        }


        public async Task Set_Image_FromUrl_Async(String url, ImageViewAsync img_view)
        {
            Bitmap imageBitmap = null;
            try
            {
                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(
                        new Uri(url));
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(
                            imageBytes, 0, imageBytes.Length);
                    }
                }
                img_view.SetImageBitmap(imageBitmap);
            }
            catch
            {

            }
        }

        public async Task Set_Image_FromUrl_Async_ImageView(String url, ImageView img_view)
        {
            Bitmap imageBitmap = null;
            try
            {
                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(
                        new Uri(url));
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(
                            imageBytes, 0, imageBytes.Length);
                    }
                }
                img_view.SetImageBitmap(imageBitmap);
            }
            catch
            {

            }
        }

        public static Bitmap GetImageBitmapFromFilePath(string fileName, int width, int height)
        {
            Bitmap imageBitmap = null;

            try
            {
                BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };

                BitmapFactory.DecodeFile(fileName, options);

                int REQUIRED_HEIGHT = options.OutHeight;
                int REQUIRED_WIDTH = options.OutWidth;

                int sampleSize = 1;
                if (REQUIRED_HEIGHT > height || REQUIRED_WIDTH > width)
                {
                    sampleSize = REQUIRED_WIDTH > REQUIRED_HEIGHT
                        ? REQUIRED_HEIGHT / height
                        : REQUIRED_WIDTH / width;
                }

                options.InSampleSize = sampleSize;
                options.InJustDecodeBounds = false;

                imageBitmap = BitmapFactory.DecodeFile(fileName, options);

            }
            catch (Exception ex)
            {

            }

            return imageBitmap;
        }


        public void Load_Image(string img_url, ImageViewAsync img_user)
        {
            try
            {
                img_user.SetImageResource(Resource.Drawable.no_image_vector);

                string default_img_path = "http://images.example/user_image//default.png";
                ImageService.Instance.LoadUrl(img_url)
                            .Retry(3, 250)
                            .DownSample(scaleWidth: 170, scaleHeight: 160)
                            .ErrorPlaceholder(default_img_path, FFImageLoading.Work.ImageSource.Url)
                            .LoadingPlaceholder(default_img_path, FFImageLoading.Work.ImageSource.Url)
                            .Into(img_user);
            }
            catch (Exception ex)
            {

            }
        }

        public void Load_Product_Image(string img_url, ImageViewAsync img_user)
        {
            try
            {
                img_user.SetImageResource(Resource.Drawable.product_new);

                string default_img_path = "http://images.example/user_image//default.png";
                ImageService.Instance.LoadUrl(img_url)
                            .Retry(3, 250)
                            .DownSample(scaleWidth: 170, scaleHeight: 160)
                            .ErrorPlaceholder(default_img_path, FFImageLoading.Work.ImageSource.Url)
                            .LoadingPlaceholder(default_img_path, FFImageLoading.Work.ImageSource.Url)
                            .Into(img_user);
            }
            catch (Exception ex)
            {

            }
        }

        public void Load_Single_Image(string img_url, ImageViewAsync img_user)
        {
            try
            {

                string default_img_path = "";
                ImageService.Instance.LoadUrl(img_url)
                            .Retry(3, 200)
                            .DownSample(scaleWidth: 600, scaleHeight: 800)
                            .ErrorPlaceholder(default_img_path, FFImageLoading.Work.ImageSource.Url)
                            .LoadingPlaceholder(default_img_path, FFImageLoading.Work.ImageSource.Url)
                            .Into(img_user);
            }
            catch (Exception ex)
            {

            }
        }


        public async Task<bool> TakePhoto(Activity _activity, ImageViewAsync img_view)
        {
            try
            {

                await CrossMedia.Current.Initialize();

                var _medapicker = CrossMedia.Current;

                var storeOption = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    SaveToAlbum = true,

                    CompressionQuality = 92
                };
                storeOption.Name = DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".jpg";
                storeOption.RotateImage = false;
                storeOption.PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full;
                storeOption.MaxWidthHeight = 1000;

                var photo = await _medapicker.TakePhotoAsync(storeOption);

                if (photo == null)
                {
                    return false;
                }
                else
                {

                    var _path = photo.AlbumPath;
                    byte[] fileByteArray = System.IO.File.ReadAllBytes(_path);
                    Bitmap _img_bit = BitmapFactory.DecodeByteArray(fileByteArray, 0, fileByteArray.Length);


                    byte[] _byte_new = new MyCommon_BLL().ResizeImageAndroid(_img_bit, 720, 1080);
                    _img_bit = BitmapFactory.DecodeByteArray(_byte_new, 0, _byte_new.Length);

                    try
                    {

                        img_view.Visibility = Android.Views.ViewStates.Visible;
                        img_view.SetImageDrawable(null);
                        img_view.DestroyDrawingCache();

                    }
                    catch (Exception ex)
                    {

                    }

                    img_view.SetImageBitmap(_img_bit);

                    return true;

                }
            }
            catch (Exception ex)
            {

            }
            return false;
        }


        public void Image_Take_From_Camera(Activity _activity, ImageViewAsync img_view)
        {
            try
            {
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(_activity, "Capturing Image...");

                try
                {
                    prodialog.Show();
                    new Thread(async () =>
                    {
                        Plugin.Media.Abstractions.MediaFile photo = null;

                        try
                        {

                            _activity.RunOnUiThread(() => img_view.Visibility = Android.Views.ViewStates.Gone);
                            await CrossMedia.Current.Initialize();

                            var _medapicker = CrossMedia.Current;

                            var storeOption = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                            {

                                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full,
                                CompressionQuality = 90
                            };
                            storeOption.Name = "my_bill.jpg";
                            storeOption.Directory = "sample";

                            photo = await _medapicker.TakePhotoAsync(storeOption);


                            Plugin.Media.Abstractions.MediaFile _file_info = photo;

                            _activity.RunOnUiThread(() =>
                            {

                                try
                                {
                                    if (_file_info == null)
                                    {
                                        prodialog.Dismiss();
                                        return;
                                    }
                                    else
                                    {
                                        var _path = _file_info.Path;
                                        byte[] fileByteArray = System.IO.File.ReadAllBytes(_path);
                                        Bitmap my_bm_new = BitmapFactory.DecodeByteArray(fileByteArray, 0, fileByteArray.Length);
                                        my_bm_new = Resize_Bitmap_Image(my_bm_new, 720, 1080);

                                        try
                                        {

                                            img_view.Visibility = Android.Views.ViewStates.Visible;
                                            img_view.SetImageDrawable(null);
                                            img_view.DestroyDrawingCache();

                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                        img_view.SetImageBitmap(my_bm_new);
                                    }
                                }
                                catch (Exception ex)
                                {


                                }
                            });

                        }
                        catch (Exception ex)
                        {

                        }


                        prodialog.Dismiss();

                    }).Start();
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {

            }
        }


        public byte[] Get_ImageByte_From_ImageView(ImageViewAsync img_view, string _img_size, int rotation)
        {
            try
            {
                Bitmap _bit = ((BitmapDrawable)img_view.Drawable).Bitmap;

                Matrix matrix = new Matrix();
                matrix.PostRotate(rotation);
                _bit = Bitmap.CreateBitmap(_bit, 0, 0, _bit.Width, _bit.Height, matrix, true);

                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                _bit.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                Byte[] _byte = stream.ToArray();

                if (_img_size == MyEnum.ImageSize.High.ToString())
                {
                    return new MyCommon_BLL().ResizeImageAndroid(_bit, 600, 800);
                }

                return new MyCommon_BLL().ResizeImageAndroid(_bit, 400, 600);
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        public byte[] ResizeImageAndroid(Bitmap originalImage, float width, float height)
        {
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);
            using (MemoryStream ms = new MemoryStream())
            {
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                return ms.ToArray();
            }
        }

        public Bitmap Resize_Bitmap_Image(Bitmap originalImage, float width, float height)
        {
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);
            return resizedImage;
        }


        public void Clear_ImageView(ImageViewAsync img_view)
        {
            try
            {
                img_view.Visibility = Android.Views.ViewStates.Gone;
                img_view.SetImageBitmap(null);
                img_view.DestroyDrawingCache();
            }
            catch (Exception ex)
            {

            }
        }

    }

    [Android.App.Service]
    public class Location_Service_Normal : Android.App.Service
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        string TAG = typeof(Location_Service_Normal).Name;
        System.Threading.Timer _timer;
        // IBinder implementation
        Android.OS.IBinder binder;

        const int SERVICE_RUNNING_NOTIFICATION_ID = 123;
        const string NOTIFICATION_CHANNEL_ID = "ms2.SalesForceTracker";
        int _wait_time = 55000;
        DataBase db = new DataBase();
        LT_User_Access_BO _user_acc_bo = new LT_User_Access_BO();

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        Notification CreateNotification()
        {
            var intent = new Intent(this, typeof(UserLoging_Activity));


            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
            var notificationManager =
                (NotificationManager)GetSystemService(NotificationService);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // Create the NotificationChannel
                NotificationChannel channel = new NotificationChannel(
                    NOTIFICATION_CHANNEL_ID, "Tracking Plus Ordering", NotificationImportance.Low)
                { Description = "Tracking Plus Ordering" };

                notificationManager.CreateNotificationChannel(channel);
            }

            string _last_lat_log = "Location Searching.... at " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");

            try
            {
                if (MyStatic_Class._last_location != "")
                {
                    _last_lat_log = MyStatic_Class._last_location;
                }
            }
            catch (Exception ex)
            {

            }

            return new NotificationCompat.Builder(this, NOTIFICATION_CHANNEL_ID)
                .SetTicker("Tracking Plus Ordering")
                .SetContentTitle("Tracking Plus Ordering")
                .SetAutoCancel(false)
                .SetContentIntent(pendingIntent)
                .SetOngoing(true)
                 .SetPriority(-1)
                 .SetSmallIcon(Resource.Drawable.logo_ms3)
                 .SetSound(null)
                 .SetStyle(new AndroidX.Core.App.NotificationCompat.BigTextStyle().BigText(_last_lat_log))
                .SetContentText(_last_lat_log)
                .Build();
        }

        public void Update_Notification()
        {
            try
            {
                var notification = CreateNotification();
                var nm = Application.Context.GetSystemService(NotificationService) as NotificationManager;
                nm.Notify(SERVICE_RUNNING_NOTIFICATION_ID, notification);
            }
            catch (Exception ex)
            {

            }
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                if (IsValid_User())
                {
                    _wait_time = new MyCommon_BLL().Convert_Integer_Value(_user_acc_bo._int);
                }

                _timer?.Dispose();
                _timer = new Timer((o) =>
                {
                   

                    try
                    {
                        Update_Notification();
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        Location_Update();
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        Update_Notification();
                    }
                    catch (Exception ex)
                    {

                    }


                }, null, 0, 45000);
            }
            catch (Exception ex)
            {

            }

            return StartCommandResult.Sticky;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            try
            {
                StartForeground(SERVICE_RUNNING_NOTIFICATION_ID, CreateNotification());
            }
            catch (Exception ex)
            {

            }
        }

        public override void OnDestroy()
        {
            _timer?.Dispose();
            _timer = null;
            base.OnDestroy();
        }

        public async void Location_Update()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();

                db.LT_Location_BO_CreateTable();
                db = new DataBase();

                Result_BO _result_new = new Result_BO();
                BO.LT_Location_BO _location_bo_new = new BO.LT_Location_BO();
                List<BO.LT_Location_BO> _location_bo_lst = new List<BO.LT_Location_BO>();

                LT_Location_BO _location_bo = new LT_Location_BO();
                List<LT_Location_BO> _list_of_bo = new List<LT_Location_BO>();

                LT_GPS_Info_BO _gps_info_bo = new LT_GPS_Info_BO();
                List<LT_GPS_Info_BO> _list_gps_info = new List<LT_GPS_Info_BO>();
                db.LT_GPS_Info_BO_CreateTable();

                try
                {
                    List<BO.Location_Update_BO> _lu_lst = new List<BO.Location_Update_BO>();
                    DataBase _db_lu = new DataBase();

                    _lu_lst = _db_lu.Location_Update_BO_Select();
                    if (_lu_lst.Count > 0)
                    {
                        double _mm = DateTime.Now.Subtract(DateTime.Parse(_lu_lst[0]._last_update_time)).TotalMinutes;
                        if (_mm < _wait_time)
                        {
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {

                }

                if (new MyCommon_BLL().isInternetAviable(this))
                {
                    try
                    {

                        _list_of_bo = db.LT_Location_BO_Select();
                        if (_list_of_bo != null && _list_of_bo.Count > 0)
                        {
                            foreach (LT_Location_BO _lo in _list_of_bo)
                            {
                                if (Equals(_lo._latitude, null) || _lo._latitude.ToString().Trim() == "" || Equals(_lo._longitude, null) || _lo._longitude.ToString().Trim() == "")
                                {
                                    db.LT_Location_BO_Delete(_lo);
                                }
                                else
                                {
                                    BO.LT_Location_BO _location_bo_temp = new BO.LT_Location_BO();
                                    double _lat = double.Parse(_lo._latitude, CultureInfo.InvariantCulture);
                                    double _lon = double.Parse(_lo._longitude, CultureInfo.InvariantCulture);
                                    _location_bo_temp = await new GoogleMap_Utility().Get_Address_From_Location(_lat, _lon);
                                    if (_location_bo_temp._remark != "")
                                    {
                                        _location_bo_temp._latitude = _lo._latitude;
                                        _location_bo_temp._longitude = _lo._longitude;
                                        _location_bo_temp._battery_per = _lo._battery_per;
                                        _location_bo_temp._user_id = _lo._user_id;
                                        _location_bo_temp._loc_datetime = _lo._loc_datetime;
                                        _location_bo_temp._speed = _lo._speed;

                                        _location_bo_lst = new List<LT_Location_BO>();
                                        _location_bo_lst.Add(_location_bo_temp);

                                        _location_bo_temp._full_address = new GoogleMap_Utility().Get_Location_Object_For_WebService(_location_bo_lst)._full_address;

                                        _location_bo_temp._Proc_Option = 1;
                                        _location_bo_temp._user_id = _list_of_bo[0]._user_id;
                                        _location_bo_temp._data_mode = "0";


                                        var _result_part = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_location_bo_temp);
                                        if (_result_part._Result)
                                        {

                                            db.LT_Location_BO_Delete(_location_bo_temp);
                                        }
                                    }
                                }
                            }
                        }

                        if (_list_of_bo != null && _list_of_bo.Count > 2000)
                        {
                            db.LT_Location_BO_Delete_All();
                        }
                    }
                    catch (Exception ex)
                    {


                    }
                }

                try
                {
                    if (!new GoogleMap_Utility().isGpsEnabled(this))
                    {
                        try
                        {
                            try
                            {
                                List<BO.Location_Service_BO> _ls_lst = new List<BO.Location_Service_BO>();
                                BO.Location_Service_BO _ls_bo = new BO.Location_Service_BO();

                                db.Location_Service_BO_CreateTable();
                                _ls_lst = db.Location_Service_BO_Select();

                                if (_ls_lst.Count > 0)
                                {
                                    if (_ls_lst[0].IsON == true)
                                    {
                                        Intent intent2 = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                                        intent2.SetFlags(ActivityFlags.NewTask);
                                        this.StartActivity(intent2);
                                    }
                                }
                                else
                                {
                                    BO.Location_Service_BO _ls_bo_temp = new BO.Location_Service_BO();
                                    db.Location_Service_BO_CreateTable();
                                    _ls_lst = db.Location_Service_BO_Select();
                                    if (_ls_lst.Count == 0)
                                    {

                                        _ls_bo_temp.IsON = true;
                                        db.Location_Service_BO_Insert(_ls_bo_temp);
                                    }
                                }

                                return;
                            }
                            catch (Exception ex)
                            {
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {

                }

                //Check Valid User Or Not !
                if (IsValid_User() == false)
                {
                    return;
                }

                _wait_time = new MyCommon_BLL().Convert_Integer_Value(_user_acc_bo._int);

                _location_bo_new = await new GoogleMap_Utility().Get_Current_Location();
                _location_bo_new._Proc_Option = 1;
                _location_bo_new._user_id = _me._uid;

                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    if (_location_bo_new._latitude != null && _location_bo_new._latitude.ToString().Trim() != "" && _location_bo_new._longitude != null && _location_bo_new._longitude.ToString().Trim() != "")
                    {
                        new GoogleMap_Utility().Update_Last_Location_Time();

                        db.LT_Location_BO_Insert(_location_bo_new);
                    }

                    return;
                }


                if (!Equals(_location_bo_new, null) && _location_bo_new._longitude != "" && _location_bo_new._remark != "")
                {
                    _location_bo_new._Proc_Option = 1;
                    _location_bo_new._user_id = _me._uid;
                    _location_bo_lst = new List<LT_Location_BO>();
                    _location_bo_lst.Add(_location_bo_new);
                    _location_bo_new = new BO.LT_Location_BO();
                    _location_bo_new = new GoogleMap_Utility().Get_Location_Object_For_WebService(_location_bo_lst);
                    _location_bo_new._user_id = _me._uid;
                    _location_bo_new._Proc_Option = 1;
                    _location_bo_new._data_mode = "1";

                    Result_BO _result_part = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_location_bo_new);
                    if (!_result_part._Result)
                    {
                        if (_location_bo_new._latitude != null && _location_bo_new._latitude.ToString().Trim() != "" && _location_bo_new._longitude != null && _location_bo_new._longitude.ToString().Trim() != "")
                        {
                            db.LT_Location_BO_Insert(_location_bo_new);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        public bool IsValid_User()
        {
            try
            {
                List<BO.LT_User_Access_BO> _user_acc_bo_lst = new List<LT_User_Access_BO>();
                _user_acc_bo_lst = db.LT_User_Access_BO_Select();
                if (_user_acc_bo_lst.Count == 0)
                {
                    return false;
                }
                else if (_user_acc_bo_lst[0]._isvalid_user == "0" || _user_acc_bo_lst[0]._isvalid_user == null)
                {
                    return false;
                }

                try
                {
                    TimeSpan _ts = DateTime.Now.TimeOfDay;
                    TimeSpan _ts_st = TimeSpan.Parse(_user_acc_bo_lst[0]._st);
                    TimeSpan _ts_et = TimeSpan.Parse(_user_acc_bo_lst[0]._et);


                    if (new MyCommon_BLL().IsTimeBetween(_ts, _ts_st, _ts_et) == false)
                    {
                        return false;
                    }


                }
                catch (Exception ex)
                {

                }

                if (new MyCommon_BLL().isInternetAviable(this))
                {
                    _user_acc_bo_lst[0]._op = 1;
                    _user_acc_bo = new BO.LT_User_Access_BO();
                    _user_acc_bo = new LT_WebService_Access().Get_LT_Valid_User_Backend(_user_acc_bo_lst[0]);

                    if (_user_acc_bo._isvalid_user == "1")
                    {
                        if (db.LT_User_Access_BO_Select().Count == 0)
                        {
                            db.LT_User_Access_BO_Insert(_user_acc_bo);
                        }
                        else
                        {
                            db.LT_User_Access_BO_Update(_user_acc_bo);
                        }
                        if (_user_acc_bo._is_need_trace == "1")
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (_user_acc_bo._isvalid_user == "0" || _user_acc_bo._isvalid_user == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {

            }
            return false;
        }
    }


    [BroadcastReceiver]
    [IntentFilter(new[] { Intent.ActionBootCompleted }, Categories = new[] { Intent.CategoryDefault }, Priority = (int)IntentFilterPriority.LowPriority)]
    public class StartReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent.Action != null && intent.Action == Intent.ActionBootCompleted)
                {
                    try
                    {

                        if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                        {
                            Application.Context.StartForegroundService(new Intent(Application.Context, typeof(Location_Service_Normal)));
                        }
                        else
                        {
                            Application.Context.StartService(new Intent(Application.Context, typeof(Location_Service_Normal)));
                        }
                    }
                    catch (Exception ex)
                    {

                    }


                }
            }
            catch (Exception ex)
            {
                try
                {
                    Toast.MakeText(context, "Error : Phase-2 " + ex.Message, ToastLength.Long).Show();
                }
                catch (Exception ex1)
                {

                }
            }
        }
    }


    [BroadcastReceiver]
    public class BackgroundReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            PowerManager.WakeLock wl = null;
            try
            {
                PowerManager _pm = (PowerManager)context.GetSystemService(Context.PowerService);
                wl = _pm.NewWakeLock(WakeLockFlags.Partial, "BackgroundReceiver");
                wl.Acquire();


                NotificationCompat.Builder mBuilder =
    new NotificationCompat.Builder(Application.Context, MyStatic_Class._notification_channel_id)
    .SetSmallIcon(Resource.Drawable.logo_ms3)
    .SetContentTitle("Background Location Service Started")
    .SetContentText("Location Service Started Successfully.")
    .SetAutoCancel(true)
    .SetSound(Android.Media.RingtoneManager.GetDefaultUri(Android.Media.RingtoneType.Notification))
    .SetVibrate(new long[] { 1000, 1000 })
    .SetVisibility((int)NotificationVisibility.Public) //(only for sdk>=21)
    .SetStyle(new NotificationCompat.BigTextStyle())
    .SetLights(17170457, 1, 1)
    .SetPriority((int)NotificationPriority.High);// high for head-up notification

                Notification _notification = mBuilder.Build();
                NotificationManager _notificationManager = Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;

                if ((int)Build.VERSION.SdkInt >= 21)
                    mBuilder.SetVisibility((int)NotificationVisibility.Public);

                _notificationManager.Notify(0, _notification);

                Intent intent1 = new Intent(context, typeof(Location_Service_Normal));
                intent1.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartService(intent1);
                Toast.MakeText(context, "Alarm Success : Phase-2", ToastLength.Long).Show();
            }
            catch (Exception ex)
            {
                Toast.MakeText(context, "Alarm  Error : Phase-2 " + ex.Message, ToastLength.Long).Show();
            }
            finally
            {
                if (wl != null && wl.IsHeld)
                    wl.Release();
            }
        }
    }


}
