using System.Linq;
using BO;
using Newtonsoft.Json;
using Xunit;

namespace ERP.Tests
{
    /// <summary>Attendance, tasks, bills and vehicle logs: each screen through the device host.</summary>
    public class AttendanceTaskTests
    {
        static string Today => DateTime.Now.ToString("yyyy-MM-dd");
        static string Yesterday => DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        const string Ben = "1002";

        /// <summary>Registers the company, adds the officer Ben Field (1002), lets seed post records, then signs in as user.</summary>
        static Session SignedIn(Action<LT_WebService_Access> seed = null, string user = Session.Admin)
        {
            var s = new Session();
            s.Register();
            var ws = new LT_WebService_Access();
            Assert.True(ws.Set_Lt_User_Ins_Upd_Del(new LT_User_BO { _cc = "101", _nm = "ben", _fn = "Ben Field", _pwd = Session.Password, _mob = "5550199", _op = 1 })._Result);
            seed?.Invoke(ws);
            s.SignInAs(user, Session.Password);
            return s;
        }

        static string Json(object o) => "LT_User_BO=" + JsonConvert.SerializeObject(o);

        /// <summary>The file the screen asked another app to open.</summary>
        // ---- bills ----

        static string SendBill(Session s, string desc, string fareId, string fare)
        {
            s.Phone.Type("et_description", desc);
            s.Phone.Type(fareId, fare);
            s.Phone.Click("btn_send");
            string screen = s.Phone.Click("btncross");
            s.Phone.Click("RelativeLayout1");
            return screen;
        }

        static void Bill(LT_WebService_Access ws, string uid, string date, string desc, string fare) =>
            Assert.True(ws.Set_LT_Bill_Ins_Upd_Del(new LT_Bill_BO { _cc = "101", _uid = uid, _eby = uid, _bdt = date, _bdesc = desc, _fare1 = fare, _op = "1" }).Result._Result);

        [Fact]
        public void Bill_entry_keeps_two_bills_with_their_amount_and_photo()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Bill_Entry_Activity");
            s.Phone.Photo(Png());
            Assert.Contains("imageView1 ImageViewAsync image: bitmap", s.Phone.Click("btn_take_photo"));
            Assert.Contains("Saved successfully.", SendBill(s, "Taxi to client", "et_fare_1", "120"));
            SendBill(s, "Courier", "et_postage", "45.5");

            var kept = s.Kept("bill");
            Assert.Equal(new[] { "Taxi to client", "Courier" }, kept.Select(b => (string)b["_bdesc"]));
            Assert.Equal(new[] { "120", "45.5" }, kept.Select(b => (string)b["_bamt"]));
            Assert.NotEmpty(kept[0]["_img_byte"].AsArray());
            Assert.Null(kept[1]["_img_byte"]);
        }

        [Fact]
        public void Bill_entry_edit_picks_a_bill_from_its_search_and_deletes_it()
        {
            using var s = SignedIn(ws => { Bill(ws, "1001", Today, "Taxi to client", "120"); Bill(ws, "1001", Today, "Lunch", "30"); });
            s.Phone.StartActivity("LT_Bill_Entry_Activity");
            Assert.Contains("\"Amount : 30\"", s.Phone.Click("btn_edit"));
            string screen = s.Phone.Pick("LT_Bill_Search_Layout_lv_doc", 1);
            Assert.StartsWith("== LT_Bill_Entry_Activity", screen);
            Assert.Contains("et_description EditText \"Lunch\"", screen);

            s.Phone.Click("btn_delete");
            Assert.Contains("Deleted successfully.", s.Phone.Click("btncross"));
            Assert.Equal("Taxi to client", (string)Assert.Single(s.Kept("bill"))["_bdesc"]);
        }

