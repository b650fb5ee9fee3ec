/*
 * Shows a list of tasks fetched from a web service, and lets the user send a notification message
 * to the users marked in that list. The options come from a JSON LT_Report_BO passed in the intent
 * and read into _rbo before any view setup. Initial_View uses _rbo._op1, and whether
 * _rbo._sub_user_id is the signed-in user, to hide the search, select-all and notification
 * controls, then calls Populate_Listview. That method fetches own or assigned tasks on a
 * background thread and binds them on the UI thread, keeping the list in list_user_current. The
 * send button asks for confirmation and then calls Set_Task_Ins_Upd_Del, which checks input,
 * builds an XML list of marked users from list_user_current and posts it.
 */
using Android.App;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Dashboard_Task_Activity : Activity
    {
        /// <summary>
        /// Filled in FindViews with the signed-in user; its _uid is compared with _rbo._sub_user_id
        /// and sent as the task sender's id.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        List<LT_Task_BO> _list_tbo = new List<LT_Task_BO>();
        LT_Adapter_Listview_Dashboard_Task adapter_listview;
        /// <summary>
        /// Replaced by the fetched list after a successful load, and read by Get_Xml_String to find
        /// the marked users.
        /// </summary>
        List<LT_Task_BO> list_user_current = new List<LT_Task_BO>();
        LinearLayout layout_notification;
        BO.LT_Report_BO _rbo = new BO.LT_Report_BO();
        SearchView sv_user;
        TextView tv_selectall,tv_total_task;
        EditText et_notification;
        CheckBox chk_box_all;
        Button btn_send;
        ListView lv_user;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Dashboard_Task);

            // The intent must carry an "LT_Report_BO" JSON extra; it is read first because
            // Initial_View and Populate_Listview both branch on its fields.
            _rbo = JsonConvert.DeserializeObject<BO.LT_Report_BO>(Intent.GetStringExtra("LT_Report_BO"));
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.toolbar_title).Text = "TASK INFORMATION";
                layout_notification = FindViewById<LinearLayout>(Resource.Id.layout_action_notification);
                sv_user = FindViewById<SearchView>(Resource.Id.sv_search_user);
                tv_selectall = FindViewById<TextView>(Resource.Id.tv_selectall);
                tv_total_task = FindViewById<TextView>(Resource.Id.tv_total_task);
                lv_user = FindViewById<ListView>(Resource.Id.lv_search_results);
                et_notification = FindViewById<EditText>(Resource.Id.et_action_reason);
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_box_all);
                
                btn_send = FindViewById<Button>(Resource.Id.btn_sent);
                btn_send.Visibility = Android.Views.ViewStates.Visible;
                FindViewById<RelativeLayout>(Resource.Id.main_screen).RequestFocus();
                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_toolbar_layout));
                    var title = FindViewById<TextView>(Resource.Id.toolbar_title).Text;
                    new CultureInfo("en-US", false).TextInfo.ToTitleCase(title);
                }
                catch (Exception exg) { }
            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
          
           btn_send.Click  += new EventHandler(Btn_send_Click);         
        }

        private async void Initial_View()
        {
            try {


                // Four cases: own tasks of the signed-in user and single-assign tasks of the
                // signed-in user hide search, select-all and the notification panel; the same
                // options for another user keep the notification panel; any other _op1 leaves
                // everything visible.
                if (_rbo._op1 == MyEnum.LT_Activity_Options.task_single_own.ToString() && _rbo._sub_user_id == _me._uid)
                {
                    sv_user.Visibility = Android.Views.ViewStates.Gone;
                    tv_selectall.Visibility = Android.Views.ViewStates.Gone;
                    chk_box_all.Visibility = Android.Views.ViewStates.Gone;
                    layout_notification.Visibility = Android.Views.ViewStates.Gone;

                }
                else if (_rbo._op1 == MyEnum.LT_Activity_Options.task_single_own.ToString() && _rbo._sub_user_id != _me._uid)
                {
                    sv_user.Visibility = Android.Views.ViewStates.Gone;
                    tv_selectall.Visibility = Android.Views.ViewStates.Gone;
                    chk_box_all.Visibility = Android.Views.ViewStates.Gone;                   
                }
                else if (_rbo._op1 == MyEnum.LT_Activity_Options.task_single_assign.ToString() && _rbo._sub_user_id == _me._uid)
                {
                    sv_user.Visibility = Android.Views.ViewStates.Gone;
                    tv_selectall.Visibility = Android.Views.ViewStates.Gone;
                    chk_box_all.Visibility = Android.Views.ViewStates.Gone;
                    layout_notification.Visibility = Android.Views.ViewStates.Gone;

                }
                else if (_rbo._op1 == MyEnum.LT_Activity_Options.task_single_assign.ToString())
                {
                    sv_user.Visibility = Android.Views.ViewStates.Gone;
                    tv_selectall.Visibility = Android.Views.ViewStates.Gone;
                    chk_box_all.Visibility = Android.Views.ViewStates.Gone;                    
                }

                // Called after the visibility setup so the list loads under the final layout.
                Populate_Listview();
            }
            catch (Exception ex) {

            }
        }       

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Yes closes the dialog and starts the send; No only closes it.
                var ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();

                ad.FindViewById<Button>(Resource.Id.btn_yes_custom_dialog_alert_yesno).Click += (a, c) =>
                {
                    ad.Dismiss();
                    // Option 1 takes the send branch of the result messages in
                    // Set_Task_Ins_Upd_Del; only 3 takes the delete branch.
                    int _op = 1;
                    Set_Task_Ins_Upd_Del(_op);                   
                };
                ad.FindViewById<Button>(Resource.Id.btn_no_custom_dialog_alert_yesno).Click += (a, c) =>
                {
                    ad.Dismiss(); 
                };
            }
            catch (Exception ex) { }         
        }

        public override void OnBackPressed()
        {
            try
            {
                 // Any non-blank notification text counts as unsent input and needs confirmation
                 // to leave; blank or whitespace-only text leaves at once.
                 if (et_notification.Text.Trim().Length > 0)
                 {
                    var ad = new MyMessageForm().PopUp_YesNo(this, "Back Info", "Your are in transaction mode. Do you want to back ?").Create();
                    ad.Show();

                    ad.FindViewById<Button>(Resource.Id.btn_yes_custom_dialog_alert_yesno).Click += (a, c) =>
                    {
                        ad.Dismiss();
                        // Only the Yes button actually leaves the screen; No keeps the user here
                        // with the text intact.
                        base.OnBackPressed();

                    };
                    ad.FindViewById<Button>(Resource.Id.btn_no_custom_dialog_alert_yesno).Click += (a, c) =>
                    {
                        ad.Dismiss();                       
                    };                   
                }
                else
                {                 
                    base.OnBackPressed();                   
                }

            }
            catch (Exception ex) { base.OnBackPressed(); }
        }

        /// <summary>
        /// Builds a one-column "uc" table with the _sid of each entry whose _ha is true, in list
        /// order, and converts it to XML. For example, flags true, false, true give rows 0 and 1
        /// holding the first and third _sid.
        /// </summary>
        private string Get_Xml_String()
        {
            DataTable dt1 = new DataTable();
            dt1.Columns.Add(new DataColumn("uc"));

            int i = 0;
            // list_user_current is the same list instance passed to the adapter in
            // Populate_Listview.
            foreach (var x in list_user_current)
            {              
                if (x._ha)
                {
                    // A placeholder row is added and then overwritten, with i tracking the index
                    // of the newest row.
                    dt1.Rows.Add(1);
                    dt1.Rows[i]["uc"] = x._sid;                    
                    i++;
                }
            }
            string xml_string = new MyCommon_BLL().Get_XmlString_From_DataTable(dt1);
            return xml_string;
        }

        private async void Populate_Listview()
        {
            try {                
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                
                try
                {
                    prodialog.Show();
                    // The fetch runs on a new thread; the progress dialog stays up until the
                    // thread finishes.
                    new Thread(async delegate ()
                    {
                        try {
                            // Only task_single_own fetches own tasks; every other _op1 value
                            // fetches assigned tasks.
                            if (_rbo._op1 == MyEnum.LT_Activity_Options.task_single_own.ToString() )
                            { _list_tbo = await new LT_WebService_Access().Get_Lt_Task_Own_Info(_rbo); }
                            else { _list_tbo = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(_rbo); }
                      
                            // Adapter and text updates must happen on the UI thread.
                            this.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A null result keeps the previous list and adapter, so
                                    // list_user_current changes only when data arrives.
                                    if (_list_tbo != null)
                                    {
                                        list_user_current = _list_tbo;
                                        adapter_listview = new LT_Adapter_Listview_Dashboard_Task(this, Resource.Layout.LT_Layout_Search_Results_User, _list_tbo, _rbo._op1);
                                        // For example, five tasks show "Total Task : 5".
                                        tv_total_task.Text = "Total Task : " + _list_tbo.Count.ToString();
                                        lv_user.Adapter = adapter_listview;
                                    }
                                    lv_user.NestedScrollingEnabled = true;

                                } catch { }
                            });

                        } catch { }                     

                        // Runs after the fetch whether it succeeded or threw.
                        prodialog.Dismiss();
                    }).Start();
                }catch(Exception ex) { }

              
            } catch (Exception ex) { }
        }

        private async void Set_Task_Ins_Upd_Del(int Option)
        {
            try
            {
                // Checks run in order (internet, then message length, then chosen users), and each
                // failure shows a message and returns before any web call.
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                   return;
                }
                // The trimmed message needs at least four characters, so "abc" is rejected and "
                // abcd  " is accepted.
                if (et_notification.Text.Trim().Length < 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter notification. Length minimum 4 character.");
                    return;
                }               

                BO.LT_Task_BO tbo = new BO.LT_Task_BO();
                // The sender's id and company code come from the signed-in user.
                tbo._id = _me._uid.ToString();
                tbo._cc = _me._cc.ToString();              
                tbo._xml = Get_Xml_String();
                tbo._tm = et_notification.Text.Trim();
                tbo._op = Option.ToString();

                // An XML string equal to MyStatic_Class.Default_Xml_String is taken to mean no
                // officer was marked.
                if (tbo._xml == MyStatic_Class.Default_Xml_String)
                {
                    new MyMessageForm().Information_Message(this, "Please assign offier for this task.");
                    return;
                }                                      

                BO.Result_BO bo = new BO.Result_BO();
                bo = await new LT_WebService_Access().Set_LT_Task_Assign_Ins_Upd_Del(tbo);
                
                // Success and failure messages depend on Option: 3 reports a deletion or shows the
                // service's own message, and any other option reports a send or a fixed failure
                // text.
                if(bo._Result)
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else {new MyMessageForm().Succesfull_Message(this, "Record send Successfully.");}
                    
                }
                else
                {
                    if (Option == 3)
                    { new MyMessageForm().Information_Message(this, bo._Message); }
                    else { new MyMessageForm().Information_Message(this, "Record Send Failure."); }
                           
                }
            }
            catch(Exception ex) { }
        }      
    }
}
