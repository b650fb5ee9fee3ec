/*
 * Lets the user pick one support entry and hands it back to the activity that started this screen.
 * On creation it loads the signed-in user's record from the local database, fetches that user's
 * support list from the web service and shows it. Tapping a row returns the chosen item as JSON
 * with an OK result and closes the screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using static Android.Widget.AdapterView;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Support_Send_Search_Activity : Activity
    {
        LT_Adapter_Listview_Support_Search adapter_listview;
        ListView lv_info;
        TextView tv_name;
        TextView tv_desig;
        TextView tv_dept;
        TextView tv_loc;
        ImageView img_user;
        LinearLayout lout_user;
        /// <summary>
        /// Signed-in user's record, replaced in FindViews; its id and company code key the list
        /// request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Rows behind the list view; click positions index into it, so it must stay the same list
        /// given to the adapter.
        /// </summary>
        List<BO.LT_Support_BO> _lists = new List<BO.LT_Support_BO>();
        BO.LT_User_BO _user = new BO.LT_User_BO();
        int _option = 1;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.User_Search);
            // FindViews must run first, because HandleEvents and Initial_View use lv_info and _me,
            // which it sets.
            FindViews();
            _option = Intent.GetIntExtra("option", 1);
            HandleEvents();
            Initial_View();
        }
        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            tv_name = FindViewById<TextView>(Resource.Id.tv_user_name);
            tv_desig = FindViewById<TextView>(Resource.Id.tv_designation);
            tv_dept = FindViewById<TextView>(Resource.Id.tv_department);
            tv_loc = FindViewById<TextView>(Resource.Id.tv_location);
            img_user = FindViewById<ImageView>(Resource.Id.image);
            lout_user = FindViewById<LinearLayout>(Resource.Id.LinearLayout1);
            lv_info = FindViewById<ListView>(Resource.Id.listview);
            FindViewById<RelativeLayout>(Resource.Id.RL_first_focus).RequestFocus();
        }
        void HandleEvents()
        {
            lv_info.ItemClick += Lv_curr_user_ItemClick;
        }
        void Initial_View()
        {
            Populate_ListView();
        }
        private void Lv_curr_user_ItemClick(object sender, ItemClickEventArgs e)
        {
            BO.LT_Support_BO _sp = new BO.LT_Support_BO();
            // The position maps straight into _lists because the adapter was built from this same
            // list.
            _sp = _lists[e.Position];
            Intent i = new Intent(this, typeof(LT_Support_Send_Activity));
            // The item goes back as a JSON string under the "LT_Support_BO" extra, and SetResult
            // attaches this intent to the OK result.
            i.PutExtra("LT_Support_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_sp));
            SetResult(Android.App.Result.Ok, i);
            Finish();
        }
        async void Populate_ListView()
        {
            try
            {
                BO.LT_Support_BO _sp = new BO.LT_Support_BO();
                _sp._uid = _me._uid;
                _sp._cc =((object)_me._cc).ToString();
                _sp._op = "1";
                // _lists is replaced by the response; if it is null no adapter is set, so the list
                // stays empty and no click can reach _lists.
                _lists = await new LT_WebService_Access().Get_Lt_Support_Info(_sp);
                if (_lists != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Support_Search(this, Resource.Layout.Row_Search_Support, _lists, 1);
                    lv_info.Adapter = adapter_listview;
                }
            }
            catch (Exception ex)
            {

            }

        }
    }
}