        [Fact]
        public void Bill_search_lists_the_users_bills_and_searches_by_reference()
        {
            using var s = SignedIn(ws =>
            {
                Bill(ws, Ben, Today, "Taxi to client", "120");
                Bill(ws, Ben, Today, "Lunch", "30");
                Bill(ws, "1001", Today, "Admin fuel", "80");
            });
            string screen = s.Phone.StartActivity("LT_Bill_Search_Activity", Json(new { _id = Ben }), "option=1", "fr_date=" + Today, "to_date=" + Today);
            Assert.Contains("LT_Bill_Search_Layout_tv_total TextView \"Total Bill : 2\"", screen);
            Assert.Contains("0: \"1001\" \"Date : " + Today + "\" \"Amount : 120\" \"Type : \" \"Description : Taxi to client\" \"Submitted By : Ben Field\"", screen);
            Assert.DoesNotContain("Admin fuel", screen);

            screen = s.Phone.Search("LT_Bill_Search_Layout_sv_customer", "1002");
            Assert.Contains("Total Bill : 1", screen);
            Assert.Contains("Description : Lunch", screen);
        }

        [Fact]
        public void Attendance_UI_lists_a_users_bills_and_opens_one_to_view()
        {
            using var s = SignedIn(ws => { Bill(ws, Ben, Today, "Taxi to client", "120"); Bill(ws, Ben, Today, "Lunch", "30"); });
            string screen = s.Phone.StartActivity("LT_Attendance_UI_Activity", Json(new { _id = Ben, _nm = "Ben Field" }),
                "fr_date=" + Today, "to_date=" + Today, "option=bill_report");
            Assert.Contains("tv_name TextView \"Ben Field\"", screen);
            Assert.Contains("lv_curr_user ListView (2 rows)", screen);

            screen = s.Phone.Pick("lv_curr_user", 1);
            Assert.StartsWith("== LT_Bill_Entry_Activity", screen);
            Assert.Contains("et_description EditText \"Lunch\"", screen);
            Assert.DoesNotContain("btn_send", screen);
        }

        // ---- vehicle meter readings ----

        static void Reading(LT_WebService_Access ws, string uid, string date, string type, string meter) =>
            Assert.True(ws.Set_LT_Vehicle_Ins_Upd_Del(new LT_Vehicle_BO { _cc = "101", _uid = uid, _bdt = date, _bst = meter, _type = type, _op = "1" }).Result._Result);

        static string SendReading(Session s, string meter)
        {
            s.Phone.Type("et_meter_number", meter);
            s.Phone.Click("btn_vehicle_send");
            string screen = s.Phone.Click("btn_yes");
            s.Phone.Click("headerLayout");
            return screen;
        }

        [Fact]
        public void Vehicle_entry_keeps_the_start_and_end_readings_of_the_day()
        {
            using var s = SignedIn();
            string screen = s.Phone.StartActivity("LT_Vehicle_Entry_Activity", "option=1");
            Assert.Contains("Tv_form_title TextView \"Start Meter Reading Send\"", screen);
            Assert.DoesNotContain("btn_take_Photo", screen);   // the company wants no meter photo
            Assert.Contains("Saved successfully.", SendReading(s, "12500"));
            Assert.Contains("Tv_form_title TextView \"End Meter Reading Send\"", s.Phone.StartActivity("LT_Vehicle_Entry_Activity", "option=2"));
            SendReading(s, "12580");

            var kept = s.Kept("vehicle");
            Assert.Equal(new[] { "12500", "12580" }, kept.Select(v => (string)v["_bst"]));
            Assert.Equal(new[] { "1", "2" }, kept.Select(v => (string)v["_type"]));
        }

        [Fact]
        public void Vehicle_entry_asks_for_the_meter_number_then_for_the_photo_the_company_wants()
        {
            using var s = SignedIn(ws => ws.Set_Company_Setup(new Company_Setup_BO { _c_code = "101", _user_id = "1001", _option = "5", _value = "1" }).Wait());
            s.Phone.StartActivity("LT_Vehicle_Entry_Activity", "option=1");
            Assert.Contains("Please enter meter number.", SendReading(s, ""));
            Assert.Contains("No picture found. Please add vehicle meter picture.", SendReading(s, "12500"));
            Assert.Empty(s.Kept("vehicle"));

            s.Phone.Photo(Png());
            s.Phone.Click("btn_take_Photo");
            Assert.Contains("Saved successfully.", SendReading(s, "12500"));
            Assert.NotEmpty(Assert.Single(s.Kept("vehicle"))["_img_byte"].AsArray());
        }

