// Stands in for the phone itself: its one UI thread and queue, the activity stack, the services and
// broadcast receivers the app registers, the dialogs and toasts it shows, the intents it sends to other
// apps, its position, camera answer and data folder. The device host (stubs/Device) drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;

namespace AndroidStandIn
{
    public static class Device
    {
        public static readonly UiThread Ui = new UiThread();
        public static readonly List<Activity> Stack = new List<Activity>();
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<string> Opened = new List<string>();
        public static readonly List<string> Crashes = new List<string>();
        public static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
        public static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();
        public static Assembly App;
        const double HomeLatitude = 23.8103, HomeLongitude = 90.4125;   // where a new phone is until the host moves it
        public static double Latitude = HomeLatitude, Longitude = HomeLongitude;
        public static string PhotoFile;
        static (Activity Caller, int Code, Intent Intent) _photoRequest;

        /// <summary>Sets the app assembly and the data folder (the Personal folder), as installing the app does.</summary>
        public static void Install(Assembly app, string dataDir)
        {
            App = app;
            System.IO.Directory.CreateDirectory(dataDir);
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", dataDir);
            Android.OS.Environment.ExternalStorageDirectory = new Java.IO.File(System.IO.Path.Combine(dataDir, "sdcard"));
            System.IO.Directory.CreateDirectory(Android.OS.Environment.ExternalStorageDirectory.Path);
            // Every [BroadcastReceiver]: the actions of its intent filters; one without a filter gets only intents that name it.
            foreach (var type in Registered<BroadcastReceiverAttribute>())
                Receivers.Add(((BroadcastReceiver)Activator.CreateInstance(type), new IntentFilter(
                    type.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().SelectMany(f => f.Actions))));
        }

        /// <summary>The device has started: BOOT_COMPLETED goes to the receivers whose filters name it.</summary>
        public static void Boot() => SendBroadcast(new Intent(Intent.ActionBootCompleted));

        /// <summary>A new phone: nothing running, nothing shown.</summary>
        public static void Reset()
        {
            Ui.Invoke(() =>
            {
                _life.Value = ++_lives;
                Stack.Clear(); Dialogs.Clear(); Toasts.Clear(); Opened.Clear(); Crashes.Clear();
                Services.Clear(); Receivers.Clear(); PhotoFile = null; _photoRequest = default; Move(HomeLatitude, HomeLongitude);
                lock (Android.Gms.Maps.GoogleMap.Maps) Android.Gms.Maps.GoogleMap.Maps.Clear();
            });
        }

        // The phone before a reset is switched off. What still runs for it (a timer its services started, which
        // carries the life it was started in) finds no network and no GPS, and starts nothing.
        static readonly AsyncLocal<int> _life = new AsyncLocal<int>();
        static int _lives;
        public static bool Off => _life.Value != 0 && _life.Value != _lives;

        public static Activity Top => Stack.Count > 0 ? Stack[Stack.Count - 1] : null;

        public static IEnumerable<Type> Registered<T>() where T : Attribute =>
            App == null ? Enumerable.Empty<Type>() : App.GetTypes().Where(t => t.GetCustomAttributes(typeof(T), false).Length > 0);

        public static Type FindActivity(string name) =>
            Registered<ActivityAttribute>().FirstOrDefault(t => t.Name == name || t.FullName == name);

        public static void Move(double lat, double lng)
        {
            Latitude = lat;
            Longitude = lng;
        }

        // ---- activities ----
        public static void StartActivity(Intent intent, Activity caller, int requestCode)
        {
            if (Off) return;
            Ui.Post(() => Launch(intent, caller, requestCode));
        }

        static void Launch(Intent intent, Activity caller, int requestCode)
        {
            Type type = intent.ComponentType;
            if (type == null)
            {
                // A chooser of a camera or gallery intent is answered as the intent it wraps.
                var asked = intent.Action == Intent.ActionChooser ? intent.GetParcelableExtra(Intent.ExtraIntent) as Intent ?? intent : intent;
                if (asked.Action == Android.Provider.MediaStore.ActionImageCapture || asked.Action == Intent.ActionPick || asked.Action == Intent.ActionGetContent)
                {
                    _photoRequest = (caller, requestCode, asked);
                    if (PhotoFile != null) AnswerPhoto();
                    return;
                }
                Opened.Add((intent.Action ?? "") + (intent.Data != null ? " " + intent.Data : "") + (intent.Type != null ? " " + intent.Type : ""));
                return;
            }
            var top = Top;
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity._caller = caller;
            activity._requestCode = requestCode;
            if (top != null) { top.OnPause(); }
            Stack.Add(activity);
            activity.OnCreate(null);
            if (activity.IsFinishing) return;
            activity.OnStart();
            activity.OnResume();
            if (top != null && Stack.Contains(top)) top.OnStop();
        }

