/*
 * Lists the locations saved offline in the local database. OnCreate binds the views and sets the
 * title, loads the list once through Initial_View, and then wires a long-press on any row. The
 * long-press reloads the whole list from the database. Each load replaces the adapter and rewrites
 * the total count line.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using ERP;
using BO;
using ERP;
using ERP;
using ERP;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]

    public class LT_OfflineLocation_Activity : Activity
    {
        /// <summary>
        /// A new adapter is built on every load rather than updated in place, and this field holds
        /// the latest one.
        /// </summary>
        Adapter_Listview_OfflineLocation adapter_listview;
        ListView lv_location;
        List<Master_BO> list_status;
        TextView tv_total_items;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_OfflineLocation);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.txt_actionbar).Text = "OFFLINE LOCATION";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgv_user_icon));
            tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
            lv_location = FindViewById<ListView>(Resource.Id.lv_location);
            // This moves focus to the root layout once the views are bound.
            FindViewById<RelativeLayout>(Resource.Id.relative_root).RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_root));
                // Title casing uses the en-US culture so that the result does not depend on the
                // device locale.
                TextInfo tibvalue = new CultureInfo("en-US", false).TextInfo;
                string tib = tibvalue.ToTitleCase(FindViewById<TextView>(Resource.Id.txt_actionbar).Text);
            }
            catch (Exception)
            {
            }
        }


        private void Initial_View()
        {
            Populate_ListView();
        }


        private void HandleEvents()
        {
            lv_location.ItemLongClick += Lv_location_ItemLongClick;
        }

        /// <summary>
        /// A long-press on any row reloads every row from the database, which picks up locations
        /// stored or removed since the last load.
        /// </summary>
        private void Lv_location_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            Populate_ListView();
        }

        private void Btn_undo_Click(object sender, EventArgs e)
        {

        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {

        }
        private void Clear_View()
        {

        }

        /// <summary>
        /// The returned Task is not awaited by its callers, and exceptions are caught inside, so a
        /// failed load leaves the list as it was.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                DataBase db = new DataBase();
                List<LT_Location_BO> _list_location = new List<LT_Location_BO>();
                _list_location = db.LT_Location_BO_Select();
                // When the query returns null, the previous adapter and count text stay unchanged,
                // but nested scrolling is still enabled.
                if (_list_location != null)
                {
                    // The row layout and the value 2 are passed to the adapter along with the full
                    // list.
                    adapter_listview = new Adapter_Listview_OfflineLocation(this, Resource.Layout.LT_OfflineLocation_Row_01, _list_location, 2);
                    lv_location.Adapter = adapter_listview;
                    // For example, five stored rows give "List of Offline Location, Total [5]".
                    tv_total_items.Text = "List of Offline Location, Total [" + _list_location.Count.ToString() + "]";
                }
                lv_location.NestedScrollingEnabled = true;
            }
            catch (Exception)
            {
            }
        }
    }
}
