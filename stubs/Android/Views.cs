// Stands in for Mono.Android's Android.Views: views that keep their state and raise their events, view
// groups, the layout inflater that builds a view tree from Resources/layout/NAME.xml, animations, the
// window and the keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidStandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17 }

    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        Java.Lang.Object _tag;
        readonly Dictionary<int, Java.Lang.Object> _tags = new Dictionary<int, Java.Lang.Object>();

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public virtual bool Enabled { get; set; } = true;
        public bool Focusable { get; set; } = true;
        public bool NestedScrollingEnabled { get; set; }
        public float Rotation { get; set; }
        public float Alpha { get; set; } = 1;
        public IViewParent Parent { get; internal set; }
        public Drawable Background { get; set; }
        public Color? BackgroundColor { get; private set; }
        public Java.Lang.Object Tag { get => _tag; set => _tag = value; }

        public event EventHandler Click;

        /// <summary>A touch on the view: what it does when clicked.</summary>
        public virtual bool PerformClick()
        {
            if (!Enabled || Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }


        public void SetTag(int key, Java.Lang.Object tag) => _tags[key] = tag;
        public Java.Lang.Object GetTag(int key) => _tags.TryGetValue(key, out var t) ? t : null;
        public void SetBackgroundColor(Color color) => BackgroundColor = color;
        public void SetBackgroundResource(int resid) => Background = new Drawable("drawable " + AppResources.Name(resid));
        public bool RequestFocus() => Focusable;
        public void StartAnimation(Android.Views.Animations.Animation animation) { }
        public void DestroyDrawingCache() { }
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        public int MeasuredHeight { get; private set; }
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => MeasuredHeight = 0;
        public virtual void RequestLayout() { }

        public View FindViewById(int id) => Find(id);
        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id ? this : null;

        /// <summary>The view and every view below it, rows of lists included.</summary>
        public virtual IEnumerable<View> Tree() { yield return this; }

        /// <summary>The texts the view and the views below it show.</summary>
        public IEnumerable<string> Texts() => Tree().Where(v => v.IsShown).Select(v => v.ShownText).Where(t => !string.IsNullOrEmpty(t));

        public virtual string ShownText => null;

        public bool IsShown
        {
            get
            {
                for (View v = this; v != null; v = v.Parent as View)
                    if (v.Visibility != ViewStates.Visible) return false;
                return true;
            }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();
        public ViewGroup(Context context) : base(context) { }

        public IReadOnlyList<View> Children => _children;

        public virtual void AddView(View child)
        {
            (child.Parent as ViewGroup)?._children.Remove(child);
            _children.Add(child);
            child.Parent = this;
        }

        public void RemoveAllViews()
        {
            foreach (var c in _children) c.Parent = null;
            _children.Clear();
        }

        internal override View Find(int id)
        {
            if (Id == id) return this;
            foreach (var c in _children)
            {
                var found = c.Find(id);
                if (found != null) return found;
            }
            return null;
        }

        public override IEnumerable<View> Tree()
        {
            yield return this;
            foreach (var c in _children.ToList())
                foreach (var v in c.Tree()) yield return v;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public int Width, Height;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
        }
    }

    /// <summary>Builds a view tree from a layout of Resources/layout, as the app's layouts declare it.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<string, Type> _viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        readonly Context _context;

        public LayoutInflater(Context context) { _context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(AppResources.Load(resource));
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Build(XElement element)
        {
            if (element.Name.LocalName == "include")
                return Build(AppResources.Load(AppResources.LayoutId(Attr(element, "layout").Substring("@layout/".Length))));
            if (element.Name.LocalName == "merge" || element.Name.LocalName == "fragment")
            {
                var holder = new FragmentHolder(_context);
                if (element.Name.LocalName == "fragment") holder.Fragment = NewFragment(Attr(element, "name") ?? element.Attribute("class")?.Value);
                Apply(holder, element);
                return holder;
            }
            var type = ViewType(element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, _context);
            Apply(view, element);
            if (view is ViewGroup group)
                foreach (var child in element.Elements()) group.AddView(Build(child));
            return view;
        }

        Fragment NewFragment(string className)
        {
            if (className == null) return null;
            string simple = className.Substring(className.LastIndexOf('.') + 1);
            var type = typeof(LayoutInflater).Assembly.GetTypes().FirstOrDefault(t => t.Name == simple && typeof(Fragment).IsAssignableFrom(t));
            var fragment = type == null ? null : (Fragment)Activator.CreateInstance(type);
            if (fragment != null) fragment.Activity = _context as Activity;
            return fragment;
        }

        static string Attr(XElement e, string name) =>
            e.Attributes().FirstOrDefault(a => a.Name.LocalName == name && (a.Name.NamespaceName.EndsWith("/android") || a.Name.NamespaceName == ""))?.Value;

        void Apply(View view, XElement e)
        {
            string id = Attr(e, "id");
            if (id != null) view.Id = AppResources.IdOf(id.Substring(id.IndexOf('/') + 1));
            string visibility = Attr(e, "visibility");
            if (visibility == "gone") view.Visibility = ViewStates.Gone;
            else if (visibility == "invisible") view.Visibility = ViewStates.Invisible;
            if (Attr(e, "enabled") == "false") view.Enabled = false;
            if (view is TextView tv)
            {
                string text = Attr(e, "text");
                if (text != null) tv.Text = text;
                string hint = Attr(e, "hint");
                if (hint != null) tv.Hint = hint;
            }
            if (view is CompoundButton cb && Attr(e, "checked") == "true") cb.Checked = true;
            if (view is ImageView iv && Attr(e, "src") is string src) iv.Image = "drawable " + src.Substring(src.IndexOf('/') + 1);
        }

        static Type ViewType(string name)
        {
            lock (_viewTypes)
            {
                if (_viewTypes.Count == 0)
                    foreach (var t in typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
                    {
                        _viewTypes[t.FullName] = t;
                        if (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views" || t.Namespace == "Android.Webkit") _viewTypes[t.Name] = t;
                    }
                if (_viewTypes.TryGetValue(name, out var type)) return type;
                throw new InvalidOperationException("The layout names a view this device does not know: " + name);
            }
        }
    }

}

namespace AndroidStandIn
{
    /// <summary>The app's resources as the resource step numbered them (the app's Resource class).</summary>
    public static class AppResources
    {
        static Dictionary<int, string> _layouts, _names;
        static Dictionary<string, int> _ids, _layoutIds;

        static void Load()
        {
            if (_layouts != null) return;
            var resource = Device.App.GetTypes().First(t => t.Name == "Resource" && t.DeclaringType == null);
            Dictionary<string, int> Fields(string kind) =>
                resource.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f.Name, f => (int)f.GetValue(null)) ?? new Dictionary<string, int>();
            _layoutIds = Fields("Layout");
            _ids = Fields("Id");
            _layouts = _layoutIds.ToDictionary(kv => kv.Value, kv => kv.Key);
            _names = new Dictionary<int, string>();
            foreach (var kind in new[] { "Drawable", "Id", "Animation" })
                foreach (var kv in Fields(kind)) _names[kv.Value] = kv.Key;
        }

        public static XElement Load(int layout)
        {
            Load();
            if (!_layouts.TryGetValue(layout, out var name)) throw new ArgumentException("No layout has the number " + layout);
            string dir = System.IO.Path.GetDirectoryName(Device.App.Location);
            return XDocument.Load(System.IO.Path.Combine(dir, "Resources", "layout", name + ".xml")).Root;
        }

        public static int LayoutId(string name) { Load(); return _layoutIds[name]; }
        public static int IdOf(string name) { Load(); return _ids.TryGetValue(name, out var id) ? id : -1; }

        /// <summary>The name of an id, drawable or animation number.</summary>
        public static string Name(int id) { Load(); return _names.TryGetValue(id, out var n) ? n : id.ToString(); }
    }

}

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        readonly Activity _activity;
        internal Window(Activity activity) { _activity = activity; }
        public void AddFlags(WindowManagerFlags flags) { }
        public void SetStatusBarColor(Color color) { }
    }

    [Flags]
    public enum SoftInput { StateHidden = 2, AdjustResize = 16, AdjustPan = 32 }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, DrawsSystemBarBackgrounds = int.MinValue, TranslucentStatus = 0x04000000 }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
    }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) => new Animation();
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
    }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }
}