        public static void Finish(Activity activity)
        {
            Ui.Post(() =>
            {
                if (!Stack.Contains(activity)) return;
                bool wasTop = Top == activity;
                Destroy(activity);
                if (activity._caller != null && activity._requestCode >= 0 && Stack.Contains(activity._caller))
                    activity._caller.OnActivityResult(activity._requestCode, activity._resultCode, activity._resultData);
                if (wasTop && Top != null)
                {
                    Top.OnRestart();
                    Top.OnStart();
                    Top.OnResume();
                }
            });
        }

        static void Destroy(Activity activity)
        {
            Stack.Remove(activity);
            Dialogs.RemoveAll(d => d.Context == activity);
            activity.OnPause();
            activity.OnStop();
            activity.OnDestroy();
        }

        /// <summary>The back button: cancels the open dialog, or goes back from the top activity.</summary>
        public static void Back()
        {
            var dialog = Dialogs.LastOrDefault(d => d.Context == Top || !(d.Context is Activity));
            if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
            if (_photoRequest.Caller != null)
            {
                var r = _photoRequest;
                _photoRequest = default;
                r.Caller.OnActivityResult(r.Code, Result.Canceled, null);
                return;
            }
            Top?.OnBackPressed();
        }

        /// <summary>The camera or gallery answers with this file.</summary>
        public static void Photo(string file)
        {
            PhotoFile = file;
            if (_photoRequest.Caller != null) AnswerPhoto();
        }

        static void AnswerPhoto()
        {
            var r = _photoRequest;
            _photoRequest = default;
            string file = PhotoFile;
            PhotoFile = null;
            var output = r.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
            if (output != null && output.Path != null) System.IO.File.Copy(file, output.Path, true);
            var data = new Intent();
            data.SetData(Android.Net.Uri.FromFile(new Java.IO.File(file)));
            r.Caller.OnActivityResult(r.Code, Result.Ok, data);
        }

        // ---- services and broadcasts ----
        public static ComponentName StartService(Intent intent)
        {
            Type type = intent.ComponentType;
            if (type == null || Off) return null;
            Ui.Post(() =>
            {
                if (!Services.TryGetValue(type, out var service))
                {
                    service = (Service)Activator.CreateInstance(type);
                    Services[type] = service;
                    service.OnCreate();
                }
                service.OnStartCommand(intent, StartCommandFlags.None, 1);
            });
            return new ComponentName(Application.Context, type);
        }

        public static bool StopService(Intent intent)
        {
            Type type = intent.ComponentType;
            if (type == null || !Services.ContainsKey(type)) return false;
            Ui.Post(() =>
            {
                if (Services.Remove(type, out var service)) service.OnDestroy();
            });
            return true;
        }

        public static void SendBroadcast(Intent intent)
        {
            if (Off) return;
            Ui.Post(() =>
            {
                foreach (var (receiver, filter) in Receivers.ToList())
                    if ((intent.ComponentType != null && receiver.GetType() == intent.ComponentType) || (intent.Action != null && filter.Actions.Contains(intent.Action)))
                        receiver.OnReceive(Application.Context, intent);
            });
        }

        public static void Crash(Exception e)
        {
            lock (Crashes) Crashes.Add(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine("crash: " + e);
        }
    }

    /// <summary>The main thread and its message queue (Looper.MainLooper).</summary>
    public class UiThread : SynchronizationContext
    {
        readonly Queue<Action> _queue = new Queue<Action>();
        Thread _thread;
        bool _busy;

        public bool IsCurrent => Thread.CurrentThread == _thread;

        void EnsureStarted()
        {
            lock (_queue)
            {
                if (_thread != null) return;
                _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                _thread.Start();
            }
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action next = null;
                lock (_queue)
                {
                    while (_queue.Count == 0)
                    {
                        _busy = false;
                        Monitor.Wait(_queue);
                    }
                    next = _queue.Dequeue();
                    _busy = true;
                }
                try { next(); }
                catch (Exception e) { Device.Crash(e); }
            }
        }

        public void Post(Action action)
        {
            EnsureStarted();
            lock (_queue) { _queue.Enqueue(action); Monitor.PulseAll(_queue); }
        }

        /// <summary>Runs the function on the UI thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent) return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
            return result;
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        /// <summary>No message waiting or running.</summary>
        public bool IsIdle
        {
            get { lock (_queue) return !_busy && _queue.Count == 0; }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
        public override SynchronizationContext CreateCopy() => this;
    }
}
