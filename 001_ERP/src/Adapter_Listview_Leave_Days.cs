/*
 * Lists selected leave days as rows of date, day text and a delete button, and removes an entry
 * from the shared list when its button is pressed. Child views are found once per inflated row and
 * cached in a ViewHolder stored as a keyed tag, so recycled rows skip the lookups. Because the
 * list is the caller's object, deletions made here are seen by whoever built the adapter.
 */
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using System.Collections.Generic;
using System;
using Java.Util;

namespace ERP
{
    public class Adapter_Listview_Leave_Days : ArrayAdapter
    {
        Context _context;
        List<Leave_BO> _lists = new List<Leave_BO>();
        int resource;
        LayoutInflater inflater;

        int Option;

        public Adapter_Listview_Leave_Days(Context context, int resource, List<Leave_BO> _lists, int Option) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;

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
                return _lists.Count;
            }
        }


        /// <summary>
        /// Holds one row's three child views; it derives from Java.Lang.Object so it can be stored
        /// with SetTag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_date;
            public TextView tv_day;
            public Button btn_delete;
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                holder = new ViewHolder();

                holder.tv_date = _view.FindViewById<TextView>(Resource.Id.tv_date);
                holder.tv_day = _view.FindViewById<TextView>(Resource.Id.tv_day);
                holder.btn_delete = _view.FindViewById<Button>(Resource.Id.btn_delete);

                // The holder is stored under the tv_date id as its key, and GetTag below must use
                // the same key to find it.
                _view.SetTag(Resource.Id.tv_date, holder);
            }

            Leave_BO bo = _lists[position];
            // Read back from the tag for both new and recycled rows, so the holder always belongs
            // to this view.
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_date);

            holder.tv_date.Text = bo._date;
            holder.tv_day.Text = bo._day;

            // The button's Tag carries the current position and is rewritten on each bind, because
            // a recycled row would otherwise keep its old position.
            holder.btn_delete.Tag = position;
            // Removing before adding keeps exactly one subscription per button across recycles, so
            // one tap removes one entry.
            holder.btn_delete.Click -= img_map_Clicked;
            holder.btn_delete.Click += img_map_Clicked;

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.Lt_Anim_Alpha));
            return _view;
        }

        private void img_map_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Example: tapping the third row's button reads Tag 2 and removes _lists[2]; the
                // refresh then rebinds the remaining rows, shifting their Tags down by one.
                int Position = (int)((sender as Button).Tag);

                _lists.RemoveAt(Position);
                this.NotifyDataSetChanged();
            }
            catch (Exception)
            {
            }
        }
    }
}
