// Stands in for Mono.Android's Android.Runtime and Android.OS: bundles, the main looper and handlers,
// build values, storage folders and the system services the app asks for.
using System;
using System.Collections.Generic;
using AndroidStandIn;

namespace Android.Runtime
{

    /// <summary>Marks a parameter of a bound enum type, as Mono.Android does.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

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
        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v?.ToString() : null;
        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
        public int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public object Get(string key) => Values.TryGetValue(key, out var v) ? v : null;
        public Java.Lang.Object GetParcelable(string key) => Get(key) as Java.Lang.Object;
        public bool ContainsKey(string key) => Values.ContainsKey(key);
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
    }

    public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33 }

    public static class Build
    {
        public static string Model = "Device Host";
        public static string Manufacturer = "Stand-in";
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
    }

    public interface IBinder { }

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
            public bool IsHeld { get; private set; }
            public void Acquire() => IsHeld = true;
            public void Release() => IsHeld = false;
        }
    }

    [Flags]
    public enum WakeLockFlags { Partial = 1 }

}
