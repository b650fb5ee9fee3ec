using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /* Spinner of a Master_BO list: each row shows the item's _Name. */
    public class SpinnerAdapterCommon : ArrayAdapter
    {
        #region Fields
        private Context _context;
        private List<Master_BO> _list;
        private LayoutInflater inflater;
        #endregion
        #region Constructor
        public SpinnerAdapterCommon(Context context, List<Master_BO> _list) : base(context, Resource.Layout.Spinner_Item_Common, _list)
        {
            _context = context;
            this._list = _list;
        }
        #endregion
        #region Override methods
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get
            {
                return _list.Count;
            }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            return Get_Row_View(position, _view, parent);
        }
        public override View GetDropDownView(int position, View _view, ViewGroup parent)
        {
            return Get_Row_View(position, _view, parent);
        }
        #endregion

        private View Get_Row_View(int position, View _view, ViewGroup parent)
        {
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(Resource.Layout.Spinner_Item_Common, parent, false);
            }
            try
            {
                _view.FindViewById<TextView>(Resource.Id.tv_spinner_item).Text = _list[position]._Name;
            }
            catch (Exception ex)
            {

            }
            return _view;
        }
    }
}
