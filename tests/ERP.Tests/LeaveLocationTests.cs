using Xunit;

namespace ERP.Tests
{
    /// <summary>Leave, holidays, weekends, support requests and notifications; location tracking.</summary>
    public class LeaveLocationTests
    {
        static string Admin => "{\"_id\":\"1001\",\"_nm\":\"admin\",\"_fn\":\"" + Today + "\"}";
        static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        static Session SignedIn()
        {
            var s = new Session();
            s.SignIn();
            return s;
        }

        /// <summary>Fills the holiday form and answers yes.</summary>
        static string SendHoliday(Session s, string name, string date)
        {
            s.Phone.Type("et_hd_name", name);
            s.Phone.Click("tv_hd_date");
            s.Phone.Date(date);
            s.Phone.Click("btn_send");
            s.Phone.Click("btnPopUpYes");
            return s.Phone.Click("lay_root");
        }

        [Fact]
        public void Holiday_setup_keeps_two_holidays_and_lists_them_with_their_weekday()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Holiday_Setup_Activity");
            SendHoliday(s, "Victory Day", "2026-12-16");
            string screen = SendHoliday(s, "Christmas", "2026-12-25");

            Assert.Contains("List of Holiday, Total [2]", screen);
            Assert.Contains("0: \"Date : 2026-12-16\" \"Day : Wednesday\" \"Description : Victory Day\"", screen);
            Assert.Contains("1: \"Date : 2026-12-25\" \"Day : Friday\" \"Description : Christmas\"", screen);
            Assert.Equal(new[] { "Victory Day", "Christmas" }, s.Kept("holiday").Select(h => (string)h["_name"]));
        }

        [Fact]
        public void Holiday_setup_edits_a_picked_holiday_and_deletes_another()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Holiday_Setup_Activity");
            SendHoliday(s, "Victory Day", "2026-12-16");
            SendHoliday(s, "Christmas", "2026-12-25");

            Assert.Contains("et_hd_name EditText \"Victory Day\"", s.Phone.Pick("lv_holiday", 0));
            string screen = SendHoliday(s, "Victory Day holiday", "2026-12-16");
            Assert.Contains("Description : Victory Day holiday", screen);

