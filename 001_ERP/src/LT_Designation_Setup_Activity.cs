/*
 * Runs a screen where the user views, adds, edits and deletes designations, each with a name and a
 * status code, and sends every change to a web service. The list is fetched on a background thread
 * and bound on the UI thread; tapping a row copies it into the form. Get_User_Object builds the
 * record to send from the form. An empty unique-code label means a new entry and a filled one
 * means a loaded record. After a successful send or delete, _is_modified makes the back button
 * reload the shared static data before the screen can be left.
 */
using Android.App;
using Android.OS;
using System;
using Android.Widget;
using System.Collections.Generic;
using System.Threading.Tasks;
using BO;
using System.Threading;
using Android.Views;
using Android.Graphics;

namespace ERP
{
    [Activity(Label = "Designation Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Designation_Setup_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews with the signed-in user's row from the local database; its _uid
        /// and _cc go into every request and _has_access_mm picks the reload mode on back.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        #region Views
        ListView lv_designation = null;
        Spinner spinner_status = null;
        SpinnerAdapterCommon adapter = null;
        /// <summary>
        /// Status list used to turn a tapped row's _status code into a spinner position, so it must
        /// be in the same order as the spinner items.
        /// </summary>
        List<BO.Master_BO> list_status = null;

        TextView tv_unique_code = null;
        EditText et_name = null;
        TextView tv_total_items = null;
        Button btn_delete = null;
        #endregion
        Adapter_Listview_Designation adapter_listview;
        /// <summary>
        /// Holds the rows last fetched by Populate_ListView; a tapped row is read by its position
        /// here, so it must match what the adapter shows.
        /// </summary>
        List<BO.LT_Designation_BO> list_dept = new List<BO.LT_Designation_BO>();
        Android.Widget.Button btn_send, btn_undo;
        /// <summary>
        /// Set after a successful send or delete and checked by OnBackPressed to decide whether
        /// static data must be reloaded first.
        /// </summary>
        bool _is_modified;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_lt_designation_setup);
            // View lookup must come first, because Initial_View and HandleEvents use the fields it
            // fills.
            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                Android.Widget.TextView title_txt = FindViewById<Android.Widget.TextView>(Resource.Id.main_title_bar_id);
                title_txt.Text = "DESIGNATION SETUP";
                Android.Widget.ImageView img = FindViewById<Android.Widget.ImageView>(Resource.Id.main_title_bar_back_id);
                new MyCommon_BLL().Set_Login_User_Image(img);
                tv_unique_code = FindViewById<TextView>(Resource.Id.lt_desig_set_uni_id);
                et_name = FindViewById<EditText>(Resource.Id.lt_desig_set_name);
                spinner_status = FindViewById<Spinner>(Resource.Id.lt_desig_set_status);
                tv_total_items = FindViewById<TextView>(Resource.Id.lt_desig_set_total_msg);
                lv_designation = FindViewById<ListView>(Resource.Id.lt_desig_set_lv);
                btn_delete = FindViewById<Button>(Resource.Id.lt_desig_set_del);
                btn_send = FindViewById<Button>(Resource.Id.lt_attendance_type_btn_send);
                btn_undo = FindViewById<Button>(Resource.Id.lt_attendance_type_btn_undo);
                Android.Widget.RelativeLayout lyt_rajpara = (Android.Widget.RelativeLayout)FindViewById(Resource.Id.l1);
                // Giving focus to the container keeps the first focus away from the input fields
                // when the screen opens.
                lyt_rajpara.RequestFocus();
                // A failure while colouring the title bar is caught here, so the view fields found
                // above stay set.
                try
                {
                    MyTheme mytheme = new MyTheme();
                    Android.Widget.LinearLayout lyt_base = FindViewById<Android.Widget.LinearLayout>(Resource.Id.main_title_bar_base_id);
                  mytheme.Set_Actionbar_Background_Color(lyt_base);
                    string convert = title_txt.Text;
                    var cultureInfo = new System.Globalization.CultureInfo("en-US");
                    cultureInfo.TextInfo.ToTitleCase(convert);
                }
                catch (Exception ex)
                { }
            }
            catch (Exception ex)
            { }
        }

        private void Initial_View()
        {
            try
            {
                LT_Load_Spinner status = new LT_Load_Spinner();
                status.Load_Status(this, spinner_status);
                TempDatabase_Update obj_temp = new TempDatabase_Update();
                list_status = obj_temp.Get_Status_List();
                Clear_View();
                // Starts in new-entry mode: there is no loaded record to delete, so only Undo and
                // Send are shown.
                btn_delete.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                Populate_ListView(1);
            }
            catch (Exception ex)
            { }
        }
        private void HandleEvents()
        {
            btn_delete.Click += Button_btn_delete_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_send.Click += Btn_send_Click;
            lv_designation.ItemClick += Lv_designation_ItemClick;
        }
        private void Lv_designation_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // A typed name with no unique code means an unsaved new entry; loading a row would
                // overwrite it, so the user must press Undo first.
                if (et_name.Text.Trim() != "" && tv_unique_code.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
                    return;
                }
                Clear_View();
                BO.LT_Designation_BO bo = new BO.LT_Designation_BO();
                bo = list_dept[e.Position];
                et_name.Text = bo._name;
                tv_unique_code.Text = bo._uni_id + "";
                et_name.Text = bo._name;
                // Finds the status whose code equals the row's _status; if none matches, the
                // spinner keeps its current choice.
                for (int i = 0; i < list_status.Count; i++)
                {
                    if (bo._status.Equals(list_status[i]._Code))
                    {
                        spinner_status.SetSelection(i);
                        break;
                    }
                }
                btn_delete.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                btn_delete.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch
            { }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                MyMessageForm msg = new MyMessageForm();
                AlertDialog ad = msg.PopUp_YesNo(this, "Save Info", "Do you want to send?").Create();
                ad.Show();
                // Everything after confirmation runs in this handler; the method itself returns as
                // soon as the dialog is shown.
                ad.FindViewById<Button>(Resource.Id.id_btn_yes).Click += delegate
                {
                    ad.Dismiss();
                    bool is_correct = true;
                    BO.Result_BO result = new BO.Result_BO();
                    BO.LT_Designation_BO bo_header = new BO.LT_Designation_BO();
                    bo_header = Get_User_Object();
                    // Only the name is checked; an empty name is reported as a toast and nothing
                    // is sent.
                    if (bo_header._name == "")
                    {
                        result._Message = "Please enter designation name.";
                        is_correct = false;
                    }
                    if (is_correct)
                    {
                        LT_WebService_Access wba = new LT_WebService_Access();
                        // The same service call serves insert, update and delete; the _op set by
                        // Get_User_Object selects the action.
                        result = wba.Set_Lt_Designation_Ins_Upd_Del(bo_header);
                        if (result._Result)
                        {
                            _is_modified = true;
                            Populate_ListView(2);
                            msg.Succesfull_Message(this, result._Message);
                            // Clicking Undo clears the form and hides Delete, returning the screen
                            // to new-entry mode after the list reload has started.
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            msg.Failure_Message(this, result._Message);
                            return;
                        }
                    }
                    else
                    {
                        msg.Information_Message_Toast(this, result._Message);
                    }
                };
                ad.FindViewById<Button>(Resource.Id.id_btn_no).Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            { }
        }
        private void Button_btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                MyMessageForm msg = new MyMessageForm();
                AlertDialog ad = msg.PopUp_YesNo(this, "Info", "Do you want to delete?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.id_btn_yes).Click += delegate
                {
                    ad.Dismiss();
                    bool is_correct = true;
                    BO.Result_BO result = new BO.Result_BO();
                    BO.LT_Designation_BO bo_header = new BO.LT_Designation_BO();
                    bo_header = Get_User_Object();
                    // Overrides the 1 or 2 from Get_User_Object; the record is chosen by the
                    // unique code in the form.
                    bo_header._op = 3;
                    // The name is also required here, so a delete goes ahead only while a loaded
                    // row's name is still in the field.
                    if (bo_header._name == "")
                    {
                        result._Message = "Please enter designation name.";
                        is_correct = false;
                    }
                    if (is_correct)
                    {
                        LT_WebService_Access wba = new LT_WebService_Access();
                        result = wba.Set_Lt_Designation_Ins_Upd_Del(bo_header);
                        if (result._Result)
                        {
                            _is_modified = true;
                            Populate_ListView(2);
                            msg.Succesfull_Message(this, result._Message);
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            msg.Failure_Message(this, result._Message);
                            return;
                        }
                    }
                    else
                    {
                        msg.Information_Message_Toast(this, result._Message);
                    }
                };
                ad.FindViewById<Button>(Resource.Id.id_btn_no).Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            { }
        }
        public override void OnBackPressed()
        {
            try
            {
                // While data has changed, this press does not leave the screen; it reloads the
                // static data, and because the flag is then cleared, the next press calls the base
                // method.
                if (_is_modified)
                {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    try
                    {
                        prodialog.Show();
                        new Thread(new ThreadStart(async delegate
                        {
                            try
                            {
                                _is_modified = false;
                                TempDatabase_Update temp = new TempDatabase_Update();
                                // Users with _has_access_mm equal to "1" get mode 2 of
                                // Load_Initial_Static_Variable; all others get mode 1.
                                if (_me._has_access_mm == "1")
                                    temp.Load_Initial_Static_Variable(2);
                                else
                                    temp.Load_Initial_Static_Variable(1);
                            }
                            catch (Exception ex)
                            {
                            }
                            prodialog.Dismiss();
                        })).Start();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                base.OnBackPressed();
            }
        }
        /// <summary>
        /// Only the name and unique code are cleared; the status spinner keeps its selection.
        /// </summary>
        private void Clear_View()
        {
            et_name.Text = "";
            tv_unique_code.Text = "";
        }

        /// <summary>
        /// The record is built from the form: an empty unique code gives _op 1, and a loaded one
        /// gives _op 2. If a step throws, the fields after it keep the values of the new object.
        /// </summary>
        private BO.LT_Designation_BO Get_User_Object()
        {
            BO.LT_Designation_BO bo_header = new BO.LT_Designation_BO();
            try
            {
                bo_header._uni_id = tv_unique_code.Text.Trim();
                bo_header._name = et_name.Text.Trim();
                TempDatabase_Update t_db = new TempDatabase_Update();
                List<BO.Master_BO> list = t_db.Get_Status_List();
                // The spinner position indexes a freshly read status list, so this relies on it
                // being ordered like the spinner's items.
                BO.Master_BO obj_ddl = list[spinner_status.SelectedItemPosition];
                bo_header._status = obj_ddl._Code;
                bo_header._user_id = _me._uid;
                bo_header._c_code = _me._cc;
                bo_header._op = tv_unique_code.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception ex)
            {
            }
            return bo_header;
        }
        /// <summary>
        /// The request asks for unique id "0" with _op 2 under the user's company code; the
        /// returned list replaces list_dept before the adapter is rebuilt on the UI thread.
        /// </summary>
        private async Task Populate_ListView(int option)
        {
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        BO.LT_Designation_BO bo_header = new BO.LT_Designation_BO();
                        bo_header._uni_id = "0";
                        bo_header._c_code = _me._cc;
                        bo_header._op = 2;
                        LT_WebService_Access webservice_access = new LT_WebService_Access();
                        List<BO.LT_Designation_BO> Pendinglist = await webservice_access.Get_Lt_Designation_Info(bo_header);
                        list_dept = Pendinglist;
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // A null result leaves the previous adapter and count text in
                                // place; the progress dialog is dismissed either way.
                                if (list_dept != null)
                                {
                                    adapter_listview = new Adapter_Listview_Designation(this, Resource.Layout.layout_lt_master_team_l7_item_click, list_dept, 2);
                                    lv_designation.Adapter = adapter_listview;
                                    tv_total_items.Text = "List of Designation, Total [" + list_dept.Count + "]";
                                }
                                lv_designation.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex)
                            {
                            }
                            prodialog.Dismiss();
                        });
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() => prodialog.Dismiss());
                    }
                })).Start();
            }
            catch
            { }
        }
    }
}
