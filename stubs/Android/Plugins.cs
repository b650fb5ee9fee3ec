// Stands in for AndroidX (CardView, Core, AppCompat), the Xamarin plug-ins (Plugin.Geolocator, Plugin.Media,
// Plugin.CurrentActivity, Plugin.InAppBilling), Xamarin.Essentials, FFImageLoading and Firebase:
// the device's position from the host, the camera's answer from the host, billing that is never paid,
// image views that keep what they were asked to show.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public Android.Graphics.Color CardBackgroundColor { get; private set; }
        public void SetCardBackgroundColor(Android.Graphics.Color color) => CardBackgroundColor = color;
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Granted;
    }

    public static class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.FromFile(file);
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) { }
    }

    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context, string channelId) { }
            public Builder SetContentTitle(string title) => this;
            public Builder SetContentText(string text) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Builder SetStyle(Style style) => this;
            public Builder SetTicker(string tickerText) => this;
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetLights(int argb, int onMs, int offMs) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetVisibility(int visibility) => this;
            public Builder SetPriority(int priority) => this;
            public Notification Build() => new Notification();
        }

        public abstract class Style : Java.Lang.Object { }

        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string text) => this;
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string Camera = "android.permission.CAMERA";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
            public const string AccessMockLocation = "android.permission.ACCESS_MOCK_LOCATION";
            public const string LocationHardware = "android.permission.LOCATION_HARDWARE";
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
        void Init(Activity activity, Android.OS.Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        class Current_ : ICurrentActivity
        {
            public Activity Activity => Device.Top;
            public void Init(Activity activity, Android.OS.Bundle bundle) { }
        }

        public static ICurrentActivity Current { get; } = new Current_();
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Speed { get; set; }
        public double Accuracy { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsListening { get; }
        bool IsGeolocationEnabled { get; }
        bool IsGeolocationAvailable { get; }
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading);
        Task<bool> StopListeningAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, System.Threading.CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    /// <summary>The device's position, as the device host sets it.</summary>
    public static class CrossGeolocator
    {
        class Geolocator : IGeolocator
        {
            public double DesiredAccuracy { get; set; }
            public bool IsListening { get; private set; }
            public bool IsGeolocationEnabled => true;
            public bool IsGeolocationAvailable => true;
            public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading) { IsListening = true; return Task.FromResult(true); }
            public Task<bool> StopListeningAsync() { IsListening = false; return Task.FromResult(true); }
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, System.Threading.CancellationToken? token = null, bool includeHeading = false) =>
                Task.FromResult(new Position { Latitude = Device.Latitude, Longitude = Device.Longitude, Accuracy = 5, Timestamp = DateTimeOffset.Now });
        }

        public static IGeolocator Current { get; } = new Geolocator();
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, MaxWidthHeight, Custom }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public bool SaveToAlbum { get; set; }
        public bool RotateImage { get; set; }
        public int MaxWidthHeight { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public string AlbumPath => Path;
        public void Dispose() { }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    /// <summary>The camera: it answers with the file the device host names (`photo FILE`), or nothing (`back`).</summary>
    public static class CrossMedia
    {
        class Media : IMedia
        {
            public bool IsCameraAvailable => true;
            public bool IsTakePhotoSupported => true;
            public Task<bool> Initialize() => Task.FromResult(true);

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var answer = new TaskCompletionSource<MediaFile>();
                var camera = new CameraActivity(answer);
                Device.StartActivity(new Intent(Android.Provider.MediaStore.ActionImageCapture), camera, 1);
                return answer.Task;
            }
        }

        /// <summary>Receives the camera's answer for the plug-in, as its own activity does.</summary>
        class CameraActivity : Activity
        {
            readonly TaskCompletionSource<MediaFile> _answer;
            public CameraActivity(TaskCompletionSource<MediaFile> answer) { _answer = answer; }
            protected internal override void OnActivityResult(int requestCode, Result resultCode, Intent data) =>
                _answer.TrySetResult(resultCode == Result.Ok ? new MediaFile(data.Data.Path) : null);
        }

        public static IMedia Current { get; } = new Media();
    }
}

namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase, Subscription }

    public enum PurchaseState { Unknown, Purchased, Pending, Canceled }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(bool enablePendingPurchases = true);
        Task DisconnectAsync();
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null, string subOfferToken = null);
        Task<bool> AcknowledgePurchaseAsync(string purchaseToken);
    }

    /// <summary>Billing is not here: not connected, nothing purchased. Only a test's own call may set a purchase.</summary>
    public static class CrossInAppBilling
    {
        public class Billing : IInAppBilling
        {
            public InAppBillingPurchase Purchase { get; set; }
            public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(Purchase != null);
            public Task DisconnectAsync() => Task.CompletedTask;
            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null, string subOfferToken = null) =>
                Task.FromResult(Purchase);
            public Task<bool> AcknowledgePurchaseAsync(string purchaseToken) => Task.FromResult(Purchase != null && Purchase.PurchaseToken == purchaseToken);
        }

        public static IInAppBilling Current { get; } = new Billing();
    }
}

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        public static FirebaseApp InitializeApp(Context context) => new FirebaseApp();
    }
}

namespace Firebase.Iid
{
    /// <summary>Firebase messaging is not here: the device has no token.</summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public string Token => null;
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType { Memory, Disk, All }
}

namespace FFImageLoading.Work
{
    public enum ImageSource { Url, Filepath, ApplicationBundle, CompiledResource, Stream }
}

namespace FFImageLoading
{
    /// <summary>Loads an image into a view: the view keeps what it was asked to show.</summary>
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();
        public TaskParameter LoadUrl(string url) => new TaskParameter("url " + url);
        public Task InvalidateCacheAsync(Cache.CacheType cacheType) => Task.CompletedTask;
    }

    public class TaskParameter
    {
        readonly string _source;
        internal TaskParameter(string source) { _source = source; }
        public TaskParameter Retry(int retryCount = 0, int millisecondDelay = 0) => this;
        public TaskParameter DownSample(int scaleWidth = 0, int scaleHeight = 0, bool allowUpscale = false) => this;
        public TaskParameter LoadingPlaceholder(string path, Work.ImageSource source = Work.ImageSource.Filepath) => this;
        public TaskParameter ErrorPlaceholder(string path, Work.ImageSource source = Work.ImageSource.Filepath) => this;
        public void Into(ImageView imageView) { if (imageView != null) imageView.Image = _source; }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Android.OS.Bundle bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}
