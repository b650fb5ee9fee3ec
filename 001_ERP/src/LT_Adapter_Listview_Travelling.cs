/*
 * Binds travel entries to list rows, writing date, amount, address, purpose, transport mode and
 * traveller as labelled text, plus an unlabelled unique id. The inflater is fetched once and kept.
 * Row views handed back by the list are reused instead of being inflated again, and each row
 * restarts the bouncing animation when bound.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Graphics;

namespace ERP
{
    public class LT_Adapter_Listview_Travelling : ArrayAdapter
    {
        private Context _context;
        private List<BO.LT_Travelling_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Travelling(Context _context, int resource, List<BO.LT_Travelling_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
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
            get { return _list.Count; }
        }


        /// <summary>
        /// Every text field is rewritten on each call, so a recycled view does not keep text from
        /// the row it showed before.
        /// </summary>
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            BO.LT_Travelling_BO _row = _list[position];


            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

            }



            _view.FindViewById<TextView>(Resource.Id.list_item_txt_date).Text = "Date : " + _row._dt;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_amount).Text = "Amount : " + _row._amt;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_address).Text = "Address : " + _row._add;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_purpose).Text = "Purpose : " + _row._pur;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_transport).Text = "Transport : " + _row._tns;
            // The view named for cost shows the "Travel By" label with _eby.
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_cost).Text =  "Travel By : "+ _row._eby;

            // Unlike the other fields, the unique id is written without a label.
            _view.FindViewById<TextView>(Resource.Id.list_item_txt_uni_id).Text = _row._uni_id;


            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.bouncing));




            return _view;

        }
    }



}
