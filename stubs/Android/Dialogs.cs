// Stands in for Mono.Android's dialogs (Dialog, AlertDialog and its Builder, ProgressDialog, the date and
// time pickers) and Toast: kept by the device while shown, printed on the screen, answered by commands.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public string Title { get; protected set; }
        public string Message { get; protected set; }
        public View View { get; protected set; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing => Device.Dialogs.Contains(this);
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public void SetTitle(string title) => Title = title;
        public virtual void SetMessage(string message) => Message = message;
        public void SetCancelable(bool cancelable) => Cancelable = cancelable;
        public void SetContentView(int layoutResID) => View = new LayoutInflater(Context).Inflate(layoutResID, null);
        public void SetContentView(View view) => View = view;
        public void SetView(View view) => View = view;
        public T FindViewById<T>(int id) where T : View => View?.FindViewById<T>(id);
        public View FindViewById(int id) => View?.FindViewById(id);

        public virtual void Show()
        {
            lock (Device.Dialogs) if (!Device.Dialogs.Contains(this)) Device.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            bool removed;
            lock (Device.Dialogs) removed = Device.Dialogs.Remove(this);
            if (removed) DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide() => Dismiss();

        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog;
            public Builder(Context context) { _dialog = new AlertDialog(context); }
            public Builder SetTitle(string title) { _dialog.SetTitle(title); return this; }
            public Builder SetMessage(string message) { _dialog.SetMessage(message); return this; }
            public Builder SetView(View view) { _dialog.SetView(view); return this; }
            public Builder SetCancelable(bool cancelable) { _dialog.SetCancelable(cancelable); return this; }

            public AlertDialog Create() => _dialog;
            public AlertDialog Show() { _dialog.Show(); return _dialog; }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public void SetProgressStyle(ProgressDialogStyle style) { }
        public bool Indeterminate { get; set; }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class DatePickerDialog : AlertDialog
    {
        readonly IOnDateSetListener _listener;
        readonly EventHandler<DateSetEventArgs> _handler;

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date) { Date = date; }
            public DateTime Date { get; }
        }

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            _listener = listener;
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, month, dayOfMonth);
            Title = "date";
        }

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> handler, int year, int month, int dayOfMonth)
            : this(context, (IOnDateSetListener)null, year, month, dayOfMonth) { _handler = handler; }

        public DatePicker DatePicker { get; }

        /// <summary>The user picks this date and presses OK.</summary>
        public void Answer(int year, int month, int dayOfMonth)
        {
            DatePicker.UpdateDate(year, month, dayOfMonth);
            Dismiss();
            _listener?.OnDateSet(DatePicker, year, month, dayOfMonth);
            _handler?.Invoke(this, new DateSetEventArgs(new DateTime(year, month + 1, dayOfMonth)));
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        readonly IOnTimeSetListener _listener;
        readonly EventHandler<TimeSetEventArgs> _handler;

        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }

        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            _listener = listener;
            Title = "time";
        }

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> handler, int hourOfDay, int minute, bool is24HourView)
            : this(context, (IOnTimeSetListener)null, hourOfDay, minute, is24HourView) { _handler = handler; }

        /// <summary>The user picks this time and presses OK.</summary>
        public void Answer(int hourOfDay, int minute)
        {
            Dismiss();
            var picker = new TimePicker(Context) { Hour = hourOfDay, Minute = minute };
            _listener?.OnTimeSet(picker, hourOfDay, minute);
            _handler?.Invoke(this, new TimeSetEventArgs(hourOfDay, minute));
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string _text;
        public Toast(Context context) { }
        public ToastLength Duration { get; set; }
        public View View { get; set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { _text = text, Duration = duration };
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }

        public void Show()
        {
            string text = _text ?? (View == null ? "" : string.Join(": ", View.Texts()));
            lock (Device.Toasts) Device.Toasts.Add(text);
        }
    }
}
