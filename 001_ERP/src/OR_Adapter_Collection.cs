/*
 * Shows BO.Collection_View_BO records as list rows with labelled fields, a formatted amount and a
 * status line whose colour depends on the status code. Each row's views are found once at
 * inflation and kept in a ViewHolder under combine_tag_viewholder, along with the status view's
 * original text colours. GetView then fills the holder from the record at the requested position
 * and starts the slide-in animation.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using static Android.Provider.MediaStore;
using Java.Lang;

namespace ERP
{
    public class OR_Adapter_Collection : ArrayAdapter
    {
        Context _context;
        List<BO.Collection_View_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        public OR_Adapter_Collection(Context context, int resource, List<BO.Collection_View_BO> _list, int Option) : base(context, resource, _list)
        {
            this._context = context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                return this._list.Count;
            }
        }
        /// <summary>
        /// Context1 reads and writes the same _context field that GetView uses for the inflater and
        /// the animation. A context set here before the first GetView is the one the inflater is
        /// taken from.
        /// </summary>
        public Context Context1
        {
            get
            {
                return _context;
            }

            set
            {
                _context = value;
            }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (inflater == null)
            {
                inflater = (LayoutInflater)Context1.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                holder = new ViewHolder();
                holder._refno = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_refno);
                holder._date = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_date);
                holder._loc = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_location);
                holder._name = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_customer);
                holder._mode = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_mode);
                holder._receipt = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_receipt);
                holder._by = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_by);
                holder._amt = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_amt);
                holder._st = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_status);
                // The status view's colours are captured here, before any record sets a custom
                // colour, so later binds can restore them.
                holder._st_default_colors = holder._st.TextColors;
                holder.tv_mode_for = _view.FindViewById<TextView>(Resource.Id.hist_me_tv_mode_for);
                _view.SetTag(Resource.Id.combine_tag_viewholder, holder);
            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.combine_tag_viewholder);
            BO.Collection_View_BO lists = _list[position];
            {
                holder._refno.Text = "Ref. No. : " + lists._ref;
                holder._date.Text = "Date : " + lists._dt;
                holder._loc.Text = "Location : " + lists._loc;

                holder._name.Text = "Customer : " + lists._nm;
                holder._mode.Text = "Mode : " + lists._pnm;
                holder.tv_mode_for.Text = "Collection Type : " + lists._pay_for_nm;

                holder._receipt.Text = "Receipt No. : " + lists._rpt;
                holder._by.Text = "Collection By : " + lists._unm;

                // _amt is converted by Convert_Decimal_Value and formatted with "N2", which gives
                // two decimals with the current culture's group separators. For example, 1234.5
                // shows as "1,234.50" under a culture that groups with commas.
                holder._amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(lists._amt).ToString("N2");
                holder._st.Text = "Status : " + lists._st;
                // Status "2" turns the text #0099ff and "3" turns it #ff6699. Every other value
                // restores the saved default colours. A recycled row needs this step, or a row
                // that had shown "2" would keep blue text for a record with another status.
                if (lists._st == "2")
                {
                    holder._st.SetTextColor(Color.ParseColor("#0099ff"));
                }
                else if (lists._st == "3")
                {
                    holder._st.SetTextColor(Color.ParseColor("#ff6699"));
                }
                else
                {
                    holder._st.SetTextColor(holder._st_default_colors);
                }
            }
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.animation_slide_in_left));
            return _view;
        }
        /// <summary>
        /// Kept as the row's tag, so the view lookups and the default colour capture happen once
        /// per inflated row.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView _refno;
            public TextView _date;
            public TextView _name;
            public TextView _loc;
            public TextView _mode;
            public TextView tv_mode_for;
            public TextView _receipt;
            public TextView _by;
            public TextView _amt;
            public TextView _st;
            public Android.Content.Res.ColorStateList _st_default_colors;
        }
    }
}
