/*
 * Lists customers with their reference id, name, address, type, location, distance and officer,
 * one row per entry in the caller's list. Child views are found once per inflated row and cached
 * in a ViewHolder stored as a tag under the tv_ref id, so recycled rows skip the lookups. Every
 * text is rewritten on each bind, so a recycled row shows only its new item. Each bound row
 * replays the alpha fade animation.
 */
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using System.Collections.Generic;

namespace ERP
{
    public class LT_Adapter_Listview_Customer_Short_Distance :ArrayAdapter
    {
        Context _context;
        List<LT_Customer_View_BO> _lists = new List<LT_Customer_View_BO>();
        int resource;
        LayoutInflater inflater;
        
        public LT_Adapter_Listview_Customer_Short_Distance(Context context, int resource, List<LT_Customer_View_BO> _lists) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;
        }

        /// <summary>
        /// The id is the position, so it stays valid only while the list order is unchanged.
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

        /// <summary>
        /// Caches one row's child views; it derives from Java.Lang.Object so it can be stored with
        /// SetTag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_ref;
            public TextView tv_customer_name;
            public TextView tv_customer_address;
            public TextView tv_location;
            public TextView tv_distance;
            public TextView tv_type;
            public TextView tv_officer;
            public ImageView img_map;
        }

        /// <summary>
        /// A new row is inflated and its holder built only when no recycled view is supplied; after
        /// that both paths bind the same way.
        /// </summary>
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

                holder.tv_ref = _view.FindViewById<TextView>(Resource.Id.tv_ref);
                holder.tv_customer_name = _view.FindViewById<TextView>(Resource.Id.tv_customer_name);
                holder.tv_customer_address = _view.FindViewById<TextView>(Resource.Id.tv_customer_address);
                holder.tv_location = _view.FindViewById<TextView>(Resource.Id.tv_location);
                holder.tv_type = _view.FindViewById<TextView>(Resource.Id.tv_type);
                holder.tv_distance = _view.FindViewById<TextView>(Resource.Id.tv_distance);
                holder.tv_officer = _view.FindViewById<TextView>(Resource.Id.tv_officer);
                holder.img_map = _view.FindViewById<ImageView>(Resource.Id.img_map);

                // The tv_ref id is the tag key, and GetTag below must use the same key.
                _view.SetTag(Resource.Id.tv_ref, holder);
            }

            // Read back for new and recycled rows alike, so the holder always belongs to this
            // view.
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_ref);
            LT_Customer_View_BO bo = _lists[position];

            // The reference id is shown raw, without a label.
            holder.tv_ref.Text = bo._unq_id;
            holder.tv_customer_name.Text = "Customer : " + bo._cnm;
            holder.tv_customer_address.Text = "Address : " + bo._cad;
            holder.tv_type.Text = "Type : " + bo._ty_nm;
            holder.tv_location.Text = "Location : " + bo._lnm;
            // The distance is shown exactly as stored with " KM" appended: a _cdist of "2.5"
            // becomes "Distance : 2.5 KM", with no rounding here.
            holder.tv_distance.Text = "Distance : " + bo._cdist + " KM";
            holder.tv_officer.Text = "Officer : " + bo._off_nm;

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.Lt_Anim_Alpha));
            return _view;
        }
    }
}
