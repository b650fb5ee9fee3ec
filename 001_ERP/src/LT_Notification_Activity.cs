/*
 * Shows the logged-in user's notifications in a list. FindViews loads the user from the local
 * database, then Initial_View fetches notifications through the web service on a background
 * thread, sending op code 2 with the user's company code and id. On the UI thread the result is
 * bound to the ListView through LT_Adapter_Listview_Notification, and an empty result shows a
 * toast. HandleEvents attaches no handlers.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Handling orientation and keyboard changes here keeps the activity from being recreated, so
    /// the list is not fetched again on rotation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
    public class LT_Notification_Activity : Activity
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Replaced by the web service result in Populate_ListView and handed to the adapter.
        /// </summary>
        List<BO.LT_Notification_BO> _list_notification = new List<BO.LT_Notification_BO>();

        LT_Adapter_Listview_Notification adapter_listview;
        ListView lv_notification;    

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Notification_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }

      
        private void FindViews()
        {            
            // The user must be loaded here, before Initial_View, because the request reads its _cc
            // and _uid.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.textView_heading).Text = "NOTIFICATIONS";
            lv_notification = FindViewById<ListView>(Resource.Id.lv_main);

            RelativeLayout rLayout = FindViewById<RelativeLayout>(Resource.Id.RelativeLayout1);
            rLayout.RequestFocus();

            try
            {
                // Theme coloring of the bottom bar; any failure here is swallowed so the screen
                // still opens.
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.BottomLinearLayout));
                System.Globalization.TextInfo textInfo = new System.Globalization.CultureInfo("en-US", false).TextInfo;         
                string new_app_name = textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.textView_heading).Text);
            }
            catch (Exception E)
            {
               
            }     

        }
           
        private void HandleEvents()
        {   

           
        }


        private void Initial_View()
        {
            Populate_ListView();
        }

        private async void Populate_ListView()
        {
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                prodialog.Show();
                // Fetching on a new thread keeps the UI responsive while the progress dialog
                // shows.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        BO.LT_Notification_BO _cbo = new BO.LT_Notification_BO();
                        _cbo._op = "2";
                        _cbo._cc = _me._cc;
                        _cbo._uid = _me._uid;

                        _list_notification = await new LT_WebService_Access().Get_Lt_Notification_Info(_cbo);

                        // Adapter and toast touch views, so they run back on the UI thread.
                        this.RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_notification != null)
                                {
                                    // A fresh adapter is built over the whole returned list and
                                    // set on the ListView.
                                    adapter_listview = new LT_Adapter_Listview_Notification(this, Resource.Layout.LT_Notification_ListItem_Layout, _list_notification, 1);
                                    lv_notification.Adapter = adapter_listview;
                                }

                                // An empty list still gets an adapter, so the list shows no rows
                                // and a toast says no record was found.
                                if (_list_notification.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }

                                lv_notification.NestedScrollingEnabled = true;

                            }
                            catch (Exception E)
                            {                                      
                            }
                        }
                      );

                    }
                    catch (Exception E)
                    {          
                    }


                    // Runs after the fetch whether it succeeded or threw, so the loading dialog
                    // always closes.
                    prodialog.Dismiss();

                })).Start();

            }
            catch
            {
                
            }

           

        }
       
    

    }
}
