/*
 * Shows the company's users in a checkable list and sends the checked users' ids to the web
 * service as invoice permissions. OnCreate runs FindViews, Initial_View and HandleEvents in that
 * order, so the login user record and the views exist before the list loads and before handlers
 * are attached. Loading and saving each run the web call on a new thread and switch back with
 * RunOnUiThread before touching views. The selection lives in the _ha flag of each item in
 * list_user, which the select-all box and the adapter rows share, and Get_Xml_String reads it to
 * build the payload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Permission_Invoice_Activity : Activity
    {
        /// <summary>
        /// Logged-in user record from the local database; its _cc and _uid feed both the load
        /// request and the saved object.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Set from the launching intent's "option" extra. Only the value "2" turns a save into an
        /// update; anything else, including a missing extra (null), keeps it an insert.
        /// </summary>
        string _option = "1";
        ListView lv_user;
        CheckBox chk_box_all;
        Button btn_send;
        LinearLayout lout_location;
     
        LT_Adapter_User_Permission adapter_listview;
        /// <summary>
        /// Filled by the background load and null until the web call returns, which is why the
        /// select-all handler and the adapter binding check it first.
        /// </summary>
        List<BO.LT_User_Basic_BO> list_user;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.OR_Permission_Invoice);
            FindViews();
            Initial_View();
            HandleEvents();
        }       

        #region Main Design
        private void FindViews()
        {
            try
            {

                _me = new DataBase().LT_User_Own_Info_Select();

                TextView tv_title = FindViewById<TextView>(Resource.Id.activity_title);
                tv_title.Text = "Invoice Permission";

                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.signature));

                lout_location = FindViewById<LinearLayout>(Resource.Id.lout_location);
               chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_box_all);

                lv_user = FindViewById<ListView>(Resource.Id.lv_user);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_send.Visibility = ViewStates.Visible;

                _option = Intent.GetStringExtra("option");

                FindViewById<RelativeLayout>(Resource.Id.root_layout).RequestFocus();
            }
            catch (Exception) { }
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar_background));
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US", false);
                System.Globalization.TextInfo ti = ci.TextInfo;
                ti.ToTitleCase(FindViewById<TextView>(Resource.Id.activity_title).Text.ToString());
            }
            catch (Exception) { }
        }

        private void Initial_View()
        {
            try
            {
                    Populate_ListView();
            }
            catch (Exception) { }
        }
        
        private void HandleEvents()
        {
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
        }

        /// <summary>
        /// Copies the select-all box's state into every user's _ha flag, then builds a new adapter
        /// over the same list so each row redraws with the new check state. Before the list has
        /// loaded it does nothing.
        /// </summary>
        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            bool _type = true;

            if (chk_box_all.Checked)
            {
                _type = true;
            }
            else
            {
                _type = false;
            }

            if (list_user == null)
                return;

            foreach (var item in list_user)
            {
                item._ha = _type;
            }

            adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_List_Item_User_Permission, list_user, 3);
            lv_user.Adapter = adapter_listview;
        }

        #endregion
        /// <summary>
        /// Asks for confirmation in a custom dialog. The save happens only from the Yes handler; No
        /// just closes the dialog.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder alert_diag = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.MessageBox_Delete, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.my_alert_title);
                TextView tv_msg = view.FindViewById<TextView>(Resource.Id.my_alert_message);

                tv_title.Text = "Save Info";
                tv_msg.Text = "Do you want to save ?";

                alert_diag.SetView(view);
                var ad = alert_diag.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    ad.Dismiss();
                    var result_BO = new BO.Result_BO();
                    var obj = new LT_User_Location_BO();
               

                    // Get_User_Object already marks the object as Insert; the next lines set the
                    // final operation from _option.
                    obj = Get_User_Object();

                    obj._op = (int)MyEnum.Operation_Type.Insert;

                    if(_option=="2")
                    obj._op = (int)MyEnum.Operation_Type.Update;

                    // The web call runs off the UI thread. Any exception leaves _saved false, so
                    // the user sees the failure message, which is shown back on the UI thread.
                    new System.Threading.Thread(() =>
                    {
                        bool _saved = false;
                        try
                        {
                            _saved = new LT_WebService_Access().Set_Permission_Invoice(obj)._Result;
                        }
                        catch { }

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

                };

                btn_no.Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }

            catch (Exception)
            { }

        }
        #region Methods
        /// <summary>
        /// Builds the request from the login user's company code and id plus the XML of the
        /// selected users. If a step throws, the partly filled object is returned as is; for
        /// example, _xml_str stays unset when list_user is still null.
        /// </summary>
        private BO.LT_User_Location_BO Get_User_Object()
        {
            var obj = new BO.LT_User_Location_BO();

            try
            {
                obj._c_code = _me._cc;
                obj._entry_by = _me._uid.ToString();
                obj._op = (int)MyEnum.Operation_Type.Insert;
                obj._xml_str = Get_Xml_String();
            }
            catch (Exception)
            {

            }

            return obj;
        }

        /// <summary>
        /// Turns the checked users into a one-column table named uc and passes it to the common XML
        /// converter.
        /// </summary>
        private String Get_Xml_String()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(new System.Data.DataColumn("uc"));


            int count = 0;

            foreach (var item in list_user)
            {

                if (item._ha)
                {
                    // Adding a row with 1 creates it with a placeholder that the next line
                    // overwrites with the user id, and count is the index of that new row. For
                    // users checked true, false, true, rows 0 and 1 get the first and third ids.
                    dt.Rows.Add(1);
                    dt.Rows[count]["uc"] = item._id;
                 
                    count += 1;
                }
            }

            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }
        #endregion
        /// <summary>
        /// Shows a progress dialog, then fetches the user list on a new thread with a request of
        /// company code and operation 1. The adapter is bound on the UI thread only when a list
        /// came back, and the dialog is dismissed after the fetch whether it succeeded or threw.
        /// </summary>
        private async System.Threading.Tasks.Task Populate_ListView()
        {
            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                prodialog.Show();

                new System.Threading.Thread(async () =>
                {
                    try
                    {
                        BO.LT_User_BO obj = new BO.LT_User_BO();
                        obj._cc = _me._cc.ToString();
                        obj._op = 1;

                        list_user = await new LT_WebService_Access().Get_Permission_Invoice(obj);


                        RunOnUiThread(() =>
                        {

                            try
                            {
                                if (list_user != null)
                                {
                                    adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_List_Item_User_Permission, list_user, 3);
                                    lv_user.Adapter = adapter_listview;
                                }


                            }
                            catch { }
                        });
                    }
                    catch { }

                    prodialog.Dismiss();

                }).Start();
            }
            catch
            {

            }


        }


        /// <summary>
        /// Rebinds the adapter to list_user when it exists, the same steps as the UI-thread part of
        /// Populate_ListView.
        /// </summary>
        void bou()
        {
          
            try
            {
                if (list_user != null)
                {
                    adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_List_Item_User_Permission, list_user, 3);
                    lv_user.Adapter = adapter_listview;
                }
            }
            catch { }
        }
      
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
         
        }

    }
}