        [Fact]
        public void Vehicle_search_lists_end_readings_within_the_dates_and_a_pick_fills_the_entry()
        {
            using var s = SignedIn(ws =>
            {
                Reading(ws, "1001", Yesterday, "1", "12400");
                Reading(ws, "1001", Yesterday, "2", "12480");
                Reading(ws, "1001", Today, "1", "12500");
                Reading(ws, "1001", Today, "2", "12580");
            });
            s.Phone.StartActivity("LT_Vehicle_Entry_Activity", "option=2");
            string screen = s.Phone.Click("btn_vehicle_edit");
            Assert.Contains("Tv_form_title TextView \"End Meter Reading\"", screen);
            Assert.Contains("listview ListView (1 rows)", screen);
            Assert.Contains("\"Meter Reading : 12580\"", screen);

            s.Phone.Click("tv_fr_date");
            s.Phone.Date(Yesterday);
            screen = s.Phone.Click("btn_vehicle_edit");
            Assert.Contains("listview ListView (2 rows)", screen);
            Assert.Contains("\"Date : " + Yesterday + "\" \"Meter Reading : 12480\"", screen);

            screen = s.Phone.Pick("listview", 0);
            Assert.StartsWith("== LT_Vehicle_Entry_Activity", screen);
            Assert.Contains("tv_ref_no TextView \"1002\"", screen);
            Assert.Contains("et_meter_number EditText \"12480\"", screen);
            Assert.Contains("btn_vehicle_delete", screen);
        }

        [Fact]
        public void Vehicle_meter_view_lists_each_officers_day_and_searches_by_name()
        {
            using var s = SignedIn(ws =>
            {
                Reading(ws, "1001", Today, "1", "12500");
                Reading(ws, "1001", Today, "2", "12580");
                Reading(ws, Ben, Today, "1", "300");
            });
            string screen = s.Phone.StartActivity("LT_Vehicle_Meter_View_Activity");
            Assert.Contains("tv_user_name TextView \"Total Record(s) : 2\"", screen);
            Assert.Contains("\"Ada Admin\"", screen);
            Assert.Contains("\"Distance : 80\" \"12500\" \"12580\"", screen);

            screen = s.Phone.Search("sv_user", "ben");
            Assert.Contains("Total Record(s) : 1", screen);
            Assert.Contains("\"Ben Field\"", screen);
            Assert.Contains("No Reading Found.", screen);
            Assert.DoesNotContain("Ada Admin", screen);
        }

        // ---- attendance ----

        static void Attend(LT_WebService_Access ws, string uid, string time, string address, string remark) =>
            Assert.True(ws.Set_LT_User_Attendance_Ins_Upd_Del(new LT_Location_BO
            {
                _user_id = uid, _Proc_Option = 1, _latitude = "23.78", _longitude = "90.41", _full_address = address, _remark = remark,
                _loc_datetime = Today + " " + time, _data_mode = "1",
            }).Result._Result);

        static void AttendDay(LT_WebService_Access ws)
        {
            Attend(ws, "1001", "09:05:00 AM", "1 Road", "On time");
            Attend(ws, "1001", "05:35:00 PM", "2 Dock", "");
            Attend(ws, Ben, "09:40:00 AM", "3 Lane", "");
        }

