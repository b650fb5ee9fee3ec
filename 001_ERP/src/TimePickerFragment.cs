using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace ERP
{
    /* Time picker dialog (24 hour) opened on the given hour and minute; the picked time goes to the listener. */
    public class TimePickerFragment : DialogFragment
    {
        #region Fields
        private readonly Context _context;
        private readonly int _hour;
        private readonly int _minute;
        private readonly TimePickerDialog.IOnTimeSetListener _listener;
        #endregion
        #region Constructor
        public TimePickerFragment(Context context, int hour, int minute, TimePickerDialog.IOnTimeSetListener listener)
        {
            _context = context;
            _hour = hour;
            _minute = minute;
            _listener = listener;
        }
        #endregion
        public override Dialog OnCreateDialog(Bundle savedState)
        {
            TimePickerDialog dialog = new TimePickerDialog(_context, _listener, _hour, _minute, true);
            return dialog;
        }
    }
}
