/*
 * Shows the detail list behind one dashboard tile, chosen by the JSON selection the caller puts in
 * the intent under the key "LT_Dashboard_Single_BO". The matching list is fetched from the web
 * service on a background thread and bound to one ListView through one of five adapters, chosen by
 * _op1. Collection, total_visit, traveling and bill views only list rows and hide the notification
 * controls. Task views and the default officer view also let the user filter by name or id, tick
 * rows singly or all at once, and send the typed message to the ticked rows. Whichever of _list_db
 * and _list_task is non-empty decides what search, select-all and recipient building act on.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content;
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Locations;
using System.Threading;
using Android.Content.Res;
using static Android.Widget.SearchView;

namespace ERP
{
    /// <summary>
    /// Declaring ScreenSize and Orientation as handled changes means a rotation does not recreate
    /// the activity, so the fetched lists, the ticks and the typed message survive it without being
    /// reloaded.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Dashboard_All_Detail_Activity : Activity
    {
        /// <summary>
        /// Filled from the local database in FindViews. Its _uid and _cc are sent with every web
        /// request and with the notification, so they must be loaded before Initial_View starts the
        /// fetch.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// The selection deserialized in OnCreate. _op1 picks which data set is fetched and which
        /// adapter shows it, _frd, _tod, _dept and _loc filter the request, and _op and _op2 are
        /// handed to the officer and task adapters.
        /// </summary>
        BO.LT_Dashboard_Single_BO _dash_bo_single = new BO.LT_Dashboard_Single_BO();
        LT_Adapter_Listview_Dashboard_Officer adapter_officer; LT_Adapter_Listview_Customer_Visit adapter_customer_visit; LT_Adapter_Listview_Bill adapter_bill;
        LT_Adapter_Listview_Travelling adapter_traveling; LT_Adapter_Listview_Dashboard_Task adapter_task;
        LinearLayout layout_notification; SearchView sv_user; TextView tv_selectall; TextView tv_total_task;
        EditText et_notification; CheckBox chk_box_all; Button btn_send; ListView lv_user;
        /// <summary>
        /// Each full list is paired with a current list that the adapter shows. Search replaces
        /// only the current list and keeps the full one, so clearing the query brings every row
        /// back. Filtered lists hold the same row objects as the full list, so a row's _ha tick is
        /// shared between them.
        /// </summary>
        List<BO.LT_Task_BO> _list_tbo = new List<BO.LT_Task_BO>(); List<BO.LT_Task_BO> list_user_current = new List<BO.LT_Task_BO>(); List<BO.LT_Dashboard_Detail_BO> _list_db = new List<BO.LT_Dashboard_Detail_BO>();
        List<BO.LT_Visit_BO> _list_customer_visit = new List<BO.LT_Visit_BO>(); List<BO.LT_Bill_BO> _list_bill = new List<BO.LT_Bill_BO>();
        List<BO.LT_Travelling_BO> _list_traveling = new List<BO.LT_Travelling_BO>(); List<BO.LT_Task_BO> _list_task = new List<BO.LT_Task_BO>();
        List<BO.LT_Task_BO> _list_task_current = new List<BO.LT_Task_BO>(); List<BO.LT_Dashboard_Detail_BO> _list_current_db = new List<BO.LT_Dashboard_Detail_BO>(); 
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Dashboard_Officer);
            // Runs before FindViews because FindViews writes _title into the header, and
            // Initial_View branches on _op1.
            _dash_bo_single = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Dashboard_Single_BO>(Intent.GetStringExtra("LT_Dashboard_Single_BO"));
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            try
            {
                // Everything below sits in one try, so an exception part way leaves the later view
                // fields null. HandleEvents and Initial_View would then fail inside their own try
                // blocks and leave the screen unwired.
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_list_title).Text = _dash_bo_single._title;
                layout_notification = FindViewById<LinearLayout>(Resource.Id.layout_notification); sv_user = FindViewById<SearchView>(Resource.Id.sv_user);
                tv_selectall = FindViewById<TextView>(Resource.Id.tv_selectall); tv_total_task = FindViewById<TextView>(Resource.Id.tv_total_task);
                lv_user = FindViewById<ListView>(Resource.Id.lv_user); et_notification = FindViewById<EditText>(Resource.Id.et_notification);
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_list_select_all);
                et_notification.Hint = "Write notification by english or your own language";
                // The send button is shown here by default. Initial_View hides it again for the
                // four read-only views.
                sv_user.SetQueryHint("Search by Officer name or user id"); btn_send = FindViewById<Button>(Resource.Id.btn_send); btn_send.Visibility = ViewStates.Visible;
                FindViewById<RelativeLayout>(Resource.Id.layout_main).RequestFocus();
                // A failure while theming the action bar is caught on its own, so it does not
                // affect the view lookups above, which have already run.
                try { new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.layout_actionbar));
                    new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_list_title).Text);
                } catch (Exception) { }
            }
            catch (Exception) { }
        }
        private void HandleEvents()
        {
            try
            {
                // Run after FindViews, because each line subscribes to a view field that FindViews
                // fills.
                btn_send.Click += Btn_send_Click;
                sv_user.QueryTextChange += SearchView_QueryTextChange;
                chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            }
            catch (Exception) { }
        }
        private async void Initial_View()
        {
            // These four _op1 values use read-only row adapters, so the search box, select-all,
            // message box and send button are hidden. Task views and the default officer view keep
            // all of them.
            try { if (_dash_bo_single._op1 == MyEnum.Dashboard.collection.ToString() || _dash_bo_single._op1 == MyEnum.Dashboard.total_visit.ToString() || _dash_bo_single._op1 == MyEnum.Dashboard.traveling.ToString() 
                    || _dash_bo_single._op1 == MyEnum.Dashboard.bill.ToString())
                { layout_notification.Visibility = ViewStates.Gone; chk_box_all.Visibility = ViewStates.Gone; btn_send.Visibility = ViewStates.Gone; sv_user.Visibility = ViewStates.Gone; tv_selectall.Visibility = ViewStates.Gone; }
                // Returns at once; the list and the total are filled later, from the UI-thread
                // callback inside Populate_Listview.
                Populate_Listview();
            } catch (Exception) { }
        }
        private void SearchView_QueryTextChange(object sender, QueryTextChangeEventArgs e)
        {
            try
            {
                // The officer list takes priority. The task list is searched only when no officer
                // rows were loaded, which matches the way Populate_Listview fills at most one of
                // the two lists.
                if (_list_db.Count > 0)
                {
                    // A fresh adapter is built on each keystroke rather than filtering the
                    // existing one, so the ListView always shows exactly the current list.
                    _list_current_db = FindInsideHadithsList(e.NewText);
                    adapter_officer = new LT_Adapter_Listview_Dashboard_Officer(this, Resource.Layout.LT_Listview_Dashboard_Officer_Designe, _list_current_db, _dash_bo_single._op);
                    lv_user.Adapter = adapter_officer;
                }
                else if (_list_task.Count > 0)
                {
                    _list_task_current = FindInsideHadithsList_Task(e.NewText);
                    adapter_task = new LT_Adapter_Listview_Dashboard_Task(this, Resource.Layout.LT_Listview_Dashboard_Task_Designe, _list_task_current, _dash_bo_single._op2);
                    lv_user.Adapter = adapter_task;
                }
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception) { }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            // The send goes ahead only from the Yes button. Option 1 becomes the notification's
            // _op value.
            try{AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send notification ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yesno_yes).Click +=
                  delegate { ad.Dismiss(); int Option = 1; Set_Notification(Option); };
                ad.FindViewById<Button>(Resource.Id.btn_yesno_no).Click += delegate { ad.Dismiss(); }; 
            }
            
            catch (Exception) { }
        }

        public override void OnBackPressed()
        {
            // Confirmation is asked only when the message box holds non-blank text, so an untyped
            // screen closes at once. Any exception falls back to a plain back press, so the user
            // is never stuck on the screen.
            try{if (et_notification.Text.Trim().Length > 0){AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Back Info",
                            "Your are in transaction mode. Do you want to back ?").Create();
                        ad.Show();
                        ad.FindViewById<Button>(Resource.Id.btn_yesno_yes).Click += delegate { ad.Dismiss(); base.OnBackPressed(); };
                        ad.FindViewById<Button>(Resource.Id.btn_yesno_no).Click += delegate { ad.Dismiss(); };}
                else{base.OnBackPressed();}}
            catch (Exception) { base.OnBackPressed(); }
        }

        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                // Applies the checkbox state to every row currently shown, not to the full list.
                // With a filter active, ticking "all" marks only the matching rows. Unticking
                // clears only those rows and leaves hidden ticks in place.
                bool galo = chk_box_all.Checked;
                if(_list_db.Count>0)
                {int dd = 0; foreach (BO.LT_Dashboard_Detail_BO hr in _list_current_db){_list_current_db[dd]._ha = galo; hr._ha = galo; dd = dd + 1;}
                    adapter_officer = new LT_Adapter_Listview_Dashboard_Officer(this, Resource.Layout.LT_Listview_Dashboard_Officer_Designe, _list_current_db, _dash_bo_single._op);
                    lv_user.Adapter = adapter_officer;tv_total_task.Text = "Total List : " + _list_current_db.Count.ToString(); }
                // Not an else, unlike the search handler. It still touches only one list, because
                // at most one of _list_db and _list_task is filled.
                if (_list_task.Count > 0)
                { int dd = 0; foreach (BO.LT_Task_BO hr in _list_task_current) { _list_task_current[dd]._ha = galo; hr._ha = galo; dd = dd + 1; }
                    adapter_task = new LT_Adapter_Listview_Dashboard_Task(this, Resource.Layout.LT_Listview_Dashboard_Task_Designe, _list_task_current, _dash_bo_single._op2);
                    lv_user.Adapter = adapter_task; tv_total_task.Text = "Total List : " + _list_task.Count.ToString();
                }
            }
            catch (Exception) { }
        }

        List<BO.LT_Dashboard_Detail_BO> FindInsideHadithsList(string text)
        { 
            // Returns a filtered list when the query is non-empty. An empty or null query, or an
            // exception, returns _list_db itself rather than a copy. The search handler then shows
            // the full list again.
            List<BO.LT_Dashboard_Detail_BO> tempList = new List<BO.LT_Dashboard_Detail_BO>();
            try
            { tempList = _list_db; List<BO.LT_Dashboard_Detail_BO> result = new List<BO.LT_Dashboard_Detail_BO>();
            if (text != null && text.Length > 0)
            {foreach (BO.LT_Dashboard_Detail_BO hadith in tempList){if (hadith != null) {text = text.ToLower();
                        try { if ((hadith._nm + " " + hadith._id).ToLower().Contains(text)) { result.Add(hadith); } } catch { } } }
            return result;}}catch { }
            return tempList;}
        /// <summary>
        /// Same matching as FindInsideHadithsList, applied to _snm and _sid of the task rows. An
        /// empty query returns _list_task itself.
        /// </summary>
        List<BO.LT_Task_BO> FindInsideHadithsList_Task(string text){
            List<BO.LT_Task_BO> tempList = new List<BO.LT_Task_BO>();
            try
            { tempList = _list_task; List<BO.LT_Task_BO> result = new List<BO.LT_Task_BO>();
            if (text != null && text.Length > 0)
            {foreach (BO.LT_Task_BO hadith in tempList){if (hadith != null){text = text.ToLower();
                        try { if ((hadith._snm + " " + hadith._sid).ToLower().Contains(text)) { result.Add(hadith); } } catch { }}}
            return result;}}catch { }
            return tempList;}

        string Get_Xml_String()
        {
            // Builds a one-column table "uc" of the ids of every ticked row in the full lists, so
            // rows hidden by the current search still count. Each row is added with a placeholder
            // value, and the id is then written at index ct. ct is shared by both loops, so task
            // ids would follow officer ids.
            System.Data.DataTable dtbl = new System.Data.DataTable(); dtbl.Columns.Add(new System.Data.DataColumn("uc")); int ct = 0;
            try{if (_list_db.Count > 0)
                {foreach (BO.LT_Dashboard_Detail_BO ddb in _list_db){if (ddb._ha){ dtbl.Rows.Add(new object[] { 1 }); dtbl.Rows[ct]["uc"] = ddb._id; ct = ct + 1;}}}}catch (Exception) { }
            try{if (_list_task.Count > 0)
                {foreach (BO.LT_Task_BO ddb in _list_task){if (ddb._ha){dtbl.Rows.Add(new object[] { 1 });dtbl.Rows[ct]["uc"] = ddb._sid;ct = ct + 1;}}}}catch (Exception) { }
            // Set_Notification compares this XML with MyStatic_Class.Default_Xml_String and stops
            // the send when they are equal.
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dtbl);
        }
        private async void Populate_Listview()
        {
            try
            {
                // The dialog is shown on the UI thread before the worker starts. The worker
                // dismisses it after the fetch, whether the fetch succeeds or throws.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The web calls run off the UI thread. The async lambda returns to ThreadStart
                    // at its first await, so the thread itself ends early and the rest continues
                    // as a continuation. Each branch below fills only its own list.
                    new Thread(new ThreadStart(async () =>
                    {
                        try
                        {
                            if (_dash_bo_single._op1 == MyEnum.Dashboard.collection.ToString() || _dash_bo_single._op1 == MyEnum.Dashboard.total_visit.ToString())
                            {
                                BO.LT_Visit_BO visit_bo = new BO.LT_Visit_BO();
                                visit_bo._frd = _dash_bo_single._frd; visit_bo._tod = _dash_bo_single._tod; visit_bo._dept = _dash_bo_single._dept;
                                visit_bo._loc = _dash_bo_single._loc; visit_bo._suid = "0"; visit_bo._uid = _me._uid.ToString(); visit_bo._cc = _me._cc.ToString();
                                // Collection and total_visit share the visit service and differ
                                // only in _op: collection sends "5", and total_visit overrides it
                                // to "3" on the next line.
                                visit_bo._ref = "0"; visit_bo._op = "5";
                                if (_dash_bo_single._op1 == MyEnum.Dashboard.total_visit.ToString()) { visit_bo._op = "3"; }
                                _list_customer_visit = await new LT_WebService_Access().Get_Lt_Customer_Visit_Info(visit_bo);
                            }
                            else if(_dash_bo_single._op1 == MyEnum.Dashboard.bill.ToString())
                            {
                                BO.LT_Bill_BO bill_bo = new BO.LT_Bill_BO();
                                bill_bo._frd = _dash_bo_single._frd; bill_bo._tod = _dash_bo_single._tod; bill_bo._dept = _dash_bo_single._dept;
                                bill_bo._loc = _dash_bo_single._loc; bill_bo._suid = "0"; bill_bo._uid = _me._uid.ToString(); bill_bo._cc = _me._cc.ToString();
                                bill_bo._ref = "0"; bill_bo._op = "3";
                                _list_bill = await new LT_WebService_Access().Get_Lt_Bill_Info(bill_bo);
                            }
                            else if (_dash_bo_single._op1 == MyEnum.Dashboard.traveling.ToString())
                            {
                                BO.LT_Report_BO report_bo = new BO.LT_Report_BO();
                                report_bo._from_date = _dash_bo_single._frd; report_bo._to_date = _dash_bo_single._tod; report_bo._dept_code = _dash_bo_single._dept;
                                report_bo._loc_code = _dash_bo_single._loc; report_bo._sub_user_id = "0"; report_bo._user_id = _me._uid.ToString(); report_bo._cc = _me._cc.ToString();
                                report_bo._ref_no = "0"; report_bo._option = 2; _list_traveling = await new LT_WebService_Access().Get_Lt_User_Travelling_Info(report_bo);
                            }
                            else if (_dash_bo_single._op1 == MyEnum.Dashboard.task_single_own.ToString() || _dash_bo_single._op1 == MyEnum.Dashboard.task_single_assign.ToString())
                            {
                                BO.LT_Report_BO report_bo = new BO.LT_Report_BO(); report_bo._from_date = _dash_bo_single._frd; report_bo._to_date = _dash_bo_single._tod;
                                report_bo._dept_code = _dash_bo_single._dept; report_bo._loc_code = _dash_bo_single._loc; report_bo._sub_user_id = "0";
                                report_bo._user_id = _me._uid.ToString(); report_bo._cc = _me._cc.ToString(); report_bo._ref_no = "0";
                                // The task option comes from the selection's _op string, converted
                                // by Convert_Integer_Value. _op1 then decides between the own-task
                                // and assigned-task services.
                                report_bo._option = new MyCommon_BLL().Convert_Integer_Value(_dash_bo_single._op); report_bo._op1 = MyEnum.LT_Activity_Options.task_single_own.ToString();
                                report_bo._op2 = MyEnum.LT_Activity_Options.task_done.ToString();
                                if (_dash_bo_single._op1 == MyEnum.Dashboard.task_single_own.ToString())
                                {_list_task = await new LT_WebService_Access().Get_Lt_Task_Own_Info(report_bo);}
                                else
                                {_list_task = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(report_bo);}
                                // The current list aliases the full list, so search and select-all
                                // start from every task.
                                _list_task_current = _list_task;
                            }
                            else
                            {
                                // Any _op1 not matched above falls here, and the whole selection
                                // object is sent as the request.
                                _list_db = await new LT_WebService_Access().Get_Lt_Dashboard_All_Detail(_dash_bo_single);
                            }
                            // Adapters and views may only be touched on the UI thread, so binding
                            // is posted there. Only the branch matching _op1 binds anything. A
                            // null list, which can follow a failed fetch, leaves the ListView
                            // empty.
                            RunOnUiThread(() =>
                            {
                                // Each view type is bound in its own try, so an exception in one
                                // does not skip the later checks.
                                try { if (_dash_bo_single._op1 == MyEnum.Dashboard.collection.ToString() || _dash_bo_single._op1 == MyEnum.Dashboard.total_visit.ToString())
                                    { if (_list_customer_visit != null)
                                        {adapter_customer_visit = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.LT_Listview_Customer_Visit_Detail_Designe, _list_customer_visit, 2); 
                                            lv_user.Adapter = adapter_customer_visit; tv_total_task.Text = "Total List : " + _list_customer_visit.Count.ToString();
                                        } } }catch { }
                                try{if (_dash_bo_single._op1 == MyEnum.Dashboard.bill.ToString())
                                    {if (_list_bill != null)
                                        {
                                            adapter_bill = new LT_Adapter_Listview_Bill(this, Resource.Layout.LT_Listview_Dashboard_Bill_Designe, _list_bill, 2); 
                                            lv_user.Adapter = adapter_bill;tv_total_task.Text = "Total List : " + _list_bill.Count.ToString();}}}catch { }
                                try
                                {
                                    if (_dash_bo_single._op1 == MyEnum.Dashboard.traveling.ToString())
                                    {
                                        if (_list_traveling != null)
                                        {
                                            adapter_traveling = new LT_Adapter_Listview_Travelling(this, Resource.Layout.LT_Listview_Travelling_User_Designe, _list_traveling, 2);
                                            lv_user.Adapter = adapter_traveling; tv_total_task.Text = "Total List : " + _list_traveling.Count.ToString();
                                        }
                                    }
                                }
                                catch { }
                                try
                                {
                                    if (_dash_bo_single._op1 == MyEnum.Dashboard.task_single_own.ToString() || _dash_bo_single._op1 == MyEnum.Dashboard.task_single_assign.ToString())
                                    {
                                        if (_list_task != null)
                                        {
                                            adapter_task = new LT_Adapter_Listview_Dashboard_Task(this, Resource.Layout.LT_Listview_Dashboard_Task_Designe, _list_task, _dash_bo_single._op2);
                                            lv_user.Adapter = adapter_task; tv_total_task.Text = "Total List : " + _list_task.Count.ToString();
                                        }
                                    }
                                }
                                catch { }
                                try
                                {
                                    // This is the negation of every named case above, so it
                                    // mirrors the fetch's final else and binds the officer rows.
                                    // _list_current_db is set to the same list, so search and
                                    // select-all start from all officers.
                                    if (_dash_bo_single._op1 != MyEnum.Dashboard.collection.ToString() && _dash_bo_single._op1 != MyEnum.Dashboard.total_visit.ToString() && _dash_bo_single._op1 != MyEnum.Dashboard.bill.ToString() && _dash_bo_single._op1 != MyEnum.Dashboard.traveling.ToString() && _dash_bo_single._op1 != MyEnum.Dashboard.task_single_own.ToString() && _dash_bo_single._op1 != MyEnum.Dashboard.task_single_assign.ToString())
                                    {
                                        if(_list_db != null)
                                        {
                                            _list_current_db = _list_db;
                                            adapter_officer = new LT_Adapter_Listview_Dashboard_Officer(this, Resource.Layout.LT_Listview_Dashboard_Officer_Designe, _list_db, _dash_bo_single._op);
                                            lv_user.Adapter = adapter_officer; tv_total_task.Text = "Total List : " + _list_db.Count.ToString();
                                        }
                                    }
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch { }
                            });
                        }
                        catch { }
                        // Runs after the UI binding has been posted, but not necessarily after it
                        // has finished. The dialog can close a moment before the list appears.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch { }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The checks run in order and each returns early with a message: connectivity, then
        /// message length, then recipients. Only then is the notification posted. The reply's
        /// _Result picks a success or an information popup, and both show the server's _Message.
        /// </summary>
        private async void Set_Notification(int Option)
        {
            try
            {   if (!new MyCommon_BLL().isInternetAviable(this)){new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);return;}
                // The message is measured after trimming, so "  hi  " counts as 2 characters and
                // is rejected; the minimum is 4.
                if (et_notification.Text.Trim().Length < 4)
                {new MyMessageForm().Information_Message(this, "Please enter notification. Length minimum 4 character.");return;}
                BO.LT_Notification_BO notification_bo = new BO.LT_Notification_BO();notification_bo._uid = _me._uid.ToString();notification_bo._cc = _me._cc.ToString();
                // The recipients come from the ticked rows through Get_Xml_String. The _fr value
                // is fixed at "4", and _op carries the option passed in from the Yes button.
                notification_bo._xml = Get_Xml_String(); notification_bo._mes = et_notification.Text.Trim(); notification_bo._fr = "4"; notification_bo._op = Option.ToString();
                if (notification_bo._xml == MyStatic_Class.Default_Xml_String){new MyMessageForm().Information_Message(this, "Please assign offier for notification.");return;}
                BO.Result_BO result_bo = new BO.Result_BO();result_bo = await new LT_WebService_Access().Set_Lt_Notification_Info(notification_bo);
                if (result_bo._Result) { new MyMessageForm().Succesfull_Message(this, result_bo._Message); }
                else{new MyMessageForm().Information_Message(this, result_bo._Message);}}
            catch (Exception) { }
        }
    }
}
