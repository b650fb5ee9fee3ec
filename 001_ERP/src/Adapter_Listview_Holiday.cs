/*
 * Feeds a list view with holiday rows, one per entry in the list given to the constructor, each
 * showing that entry's date, day name and description after fixed labels. The adapter keeps the
 * caller's list itself rather than a copy of its contents, so Count and row binding follow later
 * changes to that list once the view is refreshed. Each bound row replays the alpha fade
 * animation.
 */
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using System.Collections.Generic;
using Java.Util;

namespace ERP
{
    public class Adapter_Listview_Holiday : ArrayAdapter
    {
        Context _context;
        List<LT_Holiday_BO> _lists = new List<LT_Holiday_BO>();
        int resource;
        LayoutInflater inflater;

        int Option;

        public Adapter_Listview_Holiday(Context context, int resource, List<LT_Holiday_BO> _lists, int Option) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;

            this.Option = Option;
        }

        /// <summary>
        /// The id is simply the position, so it identifies a row only until the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get
            {
                return _lists.Count;
            }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Holiday_BO _lvd = _lists[position];

            // The inflater is fetched from the context on the first bind and reused for every
            // later row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            // A recycled row is reused as is; all three texts are overwritten below, so nothing
            // from its previous item remains.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            TextView tv_date = _view.FindViewById<TextView>(Resource.Id.tv_date);
            TextView tv_day = _view.FindViewById<TextView>(Resource.Id.tv_day);

            TextView tv_description = _view.FindViewById<TextView>(Resource.Id.tv_description);

            tv_date.Text = "Date : " + _lvd._date;
            tv_day.Text = "Day : " + _lvd._name.ToString();
            tv_description.Text = "Description : " + _lvd._desc;

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.Lt_Anim_Alpha));
            return _view;
        }
    }
}
