using System.Linq;
using Xunit;

namespace ERP.Tests
{
    public class CustomerTests
    {
        // ---- customer types ----

        [Fact]
        public void Customer_type_setup_saves_two_types_and_lists_them()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Customer_Type_Setup_Activity");
            Send(s, "btn_send", "btn_yes", "et_name", "Retail");
            s.Phone.Back();
            string screen = Send(s, "btn_send", "btn_yes", "et_name", "Wholesale");

            Assert.Contains("tv_total_items TextView \"List of customer Type, Total [2]\"", screen);
            Assert.Contains("\"Name : Retail\" \"Status : Active\"", screen);
            Assert.Contains("\"Name : Wholesale\"", screen);
            Assert.Equal(new[] { "Retail", "Wholesale" }, s.Kept("customer_type").Select(r => (string)r["_Name"]));
        }

        [Fact]
        public void Customer_type_setup_asks_for_a_name()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Customer_Type_Setup_Activity");
            string screen = Send(s, "btn_send", "btn_yes");

            Assert.Contains("toast: Information: Please enter name.", screen);
            Assert.Empty(s.Kept("customer_type"));
        }

        [Fact]
        public void Customer_type_setup_edits_a_clicked_type_and_deletes_another()
        {
            using var s = new Session();
            Seed(s);
            s.Phone.StartActivity("LT_Customer_Type_Setup_Activity");
            s.Phone.Pick("lv_entryuser", 0);
            Send(s, "btn_send", "btn_yes", "et_name", "Retail Plus");
            s.Phone.Click("et_name");
            s.Phone.Pick("lv_entryuser", 1);
            string screen = Send(s, "btn_delete", "btn_yes");

            Assert.Contains("Deleted successfully.", screen);
            Assert.Contains("(1 rows)", screen);
            Assert.Equal("Retail Plus", (string)Assert.Single(s.Kept("customer_type"))["_Name"]);
        }

        // ---- company settings ----

        [Fact]
        public void Customer_image_setting_is_saved_and_read_back()
        {
            using var s = new Session();
            s.SignIn();
            AssertSetting(s, "LT_Customer_Image_Need_Activity", "4", "radio_need", "radio_no_need", "btn_save", "btn_yes");
        }

        [Fact]
        public void Customer_view_setting_is_saved_and_read_back()
        {
            using var s = new Session();
            s.SignIn();
            AssertSetting(s, "LT_Customer_View_Setup_Activity", "1", "LT_att_rad_close", "LT_att_rad_open", "LT_att_btn_save", "lout_yesno_btn_yes");
        }

        [Fact]
        public void Visit_image_setting_is_saved_and_read_back()
        {
            using var s = new Session();
            s.SignIn();
            AssertSetting(s, "LT_Customer_Visit_Image_Need_Activity", "7", "NeedRadioButton", "NoNeedRadioButton", "btnSend", "yes_button");
        }

        [Fact]
        public void Visit_distance_setting_is_saved_and_read_back()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Customer_VisitDistance_Setup_Activity");
            Send(s, "btnSend", "yes_button", "distance_editText", "2.5");
            s.Phone.Back();
            Send(s, "btnSend", "yes_button", "distance_editText", "1");
            s.Phone.Back();

            Assert.Equal("1", (string)Setting(s, "6")["_value"]);
            Assert.Contains("distance_editText EditText \"1\"", s.Phone.StartActivity("LT_Customer_VisitDistance_Setup_Activity"));
        }

        [Fact]
        public void Visit_distance_under_half_a_km_is_refused()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Customer_VisitDistance_Setup_Activity");
            s.Phone.Type("distance_editText", "0.2");
            string screen = s.Phone.Click("btnSend");

            Assert.Contains("You have to set minimum distance 0.5 KM.", screen);
            Assert.Empty(s.Kept("company_setup"));
        }

        // ---- customers ----

        [Fact]
        public void Customer_detail_shows_the_passed_customer_and_its_marker()
        {
            using var s = new Session();
            Seed(s);
            string screen = s.Phone.StartActivity("LT_Customer_Detail_Activity", "LT_Customer_BO=" + s.Customer("Nut Mart"), "option=1");

            Assert.Contains("tv_customer_name TextView \"Name : Nut Mart\"", screen);
            Assert.Contains("tv_person_name TextView \"Contact Person : Sam\"", screen);
            Assert.Contains("marker: Nut Mart (23.75, 90.39)", screen);

            screen = s.Phone.Click("button21");
            Assert.DoesNotContain("tv_customer_name", screen);
        }

        [Fact]
        public void Customer_location_map_marks_the_customer_at_its_latitude_and_longitude()
        {
            using var s = new Session();
            Seed(s);
            string screen = s.Phone.StartActivity("LT_Customer_Location_OnMap_Activity", "LT_Customer_BO=" + s.Customer("Bolt Store"), "option=2");

            Assert.Contains("marker: Bolt Store (23.8103, 90.4125)", screen);
        }

        [Fact]
        public void Customer_distance_view_lists_customers_by_distance_and_filters_by_location()
        {
            using var s = new Session();
            Seed(s);
            s.Phone.Gps(23.8103, 90.4125);
            s.Phone.StartActivity("LT_Customer_Search_Distance_View_Activity", "option=1");
            string screen = s.Phone.Click("btn_view");

            Assert.Contains("tv_total TextView \"Total Customer : 2\"", screen);
            Assert.Contains("\"Customer : Bolt Store\" \"Address : 1 Bolt Rd\" \"Location : North\" \"Type : Retail\" \"Distance : 0 KM\" \"Officer : Ada Admin\"", screen);
            Assert.Contains("\"Customer : Nut Mart\" \"Address : 2 Nut Ln\" \"Location : South\" \"Type : Wholesale\" \"Distance : 7.09 KM\"", screen);

            s.Phone.Pick("spinner_location", 2);
            screen = s.Phone.Click("btn_view");
            Assert.Contains("(1 rows)", screen);
            Assert.DoesNotContain("Bolt Store", screen);

            screen = s.Phone.Pick("lv_customer", 0);
            Assert.StartsWith("== LT_Customer_Visit_Location_View_Activity", screen);
        }

        [Fact]
        public void Nearby_map_marks_the_customers_the_distance_view_found()
        {
            using var s = new Session();
            Seed(s);
            s.Phone.StartActivity("LT_Customer_Search_Distance_View_Activity");
            string screen = s.Phone.Click("btn_map");

            Assert.StartsWith("== LT_Customer_Location_Show_Nearby_Activity", screen);
            Assert.Contains("marker: Bolt Store (23.8103, 90.4125)", screen);
            Assert.Contains("marker: Nut Mart (23.75, 90.39)", screen);
        }

        [Fact]
        public void Customer_report_opens_the_customers_of_the_chosen_location()
        {
            using var s = new Session();
            Seed(s);
            s.Phone.StartActivity("LT_Customer_Report_Activity");
            s.Phone.Pick("sp_cust_loc", 2);
            string screen = s.Phone.Click("btn_att_report");

            string report = Session.Opened(screen);
            Assert.Contains("_cnm=Nut Mart", report);
            Assert.DoesNotContain("Bolt Store", report);
        }

        // ---- visits ----

        [Fact]
        public void Visit_list_shows_the_days_visits_searches_them_and_changes_date()
        {
            using var s = new Session();
            Seed(s, visits: true);
            string screen = s.Phone.StartActivity("LT_Customer_Visit_OnDate_View_Activity", "option=5");

            Assert.Contains("user_name_textView TextView \"Total Visits : 2\"", screen);
            Assert.Contains("\"Customer : Bolt Store\" \"Address : 1 Bolt Rd\"", screen);
            Assert.Contains("\"Purpose : Payment\" \"Feedback : Paid half\"", screen);

            screen = s.Phone.Search("product_search_sv", "nut");
            Assert.Contains("(1 rows)", screen);
            Assert.DoesNotContain("Bolt Store", screen);

            s.Phone.Click("date_textView");
            s.Phone.Date("2020-01-05");
            screen = s.Phone.Click("btnSearch");
            Assert.Contains("\"Total Visits : 0\"", screen);
        }

        [Fact]
        public void Visit_feedback_is_sent_for_the_visit_picked_in_the_list()
        {
            using var s = new Session();
            Seed(s, visits: true);
            s.Phone.StartActivity("LT_Customer_Visit_OnDate_View_Activity", "option=5");
            string screen = s.Phone.Pick("collection_listview", 1, "img_feedback");
            Assert.Contains("name_textView TextView \"Customer : Nut Mart\"", screen);

            screen = Send(s, "btnSend", "yes_button");
            Assert.Contains("Please enter feedback text.", screen);
            s.Phone.Back();
            screen = Send(s, "btnSend", "yes_button", "feedback_editText", "Good job");
            Assert.Contains("Saved successfully.", screen);

            var kept = s.Kept("visit").Single(v => (string)v["_desc"] == "Payment");
            Assert.Equal("Good job", (string)kept["_sup_feedback_msg"]);
            s.Phone.Back();
            s.Phone.Back();
            Assert.Contains("\"Supervisor Feedback : Good job\" \"Feedback By : Ada Admin\"", s.Phone.Click("btnRefresh"));
        }

        // ---- helpers ----

        /// <summary>Types the text (when given), clicks the button and answers the confirmation.</summary>
        private static string Send(Session s, string button, string yes, string field = null, string text = null)
        {
            if (field != null) s.Phone.Type(field, text);
            s.Phone.Click(button);
            return s.Phone.Click(yes);
        }

        private static void AssertSetting(Session s, string screen, string option, string on, string off, string save, string yes)
        {
            s.Phone.StartActivity(screen);
            s.Phone.Check(on);
            Assert.Contains("Saved successfully.", Send(s, save, yes));
            s.Phone.Back();
            Assert.Equal("1", (string)Setting(s, option)["_value"]);
            Assert.Contains(on + " RadioButton", s.Phone.StartActivity(screen).Split('\n').Single(l => l.Contains("[x]")));

            s.Phone.Check(off);
            Send(s, save, yes);
            Assert.Equal("0", (string)Setting(s, option)["_value"]);
        }

        private static System.Text.Json.Nodes.JsonObject Setting(Session s, string option) =>
            s.Kept("company_setup").Single(r => (string)r["_option"] == option);

        /// <summary>A kept customer as the customer list passes it on: the record serialized.</summary>

        /// <summary>A company with two customer types, two sales locations and two customers (and a visit to each), its admin signed in.</summary>
        private static void Seed(Session s, bool visits = false)
        {
            var (cc, uid, cid) = s.RegisterWithCustomers();
            var ws = new LT_WebService_Access();
            if (visits)
                foreach (var (c, desc, fed) in new[] { (cid[0], "Order talk", "Wants stock"), (cid[1], "Payment", "Paid half") })
                    ws.Set_LT_Customer_Visit_Ins_Upd_Del(new BO.LT_Visit_BO { _cc = cc, _uid = uid, _op = "1", _ref = "", _cid = c, _desc = desc, _fed = fed,
                        _lat = "23.75", _lng = "90.39" }).Wait();
            s.SignInAs(Session.Admin, Session.Password);
        }

    }
}
