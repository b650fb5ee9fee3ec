/*
 * Shows the service-check records stored in the local database as a list, with a total count. On
 * start the list is filled once. Reload re-reads the table, and delete clears the table through
 * the same shared DataBase instance.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using static Android.Gms.Maps.GoogleMap;
using BO;
using static Android.Views.View;
using static ERP.MyEnum;
using ERP;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Service_Check_Activity : Activity
    {
        Adapter_Listview_Service_Check adapter_listview;
        ListView lv_location;
        List<Master_BO> list_status;
        TextView tv_total_items;
        Button btn_delete,btn_reload;
        /// <summary>
        /// A single DataBase instance is shared by the read and the delete.
        /// </summary>
        DataBase db = new DataBase();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.service_check_activity_view);
            FindViews();
            // The list is filled before the buttons are wired, so the first view appears without
            // any tap.
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
            ((TextView)FindViewById(Resource.Id.txt_title)).Text = "Service Started Check";
            ImageView _img = (ImageView)FindViewById<ImageView>(Resource.Id.top_bar_iv_user);
            new MyCommon_BLL().Set_Login_User_Image(_img);
            tv_total_items = (TextView)FindViewById<TextView>(Resource.Id.tv_total_items);
            lv_location = (ListView)FindViewById(Resource.Id.dynamicListView2);
            btn_delete = (Button)FindViewById<Button>(Resource.Id.btn_delete);
            btn_reload = (Button)FindViewById<Button>(Resource.Id.btn_reload);
            var _remove_focus = (RelativeLayout)FindViewById<RelativeLayout>(Resource.Id.rl1);
            _remove_focus.RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color((LinearLayout)FindViewById(Resource.Id.top_bar_actionbar_area));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(((TextView)FindViewById(Resource.Id.txt_title)).Text);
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
            btn_reload.Click += btn_reload_Click;
            btn_delete.Click += Btn_delete_Click;
        }

        private void btn_reload_Click(object sender, EventArgs e)
        {
            try
            {
                Populate_ListView();
            }
            catch (Exception)
            {
            }
        }
        private void Btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                // The visible list is not refreshed after deletion; the old rows stay until Reload
                // is pressed.
                db.Service_Check_BO_Delete_All();
            }
            catch(Exception)
            {

            }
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
        /// The body has no await, so it runs to completion synchronously even though callers do not
        /// await it. A null result leaves the previous adapter and count in place. For example,
        /// three rows produce the text "Total [3]". Any exception is swallowed and leaves the view
        /// unchanged.
        /// </summary>
        private async Task Populate_ListView()
        {

            try
            {
                List<Service_Check_BO> _list_all = new List<Service_Check_BO>();
                _list_all = db.Service_Check_BO_Select();


                if (_list_all != null)
                {
                    adapter_listview = new Adapter_Listview_Service_Check(this, Resource.Layout.service_check_listview_item, _list_all, 2);
                    lv_location.Adapter = adapter_listview;
                    tv_total_items.Text = "Total [" + _list_all.Count.ToString() + "]";
                }

                lv_location.NestedScrollingEnabled = true;

            }
            catch (Exception)
            {
            }

        }
    }
}
