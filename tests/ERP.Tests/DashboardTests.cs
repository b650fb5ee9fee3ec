// The dashboards: tracking and ordering, main, all, single and detail screens through the device
// host, on the records of a day posted through the app's own web service client.
using BO;
using Newtonsoft.Json;
using Xunit;

namespace ERP.Tests
{
    public class DashboardTests
    {
        static string Today => DateTime.Now.ToString("yyyy-MM-dd");
        static string Yesterday => DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");

        /// <summary>A warehouse; officers Bob (1002) and Cat (1003) of Sales beside the admin (1001), each with today's position;
        /// Bob: attendance in, a visit collecting 150, travelling 25, a pending own task, an invoiced order of 25 and a
        /// cancelled one; Cat: attendance in and out, a bill of 40, a pending order of 50, a collection of 70.</summary>
        static Session Seeded()
        {
            var s = new Session();
            string cc = s.Register()._General_No;
            var ws = new LT_WebService_Access();
            string dept = ws.Set_Lt_Department_Ins_Upd_Del(new LT_Department_BO { _name = "Sales", _status = "A", _c_code = cc, _op = 1 })._Ref_No;
            foreach (var (nm, fn) in new[] { ("bob", "Bob Field"), ("cat", "Cat Road") })
                ws.Set_Lt_User_Ins_Upd_Del(new LT_User_BO { _cc = cc, _nm = nm, _pwd = "pw1234", _fn = fn, _dept = dept, _mob = "555", _op = 1 });
            foreach (var (uid, addr) in new[] { ("1002", "Gulshan"), ("1003", "Banani"), ("1003", "Banani") })
            {
                ws.Set_LT_User_Attendance_Ins_Upd_Del(new LT_Location_BO { _user_id = uid, _latitude = "23.7", _longitude = "90.4", _full_address = addr }).Wait();
                ws.Set_LT_Location_Tracking_Ins_Upd_Del(new LT_Location_BO { _user_id = uid, _latitude = "23.7", _longitude = "90.4", _full_address = "Road " + uid }).Wait();
            }
            ws.Set_LT_Customer_Visit_Ins_Upd_Del(new LT_Visit_BO { _cc = cc, _uid = "1002", _op = "1", _ref = "", _cid = "1001", _desc = "Talk", _amt = "150" }).Wait();
            ws.Set_LT_Travelling_Ins_Upd_Del(new LT_Travelling_BO { _uid = "1002", _add = "Uttara", _pur = "Meet", _tns = "Bus", _amt = "25", _op = "1" }).Wait();
            ws.Set_LT_Task_Own_Ins_Upd_Del(new LT_Task_BO { _id = "1002", _cc = cc, _tm = "Call shop", _op = "1" }).Wait();
            ws.Set_LT_Bill_Ins_Upd_Del(new LT_Bill_BO { _cc = cc, _uid = "1003", _op = "1", _bdesc = "Taxi", _fare1 = "40" }).Wait();
            ws.Set_Warehouse(new Master_BO { _Name = "Main Store", _Status_Desc = "A", _c_code = cc, _op = 1 });
            ws.Set_Product_Type(new Master_BO { _Name = "Tiles", _Status_Desc = "A", _c_code = cc, _op = 1 });
            ws.Set_Product(new OR_Product_BO { _cc = cc, _pnm = "Floor Tile", _tid = "1001", _unm = "Box", _rate = 12.5m, _cost_rate = 10, _st = "A", _op = 1 });
            ws.Set_LT_Customer_Ins_Upd_Del(new LT_Customer_BO { _cc = cc, _cnm = "Bolt Shop", _cad = "2 Lane", _st = "A", _op = "1" }).Wait();
            foreach (var (uid, qty, op) in new[] { ("1002", 2m, 4), ("1003", 4m, 1), ("1002", 1m, 6) })
                ws.Set_Sales_Order_Customer(new Sales_BO { _c_code = cc, _User_Id = uid, _entry_by = uid, _cid = "1001", _op = op,
                    _product_list = { new OR_Product_BO { _pid = "1001", _tid = "1001", _qty = qty, _rate = 12.5m } } });
            ws.Set_Collection_Customer(new Collection_BO { _c_code = cc, _entry_by = "1003", _cid = "1001", _amt = 70, _cm_id = "1", _op = 1 });
            s.SignInAs(Session.Admin, Session.Password);
            return s;
        }