            s.Phone.Pick("lv_holiday", 1);
            s.Phone.Click("btn_delete");
            screen = s.Phone.Click("btnPopUpYes");
            Assert.Contains("Deleted successfully.", screen);
            Assert.DoesNotContain("Christmas", screen);
            Assert.Equal("Victory Day holiday", (string)Assert.Single(s.Kept("holiday"))["_name"]);
        }

        [Fact]
        public void Holiday_setup_asks_for_a_description()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Holiday_Setup_Activity");
            string screen = s.Phone.Click("btn_send");
            Assert.Contains("Please enter holiday description.", screen);
            Assert.Empty(s.Kept("holiday"));
        }

        /// <summary>Adds the days from..to on the leave entry, types the reason and answers yes.</summary>
        static string SendLeave(Session s, string from, string to, string reason)
        {
            s.Phone.Click("tv_fr_date");
            s.Phone.Date(from);
            s.Phone.Click("tv_to_date");
            s.Phone.Date(to);
            s.Phone.Click("btn_add_pa");
            s.Phone.Type("et_lt_la_reason", reason);
            s.Phone.Click("btn_send");
            string screen = s.Phone.Click("btnPopUpYes");
            s.Phone.Click("lay_root");
            return screen;
        }

        [Fact]
        public void Leave_entry_sends_applications_over_the_added_days()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Leave_Entry_Activity");
            s.Phone.Click("tv_to_date");
            s.Phone.Date("2026-12-12");
            s.Phone.Click("tv_fr_date");
            s.Phone.Date("2026-12-11");
            string screen = s.Phone.Click("btn_add_pa");
            Assert.Contains("Total Days : 2", screen);
            Assert.Contains("1: \"2026-12-12\" \"Saturday\"", screen);

            Assert.Contains("Saved successfully.", SendLeave(s, "2026-12-11", "2026-12-12", "Family visit"));
            SendLeave(s, "2026-12-20", "2026-12-20", "Medical");
            var kept = s.Kept("leave");
            Assert.Equal(new[] { "Family visit", "Medical" }, kept.Select(l => (string)l["_reason"]));
            Assert.Equal("2026-12-11, 2026-12-12", (string)kept[0]["_date_str"]);
            Assert.Equal("Pending", (string)kept[1]["_status"]);

            s.Phone.StartActivity("LT_Attendance_Report_Activity", "option=leave_report");
            s.Phone.Click("tv_fr_date");
            s.Phone.Date("2026-12-01");
            s.Phone.Click("tv_to_date");
            s.Phone.Date("2026-12-31");
            string text = Session.Opened(s.Phone.Click("btn_attendance_report"));
            Assert.StartsWith("Lt_Leave_Details", text);
            Assert.Contains("_reason=Medical", text);
        }

        [Fact]
        public void Leave_entry_asks_for_a_reason_then_for_days()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Leave_Entry_Activity");
            s.Phone.Click("btn_send");
            Assert.Contains("Please enter reason for leave.", s.Phone.Click("btnPopUpYes"));
            s.Phone.Click("lay_root");
            s.Phone.Type("et_lt_la_reason", "Rest");
            s.Phone.Click("btn_send");
            Assert.Contains("Please add applied dates.", s.Phone.Click("btnPopUpYes"));
            Assert.Empty(s.Kept("leave"));
        }

        [Fact]
        public void Leave_search_lists_the_users_applications_and_filters_by_reference()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Leave_Entry_Activity");
            SendLeave(s, Today, Today, "Family visit");
            SendLeave(s, Today, Today, "Medical");

            string screen = s.Phone.StartActivity("LT_Leave_Search_Activity", "LT_User_BO=" + Admin, "option=1", "fr_date=" + Today, "to_date=" + Today);
            Assert.Contains("Total Application : 2", screen);
            Assert.Contains("\"Reason : Family visit\" \"Leave Dates : " + Today + "\" \"Status : Pending\"", screen);

            screen = s.Phone.Search("sv_customer", (string)s.Kept("leave")[1]["_ref"]);
            Assert.Contains("lv_visit ListView (1 rows)", screen);
            Assert.Contains("Reason : Medical", screen);
        }

        [Fact]
        public void Leave_entry_edit_picks_an_application_from_the_search_and_deletes_it()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Leave_Entry_Activity");
            SendLeave(s, Today, Today, "Family visit");
            SendLeave(s, Today, Today, "Medical");

            s.Phone.Click("btn_edit");
            string screen = s.Phone.Pick("lv_visit", 1);
            Assert.StartsWith("== LT_Leave_Entry_Activity", screen);
            Assert.Contains("et_lt_la_reason EditText \"Medical\"", screen);
            Assert.Contains("0: \"" + Today + "\"", screen);

            s.Phone.Click("btn_delete");
            Assert.Contains("Deleted successfully.", s.Phone.Click("btnPopUpYes"));
            Assert.Equal("Family visit", (string)Assert.Single(s.Kept("leave"))["_reason"]);
        }

        [Fact]
        public void User_report_hands_the_officer_and_permission_reports_to_the_viewer()
        {
            using var s = SignedIn();
            string screen = s.Phone.StartActivity("LT_User_Report_Activity", "option=1");
            Assert.Contains("spinner_rpt_type Spinner \"Officer Information\"", screen);
            screen = s.Phone.Click("btn_attendance_report");
            Assert.Contains("_fn=Ada Admin", Session.Opened(screen));

            var ws = new LT_WebService_Access();
            string dept = ws.Set_Lt_Department_Ins_Upd_Del(new BO.LT_Department_BO { _c_code = "101", _name = "Sales", _op = 1 })._Ref_No;
            ws.Set_Lt_User_Department_Permission(new BO.LT_User_Location_BO { _c_code = "101", _user_id = "1001", _xml_str = "<root><row><_c>" + dept + "</_c></row></root>" });
            screen = s.Phone.StartActivity("LT_User_Report_Activity", "option=2");
            Assert.Contains("lbl_pagetitle TextView \"PERMISSION REPORT\"", screen);
            Assert.Contains("spinner_rpt_type Spinner \"Officer Permission\"", screen);
            string text = Session.Opened(s.Phone.Click("btn_attendance_report"));
            Assert.StartsWith("Lt_User_Permission_Info", text);
            Assert.Contains("_fn=Ada Admin; departments=Sales", text);
        }

        /// <summary>The file the screen asked another app to open.</summary>
        [Fact]
        public void Weekend_setup_keeps_the_checked_days()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Weekend_Setup_Activity");
            s.Phone.Pick("lv_user", 5, "ch_ic");
            s.Phone.Pick("lv_user", 6, "ch_ic");
            s.Phone.Click("btn_header_image");
            Assert.Contains("Saved successfully.", s.Phone.Click("btn_yes"));
            Assert.Equal(new[] { "Friday", "Saturday" }, s.Kept("weekend").Single()["days"].AsArray().Select(d => (string)d));

            s.Phone.Back();
            string screen = s.Phone.StartActivity("LT_Weekend_Setup_Activity");
            Assert.Contains("4: \"Thursday\"\n", screen);
            Assert.Contains("5: \"Friday\" \"[x]\"", screen);
            Assert.Contains("6: \"Saturday\" \"[x]\"", screen);
        }

        [Fact]
        public async Task Notifications_list_those_sent_to_the_user_only()
        {
            using var s = SignedIn();
            var ws = new LT_WebService_Access();
            foreach (var (from, to, message) in new[] { ("1001", "1001", "Visit the depot"), ("2001", "1001", "Send the report"),
                ("2001", "2002", "Not for admin"), ("1001", "2002", "Sent by admin") })
                Assert.True((await ws.Set_Lt_Notification_Info(new BO.LT_Notification_BO
                {
                    _uid = from, _cc = "101", _mes = message, _fr = "4", _op = "1", _xml = "<root><row><uc>" + to + "</uc></row></root>",
                }))._Result);

            string screen = s.Phone.StartActivity("LT_Notification_Activity");
            Assert.Contains("lv_main ListView (2 rows)", screen);
            Assert.Contains("\"Send the report\"", screen);
            Assert.Contains("\"Visit the depot\"", screen);
            Assert.DoesNotContain("Not for admin", screen);
            Assert.DoesNotContain("Sent by admin", screen);
            Assert.Equal(4, s.Kept("notification").Count);
        }

        /// <summary>Types the support message and answers yes.</summary>
        static string SendSupport(Session s, string message)
        {
            s.Phone.Type("et_task", message);
            s.Phone.Click("btn_send");
            string screen = s.Phone.Click("btn_yes");
            s.Phone.Click("layout_focus");
            return screen;
        }

        [Fact]
        public void Support_request_is_sent_and_kept()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Support_Send_Activity");
            Assert.Contains("Record Send Successfully.", SendSupport(s, "App crashes on save"));
            SendSupport(s, "Need more users");
            Assert.Equal(new[] { "App crashes on save", "Need more users" }, s.Kept("support").Select(r => (string)r["_sm"]));
            Assert.Contains("Please enter feedback message.", SendSupport(s, ""));
        }

        [Fact]
        public void Support_search_lists_sent_requests_and_a_pick_opens_one_to_delete()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Support_Send_Activity");
            SendSupport(s, "App crashes on save");
            SendSupport(s, "Need more users");

            string screen = s.Phone.StartActivity("LT_Support_Send_Search_Activity", "option=1");
            Assert.Contains("listview ListView (2 rows)", screen);
            Assert.Contains("\"Support Message : Need more users\" \"Status : Pending\"", screen);
            s.Phone.Back();

            s.Phone.Click("btn_edit");
            screen = s.Phone.Pick("listview", 1);
            Assert.Contains("et_task EditText \"Need more users\"", screen);
            s.Phone.Click("btn_delete");
            Assert.Contains("Record deleted Successfully.", s.Phone.Click("btn_yes"));
            Assert.Equal("App crashes on save", (string)Assert.Single(s.Kept("support"))["_sm"]);
        }

        /// <summary>Sends the device's position at each point from the current location screen.</summary>
        static string SendPositions(Session s, params (double, double)[] points)
        {
            string screen = null;
            foreach (var (lat, lng) in points)
            {
                s.Phone.Gps(lat, lng);
                screen = s.Phone.StartActivity("LT_Current_Location_Update_Activity");
                Assert.Contains("Location updated successfully.", s.Phone.Click("btn_send"));
                s.Phone.Back();
            }
            return screen;
        }

        [Fact]
        public void Current_location_update_sends_the_device_position()
        {
            using var s = SignedIn();
            string screen = SendPositions(s, (23.75, 90.39), (23.81, 90.41));
            Assert.Contains("Latitude : 23.81\nLongitude : 90.41", screen);
            var kept = s.Kept("location_track");
            Assert.Equal(new[] { "23.75", "23.81" }, kept.Select(r => (string)r["_latitude"]));
            Assert.Equal("1001", (string)kept[1]["_user_id"]);
        }

        [Fact]
        public void Location_from_latlng_puts_the_officer_at_the_given_position()
        {
            using var s = SignedIn();
            string screen = s.Phone.StartActivity("LT_Location_From_LatLng_Activity", "LT_User_BO=" + Admin, "lat=23.75", "lng=90.39");
            Assert.Contains("marker: admin (23.75, 90.39)", screen);
        }

        [Fact]
        public void Pin_history_shows_the_users_positions_as_pins_on_a_line()
        {
            using var s = SignedIn();
            SendPositions(s, (23.75, 90.39), (23.81, 90.41));
            string screen = s.Phone.StartActivity("LT_Location_PinHistory_On_Map_Activity", "LT_User_BO=" + Admin);
            Assert.Contains("Address : 23.75000, 90.39000, Locality 23.75/90.39, Country (23.75, 90.39)", screen);
            Assert.Contains("(23.81, 90.41)\n", screen);
            Assert.Contains("polyline: (23.75, 90.39) (23.81, 90.41)", screen);

            screen = s.Phone.StartActivity("LT_Location_PinHistory_On_Map_Activity", "LT_User_BO={\"_id\":\"1001\",\"_fn\":\"2020-01-01\"}");
            Assert.Contains("No Record Found.", screen);
            Assert.DoesNotContain("marker:", screen);
        }

        [Fact]
        public void Offline_locations_lists_the_positions_kept_on_the_device()
        {
            using var s = SignedIn();
            var db = new DataBase();
            db.LT_Location_BO_CreateTable();
            db.LT_Location_BO_Insert(new BO.LT_Location_BO { _user_id = "1001", _latitude = "23.75", _longitude = "90.39", _loc_datetime = "2026-12-10 09:00:00" });
            db.LT_Location_BO_Insert(new BO.LT_Location_BO { _user_id = "1001", _latitude = "23.81", _longitude = "90.41", _loc_datetime = "2026-12-10 09:30:00" });

            string screen = s.Phone.StartActivity("LT_OfflineLocation_Activity");
            Assert.Contains("List of Offline Location, Total [2]", screen);
            Assert.Contains("1: \"SN-2\" \"Time : 2026-12-10 09:30:00\" \"Latitude : 23.81\" \"Longitude : 90.41\"", screen);
        }

        [Fact]
        public void Service_check_lists_the_kept_checks_and_delete_clears_them()
        {
            using var s = SignedIn();
            var db = new DataBase();
            db.Service_Check_BO_CreateTable();
            db.Service_Check_BO_Insert(new BO.Service_Check_BO { _ID = 1, _Date = "2026-12-10 09:00", _Message = "Location service started" });
            db.Service_Check_BO_Insert(new BO.Service_Check_BO { _ID = 2, _Date = "2026-12-10 09:05", _Message = "Network on" });

            string screen = s.Phone.StartActivity("LT_Service_Check_Activity");
            Assert.Contains("Total [2]", screen);
            Assert.Contains("0: \"SN-1\" \"Time : 2026-12-10 09:05\" \"Message : Network on\"", screen);

            s.Phone.Click("btn_delete");
            screen = s.Phone.Click("btn_reload");
            Assert.Contains("Total [0]", screen);
        }
    }
}
