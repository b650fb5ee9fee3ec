/*
 * Binds BO.LT_Bill_BO records to ListView rows. The row count comes from the list passed in, and
 * each row's id is its position. GetView reuses or inflates a row, writes six labelled text fields
 * and starts a slide-in animation. The inflater is looked up from the context on the first GetView
 * and kept.
 */
using System.Collections.Generic;

using Android.Content;

using Android.Views;
using Android.Views.Animations;

using Android.Widget;

namespace ERP
{
    public class LT_Adapter_Listview_Bill : ArrayAdapter
    {
        Context _context;
        List<BO.LT_Bill_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event System.EventHandler ItemButtonClick;

        public LT_Adapter_Listview_Bill(Context context, int resource, List<BO.LT_Bill_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }
        /// <summary>
        /// Ids are positions, so they change whenever the list order changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                return this._lists.Count;
            }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {

            BO.LT_Bill_BO lists = _lists[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            // A fresh row is inflated with attachToRoot false, so the ListView, not the inflater,
            // adds it to parent. Otherwise the recycled row is overwritten field by field.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            {
                // Every text field is assigned on each call, so no value from a previously shown
                // bill survives in a recycled row. The prefixes are fixed labels, and the values
                // are inserted as they are, with no formatting.
                _view.FindViewById<TextView>(Resource.Id.lvlb_tv_ref).Text = lists._ref;
                _view.FindViewById<TextView>(Resource.Id.lvlb_tv_date).Text = "Date : " + lists._bdt;
                _view.FindViewById<TextView>(Resource.Id.lvlb_tv_amt).Text = "Amount : " + lists._bamt;
                _view.FindViewById<TextView>(Resource.Id.lvlb_tv_type).Text = "Type : " + lists._btpn;
                _view.FindViewById<TextView>(Resource.Id.lvlb_tv_desc).Text = "Description : " + lists._bdesc;
                _view.FindViewById<TextView>(Resource.Id.lvlb_tv_by).Text = "Submitted By : " + lists._eby;
            }

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.animation_slide_in_left));
            return _view;
        }
    }
}
