/*
 * Shows one user's header details, passed in through the launching Intent, above a list of
 * locations that are each flagged with whether that user has access. The operator can change those
 * flags and save them. OnCreate runs FindViews first, which loads the signed-in user into _me and
 * binds the views. Initial_View then fills the header and starts the web request that fills
 * list_location, and HandleEvents wires the list, check-all box and send button. Btn_send_Click
 * asks for confirmation and posts the checked locations as an XML string built by Get_User_Object
 * and Get_Xml_String. Tapping a location opens LT_Permission_User_Activity for it with option "2".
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
    public class LT_Permission_Location_Activity : Activity
    {
        #region Global Variable...
        /// <summary>
        /// Signed-in user's record, replaced in FindViews from the local DataBase; its _cc goes
        /// into the image URL, the list query and the save, and its _uid is sent as the entry-by
        /// user.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        ListView lv_location;
        LT_Adapter_Loc_Permission adapter_listview;
        TextView tv_dept_unique_code;
        TextView tv_user_code;
        FFImageLoading.Views.ImageViewAsync user_img;
        TextView tv_name;
        TextView tv_desig;
        TextView tv_dept;
        TextView tv_loc;
        /// <summary>
        /// Access rows from the web service, shared by the adapter, the check-all handler, the
        /// item-click handler and Get_Xml_String; null until Populate_ListView's request completes,
        /// and still null if that request returns null.
        /// </summary>
        List<LT_User_Location_BO> list_location;
        CheckBox chk_box_all;
        Button btn_send;
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Permission_Location_Layout);
            // FindViews must run first because Initial_View and HandleEvents read the view fields
            // and _me that it sets.
            FindViews();
            Initial_View();
            HandleEvents();
        }

        #region FindViews, Initial Rehaters and User Define Function...
        private void FindViews()
        {
            try
            {
                // Loaded before any view work because Initial_View needs _me._cc for the profile
                // image URL and the list request.
                _me = new DataBase().LT_User_Own_Info_Select();
                this.FindViewById<TextView>(Resource.Id.navigation_text).Text = "Location Wise Permission";
                new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.header_imgView));
                tv_dept_unique_code = this.FindViewById<TextView>(Resource.Id.detail_dept_uid);
                tv_user_code = this.FindViewById<TextView>(Resource.Id.detail_user_iCode);
                user_img = this.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.detail_user_img);
                tv_name = this.FindViewById<TextView>(Resource.Id.detail_user_name);
                tv_desig = this.FindViewById<TextView>(Resource.Id.detail_user_desig);
                tv_dept = this.FindViewById<TextView>(Resource.Id.detail_user_dept);
                tv_loc = this.FindViewById<TextView>(Resource.Id.detail_user_loc);
                chk_box_all = this.FindViewById<CheckBox>(Resource.Id.chk_box_all);
                lv_location = this.FindViewById<ListView>(Resource.Id.listView1);
                btn_send = this.FindViewById<Button>(Resource.Id.btn_send);
                RelativeLayout Layout_for_focus = this.FindViewById<RelativeLayout>(Resource.Id.layout_focus);
                btn_send.Visibility = ViewStates.Visible;

                Layout_for_focus.RequestFocus();
                // Theme colouring has its own catch, so a failure there is ignored while the views
                // found above stay bound; a failure earlier in the outer try leaves the later view
                // fields null.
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
                // Header values come from the extras set by the launching activity; a missing
                // extra leaves that TextView empty.
                tv_user_code.Text = Intent.GetStringExtra("_id");
                tv_name.Text = Intent.GetStringExtra("_name");
                tv_desig.Text = Intent.GetStringExtra("_u_desig_n");
                tv_dept.Text = Intent.GetStringExtra("_u_dept_n");
                tv_loc.Text = Intent.GetStringExtra("_u_loc_n");
                tv_dept_unique_code.Text = Intent.GetStringExtra("_dept_uc");
                // The photo URL is derived from the displayed user code and the signed-in company
                // code, so tv_user_code must be set before this line.
                var imgeURL = new MyCommon_BLL().Get_User_Image_URL_UserId(tv_user_code.Text,_me._cc);
                new ImageHelper().Load_Image(imgeURL, user_img);
                // Populate_ListView is not awaited, so Initial_View returns while the request is
                // in flight and the list appears when it completes.
                Populate_ListView();
            }
            catch (Exception) { }
        }
        private void HandleEvents()
        {
            lv_location.ItemClick += new EventHandler<ItemClickEventArgs>(listView_ItemClick);
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
        }
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Intent _targetActivity = new Intent(this, typeof(LT_Permission_User_Activity));
                // e.Position indexes list_location directly; this matches the tapped row because
                // the adapter is always built over this same list in the same order.
                LT_User_Location_BO obj_list = list_location[e.Position];
                _targetActivity.PutExtra("_id", tv_user_code.Text);
                _targetActivity.PutExtra("_name", tv_name.Text);
                _targetActivity.PutExtra("_u_desig_n", tv_desig.Text);
                _targetActivity.PutExtra("_u_dept_n", tv_dept.Text);
                _targetActivity.PutExtra("_u_loc_n", tv_loc.Text);

                // Option "2" tells LT_Permission_User_Activity that _code is a location id, so it
                // titles its list "Permission For Location-" and queries and saves with op 2.
                _targetActivity.PutExtra("option", "2");
                _targetActivity.PutExtra("_code", obj_list._uni_id);
                _targetActivity.PutExtra("_name_permission", obj_list._name);
                _targetActivity.PutExtra("_dept_uc", obj_list._dept_uni_code);
                _targetActivity.PutExtra("_dept_n", obj_list._dept_name);
                StartActivity(_targetActivity);
            }
            catch (Exception) { }
        }
        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                // Skips everything while the list has not arrived, so toggling the box early has
                // no effect.
                if (list_location != null)
                {
                    foreach (var ob in list_location)
                    {
                        // Every row takes the box's state; e.g. unchecking with 5 rows clears all
                        // 5 flags, including ones set individually.
                        ob._has_access = chk_box_all.Checked;
                    }

                    // A new adapter over the same list makes the rows redraw with the updated
                    // flags.
                    adapter_listview = new LT_Adapter_Loc_Permission(this, Resource.Layout.LT_Location_Design, list_location, 3);
                    lv_location.Adapter = adapter_listview;
                }
            }
            catch (Exception) { }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is sent until Yes is tapped; No only closes the dialog.
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += delegate
                {
                    ad.Dismiss();
                    int result_option = 1;
                    Result_BO result = new Result_BO();
                    LT_User_Location_BO user_obj = new LT_User_Location_BO();
                    // The request, including the XML of checked locations, is built from the flags
                    // as they are at the moment Yes is tapped.
                    user_obj = Get_User_Object();
                    user_obj._op = 1;

                    if (result_option != 0)
                    {
                        result = new LT_WebService_Access().Set_Lt_UserLocation_Permission(user_obj);
                        // Success is judged only by _Result; the server's message is not shown on
                        // either branch.
                        if (result._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result._Message);
                    }
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += delegate { ad.Dismiss(); };
            }
            catch (Exception) { }
        }



        private LT_User_Location_BO Get_User_Object()
        {
            LT_User_Location_BO user_obj = new LT_User_Location_BO();
            // On an exception the catch keeps whatever fields were set so far, and the partly
            // filled object is still returned and sent.
            try
            {
                user_obj._c_code = _me._cc;
                user_obj._entry_by = _me._uid.ToString();
                user_obj._user_id = tv_user_code.Text.Trim();
                user_obj._op = 1;

                // A blank department code is sent as "0"; e.g. "  " becomes "0", while " D12 " is
                // sent trimmed as "D12".
                user_obj._dept_uni_code = tv_dept_unique_code.Text.Trim() == "" ? "0" : tv_dept_unique_code.Text.Trim();
                user_obj._xml_str = Get_Xml_String();

            }
            catch (Exception) { }
            return user_obj;
        }
        private string Get_Xml_String()
        {

            // Builds a one-column table "lc" with one row per location whose _has_access is true,
            // in list order, and passes it to Get_XmlString_From_DataTable. Rows.Add(1) creates
            // the row and the next line overwrites the 1 with the location id. Because c counts
            // only added rows, it always indexes the newest row. Example: flags false, true, true
            // give rows 0 and 1 holding the second and third ids; with nothing checked the table
            // has no rows.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(new DataColumn("lc"));
            int c = 0;
            foreach (var st in list_location)
            {
                if (st._has_access)
                {
                    dt.Rows.Add(1);
                    dt.Rows[c]["lc"] = st._uni_id;
                    c++;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }
        #endregion

        #region Populate_ListView...
        /// <summary>
        /// Requests the user's location access rows, filtered by the header's user code, the
        /// company code and the department code, with op 1. The adapter is set only when a list
        /// comes back, and any failure is swallowed so the list stays empty on screen.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                LT_User_Location_BO user_obj = new LT_User_Location_BO();
                user_obj._user_id = tv_user_code.Text;
                user_obj._c_code = _me._cc;
                user_obj._dept_uni_code = tv_dept_unique_code.Text;
                user_obj._op = 1;

                list_location = await new LT_WebService_Access().Get_Lt_UserLocation_Permission(user_obj);
                if (list_location != null)
                {
                    adapter_listview = new LT_Adapter_Loc_Permission(this, Resource.Layout.LT_Location_Design, list_location, 3);
                    lv_location.Adapter = adapter_listview;
                }
                lv_location.NestedScrollingEnabled = true;
            }
            catch (Exception) { }
        }

        #endregion
    }

}
