/*
 * Lets a user pick which users get collection permission and saves that choice to a web service.
 * On create, the current user's record is read from the local database. The user list is then
 * fetched on a background thread and bound to the list view on the UI thread. The select-all box
 * sets the _ha flag on every loaded user and rebinds the list. Saving asks for confirmation, then
 * posts the checked users' ids as an XML string together with the company code and entry user; the
 * operation code comes from the option extra.
 */
using BO;
using Android;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Permission_Collection_Activity : Activity
    {
        ListView lv_user;
        LT_Adapter_User_Permission adapter_listview;
        List<LT_User_Basic_BO> list_user;
        CheckBox chk_box_all;
        Button btn_send;
        LinearLayout lout_location;
        /// <summary>
        /// Holds the current user's own record: its _cc feeds both the fetch request and the save
        /// payload, and its _uid becomes the entry user.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Selects the operation to save. FindViews replaces this with the option extra, which is
        /// null when the permission submenu starts this activity, so only an extra of "2" changes
        /// the saved operation.
        /// </summary>
        string _option = "1";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.org_permission_collection_activity_layout);
            FindViews();
            Initial_View();
            HandleEvents();

        }
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                TextView tv_title = FindViewById<TextView>(Resource.Id.tv_toolbar_header1);
                tv_title.Text = "Collection Permission";

                MyCommon_BLL obj = new MyCommon_BLL();
                obj.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.user_image));

                lout_location = FindViewById<LinearLayout>(Resource.Id.lout_location);
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_box_all);
                lv_user = FindViewById<ListView>(Resource.Id.lv_user);
                btn_send = FindViewById<Button>(Resource.Id.btn_save_chn);
                btn_send.Visibility = ViewStates.Visible;
                _option = Intent.GetStringExtra("option");

                var myrel = FindViewById<RelativeLayout>(Resource.Id.relativeLayout1);
                myrel.RequestFocus();


            }
            catch
            { }
            try
            {
                MyTheme obj = new MyTheme();
                obj.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.toolbar));
                string prev_title = new CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_toolbar_header1).Text);
            }
            catch { }
        }

        private void Initial_View()
        {
            try
            {
                Populate_ListView();
            }
            catch { }
        }
        private void HandleEvents()
        {
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;

        }

        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The list stays null until the background fetch returns, so toggling before then
            // changes nothing.
            if (list_user == null)
            {
                return;
            }
            bool yn = chk_box_all.Checked ? true : false;
            foreach (LT_User_Basic_BO lo in list_user)
            {
                lo._ha = yn;
            }
            // A fresh adapter over the same list makes every row redraw with the new flags.
            adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.lt_user_single_item, list_user, 3);
            lv_user.Adapter = adapter_listview;
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.logout_dialog, null);

                Button btn_ok = view.FindViewById<Button>(Resource.Id.buttonYes);
                Button btn_close = view.FindViewById<Button>(Resource.Id.buttonNo);

                var tv_logout_h = view.FindViewById<TextView>(Resource.Id.clearTextHeader);
                var tv_logout_m = view.FindViewById<TextView>(Resource.Id.clearText);
                tv_logout_h.Text = "Save Info";
                tv_logout_m.Text = "Do you want to save ?";

                dialog.SetView(view);


                AlertDialog alrt_my = dialog.Create();
                alrt_my.Show();


                // Runs only when the user confirms. The web call returns its result directly, so
                // the click handler waits for it before showing the success or failure message.
                btn_ok.Click += (sender1, args) =>
                {
                    alrt_my.Dismiss();
                    Result_BO _result = new Result_BO();
                    LT_User_Location_BO _u_loc = new LT_User_Location_BO();
                    _u_loc = Get_User_Object();
                    // Get_User_Object already sets 1, and this line plus the check below decide
                    // the final value: option "2" gives 2, while null or any other text gives 1.
                    _u_loc._op = 1;
                    if (_option == "2")
                    {
                        _u_loc._op = 2;
                    }
                    _result = new LT_WebService_Access().Set_Permission_Collection(_u_loc);
                    if (_result._Result)
                    {
                        MyMessageForm m_msg = new MyMessageForm();
                        m_msg.Succesfull_Message(this, "Information Saved Successfully.");
                    }
                    else
                    {
                        MyMessageForm m_msg = new MyMessageForm();
                        m_msg.Failure_Message(this, "Failure.");
                    }
                };
                btn_close.Click += (sender2, args) =>
                {
                    alrt_my.Dismiss();
                };
            }
            catch
            {
            }
        }
        private LT_User_Location_BO Get_User_Object()
        {
            LT_User_Location_BO _u_loc = new LT_User_Location_BO();
            try
            {
                _u_loc._c_code = _me._cc;
                _u_loc._entry_by = _me._uid + "";
                _u_loc._op = 1;
                // If the list was never loaded, Get_Xml_String throws on it, and the catch leaves
                // _xml_str unset while keeping the other fields.
                _u_loc._xml_str = Get_Xml_String();
            }
            catch
            { }
            return _u_loc;
        }
        private string Get_Xml_String()
        {
            DataTable _dt = new DataTable();
            _dt.Columns.Add(new DataColumn("uc"));

            // i counts only the rows added so far, so it indexes the row just appended; with three
            // users where the second and third are checked, their ids land in rows 0 and 1.
            int i = 0;
            foreach (LT_User_Basic_BO ll in list_user)
            {
                if (ll._ha)
                {
                    // The placeholder value is overwritten on the next line with the user's id.
                    _dt.Rows.Add(new object[] { "1" });
                    _dt.Rows[i]["uc"] = ll._id;
                    i++;
                }
            }
            string _str = new MyCommon_BLL().Get_XmlString_From_DataTable(_dt);
            return _str;
        }
        private async Task Populate_ListView()
        {
            try
            {
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The fetch runs on a new thread so the progress dialog can show. The adapter
                    // must be set inside RunOnUiThread because views belong to the UI thread.
                    new Thread(async delegate()
                    {

                        try
                        {
                            LT_User_BO obj = new LT_User_BO();
                            obj._cc = _me._cc + "";
                            obj._op = 1;
                            list_user = await new LT_WebService_Access().Get_Permission_Collection(obj);
                            this.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A null result from the service leaves the list empty and the
                                    // select-all box inert.
                                    if (list_user != null)
                                    {
                                        adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.lt_user_single_item, list_user, 3);
                                        lv_user.Adapter = adapter_listview;
                                    }
                                }
                                catch { }
                            });
                        }
                        catch { }
                        // This is reached whether the fetch succeeded or threw, since the inner
                        // catch absorbs errors, so the dialog closes in both cases.
                        prodialog.Dismiss();
                    }).Start();
                }
                catch
                { }
            }
            catch (System.Exception ex)
            { }
        }
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }
    }
}
