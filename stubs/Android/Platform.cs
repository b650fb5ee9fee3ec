// Stands in for Mono.Android's Android.Graphics, Android.Util, Android.Net, Android.Locations,
// Android.Provider, Android.Webkit and Android.Media: colours, bitmaps that keep their bytes, the log,
// URIs, a network that is up, the device's position and an address made from it, the media store.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Views;
using AndroidStandIn;

namespace Android.Graphics
{
    public struct Color
    {
        public byte A, R, G, B;
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public Color(int argb) { A = (byte)(argb >> 24); R = (byte)(argb >> 16); G = (byte)(argb >> 8); B = (byte)argb; }
        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;
        public static implicit operator int(Color c) => c.ToArgb();

        public static Color ParseColor(string colorString)
        {
            if (string.IsNullOrEmpty(colorString) || colorString[0] != '#') throw new ArgumentException("Unknown color");
            uint v = Convert.ToUInt32(colorString.Substring(1), 16);
            if (colorString.Length == 7) v |= 0xFF000000;
            else if (colorString.Length != 9) throw new ArgumentException("Unknown color");
            return new Color((int)v);
        }

        public static Color Red => new Color(255, 0, 0);
        public static Color DarkRed => new Color(139, 0, 0);
        public static Color OrangeRed => new Color(255, 69, 0);
        public static Color Blue => new Color(0, 0, 255);
        public override string ToString() => "#" + ToArgb().ToString("X8");
    }

    /// <summary>A bitmap keeps the bytes it was decoded from.</summary>
    public class Bitmap : Java.Lang.Object
    {
        internal byte[] Bytes;
        internal Bitmap(byte[] bytes, int width, int height) { Bytes = bytes; Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(src.Bytes, dstWidth, dstHeight);
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new byte[0], width, height);
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) => new Bitmap(source.Bytes, width, height);
        public override string ToString() => "bitmap " + Bytes.Length + " bytes";

        public sealed class CompressFormat
        {
            public static readonly CompressFormat Jpeg = new CompressFormat(), Png = new CompressFormat();
        }

        public sealed class Config
        {
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public int InSampleSize;
            public bool InJustDecodeBounds;
            public int OutWidth, OutHeight;
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null || length <= 0) return null;
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return new Bitmap(bytes, 100, 100);
        }

        public static Bitmap DecodeFile(string pathName) => File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length) : null;
        public static Bitmap DecodeFile(string pathName, Options opts) => DecodeFile(pathName);
    }

    public class Matrix : Java.Lang.Object
    {
        public float Rotation { get; private set; }
        public bool PostRotate(float degrees) { Rotation += degrees; return true; }
    }

    public class Typeface : Java.Lang.Object
    {
        public static readonly Typeface Default = new Typeface(), DefaultBold = new Typeface();
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        readonly string _what;
        public Drawable(string what) { _what = what; }
        public override string ToString() => _what;
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Graphics.Bitmap bitmap) : base(bitmap?.ToString()) { Bitmap = bitmap; }
        public Android.Graphics.Bitmap Bitmap { get; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Android.Graphics.Color color) : base("color " + color) { Color = color; }
        public Android.Graphics.Color Color { get; }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Info(string tag, string msg) => 0;
        public static int Debug(string tag, string msg) => 0;
        public static int Error(string tag, string msg) => 0;
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int HeightPixels = 2340;
        public float Density = 2.75f;
    }

}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _uri;
        Uri(string uri) { _uri = uri; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public string Path => _uri.StartsWith("file://") ? _uri.Substring(7) : _uri.StartsWith("/") ? _uri : null;
        public override string ToString() => _uri;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => true;
    }

    /// <summary>The device's network is up (down for a phone switched off by a reset).</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => Device.Off ? null : new NetworkInfo();
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; } = 5;
        public float Speed { get; set; }
        public long Time { get; set; }
        internal static Location Here() => new Location(LocationManager.GpsProvider) { Latitude = Device.Latitude, Longitude = Device.Longitude, Time = Java.Lang.JavaSystem.CurrentTimeMillis() };
    }

    /// <summary>Gives the device host's position, and tells listeners when the host moves the device.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

    }

    public class Address : Java.Lang.Object
    {
        readonly List<string> _lines = new List<string>();
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Locality { get; set; }
        public string CountryName { get; set; }
        public string SubLocality { get; set; }
        public string FeatureName { get; set; }
        public string SubThoroughfare { get; set; }
        public string SubAdminArea { get; set; }
        public string AdminArea { get; set; }
        public string PostalCode { get; set; }
        public int MaxAddressLineIndex => _lines.Count - 1;
        public string GetAddressLine(int index) => index >= 0 && index < _lines.Count ? _lines[index] : null;
        internal void AddLine(string line) => _lines.Add(line);
    }

    /// <summary>Reverse geocoding: an address made from the position itself.</summary>
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context) { }
        public Geocoder(Context context, Java.Util.Locale locale) { }

        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults)
        {
            var address = AddressAt(latitude, longitude);
            return new List<Address> { address };
        }

        public System.Threading.Tasks.Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults) =>
            System.Threading.Tasks.Task.FromResult(GetFromLocation(latitude, longitude, maxResults));

        internal static Address AddressAt(double latitude, double longitude)
        {
            var address = new Address
            {
                Latitude = latitude, Longitude = longitude,
                FeatureName = latitude.ToString("F5") + ", " + longitude.ToString("F5"),
                Locality = "Locality " + latitude.ToString("F2") + "/" + longitude.ToString("F2"),
                CountryName = "Country",
            };
            address.AddLine("Near " + address.FeatureName + ", " + address.Locality + ", " + address.CountryName);
            return address;
        }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public static class Images
        {
            public static class Media
            {
                public static readonly Android.Net.Uri ExternalContentUri = Android.Net.Uri.Parse("content://media/external/images/media");

                /// <summary>Saves the bitmap as a picture of the device and gives its URI.</summary>
                public static string InsertImage(ContentResolver cr, Android.Graphics.Bitmap source, string title, string description)
                {
                    string dir = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "Pictures");
                    Directory.CreateDirectory(dir);
                    string file = Path.Combine(dir, (title ?? "image") + ".jpg");
                    File.WriteAllBytes(file, source.Bytes);
                    return "file://" + file;
                }

                public static Android.Graphics.Bitmap GetBitmap(ContentResolver cr, Android.Net.Uri url) => Android.Graphics.BitmapFactory.DecodeFile(url.Path);
            }
        }
    }

    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        public class SettingNotFoundException : Exception { }

        public static class Secure
        {
            public const string LocationMode = "location_mode";
            public const string LocationProvidersAllowed = "location_providers_allowed";
            public static int GetInt(ContentResolver cr, string name) => name == LocationMode && !Device.Off ? 3 : 0;
            public static string GetString(ContentResolver cr, string name) => name == LocationProvidersAllowed ? "gps,network" : "0000000000000000";
        }
    }
}

namespace Android.Webkit
{
    public class WebView : View
    {
        public WebView(Context context) : base(context) { }
        public string Url { get; private set; }
        public WebSettings Settings { get; } = new WebSettings();
        public ScrollbarStyles ScrollBarStyle { get; set; }
        public bool ScrollbarFadingEnabled { get; set; }
        public void LoadUrl(string url) => Url = url;
        public void SetWebViewClient(WebViewClient client) { }
        public override string ShownText => Url;
    }

    public enum ScrollbarStyles { InsideOverlay = 0, OutsideOverlay = 0x02000000 }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public void SetSupportZoom(bool support) { }
    }

    public class WebViewClient : Java.Lang.Object { }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }
}
