/*
 * Binds a list of BO.Billing_BO records to rows of an Android ListView. ArrayAdapter asks Count
 * for the row total and calls GetView for each visible row. GetView reuses a recycled row view
 * when one is passed in, fills its text fields from the record at that position and plays a
 * slide-in animation. The inflater is fetched lazily on the first GetView and kept for later rows.
 */
using System.Collections.Generic;

using Android.Content;

using Android.Views;
using Android.Views.Animations;

using Android.Widget;

namespace ERP
{
    public class Adapter_Listview_Purchase : ArrayAdapter
    {
        Context _context;
        List<BO.Billing_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event System.EventHandler ItemButtonClick;

        public Adapter_Listview_Purchase(Context context, int resource, List<BO.Billing_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }
        /// <summary>
        /// The row id is just the position, so ids shift when items are inserted or removed before
        /// a row.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                // Count comes from the list field, not from the base class, so it always matches
                // the list object handed to the constructor.
                return this._lists.Count;
            }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            BO.Billing_BO lists = _lists[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            {
                _view.FindViewById<TextView>(Resource.Id.lvp_tv_ref).Text = lists._no_officer;
                _view.FindViewById<TextView>(Resource.Id.lvp_tv_type).Text = lists._module_name;
                _view.FindViewById<TextView>(Resource.Id.lvp_tv_name).Text = "Package : " + lists._name;
                _view.FindViewById<TextView>(Resource.Id.lvp_tv_desc).Text = "Description : " + lists._desc;
                // Both branches set Visibility, because a recycled row may still carry the state
                // of another record. For example, an _amount of "" hides the amount subview, while
                // "250" shows it with _amount_type beside it. A null _amount is not equal to "",
                // so it also shows the subview.
                if (lists._amount != "")
                {
                    _view.FindViewById<LinearLayout>(Resource.Id.lvp_subview).Visibility = ViewStates.Visible;
                    _view.FindViewById<TextView>(Resource.Id.lvp_tv_amount_type).Text = lists._amount_type;
                    _view.FindViewById<TextView>(Resource.Id.lvp_tv_amount).Text = lists._amount;
                }
                else
                {
                    _view.FindViewById<LinearLayout>(Resource.Id.lvp_subview).Visibility = ViewStates.Gone;
                }
            }

            // The animation starts on every GetView call, including rows that are rebound while
            // scrolling.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.animation_slide_in_left));
            return _view;
        }
    }
}