        [Fact]
        public void Attendance_view_lists_each_officers_in_and_out_and_searches_by_name()
        {
            using var s = SignedIn(AttendDay);
            string screen = s.Phone.StartActivity("LT_Attendance_View_Activity");
            Assert.Contains("tv_user TextView \"Total Officers : 2\"", screen);
            Assert.Contains("\"Ada Admin\"", screen);
            Assert.Contains("\"Duration : 08:30\"", screen);
            Assert.Contains("\"IN : " + Today + " 09:05:00 AM\" \"In Address : 1 Road\" \"OUT : " + Today + " 05:35:00 PM\" \"Out Address : 2 Dock\"", screen);

            screen = s.Phone.Search("sv_users", "ben");
            Assert.Contains("Total Officers : 1", screen);
            Assert.Contains("\"Ben Field\"", screen);
            Assert.Contains("\"No Out Attendance Found.\"", screen);
            Assert.DoesNotContain("Ada Admin", screen);
        }

        [Fact]
        public void Attendance_setup_keeps_the_photo_option_and_shows_it_again()
        {
            using var s = SignedIn();
            Assert.Contains("radioNoNeed RadioButton \"No photo\" [x]", s.Phone.StartActivity("LT_Attendance_Setup_Activity"));
            s.Phone.Check("radioNeed");
            s.Phone.Click("btn_send");
            Assert.Contains("Saved successfully.", s.Phone.Click("iaaPopUpRequestIDYesbtn"));
            Assert.Equal("1", (string)Assert.Single(s.Kept("company_setup"), r => (string)r["_option"] == "3")["_value"]);

            Assert.Contains("radioNeed RadioButton \"Need photo\" [x]", s.Phone.StartActivity("LT_Attendance_Setup_Activity"));
        }

        [Fact]
        public void Attendance_report_lists_the_officers_opens_one_officers_day_and_fetches_the_report()
        {
            using var s = SignedIn(ws =>
            {
                AttendDay(ws);
                foreach (var uid in new[] { "1001", Ben })
                    ws.Set_LT_Location_Tracking_Ins_Upd_Del(new LT_Location_BO { _user_id = uid, _latitude = "23.78", _longitude = "90.41", _full_address = "1 Road", _loc_datetime = Today + " 10:00:00 AM" }).Wait();
            });
            string screen = s.Phone.StartActivity("LT_Attendance_Report_Activity", "option=attendance");
            Assert.Contains("tv_header TextView \"ATTENDANCE REPORT\"", screen);
            screen = s.Phone.Click("btn_get_location");
            Assert.Contains("List of User, Total [2]", screen);

            screen = s.Phone.Pick("lv_location_info", 0);
            Assert.StartsWith("== LT_Attendance_UI_Activity", screen);
            Assert.Contains("tv_name TextView \"Ada Admin\"", screen);
            Assert.Contains("lv_curr_user ListView (1 rows)", screen);
            Assert.Contains("2 Dock", screen);

            s.Phone.Back();
            string text = Session.Opened(s.Phone.Click("btn_attendance_report"));
            Assert.StartsWith("Lt_User_Attendance_Details", text);
            Assert.Contains("_nm=Ada Admin", text);
            Assert.Contains("_nm=Ben Field", text);
        }