        /// <summary>The dashboard filter the callers pass: the day, all departments and locations, one officer or all ("0").</summary>
        static string Filter(string suid = "0", string op = "1", string op1 = "", string title = "") => JsonConvert.SerializeObject(new LT_Dashboard_Single_BO
        {
            _frd = Today, _tod = Today, _dept = "0", _loc = "0", _suid = suid, _uid = "1001", _cc = "101", _op = op, _op1 = op1, _title = title,
        });

        static string Report(Session s, string screen)
        {
            Assert.Contains("opened: android.intent.action.VIEW file://", screen);
            return File.ReadAllText(Path.Combine(s.Dir, "sdcard", "PG_Report.PDF"));
        }

        static string Rows(string screen, string list) => screen.Substring(screen.IndexOf(list + " ListView"));

        // ---------------------------------------------------------------- tracking

        [Fact]
        public void Tracking_main_dashboard_lists_officers_last_places_searches_and_opens_ones_dashboard()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("LT_Dashboard_Main_Activity");
            string screen = p.Click("btn_view_officer");
            Assert.Contains("List of User, Total [2]", screen);
            Assert.Contains("0: \"Bob Field\" \"Sales\" \"Address : Road 1002\"", screen);
            Assert.Contains("lv_curr_user ListView (1 rows)\n  0: \"Cat Road\"", p.Search("sv_user", "cat").Replace("\r", ""));
            screen = p.Pick("lv_curr_user", 0);
            Assert.StartsWith("== LT_Dashboard_Single_Activity", screen);
            Assert.Contains("tv_name TextView \"Cat Road\"", screen);
            Assert.Contains("tv_no_of_bill TextView \"1\"", screen);
        }

        [Fact]
        public void Tracking_single_dashboard_shows_an_officers_day_and_sends_him_a_notification()
        {
            using var s = Seeded();
            var p = s.Phone;
            string user = JsonConvert.SerializeObject(new LT_User_BO { _id = "1002", _nm = "Bob Field", _dept = "Sales" });
            string screen = p.StartActivity("LT_Dashboard_Single_Activity", "LT_User_BO=" + user, "fr_date=" + Today, "to_date=" + Today, "option=1");
            Assert.Contains("tv_last_address TextView \"Road 1002\"", screen);
            Assert.Contains("tv_attendance_inaddress TextView \"Gulshan\"", screen);
            Assert.Contains("tv_attendance_outtime TextView \"Not Found\"", screen);
            Assert.Contains("tv_visit TextView \"1\"", screen);
            Assert.Contains("tv_collection TextView \"Amount : 150.00\"", screen);
            Assert.Contains("tv_no_of_traveling TextView \"1\"", screen);
            Assert.Contains("tv_mytask_pending TextView \"1\"", screen);

            p.Type("et_notification", "Visit Bolt Shop");
            p.Click("Send_Button");
            Assert.Contains("Notification sent successfully.", p.Click("Yes_Button"));
            var kept = Assert.Single(s.Kept("notification"));
            Assert.Equal("Visit Bolt Shop", (string)kept["_mes"]);
            Assert.Equal("1002", (string)kept["to"][0]);
        }

        [Fact]
        public void Tracking_single_dashboard_says_a_card_is_empty_and_asks_for_a_notification_of_four_letters()
        {
            using var s = Seeded();
            string user = JsonConvert.SerializeObject(new LT_User_BO { _id = "1003", _nm = "Cat Road" });
            s.Phone.StartActivity("LT_Dashboard_Single_Activity", "LT_User_BO=" + user, "fr_date=" + Today, "to_date=" + Today, "option=1");
            Assert.Contains("Customer visit is not found.", s.Phone.Click("cv_visit"));
            s.Phone.Click("tv_name"); // a touch outside closes the message
            s.Phone.Type("et_notification", "Hi");
            s.Phone.Click("Send_Button");
            Assert.Contains("Please enter notification. Length minimum 4 character.", s.Phone.Click("Yes_Button"));
            Assert.Empty(s.Kept("notification"));
        }

