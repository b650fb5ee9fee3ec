// The device host: plays the phone for the app on the Android stand-in. It installs the app on a data
// folder, starts the web service stand-in (or points the app at --api), starts activities, acts as the
// user (type, click, pick, check, date, time, search, back, gps, photo), boots the device and delivers
// broadcasts, and prints the screen once the app has settled. The console program (Program.cs) and the
// tests drive it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace DeviceHost
{
    public sealed class Phone : IDisposable
    {
        readonly ErpServer.ErpService _server;

        public string DataDir { get; }
        public string Api { get; }
        public ErpServer.ErpService Server => _server;

        Phone(string dataDir, string api)
        {
            DataDir = System.IO.Path.GetFullPath(dataDir);
            Device.Reset();
            Device.Install(typeof(ERP.MyStatic_Class).Assembly, DataDir);
            // A new app process: the app's static fields start again from their initial values.
            // (Invoking TypeInitializer only makes sure it has run once, so its code is called directly.)
            foreach (var type in Device.App.GetTypes().Where(t => t.TypeInitializer != null && !t.ContainsGenericParameters))
                unsafe { ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
            if (api == null)
            {
                _server = ErpServer.ErpService.Start(DataDir);
                api = _server.BaseUrl;
            }
            Api = api;
            var host = new Uri(api);
            ERP.MyStatic_Class._WebService_URL = api;
            ERP.MyStatic_Class._UserImage_URL = host.GetLeftPart(UriPartial.Authority) + "/user_image/";
            ERP.MyStatic_Class._UserImage_FTP = "ftp://" + host.Host + "/";
            ERP.MyStatic_Class._Report_Download_Path = Android.OS.Environment.ExternalStorageDirectory.Path;
        }

        /// <summary>Installs the app on the data folder and starts the web service stand-in, unless api names a running one.</summary>
        public static Phone Start(string dataDir, string api = null) => new Phone(dataDir, api);

        /// <summary>Lets the app finish what it was doing (its calls to the service stand-in), then stops the stand-in.</summary>
        public void Dispose()
        {
            Settle();
            _server?.Dispose();
        }

        // ---- what the user does ----

        /// <summary>Starts a registered activity with extras, as `am start` does (a number becomes an int extra).</summary>
        public string StartActivity(string name, params string[] extras)
        {
            var type = name == null
                ? Device.Registered<ActivityAttribute>().First(t => ((ActivityAttribute)t.GetCustomAttributes(typeof(ActivityAttribute), false)[0]).MainLauncher)
                : Device.FindActivity(name) ?? throw new ArgumentException("No activity is registered as " + name);
            var intent = new Intent(Application.Context, type);
            foreach (var extra in extras)
            {
                int eq = extra.IndexOf('=');
                string key = extra.Substring(0, eq), value = extra.Substring(eq + 1);
                if (int.TryParse(value, out int number)) intent.PutExtra(key, number); else intent.PutExtra(key, value);
            }
            Device.StartActivity(intent, null, -1);
            return Settle();
        }

        public string Type(string id, string text) => Act(() =>
        {
            var view = Find<View>(id);
            if (view is SeekBar bar) bar.Progress = int.Parse(text);
            else (view as TextView ?? throw new InvalidOperationException(id + " is a " + view.GetType().Name)).Text = text;
        });
        public string Click(string id) => Act(() => Touch(id));
        public string Check(string id) => Act(() => Find<CompoundButton>(id).PerformClick());
        public string Search(string id, string text) => Act(() => Find<SearchView>(id).SetQuery(text, true));
        public string Back() => Act(Device.Back);
        public string Gps(double lat, double lng) => Act(() => Device.Move(lat, lng));
        public string Photo(string file) => Act(() => Device.Photo(System.IO.Path.GetFullPath(file)));

        /// <summary>The device's start: BOOT_COMPLETED to the receivers whose filters name it.</summary>
        public string Boot() => Act(Device.Boot);

        /// <summary>A broadcast: an intent naming that registered receiver (as the app's own intents do), else that action.</summary>
        public string Broadcast(string receiverOrAction) => Act(() =>
        {
            var receiver = Device.Registered<BroadcastReceiverAttribute>().FirstOrDefault(t => t.Name == receiverOrAction);
            Device.SendBroadcast(receiver != null ? new Intent(Application.Context, receiver) : new Intent(receiverOrAction));
        });

        public string Pick(string id, int position, string child = null) => Act(() =>
        {
            var view = Find<View>(id);
            if (view is Spinner spinner) { spinner.SetSelection(position); return; }
            var list = view as AbsListView ?? throw new InvalidOperationException(id + " is not a list or spinner");
            var row = list.Rows.ElementAtOrDefault(position) ?? throw new InvalidOperationException(id + " has no row " + position);
            if (child == null) list.PerformItemClick(row, position, position);
            else (row.FindViewById(AppResources.IdOf(child)) ?? throw new InvalidOperationException("row " + position + " has no " + child)).PerformClick();
        });

        public string Date(string date) => Act(() =>
        {
            var d = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var picker = Device.Dialogs.OfType<DatePickerDialog>().LastOrDefault() ?? throw new InvalidOperationException("no date picker is open");
            picker.Answer(d.Year, d.Month - 1, d.Day);
        });

        public string Time(string time) => Act(() =>
        {
            var parts = time.Split(':');
            var picker = Device.Dialogs.OfType<TimePickerDialog>().LastOrDefault() ?? throw new InvalidOperationException("no time picker is open");
            picker.Answer(int.Parse(parts[0]), int.Parse(parts[1]));
        });

        /// <summary>Waits up to 20 s until the screen shows the text.</summary>
        public string Wait(string text)
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            string screen = Settle();
            while (!screen.Contains(text) && DateTime.UtcNow < until)
            {
                Thread.Sleep(100);
                screen = Settle();
            }
            return screen;
        }

        public string Screen() => Settle();

        /// <summary>Runs one command line of the device host and gives the screen after it.</summary>
        public string Run(string line)
        {
            var words = line.Trim().Split(' ', 2);
            string verb = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (verb)
            {
                case "screen": return Screen();
                case "type": { var a = rest.Split(' ', 2); return Type(a[0], a.Length > 1 ? a[1] : ""); }
                case "search": { var a = rest.Split(' ', 2); return Search(a[0], a.Length > 1 ? a[1] : ""); }
                case "click": return Click(args[0]);
                case "check": return Check(args[0]);
                case "pick": return Pick(args[0], int.Parse(args[1]), args.Length > 2 ? args[2] : null);
                case "date": return Date(args[0]);
                case "time": return Time(args[0]);
                case "back": return Back();
                case "gps": return Gps(double.Parse(args[0], CultureInfo.InvariantCulture), double.Parse(args[1], CultureInfo.InvariantCulture));
                case "photo": return Photo(rest);
                case "start": { var a = Regex.Split(rest, @" +(?=\w+=)"); return StartActivity(a[0], a.Skip(1).ToArray()); }   // a value runs to the next " key="
                case "broadcast": return Broadcast(args[0]);
                case "wait": return Wait(rest);
                default: throw new ArgumentException("unknown command: " + verb);
            }
        }

        // ---- how it touches the screen ----

        string Act(Action action)
        {
            Exception error = null;
            Device.Ui.Invoke(() => { try { action(); } catch (Exception e) { error = e; } });
            string screen = Settle();
            return error == null ? screen : "error: " + (error.InnerException ?? error).Message + "\n" + screen;
        }

        /// <summary>The dialogs the top screen shows (a dialog stays with the screen that opened it).</summary>
        static List<Dialog> Shown => Device.Dialogs.Where(d => d.Context == Device.Top || !(d.Context is Activity)).ToList();

        static Dialog OpenDialog => Shown.LastOrDefault();

        /// <summary>A touch: on the open dialog's view or button; outside it the dialog is cancelled; else on the screen's view.</summary>
        void Touch(string id)
        {
            var dialog = OpenDialog;
            if (dialog != null)
            {
                var inDialog = dialog.View?.FindViewById(AppResources.IdOf(id));
                if (inDialog != null) { inDialog.PerformClick(); return; }
                if (dialog.Cancelable) dialog.Cancel();
                return;
            }
            Find<View>(id).PerformClick();
        }

        static T Find<T>(string id) where T : View
        {
            int number = AppResources.IdOf(id);
            var view = OpenDialog?.View?.FindViewById(number) ?? Device.Top?.FindViewById(number);
            if (view == null || !view.IsShown) throw new InvalidOperationException("the screen shows no " + id);
            return view as T ?? throw new InvalidOperationException(id + " is a " + view.GetType().Name);
        }

        /// <summary>Lets the app settle (UI queue empty, no request at the web service, the screen unchanged a short while) and prints the screen.</summary>
        public string Settle()
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            string last = null;
            var stableSince = DateTime.UtcNow;
            while (true)
            {
                bool idle = Device.Ui.IsIdle && (_server == null || _server.ActiveRequests == 0);
                string now = idle ? Device.Ui.Invoke(() => Print(false)) : null;
                if (now == null || now != last) { last = now; stableSince = DateTime.UtcNow; }
                else if ((DateTime.UtcNow - stableSince).TotalMilliseconds >= 300 || DateTime.UtcNow > until) break;
                if (DateTime.UtcNow > until && now != null) break;
                Thread.Sleep(40);
            }
            return Device.Ui.Invoke(() => Print(true));
        }

        // ---- the screen print ----

        static string Print(bool consume)
        {
            var s = new StringBuilder();
            var top = Device.Top;
            s.AppendLine("== " + (top?.GetType().Name ?? "(no activity)"));
            if (top?.ContentView != null) PrintView(s, top.ContentView, "");
            foreach (var dialog in Shown)
            {
                s.AppendLine("-- dialog" + (dialog.Title != null ? ": " + dialog.Title : "") + (dialog is ProgressDialog ? " (progress)" : ""));
                if (dialog.Message != null) s.AppendLine("message: " + dialog.Message);
                if (dialog is DatePickerDialog dp) s.AppendLine("date: " + dp.DatePicker.DateTime.ToString("yyyy-MM-dd"));
                if (dialog.View != null) PrintView(s, dialog.View, "  ");
            }
            lock (GoogleMap.Maps)
                foreach (var (owner, map) in GoogleMap.Maps.Where(m => m.Owner == top))
                {
                    lock (map.Markers) foreach (var m in map.Markers) s.AppendLine("marker: " + m.Title + " " + m.Position);
                    lock (map.Polylines) foreach (var p in map.Polylines) s.AppendLine("polyline: " + string.Join(" ", p.Points));
                }
            foreach (var list in new[] { ("toast", Device.Toasts), ("opened", Device.Opened), ("crash", Device.Crashes) })
                lock (list.Item2)
                {
                    foreach (var line in list.Item2) s.AppendLine(list.Item1 + ": " + line);
                    if (consume) list.Item2.Clear();
                }
            return s.ToString();
        }

        static void PrintView(StringBuilder s, View view, string indent)
        {
            if (view.Visibility != ViewStates.Visible) return;
            if (view.Id != -1)
            {
                string line = indent + AppResources.Name(view.Id) + " " + view.GetType().Name;
                switch (view)
                {
                    case Spinner sp:
                        line += " \"" + string.Join(" ", sp.Rows.Where(r => r != null).SelectMany(r => r.Texts())) + "\"";
                        break;
                    case CompoundButton cb:
                        line += " \"" + cb.Text + "\"" + (cb.Checked ? " [x]" : "");
                        break;
                    case ImageView iv:
                        if (iv.Image != null) line += " image: " + iv.Image;
                        break;
                    case AbsListView lv:
                        line += " (" + lv.Count + " rows)";
                        break;
                    default:
                        if (view.ShownText != null) line += " \"" + view.ShownText + "\"";
                        break;
                }
                s.AppendLine(line);
            }
            if (view is AbsListView list)
            {
                int n = 0;
                foreach (var row in list.Rows)
                    s.AppendLine(indent + "  " + n++ + ": " + string.Join(" ", (row?.Texts() ?? Enumerable.Empty<string>()).Select(t => "\"" + t + "\"")));
                return;
            }
            if (view is ViewGroup group)
                foreach (var child in group.Children) PrintView(s, child, indent);
        }
    }
}