        [Fact]
        public void Attendance_report_refuses_a_to_date_before_the_from_date()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Attendance_Report_Activity", "option=bill_report");
            s.Phone.Click("tv_to_date");
            s.Phone.Date(Yesterday);
            string screen = s.Phone.Click("btn_attendance_report");
            Assert.Contains("To date cannot less than From date. Please enter valid date.", screen);
            Assert.DoesNotContain("opened:", screen);
        }

        // ---- leave approval ----

        static void Leave(LT_WebService_Access ws, string uid, string date, string reason) =>
            Assert.True(ws.Set_LT_Leave_Info(new Leave_BO
            {
                _cc = "101", _uid = uid, _reason = reason, _op = "1",
                _xml_str = "<root><row><Applied_Date>" + date + "</Applied_Date></row></root>",
            }).Result._Result);

        [Fact]
        public void Leave_pending_lists_the_applications_searches_them_and_approves_one()
        {
            using var s = SignedIn(ws => { Leave(ws, Ben, Today, "Family visit"); Leave(ws, "1001", Today, "Medical"); });
            string screen = s.Phone.StartActivity("LT_Leave_Pending_Activity");
            Assert.Contains("tv_total TextView \"Total Application : 2\"", screen);
            Assert.Contains("\"Name : Ben Field\"", screen);
            Assert.Contains("\"Reason : Family visit\" \"Leave Date : " + Today + "\" \"Total Days : 1\" \"Status : Pending\"", screen);

            Assert.Contains("Total Application : 1", s.Phone.Search("sv_customer", "ben"));
            s.Phone.Search("sv_customer", "");
            screen = s.Phone.Pick("lv_visit", 0, "btn_approve");
            Assert.Contains("Leave approved successfully.", screen);
            Assert.Contains("lv_visit ListView (1 rows)", screen);
            Assert.Equal(new[] { "Approved", "Pending" }, s.Kept("leave").Select(l => (string)l["_status"]));
        }

        // ---- tasks ----

        static string Task(LT_WebService_Access ws, string date, string text, string to = Ben)
        {
            var r = ws.Set_LT_Task_Assign_Ins_Upd_Del(new LT_Task_BO
            { _cc = "101", _id = "1001", _td = date, _tm = text, _rfn = "", _op = "1", _xml = "<root><row><uc>" + to + "</uc></row></root>" }).Result;
            Assert.True(r._Result);
            return r._Ref_No;
        }

        static void OwnTask(LT_WebService_Access ws, string uid, string text, string op = "1", string rfn = "") =>
            Assert.True(ws.Set_LT_Task_Own_Ins_Upd_Del(new LT_Task_BO { _cc = "101", _id = uid, _td = Today, _tm = text, _rfn = rfn, _op = op }).Result._Result);

        /// <summary>New task on the assign screen: its text, the officer of row N of the user list, then send and yes.</summary>
        static string AssignTask(Session s, string text, int officer)
        {
            s.Phone.Click("btn_new");
            s.Phone.Type("et_task", text);
            s.Phone.Click("btn_add");
            s.Phone.Pick("lv_user", officer, "list_item_checkbox_one");
            s.Phone.Back();
            s.Phone.Click("btn_send");
            string screen = s.Phone.Click("btn_yes");
            s.Phone.Click("RL_first_focus");
            return screen;
        }

        [Fact]
        public void Task_assign_sends_tasks_to_the_chosen_officers()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Task_Assign_Activity");
            Assert.Contains("Record send Successfully.", AssignTask(s, "Visit the depot", 1));
            AssignTask(s, "Count the stock", 0);

            var kept = s.Kept("task");
            Assert.Equal(new[] { "Visit the depot", "Count the stock" }, kept.Select(t => (string)t["_tm"]));
            Assert.Equal(new[] { Ben, "1001" }, kept.Select(t => (string)t["assigned"][0]));
        }

        [Fact]
        public void Task_assign_asks_for_a_task_then_for_an_officer()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Task_Assign_Activity");
            s.Phone.Click("btn_new");
            s.Phone.Click("btn_send");
            Assert.Contains("Please enter task for the officer. Length minimum 4 character.", s.Phone.Click("btn_yes"));
            s.Phone.Click("RL_first_focus");
            s.Phone.Type("et_task", "Visit the depot");
            s.Phone.Click("btn_send");
            Assert.Contains("Please assign offier for this task.", s.Phone.Click("btn_yes"));
            Assert.Empty(s.Kept("task"));
        }

        [Fact]
        public void Task_assign_edit_reloads_a_task_from_its_search_and_deletes_it()
        {
            using var s = SignedIn(ws => { Task(ws, Today, "Visit the depot"); Task(ws, Today, "Count the stock"); });
            s.Phone.StartActivity("LT_Task_Assign_Activity");
            string screen = s.Phone.Click("btn_edit");
            Assert.Contains("lv_info ListView (2 rows)", screen);
            Assert.Contains("\"Date : " + Today + "\" \"Total Officer(s) : 1\" \"Task : Count the stock\" \"1002\"", screen);

            screen = s.Phone.Pick("lv_info", 1);
            Assert.Contains("et_task EditText \"Count the stock\"", screen);
            Assert.Contains("tv_total TextView \"List of Officer, Total [1]\"", screen);
            Assert.Contains("0: \"1002\" \"Ben Field\"", screen);

            s.Phone.Click("btn_delete");
            Assert.Contains("Record deleted Successfully.", s.Phone.Click("btn_yes"));
            Assert.Equal("Visit the depot", (string)Assert.Single(s.Kept("task"))["_tm"]);
        }

        [Fact]
        public void Task_assign_search_lists_given_tasks_within_the_dates_and_opens_their_status()
        {
            using var s = SignedIn(ws => { Task(ws, Yesterday, "Visit the depot"); Task(ws, Today, "Count the stock"); });
            string screen = s.Phone.StartActivity("LT_Task_Assign_Search_Activity", "option=2");
            Assert.Contains("lv_info ListView (1 rows)", screen);
            Assert.Contains("Task : Count the stock", screen);

            s.Phone.Click("tv_task_fr_date");
            s.Phone.Date(Yesterday);
            Assert.Contains("lv_info ListView (2 rows)", s.Phone.Click("btn_edit"));

            screen = s.Phone.Pick("lv_info", 0);
            Assert.StartsWith("== LT_Task_Status_Activity", screen);
            Assert.Contains("md_et_task EditText \"Visit the depot\"", screen);
            Assert.Contains("\"Ben Field\"", screen);
            Assert.Contains("Feedback Status : Pending", screen);
        }

        [Fact]
        public void Task_status_lists_each_officers_feedback_and_a_row_offers_to_call_the_officer()
        {
            string rfn = null;
            using var s = SignedIn(ws =>
            {
                rfn = Task(ws, Today, "Visit the depot");
                Assert.True(ws.Set_LT_Task_Feedback_Ins_Upd_Del(new LT_Task_BO { _cc = "101", _id = Ben, _rfn = rfn, _fm = "Depot visited", _op = "2" }).Result._Result);
            });
            string screen = s.Phone.StartActivity("LT_Task_Status_Activity", "ref_no=" + rfn, "task=Visit", "date=" + Today);
            Assert.Contains("lv_user ListView (1 rows)", screen);
            Assert.Contains("\"Ben Field\"", screen);
            Assert.Contains("\"5550199\" \"Feedback : Depot visited\"", screen);

            Assert.Contains("Do you want to call this number 5550199 ?", s.Phone.Pick("lv_user", 0));
            Assert.Contains("opened: android.intent.action.CALL tel:5550199", s.Phone.Click("btn_yes"));
        }

        [Fact]
        public void Task_feedback_search_lists_the_officers_tasks_within_the_dates_and_opens_one_for_feedback()
        {
            using var s = SignedIn(ws => { Task(ws, Yesterday, "Visit the depot"); Task(ws, Today, "Count the stock"); Task(ws, Today, "Admin only", "1001"); }, "ben");
            string screen = s.Phone.StartActivity("LT_Task_Feedback_Search_Activity", "option=1");
            Assert.Contains("lv_current_user_info ListView (1 rows)", screen);
            Assert.Contains("Count the stock", screen);
            Assert.DoesNotContain("Admin only", screen);

            s.Phone.Click("tv_fr_date");
            s.Phone.Date(Yesterday);
            Assert.Contains("lv_current_user_info ListView (2 rows)", s.Phone.Click("btn_edit"));

            screen = s.Phone.Pick("lv_current_user_info", 0);
            Assert.StartsWith("== LT_Task_Feedback_Activity", screen);
            Assert.Contains("et_task EditText \"Visit the depot\"", screen);
        }

        [Fact]
        public void Task_feedback_keeps_the_officers_feedback_once_it_is_typed()
        {
            string rfn = null;
            using var s = SignedIn(ws => rfn = Task(ws, Today, "Visit the depot"), "ben");
            s.Phone.StartActivity("LT_Task_Feedback_Activity", "LT_Task_BO=" + JsonConvert.SerializeObject(new LT_Task_BO { _rfn = rfn, _td = Today, _tm = "Visit the depot", _fm = "" }));
            s.Phone.Click("btn_share");
            Assert.Contains("Please enter feedback of task. Length minimum 2 character.", s.Phone.Click("btn_yes"));
            Assert.Empty(s.Kept("task_feedback"));

            s.Phone.Click("et_task");
            s.Phone.Type("et_feedback", "Depot visited");
            s.Phone.Click("btn_share");
            Assert.Contains("Record Send Successfully.", s.Phone.Click("btn_yes"));
            var kept = Assert.Single(s.Kept("task_feedback"));
            Assert.Equal(("Depot visited", Ben), ((string)kept["_fm"], (string)kept["_sid"]));
        }

        [Fact]
        public void Own_task_keeps_two_tasks_and_approving_one_marks_it_done()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Task_Own_Activity");
            foreach (var text in new[] { "Call the bank", "File the report" })
            {
                s.Phone.Type("md_et_task", text);
                s.Phone.Click("btn_send");
                Assert.Contains("Record Send Successfully.", s.Phone.Click("btn_yes"));
                s.Phone.Click("left_drawer");
            }
            string screen = s.Phone.Click("btn_edit");
            Assert.Contains("\"Status : Pending\" \"Task : Call the bank\"", screen);
            Assert.Contains("md_et_task EditText \"File the report\"", s.Phone.Pick("lv_info", 1));
            s.Phone.Click("btn_approve");
            s.Phone.Click("left_drawer");

            screen = s.Phone.Click("btn_edit");
            Assert.Contains("\"Status : Done\" \"Task : File the report\"", screen);
            Assert.Equal(new[] { null, "1" }, s.Kept("task_own").Select(t => (string)t["_done"]));

            s.Phone.StartActivity("LT_MainMenu_Tracker_Activity");
            screen = s.Phone.Click("module_self");
            Assert.Contains("tv_mytask_done TextView \"1\"", screen);
            Assert.Contains("tv_mytask_pending TextView \"1\"", screen);
            s.Phone.Back();
            Assert.Contains("tv_lt_dashboard_all_my_task_done TextView \"1\"", s.Phone.Click("module_team"));
        }

        [Fact]
        public void Dashboard_task_lists_an_officers_pending_tasks_and_sends_the_checked_one_to_the_officer()
        {
            using var s = SignedIn(ws => { OwnTask(ws, Ben, "Call the bank"); OwnTask(ws, Ben, "File the report"); OwnTask(ws, Ben, "File the report", "4", "1002"); });
            var report = new LT_Report_BO { _cc = "101", _user_id = "1001", _sub_user_id = Ben, _option = 7, _op1 = "task_single_own", _op2 = "task_pending" };
            string screen = s.Phone.StartActivity("LT_Dashboard_Task_Activity", "LT_Report_BO=" + JsonConvert.SerializeObject(report));
            Assert.Contains("tv_total_task TextView \"Total Task : 1\"", screen);
            Assert.Contains("\"Ben Field\"", screen);
            Assert.Contains("\"Task : Call the bank\"", screen);

            s.Phone.Pick("lv_search_results", 0, "lvdt_cb");
            s.Phone.Type("et_action_reason", "Please call today");
            s.Phone.Click("btn_sent");
            Assert.Contains("Record send Successfully.", s.Phone.Click("btn_yes_custom_dialog_alert_yesno"));
            var kept = Assert.Single(s.Kept("task"));
            Assert.Equal(("Please call today", Ben), ((string)kept["_tm"], (string)kept["assigned"][0]));
        }

        static string Png()
        {
            string file = Path.Combine(Path.GetTempPath(), "erp-tests", "bill.png");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAEUlEQVR4nGM4YWSEFTEMpAQAmGY4Qb/QtQgAAAAASUVORK5CYII="));
            return file;
        }
    }
}
