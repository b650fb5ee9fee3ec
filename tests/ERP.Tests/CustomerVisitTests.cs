using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace ERP.Tests
{
    /// <summary>Customer entry, visits, non-visits, their searches and report; the location screens.</summary>
    public class CustomerVisitTests
    {
        static string Today => System.DateTime.Now.ToString("yyyy-MM-dd");
        const string Ada = "{\"_id\":\"1001\",\"_nm\":\"Ada Admin\"}";

        // ---- customer entry ----

        [Fact]
        public void Customer_entry_adds_two_customers_at_the_device_position_with_their_photo()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Entry_Activity");
            Assert.Contains("Saved successfully.", NewCustomer(s, "Corner Shop", (23.8, 90.4)));
            s.Phone.Click("rl_secondary");
            NewCustomer(s, "Lake Kiosk", (23.77, 90.37));

            var kept = s.Kept("customer").Skip(2).ToList();
            Assert.Equal(new[] { "Corner Shop", "Lake Kiosk" }, kept.Select(c => (string)c["_cnm"]));
            Assert.Equal(new[] { "23.8", "23.77" }, kept.Select(c => (string)c["_lat"]));
            Assert.Equal("23.77000, 90.37000, Locality 23.77/90.37, Country", (string)kept[1]["_cad"]);
            Assert.Equal(255, (int)kept[0]["_img_byte"][0]);
        }

        [Fact]
        public void Customer_entry_asks_for_a_name_then_for_the_photo_the_company_needs()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Entry_Activity");
            s.Phone.Click("btn_new");
            s.Phone.Click("btn_send");
            Assert.Contains("Please eneter customer name.", s.Phone.Click("btn_yes"));
            s.Phone.Click("rl_secondary");
            s.Phone.Type("et_customer_name", "Corner Shop");
            s.Phone.Click("btn_send");
            Assert.Contains("No picture found. Please add picture to register customer.", s.Phone.Click("btn_yes"));
            Assert.Equal(2, s.Kept("customer").Count);
        }

        [Fact]
        public void Customer_entry_edits_a_customer_picked_in_the_search_and_deletes_another()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Entry_Activity");
            PickCustomer(s, 1);
            s.Phone.Type("et_customer_name", "Nut Mart Plus");
            TakePhoto(s);
            s.Phone.Click("btn_send");
            Assert.Contains("Updated successfully.", s.Phone.Click("btn_yes"));
            s.Phone.Click("rl_secondary");

            string screen = PickCustomer(s, 0);
            Assert.Contains("et_customer_name EditText \"Bolt Store\"", screen);
            Assert.Contains("spinner_customer_location Spinner \"North\"", screen);
            s.Phone.Click("btn_delete");
            s.Phone.Click("btn_yes");
            Assert.Equal("Nut Mart Plus", (string)Assert.Single(s.Kept("customer"))["_cnm"]);
        }

        [Fact]
        public void Customer_location_button_shows_the_position_on_the_map()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Entry_Activity");
            s.Phone.Click("btn_new");
            s.Phone.Type("et_customer_name", "Corner Shop");
            string screen = s.Phone.Click("customer_location");

            Assert.StartsWith("== LT_Location_LatLng_On_Map_Activity", screen);
            Assert.Contains("marker: Corner Shop (23.8103, 90.4125)", screen);
        }

        // ---- customer lists ----

        [Fact]
        public void Customer_search_filters_by_location_searches_by_name_and_a_row_opens_its_visit()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Search_Activity", "option=2");
            string screen = s.Phone.Click("btn_ok_all");
            Assert.Contains("tv_total TextView \"Total Customer : 2\"", screen);
            Assert.Contains("\"Customer : Bolt Store | 1001\" \"Address : 1 Bolt Rd\"", screen);
            Assert.Contains("\"Location : South\" \"Assigned Officer : Ada Admin\"", screen);

            s.Phone.Pick("spinner_location", 1);
            Assert.Contains("Total Customer : 1", s.Phone.Click("btn_ok_all"));
            s.Phone.Pick("spinner_location", 0);
            s.Phone.Click("btn_ok_all");
            screen = s.Phone.Search("sv", "nut");
            Assert.Contains("lv_usr ListView (1 rows)", screen);

            screen = s.Phone.Pick("lv_usr", 0, "img_visit");
            Assert.StartsWith("== LT_Customer_Visit_Activity", screen);
            Assert.Contains("\"Customer : Nut Mart\" \"Address : 2 Nut Ln\"", screen);
        }

        [Fact]
        public void Customer_search_view_filters_by_type_and_hands_the_picked_customer_back()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Non_Visit_Activity");
            s.Phone.Click("btn_add");
            string screen = s.Phone.Click("btn_search_server");
            Assert.Contains("\"Customer : Bolt Store\" \"Address : 1 Bolt Rd\" \"Type : Retail\" \"Location : North\"", screen);
            Assert.Contains("Total Customer : 2", screen);

            s.Phone.Pick("spinner_type", 2);
            screen = s.Phone.Click("btn_search_server");
            Assert.Contains("lv_customer ListView (1 rows)", screen);
            Assert.Contains("Type : Wholesale", screen);
            Assert.Contains("Total Customer : 0", s.Phone.Search("sv_customer", "bolt"));

            s.Phone.Search("sv_customer", "");
            screen = s.Phone.Pick("lv_customer", 0);
            Assert.StartsWith("== LT_Customer_Non_Visit_Activity", screen);
            Assert.Contains("Customer : Nut Mart", screen);
        }

        // ---- visits ----

        [Fact]
        public void Visit_entry_records_two_visits_at_the_customers()
        {
            using var s = Seeded();
            s.Phone.Gps(23.7501, 90.3901);
            s.Phone.StartActivity("LT_Customer_Visit_Activity", "LT_Customer_BO=" + s.Customer("Nut Mart"), "option=2");
            Assert.Contains("Saved successfully.", SendVisit(s, "Payment talk"));
            s.Phone.Click("AddCallPlan_main");

            s.Phone.Gps(23.8103, 90.4125);
            s.Phone.Click("AddCallPlan_btn_add");
            s.Phone.Click("btn_search_server");
            s.Phone.Pick("lv_customer", 0);
            SendVisit(s, "Order talk");

            var kept = s.Kept("visit").Skip(2).ToList();
            Assert.Equal(new[] { "Payment talk", "Order talk" }, kept.Select(v => (string)v["_desc"]));
            Assert.Equal(new[] { "1002", "1001" }, kept.Select(v => (string)v["_cid"]));
            Assert.Equal("0.02", (string)kept[0]["_dist"]);
            Assert.Equal("23.8103", (string)kept[1]["_lat"]);
        }

        [Fact]
        public void Visit_location_map_marks_customer_and_visit_with_a_line_between()
        {
            using var s = Seeded();
            s.Phone.Gps(23.811, 90.413);
            s.Phone.StartActivity("LT_Customer_Visit_Activity", "LT_Customer_BO=" + s.Customer("Bolt Store"), "option=2");
            SendVisit(s, "Stock check");
            s.Phone.StartActivity("LT_Customer_Visit_OnDate_View_Activity");
            string screen = s.Phone.Pick("collection_listview", 2, "img_map");

            Assert.Contains("marker: Bolt Store (23.8103, 90.4125)", screen);
            Assert.Contains("marker:  (23.811, 90.413)", screen);
            Assert.Contains("polyline: (23.8103, 90.4125) (23.811, 90.413)", screen);
        }

        [Fact]
        public void Visit_entry_asks_for_the_position_and_refuses_a_visit_far_from_the_customer()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Visit_Activity", "LT_Customer_BO=" + s.Customer("Nut Mart"), "option=2");
            s.Phone.Click("btn_send");
            Assert.Contains("Please add GPS location by clicking GPS button.", s.Phone.Click("Yes"));
            s.Phone.Click("AddCallPlan_main");

            s.Phone.Gps(23.8103, 90.4125);
            s.Phone.Click("AddCallPlan_btn_loc");
            Assert.Contains("You are able to customer visit entry within 1 KM. But your visit distance is : 7.08 KM.", s.Phone.Click("btn_send"));
            Assert.Equal(2, s.Kept("visit").Count);
        }

        [Fact]
        public void Visit_entry_deletes_a_visit_picked_from_its_search()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Visit_Activity");
            s.Phone.Click("btn_edit");
            string screen = s.Phone.Pick("lv_visit", 1);
            Assert.Contains("AddCallPlan_et_customer_desc EditText \"Payment\"", screen);
            Assert.Contains("\"Customer : Nut Mart\"", screen);

            s.Phone.Click("btn_delete");
            Assert.Contains("Deleted successfully.", s.Phone.Click("Yes"));
            Assert.Equal("Order talk", (string)Assert.Single(s.Kept("visit"))["_desc"]);
        }

        [Fact]
        public void Visit_search_lists_the_users_visits_between_dates_and_searches_them()
        {
            using var s = Seeded();
            string screen = s.Phone.StartActivity("LT_Customer_Visit_Search_Activity", "LT_User_BO=" + Ada, "option=1", "fr_date=" + Today, "to_date=" + Today);
            Assert.Contains("tv_total TextView \"Total Visits : 2\"", screen);
            Assert.Contains("\"Customer : Nut Mart\" \"Address : 2 Nut Ln\"", screen);
            Assert.Contains("\"Purpose : Payment\" \"Feedback : Fine\"", screen);
            Assert.Contains("\"Visit Type : Physical Visit\" \"Visited By : Ada Admin\"", screen);

            screen = s.Phone.Search("sv_cust_name", "bolt");
            Assert.Contains("lv_visit ListView (1 rows)", screen);
            Assert.Contains("Purpose : Order talk", screen);

            s.Phone.Click("tv_fr_date");
            s.Phone.Date("2020-01-01");
            s.Phone.Click("tv_to_date");
            s.Phone.Date("2020-01-31");
            Assert.Contains("Total Visits : 0", s.Phone.Click("btn_edit"));
        }

        [Fact]
        public void Non_visit_entry_records_two_non_visits_and_its_edit_lists_only_them()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Non_Visit_Activity");
            s.Phone.Click("btn_send");
            Assert.Contains("Please enter visit purpose. Length minimum 5 character.", s.Phone.Click("btn_Yes"));
            s.Phone.Click("Content");

            Assert.Contains("Saved successfully.", SendNonVisit(s, 0, "Shop closed", 1));
            s.Phone.Click("Content");
            SendNonVisit(s, 1, "Owner away", 0);
            var kept = s.Kept("visit").Skip(2).ToList();
            Assert.Equal(new[] { "Shop closed", "Owner away" }, kept.Select(v => (string)v["_desc"]));
            Assert.Equal(new[] { "2", "3" }, kept.Select(v => (string)v["_vtc"]));

            s.Phone.Click("Content");
            string screen = s.Phone.Click("btn_edit");
            Assert.Contains("Total Visits : 2", screen);
            Assert.Contains("\"Purpose : Owner away\"", screen);
            Assert.Contains("Visit Type : Phone Call", screen);
            Assert.DoesNotContain("Order talk", screen);
        }

        [Fact]
        public void Visit_report_opens_the_visits_of_the_chosen_customer()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Visit_Report_Activity", "option=visit_report");
            s.Phone.Pick("LT_att_spin_cust_desig", 2);
            string report = Session.Opened(s.Phone.Click("LT_att_btn_rpt"));

            Assert.StartsWith("Lt_Customer_Visit_Details\n", report);
            Assert.Contains("_cnm=Nut Mart; _cad=2 Nut Ln; _desc=Payment", report);
            Assert.Contains("1 record(s)", report);
        }

        [Fact]
        public void Visit_report_officer_row_opens_the_visits_and_all_their_places_on_the_map()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Customer_Visit_Report_Activity", "option=visit_report");
            string screen = s.Phone.Click("LT_attendance_btn_get_loc");
            Assert.Contains("tv_no_of_pictures TextView \"List of User, Total [2]\"", screen);

            screen = s.Phone.Pick("LT_att_lv_curr_user", 0);
            Assert.StartsWith("== LT_Attendance_UI_Activity", screen);
            Assert.Contains("\"Customer : Nut Mart\" \"Address : 2 Nut Ln\"", screen);

            screen = s.Phone.Click("img_show");
            Assert.StartsWith("== LT_Customer_Visit_All_Location_View_Activity", screen);
            Assert.Contains("marker: 1001 (23.8103, 90.4125)", screen);
            Assert.Contains("marker: 1002 (23.75, 90.39)", screen);
        }

        // ---- locations ----

        [Fact]
        public void Current_location_map_marks_each_officers_last_place_and_filters_by_officer()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Current_Location_Activity");
            string screen = s.Phone.Click("btn_get_location");
            Assert.Contains("marker: 1001 (23.81, 90.41)", screen);
            Assert.Contains("marker: 1002 (23.7, 90.35)", screen);

            s.Phone.Pick("spinner_user", 2);
            screen = s.Phone.Click("btn_get_location");
            Assert.DoesNotContain("marker: 1001", screen);
            Assert.Contains("marker: 1002 (23.7, 90.35)", screen);
        }

        [Fact]
        public void Current_location_list_shows_each_officers_last_place_and_a_row_opens_the_history()
        {
            using var s = Seeded();
            string screen = s.Phone.StartActivity("LT_Current_Location_UI_Activity", "option=1");
            Assert.Contains("List of User, Total [2]", screen);
            Assert.Contains("\"Bob Field\" \"Address : Road 23.7\" \"Battery Level : 80%\"", screen);
            Assert.Contains("\"Tracking Time : " + Today + " 09:30:00\"", screen);

            s.Phone.Pick("spinnerUser", 2);
            Assert.Contains("List of User, Total [1]", s.Phone.Click("btn_retry"));

            screen = s.Phone.Pick("lv_cur_user", 0);
            Assert.StartsWith("== LT_Location_History_Single_UI_Activity", screen);
            Assert.Contains("tv_user_name TextView \"Bob Field\"", screen);
        }

        [Fact]
        public void Location_history_report_opens_the_chosen_officers_positions()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Location_History_Activity", "option=1");
            s.Phone.Pick("spinner_user", 2);
            s.Phone.Pick("spinner_rpt_type", 1);
            string report = Session.Opened(s.Phone.Click("btn_get_report"));

            Assert.StartsWith("Lt_User_Location_Detail_Wise\n", report);
            Assert.Contains("_user_id=1002; _loc_datetime=" + Today + " 10:00:00; _latitude=23.7; _longitude=90.35; _full_address=Road 23.7", report);
            Assert.Contains("1 record(s)", report);
        }

        [Fact]
        public void Location_history_map_draws_the_days_positions_and_lists_them()
        {
            using var s = Seeded();
            s.Phone.StartActivity("LT_Location_History_Map_Single_UI_Activity", "LT_User_BO=" + Ada);
            string screen = s.Phone.Click("btn_show");
            Assert.Contains("marker: " + Today + " 09:00:00 (23.75, 90.39)", screen);
            Assert.Contains("polyline: (23.75, 90.39) (23.81, 90.41)", screen);

            screen = s.Phone.Click("btn_view");
            Assert.Contains("0: \"Address : Road 23.75\" \"Battery : 80%\"", screen);
            Assert.DoesNotContain("map FragmentHolder", screen);

            s.Phone.Click("tv_date");
            s.Phone.Date("2020-01-01");
            screen = s.Phone.Click("btn_show");
            Assert.Contains("No Record Found.", screen);
            Assert.DoesNotContain("marker:", screen);
        }

        [Fact]
        public void Location_history_list_shows_the_positions_and_a_row_opens_it_on_the_map()
        {
            using var s = Seeded();
            string screen = s.Phone.StartActivity("LT_Location_History_Single_UI_Activity", "LT_User_BO=" + Ada);
            Assert.Contains("listview_location_user ListView (2 rows)", screen);
            Assert.Contains("\"Address : Road 23.81\" \"Battery : 80%\" \"Speed :  (Km)\" \"Tracking Time : " + Today + " 09:30:00\"", screen);

            screen = s.Phone.Click("btn_show");
            Assert.Contains("polyline: (23.75, 90.39) (23.81, 90.41)", screen);
            s.Phone.Click("btn_view");
            screen = s.Phone.Pick("listview_location_user", 1);
            Assert.StartsWith("== LT_Location_From_LatLng_Activity", screen);
            Assert.Contains("marker: Ada Admin (23.81, 90.41)", screen);
        }

        // ---- helpers ----

        /// <summary>NEW at the position, the name, a photo, send and yes.</summary>
        static string NewCustomer(Session s, string name, (double, double) at)
        {
            s.Phone.Gps(at.Item1, at.Item2);
            s.Phone.Click("btn_new");
            s.Phone.Type("et_customer_name", name);
            TakePhoto(s);
            s.Phone.Click("btn_send");
            return s.Phone.Click("btn_yes");
        }

        static void TakePhoto(Session s)
        {
            string file = System.IO.Path.Combine(s.Dir, "shop.jpg");
            System.IO.File.WriteAllBytes(file, new byte[] { 255, 216, 255, 224, 1, 2, 3, 255, 217 });
            s.Phone.Photo(file);
            s.Phone.Click("btn_take_photo");
        }

        /// <summary>EDIT on the customer entry: the customer search, all customers, row N.</summary>
        static string PickCustomer(Session s, int row)
        {
            s.Phone.Click("btn_edit");
            s.Phone.Click("btn_ok_all");
            return s.Phone.Pick("lv_usr", row);
        }

        static string SendVisit(Session s, string purpose)
        {
            s.Phone.Click("AddCallPlan_btn_loc");
            s.Phone.Type("AddCallPlan_et_customer_desc", purpose);
            s.Phone.Click("btn_send");
            return s.Phone.Click("Yes");
        }

        static string SendNonVisit(Session s, int customer, string purpose, int type)
        {
            s.Phone.Click("btn_add");
            s.Phone.Click("btn_search_server");
            s.Phone.Pick("lv_customer", customer);
            s.Phone.Type("et_desc", purpose);
            s.Phone.Pick("spinner_comm_type", type);
            s.Phone.Click("btn_send");
            return s.Phone.Click("btn_Yes");
        }


        /// <summary>A company needing customer photos and visits within 1 km; two customer types and sales locations; two customers
        /// (Bolt Store, North, Retail; Nut Mart, South, Wholesale) with a visit each; a second officer; positions of both today.
        /// Its admin signed in.</summary>
        static Session Seeded()
        {
            var s = new Session();
            var (cc, uid, cid) = s.RegisterWithCustomers();
            var ws = new LT_WebService_Access();
            foreach (var (c, desc, lat, lng) in new[] { (cid[0], "Order talk", "23.8103", "90.4125"), (cid[1], "Payment", "23.75", "90.39") })
                ws.Set_LT_Customer_Visit_Ins_Upd_Del(new BO.LT_Visit_BO { _cc = cc, _uid = uid, _op = "1", _ref = "", _cid = c, _desc = desc, _fed = "Fine",
                    _fol = "0", _add = "At the shop", _lat = lat, _lng = lng }).Wait();
            ws.Set_Lt_User_Ins_Upd_Del(new BO.LT_User_BO { _cc = cc, _nm = "bob", _fn = "Bob Field", _pwd = "pw", _op = 1 });
            string bob = s.Codes("user", "_id")[1];
            foreach (var (who, lat, lng, time) in new[] { (uid, "23.75", "90.39", "09:00:00"), (uid, "23.81", "90.41", "09:30:00"), (bob, "23.7", "90.35", "10:00:00") })
                ws.Set_LT_Location_Tracking_Ins_Upd_Del(new BO.LT_Location_BO { _user_id = who, _Proc_Option = 1, _latitude = lat, _longitude = lng,
                    _full_address = "Road " + lat, _battery_per = "80", _loc_datetime = Today + " " + time }).Wait();
            foreach (var (option, value) in new[] { ("4", "1"), ("6", "1") })
                ws.Set_Company_Setup(new BO.Company_Setup_BO { _c_code = cc, _user_id = uid, _option = option, _value = value }).Wait();
            s.SignInAs(Session.Admin, Session.Password);
            return s;
        }

    }
}
