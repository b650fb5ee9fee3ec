// Stands in for Mono.Android's Android.Widget and Android.Text: the widgets keep their state and raise
// their events; lists and spinners build every row through the app's adapters on the UI thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using AndroidStandIn;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs { }

    [Flags]
    public enum InputTypes
    {
        ClassText = 1, ClassNumber = 2, ClassPhone = 3, NumberFlagDecimal = 8192,
        TextVariationPassword = 128, TextVariationVisiblePassword = 144,
    }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        string _text = "";
        public TextView(Context context) : base(context) { }

        public string Text
        {
            get => _text;
            set
            {
                string old = _text;
                _text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(_text, 0, old.Length, _text.Length));
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
            }
        }

        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
        public Color TextColor { get; private set; }
        public float TextSize { get; set; }
        public Typeface Typeface { get; private set; }
        public int Length() => _text.Length;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public void SetTextColor(Color color) => TextColor = color;
        public Android.Content.Res.ColorStateList TextColors => new Android.Content.Res.ColorStateList(TextColor);
        public void SetTextColor(Android.Content.Res.ColorStateList colors) => TextColor = colors.DefaultColor;
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) => TextSize = size;
        public override string ShownText => _text;

        public enum BufferType { Normal, Spannable, Editable }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public void SetSelection(int index) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class CompoundButton : Button
    {
        bool _checked;
        public CompoundButton(Context context) : base(context) { }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                if (value && Parent is RadioGroup group)
                    foreach (var other in group.Children.OfType<CompoundButton>().Where(b => b != this)) other.Checked = false;
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>A list row shows the button's text and [x] when it is checked.</summary>
        public override string ShownText => Checked ? (base.ShownText + " [x]").Trim() : base.ShownText;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }

        public void Toggle() => Checked = this is RadioButton || !Checked;

        /// <summary>A touch toggles the button, then it does what a click does.</summary>
        public override bool PerformClick()
        {
            if (!Enabled) return false;
            Toggle();
            base.PerformClick();
            return true;
        }
    }

    public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }
    public class RadioButton : CompoundButton { public RadioButton(Context context) : base(context) { } }
    public class Switch : CompoundButton { public Switch(Context context) : base(context) { } }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        /// <summary>What the view was given to show: a URL, a file, a drawable's name or a bitmap's size.</summary>
        public string Image { get; set; }
        public Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(bm));
        public void SetImageResource(int resId) => Image = "drawable " + AppResources.Name(resId);
        public void SetImageURI(Android.Net.Uri uri) { if (BitmapFactory.DecodeFile(uri?.Path ?? "") is Bitmap bm) SetImageBitmap(bm); else Image = uri?.ToString(); }
        public void SetImageDrawable(Drawable drawable) { Drawable = drawable; Image = drawable?.ToString(); }

        public enum ScaleType { FitXy, CenterCrop, FitCenter }
    }

    public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } }
    public class HorizontalScrollView : FrameLayout { public HorizontalScrollView(Context context) : base(context) { } }
    public class TableLayout : LinearLayout { public TableLayout(Context context) : base(context) { } }
    public class TableRow : LinearLayout { public TableRow(Context context) : base(context) { } }
    public class RadioGroup : LinearLayout { public RadioGroup(Context context) : base(context) { } }
    public class ProgressBar : View { public ProgressBar(Context context) : base(context) { } public int Progress { get; set; } }

    public class SeekBar : ProgressBar
    {
        int _progress;
        public SeekBar(Context context) : base(context) { }
        public int Max { get; set; } = 100;

        public new int Progress
        {
            get => _progress;
            set { _progress = value; ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, false)); }
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { }
        public int Hour { get; set; }
        public int Minute { get; set; }
    }

    public class SearchView : LinearLayout
    {
        string _query = "";
        public SearchView(Context context) : base(context) { }
        public string Query => _query;
        public string QueryHint { get; private set; }
        public bool SubmitButtonEnabled { get; set; }
        public void SetQueryHint(string hint) => QueryHint = hint;
        public void SetIconifiedByDefault(bool iconified) { }

        public void SetQuery(string query, bool submit)
        {
            _query = query ?? "";
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(true, _query));
            if (submit) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(true, _query));
        }

        public override string ShownText => _query;

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }
            public bool Handled { get; set; }
            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }
            public bool Handled { get; set; }
            public string Query { get; }
        }
    }

    // ---- adapters ----

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => null;
    }

    /// <summary>A list of objects shown each in a row of the given layout (its TextView gets the object's text).</summary>
    public class ArrayAdapter : BaseAdapter
    {
        readonly int _resource, _textViewResourceId;
        protected readonly IList Objects;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, IList objects) : this(context, resource, 0, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects)
        {
            Context = context;
            _resource = resource;
            _textViewResourceId = textViewResourceId;
            Objects = objects ?? new List<object>();
        }

        public Context Context { get; }
        public override int Count => Objects.Count;
        public override Java.Lang.Object GetItem(int position) => Objects[position] as Java.Lang.Object ?? (Objects[position]?.ToString());
        public override long GetItemId(int position) => position;
        public void Add(Java.Lang.Object item) { Objects.Add(item); NotifyDataSetChanged(); }
        public void Clear() { Objects.Clear(); NotifyDataSetChanged(); }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? new LayoutInflater(Context).Inflate(_resource, parent, false);
            var text = _textViewResourceId != 0 ? view.FindViewById<TextView>(_textViewResourceId) : view as TextView;
            if (text != null) text.Text = Objects[position]?.ToString();
            return view;
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class NothingSelectedEventArgs : EventArgs { }
    }

    /// <summary>A view of an adapter's items: on the UI thread it asks the adapter for every row it shows.</summary>
    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T _adapter;
        bool _layoutPending;
        protected readonly List<View> RowViews = new List<View>();

        protected AdapterView(Context context) : base(context) { }

        public virtual T Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter is BaseAdapter old) old.Changed -= RequestLayout;
                _adapter = value;
                if (_adapter is BaseAdapter now) now.Changed += RequestLayout;
                RequestLayout();
            }
        }

        public int Count => _adapter?.Count ?? 0;
        public IReadOnlyList<View> Rows { get { lock (RowViews) return RowViews.ToList(); } }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;


        public override void RequestLayout()
        {
            if (_layoutPending) return;
            _layoutPending = true;
            Device.Ui.Post(() => { _layoutPending = false; Layout(); });
        }

        /// <summary>Builds the rows the view shows, through the adapter.</summary>
        protected virtual void Layout()
        {
            var rows = new List<View>();
            int count = _adapter?.Count ?? 0;
            for (int i = 0; i < count; i++)
            {
                var row = _adapter.GetView(i, null, this);
                if (row != null) row.Parent = this;
                rows.Add(row);
            }
            lock (RowViews) { RowViews.Clear(); RowViews.AddRange(rows); }
        }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        protected void RaiseItemSelected(int position)
        {
            if (position >= 0) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, position));
            else NothingSelected?.Invoke(this, new NothingSelectedEventArgs());
        }

        internal override View Find(int id)
        {
            var found = base.Find(id);
            if (found != null) return found;
            foreach (var row in Rows)
            {
                found = row?.Find(id);
                if (found != null) return found;
            }
            return null;
        }

        public override IEnumerable<View> Tree()
        {
            foreach (var v in base.Tree()) yield return v;
            foreach (var row in Rows.Where(r => r != null))
                foreach (var v in row.Tree()) yield return v;
        }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
        public bool FastScrollEnabled { get; set; }
        public bool TextFilterEnabled { get; set; }
        public ChoiceMode ChoiceMode { get; set; }
        public void InvalidateViews() => RequestLayout();
        public void SetSelection(int position) { }

        public event EventHandler<ScrollEventArgs> Scroll;

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }

        /// <summary>After a layout the list has shown all its rows: it tells its scroll listeners so.</summary>
        protected override void Layout()
        {
            base.Layout();
            Scroll?.Invoke(this, new ScrollEventArgs(this, 0, Count, Count));
        }
    }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

    public class ListView : AbsListView { public ListView(Context context) : base(context) { } public int DividerHeight { get; set; } }
    public class GridView : AbsListView { public GridView(Context context) : base(context) { } public int NumColumns { get; set; } }

    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        int _selected = -1, _reported = -1;
        public Spinner(Context context) : base(context) { }

        public override ISpinnerAdapter Adapter
        {
            get => base.Adapter;
            set
            {
                base.Adapter = value;
                _selected = (value?.Count ?? 0) > 0 ? 0 : -1;
                _reported = -1;
            }
        }

        public int SelectedItemPosition => _selected;

        public void SetSelection(int position) => SetSelection(position, false);
        public void SetSelection(int position, bool animate)
        {
            if (position >= 0 && position < Count) _selected = position;
            RequestLayout();
        }

        /// <summary>Builds the row of the selected item, and reports a new selection to ItemSelected, as a layout pass does.</summary>
        protected override void Layout()
        {
            if (_selected < 0 && Count > 0) _selected = 0;
            if (_selected >= Count) _selected = Count - 1;
            var rows = new List<View>();
            if (_selected >= 0)
            {
                var row = Adapter.GetView(_selected, null, this);
                if (row != null) row.Parent = this;
                rows.Add(row);
            }
            lock (RowViews) { RowViews.Clear(); RowViews.AddRange(rows); }
            if (_selected != _reported && _selected >= 0)
            {
                _reported = _selected;
                RaiseItemSelected(_selected);
            }
        }
    }
}
