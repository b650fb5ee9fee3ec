/*
 * Lets the user choose which users get delivery permission and sends that choice to the web
 * service. On opening, a background thread fetches the user list, stores it in list_user and binds
 * it to the list view on the UI thread. The select-all checkbox sets every user's _ha flag and
 * rebinds the list. Send asks for confirmation, then builds an XML list of the ids of flagged
 * users and posts it with the company code, the entering user and an operation code taken from the
 * "option" intent extra.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using BO;
using SQLite;

using static Android.Gms.Common.Apis.GoogleApiClient;
using static Android.Gms.Maps.Model.GroundOverlayOptions;
using AlertDialog = Android.App.AlertDialog;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Permission_Delivery_Activity : Activity
    {
        Android.Widget.ListView lv_user;
        LT_Adapter_User_Permission adapter_listview;
        List<LT_User_Basic_BO> list_user;
        CheckBox chk_box_all;
        Button btn_send;
        /// <summary>
        /// Replaced in FindViews by the logged-in user's record from the local database; its _cc
        /// goes into both the load request and the save request, and its _uid is recorded as the
        /// entering user.
        /// </summary>
        BO.LT_User_Access_BO _me = new LT_User_Access_BO();
        LinearLayout lout_location;
        /// <summary>
        /// Overwritten in FindViews by the "option" intent extra; only the exact value "2" makes
        /// the save send _op 2, and any other value, including a missing extra, sends 1.
        /// </summary>
        string _option = "1";
        /// <summary>
        /// FindViews must run first because Populate_ListView reads _me and lv_user, and
        /// HandleEvents attaches handlers to the views that FindViews binds.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_011_Permission_Delivery_Layout);
            
            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            try
            {
                this._me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<Android.Widget.TextView>(Resource.Id.base_actionbar_TextView_actionbar_title).Text = "Delivery Permission";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.base_actionbar_ImageView_photo));
                this.lout_location = FindViewById<LinearLayout>(Resource.Id.OR_011_layout_location);
                this.chk_box_all = FindViewById<CheckBox>(Resource.Id.OR_011_checkbox_all);
                this.lv_user = FindViewById<Android.Widget.ListView>(Resource.Id.OR_011_listview_user);
                this.btn_send = FindViewById<Button>(Resource.Id.OR_011_button_send);
                this.btn_send.Visibility = ViewStates.Visible;
                // Read after the views are bound; any exception earlier in this try block skips it
                // and leaves the default "1".
                this._option = Intent.GetStringExtra("option");
                FindViewById<Android.Widget.RelativeLayout>(Resource.Id.base_activity).RequestFocus();
            }
            catch (Exception ex)
            {
            }
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.base_actionbar_linear));
                TextInfo myInfo = new CultureInfo("en-US", false).TextInfo;
                string toTitleCase_string = myInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.base_actionbar_TextView_actionbar_title).Text);
            }
            catch (Exception ex)
            {
            }
        }
        private void Initial_View()
        {
            try
            {
                Populate_ListView();
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
            this.chk_box_all.CheckedChange += new EventHandler<CompoundButton.CheckedChangeEventArgs>(Chk_box_all_CheckedChange);
            this.btn_send.Click += new EventHandler(Btn_send_Click);
        }
        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // list_user stays null until the background load assigns it, so ticking the box before
            // then changes no rows.
            if (this.list_user == null)
            {
                return;
            }
            bool check = ((CheckBox)chk_box_all).Checked;
            foreach (LT_User_Basic_BO dr in this.list_user)
            {
                // Sets every user to the box's state; with three users loaded and the box checked,
                // all three ids go into the next save.
                dr._ha = check;
            }
            // A new adapter is bound, using the same layout and last argument as
            // Populate_ListView, so the rows redraw with the changed flags.
            this.adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_System_Authorization_Large_listview_layout, this.list_user, 3);
            this.lv_user.Adapter = this.adapter_listview;
        }
        private void Btn_send_Click(object sender, System.EventArgs e )
        {
            AlertDialog ad;
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Information_Dialog, null);
                Button btn_ok = view.FindViewById<Button>(Resource.Id.information_dialog_okBtn);
                Button btn_cancel = view.FindViewById<Button>(Resource.Id.information_dialog_cancelBtn);
                TextView lbl_info = view.FindViewById<TextView>(Resource.Id.information_dialog_titleTv);
                TextView lbl_info_1 = view.FindViewById<TextView>(Resource.Id.information_dialog_descriptionTv);
                lbl_info.Text = "Save Info";
                lbl_info_1.Text = "Do you want to save ?";
                builder.SetView(view);
                ad = builder.Create();
                ad.Show();
                // The save runs only from OK; the dialog is dismissed first, so a failed save is
                // reported through the message form rather than the dialog.
                btn_ok.Click += (object a, EventArgs c) =>
                {
                    ad.Dismiss();
                    Result_BO rslt = new Result_BO();
                    LT_User_Location_BO aBO = new LT_User_Location_BO();
                    aBO = Get_User_Object();
                    // Get_User_Object already sets _op to 1; it is set again here so that _option
                    // alone decides the value sent.
                    aBO._op = 1;
                    if(_option == "2")
                    {
                        aBO._op = 2;
                    }
                    LT_WebService_Access BLL = new LT_WebService_Access();
                    // The call returns its Result_BO directly, so the message is chosen only after
                    // the service has answered.
                    rslt = BLL.Set_Permission_Delivery(aBO);
                    if (rslt._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, "Failure.");

                    }
                };
                btn_cancel.Click += (object a, EventArgs c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Any exception while filling the object is swallowed and the partly filled object is
        /// still returned; if list_user is null, for instance, _xml_str keeps its default.
        /// </summary>
        private LT_User_Location_BO Get_User_Object()
        {
            LT_User_Location_BO aBO = new LT_User_Location_BO();
            try
            {
                aBO._c_code = _me._cc;
                aBO._entry_by = _me._uid.ToString();
                aBO._op = 1;
                aBO._xml_str = Get_Xml_String();

            }
            catch (Exception ex)
            {
            }
            return aBO;
        }
        /// <summary>
        /// Adds one row to a single-column table named "uc" for each user whose _ha flag is set,
        /// then converts the table to XML. Each row is first added with the value 1, and that value
        /// is replaced by the user's _id through index i, which counts only the rows added.
        /// Example: users with ids 5, 7 and 9 where only 5 and 9 are flagged give rows 5 and 9, and
        /// i ends at 2.
        /// </summary>
        private string Get_Xml_String()
        {
            System.Data.DataTable data_table = new System.Data.DataTable();
            data_table.Columns.Add(new System.Data.DataColumn("uc"));
            int i = 0;
            foreach (LT_User_Basic_BO dr in this.list_user)
            {
                if (dr._ha)
                {
                    data_table.Rows.Add(1);
                    data_table.Rows[i]["uc"] = dr._id;
                    i++;
                }
            }
            MyCommon_BLL comm = new MyCommon_BLL();
            return comm.Get_XmlString_From_DataTable(data_table);
        }
        /// <summary>
        /// The progress dialog is shown before the worker thread starts. list_user is assigned on
        /// that thread, and the adapter is bound through RunOnUiThread because views may only be
        /// changed on the UI thread.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    new Thread(new ThreadStart(async delegate ()
                    {
                        try
                        {
                            LT_User_BO oTB = new LT_User_BO();
                            // The company code is converted to a string for the request object.
                            oTB._cc = _me._cc.ToString();
                            oTB._op = 1;
                            list_user = await new LT_WebService_Access().Get_Permission_Delivery(oTB);

                            this.RunOnUiThread(() =>
                           {
                               try
                               {
                                   // A null result leaves the list view unbound, so select-all and
                                   // send find no users.
                                   if (this.list_user != null)
                                   {
                                       adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_System_Authorization_Large_listview_layout, this.list_user, 3);
                                       this.lv_user.Adapter = adapter_listview;
                                   }
                               }
                               catch { }
                           });
                        }
                        catch { }
                        // Reached after both success and a swallowed exception, so the dialog is
                        // closed either way.
                        prodialog.Dismiss();
                    })).Start();

                }
                catch { }
            }
            catch (Exception ex)
            {
            }
        }
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

        }
    }
}
