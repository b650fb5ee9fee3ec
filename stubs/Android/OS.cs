// Stands in for Mono.Android's Android.Runtime and Android.OS: bundles, the main looper and handlers,
// build values, storage folders and the system services the app asks for.
using System;
using System.Collections.Generic;
using AndroidStandIn;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef }

    /// <summary>Marks a parameter of a bound enum type, as Mono.Android does.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute { public bool AllMembers { get; set; } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute { public RegisterAttribute(string name) { } }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle other) { foreach (var kv in other.Values) Values[kv.Key] = kv.Value; }
        public void PutString(string key, string value) => Values[key] = value;
        public void PutInt(string key, int value) => Values[key] = value;
        public void PutBoolean(string key, bool value) => Values[key] = value;
        public void PutLong(string key, long value) => Values[key] = value;
        public void PutDouble(string key, double value) => Values[key] = value;
        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v?.ToString() : null;
        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
        public int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? l : defaultValue;
        public double GetDouble(string key, double defaultValue = 0) => Values.TryGetValue(key, out var v) && v is double d ? d : defaultValue;
        public object Get(string key) => Values.TryGetValue(key, out var v) ? v : null;
        public Java.Lang.Object GetParcelable(string key) => Get(key) as Java.Lang.Object;
        public bool ContainsKey(string key) => Values.ContainsKey(key);
        public ICollection<string> KeySet() => Values.Keys;
    }

    public class Looper : Java.Lang.Object
    {
        public static readonly Looper MainLooper = new Looper();
        public static Looper MyLooper() => Device.Ui.IsCurrent ? MainLooper : null;
        public static void Prepare() { }
    }

    public class Message : Java.Lang.Object
    {
        public int What;
        public Java.Lang.Object Obj;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { _handle = handler; }
        readonly Action<Message> _handle;
        public bool Post(Action action) { Device.Ui.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable r) { Device.Ui.Post(r.Run); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Device.Ui.PostDelayed(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) { Device.Ui.PostDelayed(r.Run, delayMillis); return true; }
        public void RemoveCallbacks(Action action) => Device.Ui.RemoveDelayed(action);
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
        public bool SendEmptyMessage(int what) { Device.Ui.Post(() => HandleMessage(new Message { What = what })); return true; }
        public virtual void HandleMessage(Message msg) => _handle?.Invoke(msg);
    }

    public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33 }

    public static class Build
    {
        public static string Model = "Device Host";
        public static string Manufacturer = "Stand-in";
        public static string Brand = "Stand-in";
        public static string Serial = "0000000000";
        public static string Device = "host";
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt = BuildVersionCodes.Tiramisu;
            public static string Release = "13";
        }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory { get; set; } = new Java.IO.File(System.IO.Path.GetTempPath());
        public static string DirectoryDownloads = "Download";
        public static string DirectoryPictures = "Pictures";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public static class BatteryManager
    {
        public const string ExtraLevel = "level";
        public const string ExtraScale = "scale";
    }

    public class PowerManager : Java.Lang.Object
    {
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();

        public class WakeLock : Java.Lang.Object
        {
            public void Acquire() { }
            public void Release() { }
        }
    }

    [Flags]
    public enum WakeLockFlags { Partial = 1 }

    public static class StrictMode
    {
        public class VmPolicy : Java.Lang.Object
        {
            public class Builder : Java.Lang.Object { public VmPolicy Build() => new VmPolicy(); }
        }
        public static void SetVmPolicy(VmPolicy policy) { }
    }
}
