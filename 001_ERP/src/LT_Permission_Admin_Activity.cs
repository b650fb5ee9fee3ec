/*
 * Loads a list of users from a web service and lets the signed-in user send back, as a permission
 * update, the entries whose _ha flag is set. FindViews loads the local user record into _me, and
 * both the fetch and the send read its _cc (the send also reads _uid). Initial_View starts a
 * background fetch that fills the shared list_user field and binds it to the list view.
 * HandleEvents wires the send button. On send, a yes/no popup asks for confirmation, then the
 * flagged entries are turned into an XML string and posted on a worker thread, and the outcome is
 * shown on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Views.InputMethods;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using BO;
using Android.App;
using System.Globalization;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Runtime;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Permission_Admin_Activity : Activity
    {
        private ListView lv_user;
        private LT_Adapter_User_Permission adapter_listview;

        private List<LT_User_Basic_BO> list_user;

        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        private Button btn_send;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.LT_Permission_Admin_Activity);

            // The order matters: FindViews assigns _me and btn_send, which Initial_View's fetch
            // and HandleEvents' subscription then use.
            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            try
            {
                // This replaces the default _me created at the field, so the request objects are
                // built from the stored record rather than an empty one.
                _me = new DataBase().LT_User_Own_Info_Select();

                FindViewById<TextView>(Resource.Id.txt_page_title).Text= "User Wise Permission";

                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.login_user_image));

                lv_user = FindViewById<ListView>(Resource.Id.lv_user);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_send.Visibility = ViewStates.Visible;
                
                FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();

                // actionbar_title
                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar_lay));
                    TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                    myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.txt_page_title).Text);
                }
                catch (System.Exception )
                {
                }
                // actionbar_title
            }
            catch (System.Exception)
            {
                
            }
        }
        private void Initial_View()
        {
            try
            {
                // The returned task is not awaited; the method returns as soon as the worker
                // thread starts, so the list fills in later.
                Populate_ListView();                
            }
            catch (System.Exception)
            {
            }
        }
        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                var dialogBuilder = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send?");
                var mydialog = dialogBuilder.Create();
                mydialog.Show();
                mydialog.FindViewById<Button>(Resource.Id.btn_yes).Click += ((s, arg) =>
                {
                    // The popup closes before the request is built, so the result message shows on
                    // the activity without it.
                    mydialog.Dismiss();
                    BO.Result_BO action_result = new BO.Result_BO();
                    BO.LT_User_Location_BO o = new BO.LT_User_Location_BO();
                    // Get_User_Object sets _op to 1, but the value sent is always 3 because it is
                    // overwritten on the next line.
                    o = Get_User_Object();
                    o._op = 3;// modification

                    new Thread(() =>
                    {
                        // If building the XML threw, for example because list_user is still null
                        // when the fetch failed, _xml_str stays null and the && skips the web
                        // call, so the user sees the failure message.
                        bool _saved = o._xml_str != null && new LT_WebService_Access().Set_Lt_User_UserWise_Permission(o)._Result;

                        // The result is shown through RunOnUiThread because this code runs on the
                        // worker thread.
                        RunOnUiThread(() =>
                        {
                            if (_saved)
                            {
                                new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                            }
                            else
                            {
                                new MyMessageForm().Failure_Message(this, "Failure.");
                            }
                        });
                    }).Start();
                });
                mydialog.FindViewById<Button>(Resource.Id.btn_no).Click += ((s, arg) => { mydialog.Dismiss(); });
            }
            catch (System.Exception)
            {
            }
        }
        private BO.LT_User_Location_BO Get_User_Object()
        {
            BO.LT_User_Location_BO o = new BO.LT_User_Location_BO();
            try
            {
                o._c_code = _me._cc;
                o._entry_by = _me._uid.ToString();
                // Both _c_code and _user_id take _me._cc, while _entry_by takes _uid as a string.
                o._user_id = _me._cc;                
                o._op = 1;
                o._code = "0";
               
                o._xml_str = Get_Xml_String();
            }
            catch (System.Exception)
            {
            }
            return o;
        }
        private string Get_Xml_String()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(new System.Data.DataColumn("uc"));
            int row_index = 0;
            // For example, if list_user holds three entries whose _ha values are true, false and
            // true, the table gets two rows holding the first and third _id.
            foreach (LT_User_Basic_BO list in list_user)
            {
                if (list._ha)
                {
                    // Rows.Add(1) creates the row with a placeholder value in "uc", which the next
                    // line replaces; row_index always equals the number of rows added.
                    dt.Rows.Add(1);
                    dt.Rows[row_index]["uc"] = list._id;
                    row_index++;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }

        private async Task Populate_ListView()
        {
            try
            {
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The lambda is async void, so the thread's own work ends at the first await
                    // and the rest runs as a continuation.
                    new Thread(async () =>
                    {
                        try
                        {
                            LT_User_BO o = new LT_User_BO();
                            // Both _cc and _id are filled from _me._cc, and the zero location and
                            // department values are sent as strings.
                            o._cc = _me._cc.ToString();
                            o._id = _me._cc.ToString();
                            o._loc = "0";
                            o._dept = "0";
                            o._op = 3;
                             
                            list_user = await new LT_WebService_Access().Get_Lt_UserPermission_Info(o);

                            RunOnUiThread(() => {
                                try
                                {
                                    // A null result leaves the adapter unset and the list empty,
                                    // and a later send then reports failure.
                                    if (list_user != null)
                                    {

                                        adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_Adapter_Layout_User_Permission, list_user, 3);
                                        lv_user.Adapter = adapter_listview;
                                    }
                                    lv_user.NestedScrollingEnabled = true;// nested scroll

                                }
                                catch
                                {

                                }
                            });
                        }
                        catch
                        {
                        }
                        // This runs after the fetch and after the UI update has been queued, so
                        // the progress dialog closes whether the fetch returned or threw.
                        prodialog.Dismiss();
                    }).Start();
                }
                catch
                {
                }
            }
            catch (System.Exception)
            {

            }
        }
    }
}
