using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace ERP
{
    /* Date picker dialog opened on the given date; the picked date goes to the listener (month 0 based). */
    public class DatePickerFragment : DialogFragment
    {
        #region Fields
        private readonly Context _context;
        private DateTime _date;
        private readonly DatePickerDialog.IOnDateSetListener _listener;
        #endregion
        #region Constructor
        public DatePickerFragment(Context context, DateTime date, DatePickerDialog.IOnDateSetListener listener)
        {
            _context = context;
            _date = date;
            _listener = listener;
        }
        #endregion
        public override Dialog OnCreateDialog(Bundle savedState)
        {
            DatePickerDialog dialog = new DatePickerDialog(_context, _listener, _date.Year, _date.Month - 1, _date.Day);
            return dialog;
        }
    }
}
