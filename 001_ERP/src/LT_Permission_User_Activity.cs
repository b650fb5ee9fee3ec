/*
 * Shows one user's header details above a list of users, each flagged with whether they get
 * permission for the department or location identified by the incoming _code, and saves the
 * checked users. FindViews binds the views and reads option and _code from the Intent.
 * Initial_View then fills the header, titles the list by option ("1" department, "2" location) and
 * starts Populate_ListView, and HandleEvents wires the check-all box and send button. The option
 * also chooses the op sent with both the list query and the save, so one screen serves both kinds
 * of permission. Get_Xml_String turns the checked users into an XML string of their ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;
using BO;
using Android.OS;
using Android.Graphics;
using System.Globalization;
using static Android.Widget.AdapterView;
using System.Threading.Tasks;
using Android.Views;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Permission_User_Activity : Activity
    {
        #region Global Variable...
        /// <summary>
        /// Signed-in user's record from the local DataBase; its _cc and _uid supply the company
        /// code and entry-by user in the query and the save.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        ListView lv_user;
        LT_Adapter_User_Permission adapter_listview;
        TextView tv_user_code;
        FFImageLoading.Views.ImageViewAsync user_img;
        TextView tv_name;
        TextView tv_desig;
        TextView tv_dept;
        TextView tv_loc;
        TextView tv_loc_name;
        TextView tv_total;
        /// <summary>
        /// Null until Populate_ListView's request completes.
        /// </summary>
        List<LT_User_Basic_BO> list_user;
        CheckBox chk_box_all;
        Button btn_send;
        LinearLayout lout_location;
        /// <summary>
        /// These defaults are overwritten in FindViews from the Intent, so a missing extra makes
        /// them null; a null option matches no title branch and leaves op at 1.
        /// </summary>
        string _code = "0";
        string _option = "1";
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Permission_Activity_User_Layout);
            FindViews();
            Initial_View();
            HandleEvents();
        }

        #region FindViews, Initial Rehaters and User Define Function...
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                this.FindViewById<TextView>(Resource.Id.navigation_text).Text = "User Wise Permission";
                new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.header_imgView));
                tv_user_code = this.FindViewById<TextView>(Resource.Id.detail_user_iCode);
                user_img = this.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.detail_user_img);
                tv_name = this.FindViewById<TextView>(Resource.Id.detail_user_name);
                tv_desig = this.FindViewById<TextView>(Resource.Id.detail_user_desig);
                tv_dept = this.FindViewById<TextView>(Resource.Id.detail_user_dept);
                tv_loc = this.FindViewById<TextView>(Resource.Id.detail_user_loc);
                tv_loc_name = this.FindViewById<TextView>(Resource.Id.location_des);
                tv_total = this.FindViewById<TextView>(Resource.Id.tv_total);
                lout_location = this.FindViewById<LinearLayout>(Resource.Id.lout_header);
                chk_box_all = this.FindViewById<CheckBox>(Resource.Id.chk_box_all);
                lv_user = this.FindViewById<ListView>(Resource.Id.listView1);
                btn_send = this.FindViewById<Button>(Resource.Id.btn_send);
                btn_send.Visibility = ViewStates.Visible;
                // Read here, before Initial_View runs, because the title, the list query and the
                // save all branch on _option.
                _option = Intent.GetStringExtra("option");
                _code = Intent.GetStringExtra("_code");
                this.FindViewById<RelativeLayout>(Resource.Id.layout_focus).RequestFocus();
                try
                {
                    MyTheme mytheme = new MyTheme();
                    mytheme.Set_Actionbar_Background_Color(this.FindViewById<LinearLayout>(Resource.Id.header_layout));
                    string U_desc = new CultureInfo("en-US", false).TextInfo.ToTitleCase(this.FindViewById<TextView>(Resource.Id.navigation_text).Text);
                }
                catch (Exception) { }
            }
            catch (Exception) { }

        }
        private void Initial_View()
        {
            try
            {
                tv_user_code.Text = Intent.GetStringExtra("_id");
                tv_name.Text = Intent.GetStringExtra("_name");
                tv_desig.Text = Intent.GetStringExtra("_u_desig_n");
                tv_dept.Text = Intent.GetStringExtra("_u_dept_n");
                tv_loc.Text = Intent.GetStringExtra("_u_loc_n");
                // Option "1" labels the list for a department and "2" for a location; any other
                // value, such as "3", leaves the label unchanged.
                if (_option == "1")
                {
                    tv_loc_name.Text = "Permission For Department-" + Intent.GetStringExtra("_name_permission");
                }
                if (_option == "2")
                {
                    tv_loc_name.Text = "Permission For Location-" + Intent.GetStringExtra("_name_permission");
                }

                var imgeURL = new MyCommon_BLL().Get_User_Image_URL_UserId(tv_user_code.Text, _me._cc);
                new ImageHelper().Load_Image(imgeURL, user_img);
                // Populate_ListView is not awaited, so the list and total appear once its request
                // completes.
                Populate_ListView();
            }
            catch (Exception) { }
        }
        private void HandleEvents()
        {
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
        }
        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                // Every row's _ha takes the box's state; before the list arrives list_user is
                // null, the loop throws, and the catch leaves the screen unchanged.
                bool status = chk_box_all.Checked ? true : false;
                foreach (var st in list_user) { st._ha = status; }
                // A new adapter over the same list makes the rows redraw with the updated flags.
                adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_User_Design_By_Loc, list_user, 3);
                lv_user.Adapter = adapter_listview;
            }
            catch (Exception) { }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is sent until Yes is tapped; No only closes the dialog.
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += delegate
                {
                    ad.Dismiss();
                    Result_BO res = new Result_BO();
                    LT_User_Location_BO user_obj = new LT_User_Location_BO();
                    user_obj = Get_User_Object();
                    // Get_User_Object returns null only when building the request threw, e.g.
                    // while reading list_user before it has loaded; that case is reported as
                    // failure without calling the service.
                    if (user_obj == null)
                    {
                        new MyMessageForm().Failure_Message(this, "Failure.");
                        return;
                    }
                    // The save sends op 2 for option "2" and op 1 otherwise, replacing the op set
                    // in Get_User_Object; e.g. option "1" or "3" both save with op 1.
                    user_obj._op = 1;
                    if (_option == "2")
                    {
                        user_obj._op = 2;
                    }
                    var result = new LT_WebService_Access().Set_Lt_User_UserWise_Permission(user_obj);
                    // Success is judged only by _Result; the server's message is not shown.
                    if (result._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, "Failure.");
                    }
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += delegate { ad.Dismiss(); };
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Packs the company code, entry-by user, target user, the department or location _code and
        /// the XML of checked users; any exception yields null so the caller can stop before
        /// sending.
        /// </summary>
        private LT_User_Location_BO Get_User_Object()
        {
            LT_User_Location_BO user_obj = new LT_User_Location_BO();
            try
            {
                user_obj._c_code = _me._cc;
                user_obj._entry_by = _me._uid.ToString();
                user_obj._user_id = tv_user_code.Text.Trim();
                user_obj._op = 1;
                user_obj._code = _code;
                user_obj._xml_str = Get_Xml_String();
            }
            catch (Exception) { return null; }
            return user_obj;
        }
        private string Get_Xml_String()
        {

            // Builds a one-column table "uc" with one row per user whose _ha is true, in list
            // order. Rows.Add(1) creates the row and the next line overwrites it with the user id,
            // and c counts only added rows. Example: flags true, false, true give rows 0 and 1
            // holding the first and third ids; with nothing checked the table has no rows.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(new DataColumn("uc"));
            int c = 0;
            foreach (var st in list_user)
            {
                if (st._ha)
                {
                    dt.Rows.Add(1);
                    dt.Rows[c]["uc"] = st._id;
                    c++;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }

        #endregion

        #region Populate_ListView...
        private async Task Populate_ListView()
        {
            try
            {
                // _code goes into both _loc and _dept. Op 1 is the default, option "2" keeps _loc
                // as _code and sends op 2, and option "3" sets _loc to "0" and sends op 3. E.g.
                // option "3" with _code "7" sends _loc "0", _dept "7" and op 3.
                LT_User_BO user_obj = new LT_User_BO();
                user_obj._id = tv_user_code.Text;
                user_obj._cc = _me._cc.ToString();
                user_obj._loc = _code;
                user_obj._dept = _code;
                user_obj._op = 1;
                if (_option == "2")
                {
                    user_obj._loc = _code;
                    user_obj._op = 2;
                }
                else if (_option == "3")
                {
                    user_obj._loc = "0";
                    user_obj._op = 3;
                }

                list_user = await new LT_WebService_Access().Get_Lt_UserPermission_Info(user_obj);

                if (list_user != null)
                {
                    adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_User_Design_By_Loc, list_user, 3);
                    lv_user.Adapter = adapter_listview;
                }
                // Shows the number of users returned, e.g. "Total Officer(s) :12" for 12 rows.
                tv_total.Text = "Total Officer(s) :" + list_user.Count.ToString();
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception) { }
        }
        #endregion
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

    }

}