        [Fact]
        public void Tracking_all_dashboard_counts_the_officers_day_opens_a_cards_officers_and_reports_attendance()
        {
            using var s = Seeded();
            var p = s.Phone;
            string screen = p.StartActivity("LT_Dashboard_All_Activity", "LT_Dashboard_Single_BO=" + Filter());
            foreach (var (card, n) in new[] { ("active", "3"), ("in_done", "2"), ("in_pending", "1"), ("out_done", "1"), ("not_found", "1"),
                ("visit_done", "1"), ("total_visit", "1"), ("collection_amt", "150.00"), ("bill", "1"), ("bill_amt", "Amount : 40.00"),
                ("traveling", "1"), ("my_task_pending", "1"), ("tour", "0") })
                Assert.Contains("tv_lt_dashboard_all_" + card + " TextView \"" + n + "\"", screen);

            screen = p.Click("cv_lt_dashboard_all_out_done");
            Assert.Contains("tv_list_title TextView \"Attendance OUT Done\"", screen);
            Assert.Contains("lv_user ListView (1 rows)", screen);
            Assert.Contains("0: \"Cat Road | 1003\" \"Sales\" \"Address : Road 1003\"", screen);
            p.Back();
            string report = Report(s, p.Click("btn_lt_dashboard_all_report"));
            Assert.Contains("_uid=1002; _nm=Bob Field", report);
            Assert.Contains("_uid=1003; _nm=Cat Road", report);
            Assert.Contains("No record found.", p.Click("cv_lt_dashboard_all_tour"));
        }

