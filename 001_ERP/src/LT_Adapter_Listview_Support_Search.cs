/*
 * Shows support requests with requester, request date and message, feedback date and message, and
 * a status line. The status is derived from the feedback message: a blank message means Pending
 * and hides the feedback lines, and any other message means Received and shows them. Each branch
 * sets the status text, its colour and both visibilities, so recycled rows never keep another
 * row's state.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
namespace ERP
{
    public class LT_Adapter_Listview_Support_Search : ArrayAdapter
    {
        Context _context;
        List<LT_Support_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;


        public LT_Adapter_Listview_Support_Search(Context _context, int resource, List<LT_Support_BO> _list, int Option) : base(_context, resource, _list)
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

        public override int Count => _list.Count;

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Support_BO _temp = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }


            _view.FindViewById<TextView>(Resource.Id.text_name).Text = " : " + _temp._rfn;
            _view.FindViewById<TextView>(Resource.Id.text_supp_date).Text = "Support Date : " + _temp._sd;
            _view.FindViewById<TextView>(Resource.Id.text_supp_message).Text = "Support Message : " + _temp._sm;
            _view.FindViewById<TextView>(Resource.Id.text_feedback_date).Text = "Feedback Date : " + _temp._fd;
            _view.FindViewById<TextView>(Resource.Id.text_feedback_message).Text = "Feedback Message  :" + _temp._fm;

            // Trim makes whitespace-only feedback count as none, so "  " is treated as Pending;
            // _fm must not be null, because Trim would throw.
            if (_temp._fm.Trim() == "")
            {
                _view.FindViewById<TextView>(Resource.Id.text_status).Text = "Status : Pending";
                // Pending and Received use two different fixed colours so the states can be told
                // apart.
                _view.FindViewById<TextView>(Resource.Id.text_status).SetTextColor(Color.ParseColor("#cc00ff"));

                // The feedback lines are hidden, but their texts were still set above.
                _view.FindViewById<TextView>(Resource.Id.text_feedback_date).Visibility = ViewStates.Gone;
                _view.FindViewById<TextView>(Resource.Id.text_feedback_message).Visibility = ViewStates.Gone;

            }
            else
            {
                _view.FindViewById<TextView>(Resource.Id.text_status).Text = "Status : Received";
                _view.FindViewById<TextView>(Resource.Id.text_status).SetTextColor(Color.ParseColor("#0066ff"));

                // Visibility is restored explicitly because a recycled row may have been hidden by
                // the Pending branch.
                _view.FindViewById<TextView>(Resource.Id.text_feedback_date).Visibility = ViewStates.Visible;
                _view.FindViewById<TextView>(Resource.Id.text_feedback_message).Visibility = ViewStates.Visible;
            }






            return _view;
        }
    }
}
