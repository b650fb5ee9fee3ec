/*
 * Runs a task assignment screen: the user writes a task, picks a date and chooses officers, then
 * sends, edits or deletes it through the web service. The officer list fetched at start lives in
 * MyStatic_Class._lt_user_basic_all, and each entry's _ha flag marks it as assigned; the list
 * view, its remove buttons and the XML sent to the server all read or change those flags. Add and
 * Edit open search screens with request codes 1 and 2, and OnActivityResult rebuilds the list from
 * the flags or from a loaded task.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Xamarin.Essentials;
using static Android.Widget.AdapterView;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Task_Assign_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        LT_Adapter_User_Task_Assign adapter_listview;
        EditText et_task;
        TextView tv_date;
        TextView tv_unique_id;
        TextView tv_total;
        Button btn_new;
        Button btn_edit;
        Button btn_send;
        Button btn_delete;
        Button btn_undo;
        Button btn_add;
        ListView lv_user;
        DatePickerFragment dialog;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        int _option = 0;
        /// <summary>
        /// Reference number of the task picked on the edit search screen; Populate_Listview(2) uses
        /// it to load that task.
        /// </summary>
        string _ref_no = "";
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.Task_Assign_Transaction);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_title).Text = "TASK ASSIGN ENTRY";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.image));
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_task = FindViewById<EditText>(Resource.Id.et_task);
            tv_unique_id = FindViewById<TextView>(Resource.Id.tv_unique_id);
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);
            lv_user = FindViewById<ListView>(Resource.Id.listview_menu);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_new = FindViewById<Button>(Resource.Id.btn_new);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_add = FindViewById<Button>(Resource.Id.btn_add);
            Initialize_Button();
            FindViewById<RelativeLayout>(Resource.Id.RL_first_focus).RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.linear1new));
                TextInfo _tm = new CultureInfo("en-US", false).TextInfo;
                string my_title = _tm.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_title).Text);
            }
            catch (Exception ex)
            {

            }
        }
        void HandleEvents()
        {
            try
            {
                tv_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_date, 1);
                };
                btn_new.Click += Btn_new_Click;
                btn_edit.Click += Btn_edit_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;
                btn_undo.Click += Btn_Undo_Click;
                btn_add.Click += Btn_add_Click;
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Runs as async void, so the shared officer list stays unset until the web call finishes.
        /// New, Edit and Send all walk that list, so they need it loaded.
        /// </summary>
        async void Initial_View()
        {
            try
            {
                // The task date starts as the user's login date.
                tv_date.Text = _me._login_date;
                BO.LT_User_Location_BO _bo = new BO.LT_User_Location_BO();
                _bo._c_code = _me._cc;
                _bo._uni_id = "0";
                _bo._user_id = _me._uid;
                _bo._dept_uni_code = "0";
                _bo._op = 3;
                // The result goes into the shared static list rather than a field, so every later
                // step reads and flags the same officer objects.
                MyStatic_Class._lt_user_basic_all = await new LT_WebService_Access().Get_LT_User_Info_List_BasedOnAccess(_bo);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Unable to load officer list. " + ex.Message);
            }



        }
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty date opens the picker at today; otherwise it opens at the date already
            // shown.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android gives the month as zero-based, hence the +1; picking March gives monthOfYear
            // 2 and month 3.
            DateTime _dt = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(_dt);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog ad;
                ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                {
                    ad.Dismiss();

                    int fn_option = 1;
                    // A filled unique id means a loaded task, so the send becomes an update (2);
                    // otherwise it is an insert (1).
                    if (tv_unique_id.Text.Trim() != "")
                    {
                        fn_option = 2;
                    }
                    Set_Task_Ins_Upd_Del(fn_option);
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog ad;
                ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to delete ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                {
                    ad.Dismiss();
                    Set_Task_Ins_Upd_Del(3);
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                // All assignment flags are cleared before searching, so a loaded task starts from
                // no officers and Populate_Listview(2) flags only its own ones.
                foreach (BO.LT_User_Basic_BO bo in MyStatic_Class._lt_user_basic_all)
                {
                    bo._ha = false;
                }
                Intent i = new Intent(this, typeof(LT_Task_Assign_Search_Activity));
                i.PutExtra("option", 1);
                StartActivityForResult(i, 2);
            }
            catch (Exception ex)
            {

            }
        }
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }
        private void Btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                Initialize_For_Button_New();
            }
            catch (Exception ex)
            {

            }
        }
        private void Btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(this, typeof(LT_User_Search_Assign_Activity));
                i.PutExtra("option", "3");
                // Request code 1 sends the result to the branch that rebuilds the list from the
                // _ha flags.
                StartActivityForResult(i, 1);
            }
            catch
            {

            }
        }
        public override void OnBackPressed()
        {
            try
            {
                // Confirmation is asked only when there is task text and New is hidden, which is
                // the case in new and edit mode.
                if (et_task.Text.Trim().Length > 0 && btn_new.Visibility == ViewStates.Gone)
                {
                    Android.App.AlertDialog ad;
                    ad = new MyMessageForm().PopUp_YesNo(this, "Back Info", "Your are in transaction mode. Do you want to back ?").Create();
                    ad.Show();
                    ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, c) =>
                    {
                        ad.Dismiss();
                        base.OnBackPressed();
                    };
                    ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, c) =>
                    {
                        ad.Dismiss();
                    };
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
        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Request code 1 is officer selection; 2 is the task search from Edit.
                if (requestCode == 1 && resultCode == Android.App.Result.Ok)
                {
                    _option = data.GetIntExtra("option", 0);
                    Populate_Listview(1);
                }
                else if (requestCode == 2 && resultCode == Android.App.Result.Ok)
                {
                    // Edit mode is set before loading because Invisible_All_Button clears the
                    // form; in the other order the loaded task would be wiped.
                    Initialize_For_Edit();
                    _ref_no = data.GetStringExtra("ref_no");
                    _option = data.GetIntExtra("option", 0);
                    Populate_Listview(2);
                }
            }
            catch (Exception ex)
            {

            }


        }
        /// <summary>
        /// Builds a one-column table "uc" with the id of each flagged officer and hands it to
        /// Get_Xml_String_From_DataTable. Each row is added with a filler value and then
        /// overwritten at index i, which counts only added rows, so flags on officers A and C give
        /// row 0 = A and row 1 = C.
        /// </summary>
        string Get_Xml_String()
        {
            DataTable data = new DataTable();
            data.Columns.Add(new DataColumn("uc"));
            int i = 0;
            foreach (BO.LT_User_Basic_BO bo in MyStatic_Class._lt_user_basic_all)
            {
                if (bo._ha)
                {
                    data.Rows.Add(new object[] { 1 });
                    data.Rows[i]["uc"] = bo._id;
                    i++;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(data);
        }
        /// <summary>
        /// Option 1 shows the officers flagged in the shared list; option 2 loads a saved task by
        /// _ref_no and flags its officers. Each call builds a new adapter and wires its remove
        /// handler again.
        /// </summary>
        async void Populate_Listview(int option)
        {
            try
            {
                if (option == 1 && MyStatic_Class._lt_user_basic_all != null)
                {
                    List<BO.LT_User_Basic_BO> _user_assigned = new List<BO.LT_User_Basic_BO>();
                    foreach (BO.LT_User_Basic_BO bo in MyStatic_Class._lt_user_basic_all)
                    {
                        if (bo._ha)
                        {
                            _user_assigned.Add(bo);
                        }
                    }
                    adapter_listview = new LT_Adapter_User_Task_Assign(this, Resource.Layout.Row_Task_Assign, _user_assigned, 2);
                    lv_user.Adapter = adapter_listview;
                    // Removing an officer drops it from the shown list and clears its flag, so
                    // Get_Xml_String leaves it out on send; with three officers shown, one removal
                    // shows "Total [2]".
                    adapter_listview.ItemButtonClick += (object sender, EventArgs ea) =>
                    {
                        Button _ib = sender as Button;
                        foreach (BO.LT_User_Basic_BO bo in MyStatic_Class._lt_user_basic_all)
                        {
                            if (bo._id == _ib.Tag.ToString())
                            {
                                _user_assigned.Remove(bo);
                                bo._ha = false;
                            }
                        }
                        adapter_listview.NotifyDataSetChanged();
                        tv_total.Text = "List of Officer, Total [" + _user_assigned.Count + "]";
                    };
                    tv_total.Text = "List of Officer, Total [" + _user_assigned.Count + "]";
                }
                if (option == 2 && MyStatic_Class._lt_user_basic_all != null)
                {
                    // The request is keyed by _ref_no with option 2, plus the user id and company
                    // code.
                    BO.LT_Report_BO _rp = new BO.LT_Report_BO();
                    _rp._from_date = "2018-01-01";
                    _rp._to_date = "2018-01-01";
                    _rp._dept_code = "0";
                    _rp._loc_code = "0";
                    _rp._sub_user_id = "0";
                    _rp._user_id = _me._uid.ToString();
                    _rp._cc = _me._cc.ToString();
                    _rp._ref_no = _ref_no;
                    _rp._option = 2;
                    List<BO.LT_Task_BO> _lt = new List<BO.LT_Task_BO>();
                    _lt = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(_rp);
                    // With no rows the method returns and the form stays as Initialize_For_Edit
                    // cleared it.
                    if (_lt == null || _lt.Count == 0)
                    {
                        return;
                    }
                    tv_date.Text = string.Format(_lt[0]._td.ToString(), "yyyy-MM-dd");
                    tv_unique_id.Text = _lt[0]._rfn;
                    et_task.Text = _lt[0]._tm;
                    List<BO.LT_User_Basic_BO> _user_assigned = new List<BO.LT_User_Basic_BO>();
                    // Each task row whose _sid matches an officer id flags that officer; an
                    // officer matched by several rows is added to the shown list once per row.
                    foreach (BO.LT_Task_BO b in _lt)
                    {
                        foreach (BO.LT_User_Basic_BO basic in MyStatic_Class._lt_user_basic_all)
                        {
                            if (b._sid == basic._id)
                            {
                                basic._ha = true;
                                _user_assigned.Add(basic);
                            }
                        }
                    }
                    adapter_listview = new LT_Adapter_User_Task_Assign(this, Resource.Layout.Row_Task_Assign, _user_assigned, 2);
                    lv_user.Adapter = adapter_listview;
                    adapter_listview.ItemButtonClick += (object sender, EventArgs ea) =>
                    {
                        Button _ib = sender as Button;
                        foreach (BO.LT_User_Basic_BO bo in MyStatic_Class._lt_user_basic_all)
                        {
                            if (bo._id == _ib.Tag.ToString())
                            {
                                _user_assigned.Remove(bo);
                                bo._ha = false;
                            }
                        }
                        adapter_listview.NotifyDataSetChanged();
                        tv_total.Text = "List of Officer, Total [" + _user_assigned.Count + "]";
                    };
                    tv_total.Text = "List of Officer, Total [" + _user_assigned.Count + "]";
                }
                // This runs after either branch, and also when neither ran.
                lv_user.NestedScrollingEnabled = true;

            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Resets the fields to their starting state; the adapter is removed, but the officers' _ha
        /// flags are left as they are.
        /// </summary>
        void clear_form()
        {
            try
            {
                tv_date.Text = _me._login_date;
                et_task.Text = "";
                tv_unique_id.Text = "";
                lv_user.Adapter = null;
                tv_total.Text = "Total Officer : 0";
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Checks run in this order, and the first that fails shows a message and stops:
        /// connectivity, a non-empty date, at least 4 characters of trimmed task text (so "  ab  "
        /// fails), and at least one flagged officer. Option 1 inserts, 2 updates and 3 deletes.
        /// </summary>
        async void Set_Task_Ins_Upd_Del(int Option)
        {
            try
            {
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }
                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }
                if (et_task.Text.Trim().Length < 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter task for the officer. Length minimum 4 character.");
                    return;
                }
                BO.LT_Task_BO _details = new BO.LT_Task_BO();
                _details._td = tv_date.Text.Trim();
                _details._id = _me._uid.ToString();
                _details._cc = _me._cc.ToString();
                _details._xml = Get_Xml_String();
                _details._tm = et_task.Text.Trim();
                _details._op = Option.ToString();
                _details._rfn = tv_unique_id.Text.Trim();
                // The result is compared with MyStatic_Class.Default_Xml_String; a match shows the
                // message that no officer is assigned.
                if (_details._xml == MyStatic_Class.Default_Xml_String)
                {
                    new MyMessageForm().Information_Message(this, "Please assign offier for this task.");
                    return;
                }
                BO.Result_BO _rst = new BO.Result_BO();
                _rst = await new LT_WebService_Access().Set_LT_Task_Assign_Ins_Upd_Del(_details);
                // On success the screen goes back to idle mode. On failure a delete shows the
                // server's message, while a send shows a fixed text.
                if (_rst._Result)
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record send Successfully.");
                    }
                    Initialize_Button();
                }
                else
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Information_Message(this, _rst._Message);
                    }
                    else
                    {
                        new MyMessageForm().Information_Message(this, "Record Send Failure.");
                    }

                }
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Record Send Failure. " + ex.Message);
            }
        }
        /// <summary>
        /// Hides the five mode buttons and clears the form, so every mode switch also resets the
        /// fields. Add is not hidden; its Enabled state is set per mode.
        /// </summary>
        void Invisible_All_Button()
        {
            btn_new.Visibility = ViewStates.Gone;
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            clear_form();
        }
        /// <summary>
        /// Idle mode shows only New and Edit and turns Add off.
        /// </summary>
        void Initialize_Button()
        {
            Invisible_All_Button();
            btn_new.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_add.Enabled = false;
            clear_form();
        }
        /// <summary>
        /// New mode shows Undo and Send, turns on Add and task entry, and clears every officer flag
        /// so a new task starts with none assigned.
        /// </summary>
        void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            btn_add.Enabled = true;
            et_task.Enabled = true;
            clear_form();
            foreach (BO.LT_User_Basic_BO bo in MyStatic_Class._lt_user_basic_all)
            {
                bo._ha = false;
            }
        }
        /// <summary>
        /// Edit mode shows Undo, Edit, Delete and Send; it leaves Add's Enabled state and the
        /// officer flags unchanged.
        /// </summary>
        void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
    }
}
