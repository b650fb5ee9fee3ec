/*
 * Binds a list of task records to list-view rows for a task feedback search, turning each record
 * into labelled text lines. GetView reuses the row view Android hands back when it can and
 * inflates the layout resource only for new rows. It creates one LayoutInflater on first use, and
 * later calls share it. A row's id is just its position, and Count reads the stored list directly,
 * so changes to that list appear once the list is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Graphics;

using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Views;

namespace ERP
{
    public class LT_Adapter_Listview_Task_Feedback_Search : ArrayAdapter
    {
        private Context _context;
        private List<BO.LT_Task_BO> _list;
        private int resource;
        private LayoutInflater inflater;
        int Option;



        public LT_Adapter_Listview_Task_Feedback_Search(Context _context, int resource, List<BO.LT_Task_BO> _list,int Option) : base(_context, resource, _list)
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
        /// Fills one row. The status line's colour depends on whether its text contains "Pending".
        /// Every call restarts the bouncing animation, so rows animate each time they scroll into
        /// view.
        /// </summary>
        public override View GetView(int position, View _view, ViewGroup parent)
        {

            BO.LT_Task_BO _row = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.list_item_txt4).Text ="Date : "+ _row._td;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt8).Text = "Status : " + _row._xml;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt2).Text = "Assigned By : " + _row._tb;
            _view.FindViewById<TextView>(Resource.Id.list_item_txt1).Text = "Task : " + _row._tm;
            _view.FindViewById<TextView>(Resource.Id.lblFullName).Text = _row._rfn;
            // String.Contains is ordinal and case-sensitive, so "Pending Review" gets the first
            // colour and "pending" or "Done" gets the second.
            _view.FindViewById<TextView>(Resource.Id.list_item_txt8).SetTextColor(_row._xml.Contains("Pending") == true ? Color.ParseColor("#cc00ff") : Color.ParseColor("#0066ff"));


            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.bouncing));
            

            return _view;

        }
    }



}
