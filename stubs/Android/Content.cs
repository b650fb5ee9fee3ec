// Stands in for Mono.Android's Android.Content: contexts, intents and their extras, broadcast receivers,
// shared preferences (a JSON file in the data folder), package and resource information.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using AndroidStandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string ConnectivityService = "connectivity";
        public const string ActivityService = "activity";
        public const string PowerService = "power";

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService: return new LayoutInflater(this);
                case LocationService: return new Android.Locations.LocationManager();
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case NotificationService: return new NotificationManager();
                case ConnectivityService: return new Android.Net.ConnectivityManager();
                case PowerService: return new PowerManager();
                case ActivityService: return new ActivityManager();
                default: return null;
            }
        }

        public Context ApplicationContext => Application.Context;
        public string PackageName => "com.example.fieldforce";
        public Java.IO.File FilesDir => new Java.IO.File(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
        public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual void StartActivity(Intent intent) => Device.StartActivity(intent, null, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public ComponentName StartService(Intent service) => Device.StartService(service);
        public ComponentName StartForegroundService(Intent service) => Device.StartService(service);
        public bool StopService(Intent service) => Device.StopService(service);
        public void SendBroadcast(Intent intent) => Device.SendBroadcast(intent);

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (receiver != null) Device.Receivers.Add((receiver, filter));
            if (filter.Actions.Contains(Intent.ActionBatteryChanged))
                return new Intent(Intent.ActionBatteryChanged).PutExtra(BatteryManager.ExtraLevel, 100).PutExtra(BatteryManager.ExtraScale, 100);
            return null;
        }


    }

    public class ContextWrapper : Context { }

    public class ActivityNotFoundException : Exception { }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        NewDocument = 0x00080000,
        GrantReadUriPermission = 0x00000001,
        ClearWhenTaskReset = 0x00080000,
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) { ClassName = type.FullName; }
        public string ClassName { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        readonly Bundle _extras = new Bundle();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { ComponentType = type; }

        public Type ComponentType { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras => _extras;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { _extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { _extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, long value) { _extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, double value) { _extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, Java.Lang.Object value) { _extras.Values[name] = value; return this; }

        public string GetStringExtra(string name) => _extras.Values.TryGetValue(name, out var v) ? v?.ToString() : null;
        public int GetIntExtra(string name, int defaultValue) => _extras.Values.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public Java.Lang.Object GetParcelableExtra(string name) => _extras.Values.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser) { Type = target.Type, Data = target.Data }.PutExtra(ExtraIntent, target);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public readonly List<string> Actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { Actions.Add(action); }
        public IntentFilter(IEnumerable<string> actions) { Actions.AddRange(actions); }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ContentResolver : Java.Lang.Object
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, KeyboardHidden = 0x20, Keyboard = 0x10 }

    public enum Permission { Granted = 0, Denied = -1 }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName = "1.01";
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo();
    }

    [Flags]
    public enum PackageInfoFlags { MetaData = 128 }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(Android.Graphics.Color color) => DefaultColor = color;
        public Android.Graphics.Color DefaultColor { get; }
    }
}
