/*
 * Lists assigned tasks with a date, a second line, the task text and a name, and animates each row
 * on bind. Option, fixed at construction, chooses what the second line shows. By default it shows
 * the _xml field as an officer count; with Option 2 the same field is turned into a Done or
 * Pending status.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    public class LT_Adapter_Listview_Task_Assign_Search : ArrayAdapter
    {
        Context _context;
        List<LT_Task_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;


        public LT_Adapter_Listview_Task_Assign_Search(Context _context, int resource, List<LT_Task_BO> _list, int Option) : base(_context, resource, _list)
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
            LT_Task_BO _temp = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }


            _view.FindViewById<TextView>(Resource.Id.tv_line_1).Text = "Date : " + _temp._td;
            // This text is overwritten below when Option is 2.
            _view.FindViewById<TextView>(Resource.Id.tv_day_name).Text = "Total Officer(s) : " + _temp._xml;
            _view.FindViewById<TextView>(Resource.Id.tv_line_3).Text = "Task : " + _temp._tm;
            _view.FindViewById<TextView>(Resource.Id.text_name).Text = _temp._rfn;

            // With Option 2 the _xml value is read as a boolean through Convert_Bool_Value: true
            // gives "Status : Done" and false gives "Status : Pending".
            if (Option == 2)
            {
                if (new MyCommon_BLL().Convert_Bool_Value(_temp._xml))
                {
                    _view.FindViewById<TextView>(Resource.Id.tv_day_name).Text = "Status : Done";
                    // The colour is set only under Option 2. Because Option is fixed for the
                    // adapter, rows in other modes never receive a colour here and keep the
                    // layout's own.
                    _view.FindViewById<TextView>(Resource.Id.tv_day_name).SetTextColor(Color.ParseColor("#0066ff"));
                }
                else
                {
                    _view.FindViewById<TextView>(Resource.Id.tv_day_name).Text = "Status : Pending";

                    _view.FindViewById<TextView>(Resource.Id.tv_day_name).SetTextColor(Color.ParseColor("#cc00ff"));
                }
            }


            // The slide-down animation runs on every bind.
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Drawable.slide_down_animation));
            return _view;
        }
    }
}
