/*
 * Lets an officer's department and location permissions be viewed, ticked and sent back to the web
 * service for one user, whose details arrive in the launching Intent. A single ListView switches
 * between two modes tracked by _option, and both modes share list_location, which is replaced each
 * time a list is fetched on a worker thread and then bound on the UI thread. Ticking entries or
 * the select-all box changes each entry's _has_access flag, and sending turns the ticked entries
 * into an XML string posted for the current mode. Tapping an entry opens
 * LT_Permission_User_Activity with the user's details plus the tapped entry's code and name.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using Java.IO;
using Java.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace ERP
{
    /// <summary>
    /// Because orientation and screen-size changes are declared as handled here, rotating the
    /// device does not recreate the activity, so the loaded list, the ticks and _option are kept.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Permission_Department_Activity : Activity
    {
        private ListView lv_dept;
        private LT_Adapter_Dept_Permission lv_adapter_department;
        private LT_Adapter_Loc_Permission lv_adapter_location;
        private TextView tv_user_code, tv_name, tv_desig, tv_dept, tv_loc, tv_permission_title;
        private ImageViewAsync user_img;
        /// <summary>
        /// Holds whichever list was loaded last, departments or locations, since both come back as
        /// LT_User_Location_BO; item clicks, select-all and sending all read it, so its contents
        /// must match _option.
        /// </summary>
        private List<BO.LT_User_Location_BO> list_location;
        private CheckBox chk_box_all;
        private Button btn_send,btn_department,btn_location;
        /// <summary>
        /// Starts as an empty object and is replaced in FindViews with the logged-in user's own
        /// record from the local database; its _cc and _uid feed every request this screen makes.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// 1 means department mode and 2 means location mode; it starts at 1 to match the
        /// department list that Initial_View loads first.
        /// </summary>
        private int _option=1;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            //Remove Title bar (top app name,app icon) before layout
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            // FindViews must run before Initial_View and HandleEvents, because both use the view
            // fields it assigns and they are null until then.
            SetContentView(Resource.Layout.LT_Permission_Department);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            try
            {
                // Loaded before anything else here because Populate_ListView_Department reads
                // _me._cc as soon as Initial_View starts it.
                _me = new DataBase().LT_User_Own_Info_Select();

                TextView tv_header_title = FindViewById<TextView>(Resource.Id.textview_cus_actionbar_title);
                tv_header_title.Text = "Officers Permission";
                ImageView profile_img = FindViewById<ImageView>(Resource.Id.img_profile);
                new MyCommon_BLL().Set_Login_User_Image(profile_img);

                tv_user_code = FindViewById<TextView>(Resource.Id.tv_lt_permission_officer_user_code);
                user_img = FindViewById<ImageViewAsync>(Resource.Id.ivUserImage);
                tv_name = FindViewById<TextView>(Resource.Id.tv_lt_permission_officer_user_name);
                tv_desig = FindViewById<TextView>(Resource.Id.tv_lt_permission_officer_user_desig);
                tv_dept = FindViewById<TextView>(Resource.Id.tv_lt_permission_officer_user_dept);
                tv_loc = FindViewById<TextView>(Resource.Id.tv_lt_permission_officer_user_loc);
                tv_permission_title = FindViewById<TextView>(Resource.Id.tv_permission_title);
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_select_all);

                lv_dept = FindViewById<ListView>(Resource.Id.lv_permission);
                btn_send = FindViewById<Button>(Resource.Id.btn_lt_permission_send);
                btn_department = FindViewById<Button>(Resource.Id.btn_lt_permission_department);
                btn_location = FindViewById<Button>(Resource.Id.btn_lt_permission_location);
                RelativeLayout rl_main = FindViewById<RelativeLayout>(Resource.Id.lt_permission_parent_layout);
                btn_send.Visibility = ViewStates.Visible;
                //to remove listview auto scroll
                rl_main.RequestFocus();

                // The theming step has its own try, so a failure there does not skip the rest of
                // FindViews, which has already assigned every view.
                try
                {
                    LinearLayout ll_header_panel = FindViewById<LinearLayout>(Resource.Id.custom_actionbar_layout);
                    new MyTheme().Set_Actionbar_Background_Color(ll_header_panel);
                    new CultureInfo("en-US").TextInfo.ToTitleCase(tv_header_title.Text);

                }
                catch (Exception)
                {


                }
            }
            catch (Exception)
            {
            }
        }
        private void Initial_View()
        {
            try
            {
                // These labels double as the selected user's state: tv_user_code is read back as
                // the user id for every fetch and send, and all five are forwarded when an entry
                // is opened.
                tv_user_code.Text = Intent.GetStringExtra("_id");
                tv_name.Text = Intent.GetStringExtra("_name");
                tv_desig.Text = Intent.GetStringExtra("_u_desig_n");
                tv_dept.Text = Intent.GetStringExtra("_u_dept_n");
                tv_loc.Text = Intent.GetStringExtra("_u_loc_n");
                // Started without awaiting, so Initial_View returns and HandleEvents wires the
                // handlers while the fetch is still running.
                Populate_ListView_Department();
            }
            catch (Exception)
            {

            }
        }
        private void HandleEvents()
        {
            lv_dept.ItemClick += listView_ItemClick;
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
            btn_department.Click += Btn_department_Click;
            btn_location.Click += btn_location_Click;
        }

        private void btn_location_Click(object sender, EventArgs e)
        {
            // The mode is set before the reload so that later clicks and sends read location
            // fields; list_location keeps the previous entries until the fetch returns.
            _option = 2;
            Populate_ListView_Location();
        }

        private void Btn_department_Click(object sender, EventArgs e)
        {
            _option = 1;
            Populate_ListView_Department();
        }

        /// <summary>
        /// Both branches forward the same user details and differ only in the option string and in
        /// which fields of the tapped entry become _code and _name_permission.
        /// </summary>
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            try
            {
                if(_option==1)
                {
                    Intent intent = new Intent(this, typeof(LT_Permission_User_Activity));
                    // e.Position indexes list_location directly, which lines up because the
                    // adapter on lv_dept was built from that same list.
                    BO.LT_User_Location_BO _ob = list_location[e.Position];
                    intent.PutExtra("_id", tv_user_code.Text);
                    intent.PutExtra("_name", tv_name.Text);
                    intent.PutExtra("_u_desig_n", tv_desig.Text);
                    intent.PutExtra("_u_dept_n", tv_dept.Text);
                    intent.PutExtra("_u_loc_n", tv_loc.Text);
                    intent.PutExtra("option","1");
                    intent.PutExtra("_code", _ob._dept_uni_code);
                    intent.PutExtra("_name_permission", _ob._dept_name);
                    StartActivity(intent);
                }
                else if(_option==2)
                {
                    Intent intent = new Intent(this, typeof(LT_Permission_User_Activity));
                    BO.LT_User_Location_BO _ob = list_location[e.Position];
                    intent.PutExtra("_id", tv_user_code.Text);
                    intent.PutExtra("_name", tv_name.Text);
                    intent.PutExtra("_u_desig_n", tv_desig.Text);
                    intent.PutExtra("_u_dept_n", tv_dept.Text);
                    intent.PutExtra("_u_loc_n", tv_loc.Text);
                    intent.PutExtra("option","2");
                    // Location entries are identified by _uni_id and _name, whereas department
                    // entries use _dept_uni_code and _dept_name.
                    intent.PutExtra("_code", _ob._uni_id);
                    intent.PutExtra("_name_permission", _ob._name);
                    StartActivity(intent);
                }
               
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Sets every entry's _has_access to the box's state, so it overrides any single ticks made
        /// before, then rebuilds the adapter for the current mode so the rows redraw with the new
        /// flags.
        /// </summary>
        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if(_option==1)
                {
                    if (list_location != null)
                    {
                        foreach (var item in list_location)
                        {
                            item._has_access = chk_box_all.Checked;
                        }

                        // A new adapter instance is bound, with the same layout and trailing
                        // argument 3 used when the list was first loaded, instead of updating the
                        // existing one.
                        lv_adapter_department = new LT_Adapter_Dept_Permission(this, Resource.Layout.LT_Permission_Department_Listview_Item, list_location, 3);
                        lv_dept.Adapter = lv_adapter_department;
                        lv_dept.NestedScrollingEnabled = true;
                    }
                }
                else if(_option==2)
                {
                    try
                    {
                        if (list_location != null)
                        {
                            foreach (var item in list_location)
                            {
                                item._has_access = chk_box_all.Checked;
                            }
                            lv_adapter_location = new LT_Adapter_Loc_Permission(this, Resource.Layout.LT_Permission_Location_Listview_Item, list_location, 3);
                            lv_dept.Adapter = lv_adapter_location;
                        }
                        
                    }
                    catch (Exception)
                    {
                    }
                }
                
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Any _option other than 1 is sent as location permissions.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            if(_option == 1)
            {
                Department_Permission_Send();
            }
            else
            {
                Location_Permission_Send();
            }
        }
        /// <summary>
        /// Shows a progress dialog, fetches the user's department permissions on a new thread,
        /// stores them in list_location, then binds the adapter and sets the count title on the UI
        /// thread.
        /// </summary>
        private async Task Populate_ListView_Department()
        {
            try
            {
                // The dialog is shown here on the UI thread before the worker starts, so it covers
                // the whole fetch.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                prodialog.Show();
                new Thread(async delegate ()
                {
                    try
                    {
                        try
                        {
                            BO.LT_User_Location_BO _ob = new BO.LT_User_Location_BO();
                            _ob._user_id = tv_user_code.Text;
                            _ob._c_code = _me._cc;
                            // Fetches are always made with _op set to 1; the sends use the same
                            // value.
                            _ob._op = 1;
                            list_location = await new LT_WebService_Access().Get_Lt_Department_Permission(_ob);
                            // Adapter binding and title text happen inside RunOnUiThread because
                            // views may only be touched from the UI thread, while the fetch itself
                            // ran on the worker.
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (list_location != null)
                                    {
                                        lv_adapter_department = new LT_Adapter_Dept_Permission(this, Resource.Layout.LT_Permission_Department_Listview_Item, list_location, 3);
                                        lv_dept.Adapter = lv_adapter_department;

                                    }
                                    // The title shows how many entries came back, for example
                                    // "List of Deaprtment(s) : 4" for four departments.
                                    tv_permission_title.Text = "List of Deaprtment(s) : " + list_location.Count.ToString();
                                    lv_dept.NestedScrollingEnabled = true;
                                }
                                catch { }
                            });

                        }
                        catch { }
                        // Dismissal runs on the worker right after the UI work has been posted,
                        // and it also runs when the fetch throws, because the inner catch swallows
                        // that error first.
                        prodialog.Dismiss();

                    }
                    catch (Exception)
                    {
                    }
                }).Start();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Same flow as the department loader, but it calls the location service and binds the
        /// location adapter and layout.
        /// </summary>
        private async Task Populate_ListView_Location()
        {
            try
            {
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                prodialog.Show();
                new Thread(async delegate ()
                {
                    try
                    {
                        try
                        {
                            BO.LT_User_Location_BO _ob = new BO.LT_User_Location_BO();
                            _ob._user_id = tv_user_code.Text;
                            _ob._c_code = _me._cc;
                            // The location request always carries "0" as _dept_uni_code, the same
                            // value Get_Location_Object puts in the send.
                            _ob._dept_uni_code = "0";
                            _ob._op = 1;
                            list_location = await new LT_WebService_Access().Get_Lt_UserLocation_Permission(_ob);
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (list_location != null)
                                    {
                                        lv_adapter_location = new LT_Adapter_Loc_Permission(this, Resource.Layout.LT_Permission_Location_Listview_Item, list_location, 3);
                                        lv_dept.Adapter = lv_adapter_location;

                                    }
                                    tv_permission_title.Text = "List of Location(s) : " + list_location.Count.ToString();
                                    lv_dept.NestedScrollingEnabled = true;
                                }
                                catch { }
                            });

                        }
                        catch { }
                        prodialog.Dismiss();

                    }
                    catch (Exception)
                    {

                    }
                }).Start();
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Asks for confirmation, and only on Yes builds the location request from the ticked
        /// entries and posts it; No just closes the dialog.
        /// </summary>
        private void Location_Permission_Send()
        {
            try
            {
                var ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                // Handlers are attached after Show because the Yes and No buttons are looked up
                // inside the created dialog.
                ad.FindViewById<Button>(Resource.Id.btn_myform_yesno_ok).Click += (s, args) =>
                {
                    ad.Dismiss();

                    int index = 1;
                    var result = new BO.Result_BO();
                    var _ob = new BO.LT_User_Location_BO();
                    // The object from the line above is replaced by the fully built request, which
                    // then gets _op 1 again.
                    _ob = Get_Location_Object();
                    _ob._op = 1;
                    if (index != 0)
                    {
                        // The web call returns its Result_BO directly and runs inside the click
                        // handler; _Result true shows the success message and anything else shows
                        // the failure message.
                        result = new LT_WebService_Access().Set_Lt_UserLocation_Permission(_ob);
                        if (result._Result == true)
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
                        Toast.MakeText(this, result._Message, ToastLength.Long).Show();
                    }
                };
                ad.FindViewById<Button>(Resource.Id.btn_myform_yesno_no).Click += (s, args) =>
                {
                    ad.Dismiss();
                };

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Mirrors Location_Permission_Send but builds the request from ticked departments and
        /// posts it through Set_Lt_User_Department_Permission.
        /// </summary>
        private void Department_Permission_Send()
        {
            try
            {
                var ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_myform_yesno_ok).Click += (s, args) =>
                {
                    ad.Dismiss();

                    int index = 1;
                    var result = new BO.Result_BO();
                    var _ob = new BO.LT_User_Location_BO();
                    _ob = Get_Department_Object();
                    _ob._op = 1;
                    if (index != 0)
                    {
                        result = new LT_WebService_Access().Set_Lt_User_Department_Permission(_ob);
                        if (result._Result == true)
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
                        Toast.MakeText(this, result._Message, ToastLength.Long).Show();
                    }
                };
                ad.FindViewById<Button>(Resource.Id.btn_myform_yesno_no).Click += (s, args) =>
                {
                    ad.Dismiss();
                };

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collects company code, entry user id and the trimmed user code into one request; if any
        /// step throws, the catch returns the object with only the fields set so far.
        /// </summary>
        private BO.LT_User_Location_BO Get_Department_Object()
        {
            var _ob = new BO.LT_User_Location_BO();
            try
            {
                _ob._c_code = _me._cc;
                _ob._entry_by = _me._uid.ToString();
                _ob._user_id = tv_user_code.Text.Trim();
                _ob._op = 1;
                // Building the XML last means the request carries the ticks exactly as they stand
                // at the moment Yes is pressed.
                _ob._xml_str = Get_Xml_String_Department();
                
            }
            catch (Exception)
            {
            }
            return _ob;
        }
        /// <summary>
        /// Builds a one-column table of the ticked departments' codes and turns it into XML;
        /// unticked entries are skipped, so with nothing ticked the table has no rows.
        /// </summary>
        private string Get_Xml_String_Department()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("_c"));
            int i = 0;
            foreach (var item in list_location)
            {
                if (item._has_access == true)
                {
                    // Each ticked entry adds a row and then writes its code at index i, which
                    // counts only ticked entries, so row indexes stay packed: with three entries
                    // where the second and third are ticked, rows 0 and 1 hold their codes.
                    dt.Rows.Add(1);
                    dt.Rows[i]["_c"] = item._dept_uni_code;
                    i = i + 1;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }

        private BO.LT_User_Location_BO Get_Location_Object()
        {
            var _ob = new BO.LT_User_Location_BO();
            try
            {
                _ob._c_code = _me._cc;
                _ob._entry_by = _me._uid.ToString();
                _ob._user_id = tv_user_code.Text.Trim();
                _ob._op = 1;
                _ob._dept_uni_code = "0";
                _ob._xml_str = Get_Xml_String_Location();
              
            }
            catch (Exception)
            {
            }
            return _ob;
        }
        /// <summary>
        /// Same packing as the department version, but the column is named "lc" and holds each
        /// ticked location's _uni_id.
        /// </summary>
        private string Get_Xml_String_Location()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("lc"));
            int i = 0;
            foreach (var item in list_location)
            {
                if (item._has_access == true)
                {
                    dt.Rows.Add(1);
                    // i advances only after a ticked entry's row is written, so it always points
                    // at the row just added.
                    dt.Rows[i]["lc"] = item._uni_id;
                    i = i + 1;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }


    }
}