        [Fact]
        public void Tracking_all_dashboard_counts_nothing_on_another_day()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("LT_Dashboard_All_Activity", "LT_Dashboard_Single_BO=" + Filter());
            p.Click("tv_lt_dashboard_all_date");
            p.Date(Yesterday);
            string screen = p.Click("btn_lt_dashboard_all_search");
            Assert.Contains("tv_lt_dashboard_all_date TextView \"" + Yesterday + "\"", screen);
            Assert.Contains("tv_lt_dashboard_all_in_done TextView \"0\"", screen);
            Assert.Contains("tv_lt_dashboard_all_total_visit TextView \"0\"", screen);
            Assert.Contains("No officer found.", p.Click("cv_lt_dashboard_all_in_done"));
        }

        [Fact]
        public void Tracking_detail_lists_a_cards_officers_searches_them_and_notifies_the_checked_one()
        {
            using var s = Seeded();
            var p = s.Phone;
            string screen = p.StartActivity("LT_Dashboard_All_Detail_Activity", "LT_Dashboard_Single_BO=" + Filter(op: "1", op1: "in_done", title: "Attendance IN found"));
            Assert.Contains("Total List : 2", screen);
            Assert.Contains("\"Bob Field | 1002\" \"Sales\" \"Address : Road 1002\" \"555\"", screen);
            Assert.Contains("lv_user ListView (1 rows)\n  0: \"Cat Road | 1003\"", p.Search("sv_user", "cat").Replace("\r", ""));

            p.Type("et_notification", "Come to office");
            p.Click("btn_send");
            Assert.Contains("Please assign offier for notification.", p.Click("btn_yesno_yes"));
            p.Click("tv_list_title"); // a touch outside closes the message
            p.Pick("lv_user", 0, "lvdod_cb");
            p.Click("btn_send");
            Assert.Contains("Notification sent successfully.", p.Click("btn_yesno_yes"));
            Assert.Equal("1003", (string)Assert.Single(s.Kept("notification"))["to"][0]);
        }

        [Fact]
        public void Tracking_detail_lists_the_days_visits_bills_and_tasks()
        {
            using var s = Seeded();
            var p = s.Phone;
            string screen = p.StartActivity("LT_Dashboard_All_Detail_Activity", "LT_Dashboard_Single_BO=" + Filter(op: "13", op1: "total_visit", title: "Visit List"));
            Assert.Contains("\"Customer : Bolt Shop\"", screen);
            Assert.Contains("\"Purpose : Talk\" \"Feedback : \" \"Collection : 150.00\"", screen);
            Assert.DoesNotContain("sv_user", screen);
            screen = p.StartActivity("LT_Dashboard_All_Detail_Activity", "LT_Dashboard_Single_BO=" + Filter(op: "11", op1: "bill", title: "Bill Submitted"));
            Assert.Contains("\"Description : Taxi\" \"Submitted By : Cat Road\"", screen);
            screen = p.StartActivity("LT_Dashboard_All_Detail_Activity", "LT_Dashboard_Single_BO=" + JsonConvert.SerializeObject(new LT_Dashboard_Single_BO
            {
                _frd = Today, _tod = Today, _dept = "0", _loc = "0", _op = "7", _op1 = "task_single_own", _op2 = "task_all", _title = "My Task pending",
            }));
            Assert.Contains("\"Bob Field\" \"Sales\" \"Task : Call shop\"", screen);
        }

        // ---------------------------------------------------------------- ordering

        [Fact]
        public void Ordering_main_dashboard_lists_officers_searches_and_opens_ones_dashboard()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_Dashboard_Main_Activity");
            string screen = p.Click("btn_view_officer");
            Assert.Contains("List of User, Total [2]", screen);
            Assert.Contains("lv_curr_user ListView (1 rows)\n  0: \"Bob Field\" \"Sales\" \"Address : Road 1002\"", p.Search("sv_user_search", "bob").Replace("\r", ""));
            screen = p.Pick("lv_curr_user", 0);
            Assert.StartsWith("== OR_Dashboard_Single_Activity", screen);
            Assert.Contains("tv_on_sales TextView \"25.00\"", screen);
            Assert.Contains("tv_od_order TextView \"2\"", screen);
            Assert.Contains("tv_on_cancel TextView \"1\"", screen);
            screen = p.Click("cv_od_cancel");
            Assert.Contains("listview_user_list ListView (1 rows)\n  0: \"Bob Field | 1002\" \"555\" \"Total Cancelled: 1\"", screen.Replace("\r", ""));
            p.Back();
            Assert.Contains("No delivery found.", p.Click("cv_od_deliver"));
        }

        [Fact]
        public void Ordering_single_dashboard_shows_an_officers_day_and_reports_his_attendance()
        {
            using var s = Seeded();
            var p = s.Phone;
            string screen = p.StartActivity("OR_Dashboard_Single_Activity", "OR_Dashboard_All_BO=" + Filter(suid: "1003"));
            Assert.Contains("tv_on_sales TextView \"50.00\"", screen);
            Assert.Contains("tv_on_collection TextView \"70.00\"", screen);
            Assert.Contains("tv_od_order TextView \"1\"", screen);
            Assert.Contains("tv_od_inv TextView \"0\"", screen);
            Assert.Contains("tv_od_coll TextView \"1\"", screen);
            string report = Report(s, p.Click("btn_report"));
            Assert.Contains("_uid=1003; _nm=Cat Road", report);
            Assert.DoesNotContain("_uid=1002", report);
        }

        [Fact]
        public void Ordering_all_dashboard_counts_the_days_orders_and_collections_and_opens_a_cards_officers()
        {
            using var s = Seeded();
            var p = s.Phone;
            string screen = p.StartActivity("OR_Dashboard_All_Activity", "OR_Dashboard_All_BO=" + Filter());
            foreach (var (tv, v) in new[] { ("tv_on_sales", "75.00"), ("tv_on_collection", "70.00"), ("tv_od_order", "3"), ("tv_od_inv", "1"),
                ("tv_on_cancel", "1"), ("tv_od_coll", "1"), ("tv_mon_sales", "25.00"), ("tv_mon_coll", "70.00") })
                Assert.Contains(tv + " TextView \"" + v + "\"", screen);

            screen = p.Click("cv_od_order");
            Assert.Contains("tv_page_title TextView \"On Date Order\"", screen);
            Assert.Contains("\"Bob Field | 1002\" \"555\" \"Total Order : 2\"", screen);
            Assert.Contains("\"Cat Road | 1003\" \"555\" \"Total Order : 1\"", screen);
            p.Back();
            screen = p.Click("cv_od_cancel");
            Assert.Contains("listview_user_list ListView (1 rows)\n  0: \"Bob Field | 1002\" \"555\" \"Total Cancelled: 1\"", screen.Replace("\r", ""));
            p.Back();
            Assert.Contains("_uid=1002; _nm=Bob Field", Report(s, p.Click("ordb_report")));
            Assert.Contains("No delivery found.", p.Click("cv_od_deliver"));
        }

        [Fact]
        public void Ordering_dashboards_count_an_order_invoiced_on_the_to_invoice_screen_and_the_single_ones_invoice_card_lists_it()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_SalesOrder_Activity", "option=new_order");
            s.Order(0, 0, "2");
            s.Order(0, 0, "3");
            p.StartActivity("OR_SalesOrder_To_Invoice_Activity");
            p.Pick("lv_sales_order", 1); // the admin's first (Cat's pending order stands before it)
            p.Click("btn_approve");
            Assert.Contains("Total : 2", p.Click("btn_message_yes"));

            string screen = p.StartActivity("OR_Dashboard_Single_Activity", "OR_Dashboard_All_BO=" + Filter(suid: "1001"));
            foreach (var (tv, v) in new[] { ("tv_on_sales", "62.50"), ("tv_od_order", "2"), ("tv_od_inv", "1"), ("tv_on_deliver", "0"), ("tv_mon_sales", "25.00") })
                Assert.Contains(tv + " TextView \"" + v + "\"", screen);
            screen = p.Click("cv_od_invoice");
            Assert.Contains("tv_page_title TextView \"On Date Invoice\"", screen);
            Assert.Contains("listview_user_list ListView (1 rows)\n  0: \"Ada Admin | 1001\" \"5550100\" \"Total Invoice: 1\"", screen.Replace("\r", ""));

            screen = p.StartActivity("OR_Dashboard_All_Activity", "OR_Dashboard_All_BO=" + Filter());
            Assert.Contains("tv_od_inv TextView \"2\"", screen);
            Assert.Contains("tv_on_deliver TextView \"0\"", screen);
        }

        [Fact]
        public void Ordering_detail_lists_the_officers_sales_searches_them_and_notifies_the_checked_one()
        {
            using var s = Seeded();
            var p = s.Phone;
            string screen = p.StartActivity("OR_Dashboard_All_Detail_Activity", "LT_Dashboard_Single_BO=" + Filter(op: "11", title: "On Date Top Seller"));
            Assert.Contains("Total List : 2", screen);
            Assert.Contains("0: \"Cat Road | 1003\" \"555\" \"Sales Amount: 50\"", screen);
            Assert.Contains("1: \"Bob Field | 1002\" \"555\" \"Sales Amount: 25\"", screen);
            Assert.Contains("listview_user_list ListView (1 rows)\n  0: \"Bob Field | 1002\"", p.Search("searchView1", "bob").Replace("\r", ""));

            p.Pick("listview_user_list", 0, "chkAssign");
            p.Type("et_notification", "Well sold");
            p.Click("btn_send");
            Assert.Contains("Notification sent successfully.", p.Click("btnDialogYes"));
            Assert.Equal("1002", (string)Assert.Single(s.Kept("notification"))["to"][0]);
        }

        [Fact]
        public void Ordering_detail_by_product_and_customer_lists_the_months_sales()
        {
            using var s = Seeded();
            var p = s.Phone;
            string screen = p.StartActivity("OR_Dashboard_All_Detail_Gen_Activity", "LT_Dashboard_Single_BO=" + Filter(op: "15", title: "Monthly Top Products "));
            Assert.Contains("listview_dashboard ListView (1 rows)", screen);
            Assert.Contains("\"Name : Floor Tile\" \"Type : Tiles\" \"Unit : Box\" \"Rate : 25\"", screen);
            Assert.Contains("\"Sales Qty : 2\"", screen);
            screen = p.StartActivity("OR_Dashboard_All_Detail_Gen_Activity", "LT_Dashboard_Single_BO=" + Filter(op: "16", title: "Monthly Top Customer "));
            Assert.Contains("0: \"Customer : Bolt Shop\" \"Address : 2 Lane\" \"Location : \" \"Sales Amount : 25.00\"", screen);
        }
    }
}
