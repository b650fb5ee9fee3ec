// Stands in for Mono.Android's Android.App: the application context, activities and their lifecycle
// (run by the device's activity stack), services, the registration attributes, fragments and notifications.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidStandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public int Priority { get; set; }
    }

    public enum IntentFilterPriority { LowPriority = -1000, HighPriority = 1000 }

    public enum Result { Canceled = 0, Ok = -1 }

    /// <summary>The application: its context is the one every Application.Context call gets.</summary>
    public class Application : ContextWrapper
    {
        public static Context Context { get; } = new Application();
    }

    public class ActionBar : Java.Lang.Object
    {
        public bool IsShowing { get; private set; } = true;
        public void Hide() => IsShowing = false;
        public void Show() => IsShowing = true;
    }

    public class Activity : ContextWrapper
    {
        internal Activity _caller;
        internal int _requestCode = -1;
        internal Result _resultCode = Result.Canceled;
        internal Intent _resultData;
        View _content;

        public Intent Intent { get; set; }
        public ActionBar ActionBar { get; } = new ActionBar();
        public FragmentManager FragmentManager { get; }
        public bool IsFinishing { get; private set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public Window Window { get; }
        public View ContentView => _content;

        public Activity()
        {
            FragmentManager = new FragmentManager(this);
            Window = new Window(this);
        }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnRestart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnDestroy() { }
        public virtual void OnBackPressed() => Finish();
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }


        public void SetContentView(int layoutResID) => _content = LayoutInflater.Inflate(layoutResID, null);
        public void SetContentView(View view) => _content = view;

        public T FindViewById<T>(int resource) where T : View => _content?.FindViewById<T>(resource);
        public View FindViewById(int id) => _content?.FindViewById(id);

        public override void StartActivity(Intent intent) => Device.StartActivity(intent, this, -1);
        public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(intent, this, requestCode);
        public void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);

        public void SetResult(Result resultCode) => _resultCode = resultCode;
        public void SetResult(Result resultCode, Intent data) { _resultCode = resultCode; _resultData = data; }

        public void Finish()
        {
            IsFinishing = true;
            Device.Finish(this);
        }

        public void RunOnUiThread(Action action)
        {
            if (Device.Ui.IsCurrent) action();
            else Device.Ui.Post(action);
        }

        public void RequestPermissions(string[] permissions, int requestCode) { }
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
        public abstract IBinder OnBind(Intent intent);
        public void StartForeground(int id, Notification notification) { }
    }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { None = 0, Redelivery = 1, Retry = 2 }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        internal View View;
    }

    public class DialogFragment : Fragment
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => null;
        Dialog _dialog;
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            _dialog = OnCreateDialog(null);
            _dialog?.Show();
        }
        public void Dismiss() => _dialog?.Dismiss();
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly Activity Activity;
        internal FragmentManager(Activity activity) { Activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>The fragment a layout's &lt;fragment&gt; element made, or one added in its container.</summary>
        public T FindFragmentById<T>(int id) where T : Fragment => FindFragmentById(id) as T;
        public Fragment FindFragmentById(int id) => (Activity.FindViewById(id) as FragmentHolder)?.Fragment;
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager _manager;
        readonly List<Action> _ops = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Replace(containerViewId, fragment);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Replace(containerViewId, fragment);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _ops.Add(() =>
            {
                fragment.Activity = _manager.Activity;
                var container = _manager.Activity.FindViewById(containerViewId) as ViewGroup;
                if (container is FragmentHolder holder) holder.Fragment = fragment;
                else if (container != null && fragment.View != null) { container.RemoveAllViews(); container.AddView(fragment.View); }
            });
            return this;
        }
        public int Commit() { foreach (var op in _ops) op(); return 0; }
    }

    /// <summary>The view a layout's &lt;fragment&gt; element becomes; it holds the fragment its class names.</summary>
    public class FragmentHolder : ViewGroup
    {
        public FragmentHolder(Context context) : base(context) { }
        Fragment _fragment;
        public Fragment Fragment
        {
            get => _fragment;
            set
            {
                _fragment = value;
                if (value?.View != null) { RemoveAllViews(); AddView(value.View); }
            }
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public class RunningServiceInfo : Java.Lang.Object
        {
            public ComponentName Service;
        }
        public IList<RunningServiceInfo> GetRunningServices(int maxNum)
        {
            var list = new List<RunningServiceInfo>();
            foreach (var type in Device.Services.Keys) list.Add(new RunningServiceInfo { Service = new ComponentName(Application.Context, type) });
            return list;
        }
    }

    public class Notification : Java.Lang.Object { }

    public enum NotificationVisibility { Private = 0, Public = 1, Secret = -1 }

    public enum NotificationPriority { Default = 0, High = 1, Low = -1 }

    public enum NotificationImportance { Low = 2, Default = 3, High = 4 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { }
        public string Description { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) { }
        public void Notify(int id, Notification notification) { }
        public void Cancel(int id) { }
    }

    public class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x08000000, Immutable = 0x04000000, OneShot = 0x40000000 }
}
