/*
 * Binds a list of LT_Company_BO records to list rows that show serial, company name, address,
 * contact person, mobile and officer count, and wires two image buttons on each row. GetView
 * inflates a row only when no recycled view is offered, and caches the row's child views in a
 * ViewHolder stored under a keyed tag. Each button carries its row position in its Tag. The click
 * handlers read that position back and index the same _list, either to open the phone dialer for
 * that record's mobile number or to start LT_Company_Extended_Activity with the record serialized
 * as JSON.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    public class LT_Adapter_Company : ArrayAdapter
    {
        Context _context;
        List<LT_Company_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Company(Context _context, int resource, List<LT_Company_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }

        /// <summary>
        /// The id equals the row index, so it identifies a row only within the current list order.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Count reads the held list directly, so the row count follows whatever that list contains
        /// when the view asks for it.
        /// </summary>
        public override int Count => _list.Count;

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;
            // The inflater is fetched on the first bind and reused for every later row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder.tv_sn = _view.FindViewById<TextView>(Resource.Id.tv_sn);
                holder.tv_c_name = _view.FindViewById<TextView>(Resource.Id.tv_c_name);
                holder.tv_address = _view.FindViewById<TextView>(Resource.Id.tv_address);
                holder.tv_cperson = _view.FindViewById<TextView>(Resource.Id.tv_cperson);
                holder.tv_number = _view.FindViewById<TextView>(Resource.Id.tv_number);
                holder.tv_no = _view.FindViewById<TextView>(Resource.Id.tv_no);
                holder.img_dailer = _view.FindViewById<ImageView>(Resource.Id.img_dailer);
                holder.img_extend = _view.FindViewById<ImageView>(Resource.Id.img_extend);

                // The holder is stored under the tv_sn id key so a recycled row can get its cached
                // views back without further FindViewById calls; the else branch reads it with the
                // same key.
                _view.SetTag(Resource.Id.tv_sn, holder);
            }
            else holder = (ViewHolder)_view.GetTag(Resource.Id.tv_sn);

            LT_Company_BO BO = _list[position];

            // Position is zero-based, so the first row shows "Serial : 1" and position 4 shows
            // "Serial : 5".
            holder.tv_sn.Text = "Serial : " + (position + 1);
            holder.tv_c_name.Text = BO._c_name;
            holder.tv_address.Text = BO._adress;
            holder.tv_cperson.Text = "Person : " + BO._name;
            holder.tv_number.Text = "Mobile : " + BO._mobile;
            holder.tv_no.Text = "Total Officer : " + BO._no_of_officer;

            // A recycled view still has its old handler, so the handler is removed before it is
            // added to keep exactly one subscription. The Tag is rewritten on every bind, so a
            // click resolves to the row currently shown.
            holder.img_dailer.Tag = position;
            holder.img_dailer.Click -= img_dailer_Clicked;
            holder.img_dailer.Click += img_dailer_Clicked;

            holder.img_extend.Tag = position;
            holder.img_extend.Click -= img_extend_Clicked;
            holder.img_extend.Click += img_extend_Clicked;

            return _view;
        }

        private void img_dailer_Clicked(object sender, EventArgs e)
        {
            // Reads back the position stored in GetView; the cast unboxes the Java object held in
            // Tag.
            int position = (int)(sender as ImageView).Tag;

            try
            {
                string _conNumber = _list[position]._mobile;

                // ActionDial opens the dialer with the number filled in but does not place the
                // call.
                Intent call = new Intent(Intent.ActionDial);
                call.SetData(Android.Net.Uri.Parse("tel:" + _conNumber));

                _context.StartActivity(call);

            }
            catch (Java.Lang.Exception ex)
            {
                
            }
        }


        private void img_extend_Clicked(object sender, EventArgs e)
        {
            int position = (int)(sender as ImageView).Tag;

            try
            {
                LT_Company_BO _tempselectedlist = new LT_Company_BO();
                _tempselectedlist = _list[position];

                Intent intent = new Intent(_context, typeof(LT_Company_Extended_Activity));
                // The whole record travels as a JSON string under the key "LT_Company_BO", with
                // "option" set to 1; the receiving activity must read the same keys.
                intent.PutExtra("LT_Company_BO", JsonConvert.SerializeObject(_tempselectedlist));
                intent.PutExtra("option", 1);
                _context.StartActivity(intent);

            }
            catch (Java.Lang.Exception ex)
            {
                
            }
        }


        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored as a view tag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_sn;
            public TextView tv_c_name;
            public TextView tv_address;
            public TextView tv_cperson;
            public TextView tv_number;
            public TextView tv_no;
            public ImageView img_dailer;
            public ImageView img_extend;
        }
    }
}
