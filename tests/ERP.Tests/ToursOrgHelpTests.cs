// Tours, travelling and vehicle setup; organisation setup; help, tutorials, company
// information and subscription: each screen through the device host on a signed-in device.
using System.Linq;
using Xunit;

namespace ERP.Tests
{
    public class ToursOrgHelpTests
    {
        const string T = "LT_Tour_Entry_Layout_", TourYes = "MyMessageForm_PopUp_YesNo_btn_ok";

        // ---- tours, travelling, vehicle setup ----

        [Fact]
        public void Tour_entry_saves_two_plans_and_edits_one_picked_from_its_search()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Tour_Entry_Activity");
            Assert.Contains("\"Please enter location. Length minimum 2 character.\"", Send(s, T + "btn_send", TourYes));
            Tour(s, "Dhaka office", "Client meeting");
            Assert.Contains("\"Saved successfully.\"", Tour(s, "Khulna depot", "Stock check"));

            string screen = Tap(s, T + "btn_edit");
            Assert.Contains("== LT_Tour_Search_Activity", screen);
            Assert.Contains("LT_Tour_Search_Layout_lv_doc ListView (2 rows)", screen);
            screen = s.Phone.Search("LT_Tour_Search_Layout_sv_customer", "khulna");
            Assert.Contains("(1 rows)", screen);
            Assert.Contains("\"Location : Khulna depot\"", screen);

            screen = s.Phone.Pick("LT_Tour_Search_Layout_lv_doc", 0);
            Assert.Contains(T + "tv_ref_no TextView \"1002\"", screen);
            Assert.Contains(T + "et_purpose EditText \"Stock check\"", screen);
            s.Phone.Type(T + "et_feedback", "Stock counted");
            Assert.Contains("\"Updated successfully.\"", Send(s, T + "btn_send", TourYes));

            var kept = s.Kept("tour");
            Assert.Equal(new[] { "Dhaka office", "Khulna depot" }, kept.Select(r => (string)r["_tloc"]));
            Assert.Equal("Stock counted", (string)kept[1]["_fed"]);
        }

        [Fact]
        public void Tour_search_lists_a_users_plans_between_the_dates()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Tour_Entry_Activity");
            Tour(s, "Old depot", "Audit", "2020-01-05");
            Tour(s, "Dhaka office", "Client meeting");

            string screen = s.Phone.StartActivity("LT_Tour_Search_Activity", "option=1", "LT_User_BO={\"_id\":\"" + Admin(s) + "\"}");
            Assert.Contains("(1 rows)", screen);
            Assert.Contains("\"Location : Dhaka office\"", screen);
            Tap(s, "LT_Tour_Search_Layout_tv_fr_date");
            s.Phone.Date("2020-01-01");
            screen = s.Phone.Click("LT_Tour_Search_Layout_btn_edit");
            Assert.Contains("(2 rows)", screen);
            Assert.Contains("\"Date : 2020-01-05\"", screen);
        }

        [Fact]
        public void Travelling_entry_sends_two_journeys_from_the_device_position_and_edits_one()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.Gps(23.81, 90.41);
            s.Phone.StartActivity("LT_Travelling_Activity");
            Assert.Contains("\"Please eneter purpose.\"", Journey(s, "", "Bus", "120"));
            Journey(s, "Visit dealer", "Bus", "120");
            Assert.Contains("\"Record Send Successfully.\"", Journey(s, "Return", "Train", "80"));

            string screen = Tap(s, "btn_edit");
            Assert.Contains("== LT_Travelling_Search_Activity", screen);
            Assert.Contains("\"Purpose : Visit dealer\"", screen);
            Assert.DoesNotContain("tv_name", screen);
            screen = s.Phone.Pick("lvw_jobtraveldetails", 1);
            Assert.Contains("et_transport EditText \"Train\"", screen);
            s.Phone.Type("et_amount", "95");
            Send(s, "btn_send", "btn_ok");

            var kept = s.Kept("travelling");
            Assert.Equal(2, kept.Count);
            Assert.All(kept, r => Assert.Contains("Latitude : 23.81, Longitude : 90.41", (string)r["_add"]));
            Assert.Equal("95", (string)kept[1]["_amt"]);
        }

        [Fact]
        public void Travelling_search_lists_an_officers_journeys_between_the_dates()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Travelling_Activity");
            Journey(s, "Visit dealer", "Bus", "120", "2020-01-05");
            Journey(s, "Return", "Train", "80");

            string screen = s.Phone.StartActivity("LT_Travelling_Search_Activity", "option=1",
                "LT_User_BO={\"_id\":\"" + Admin(s) + "\",\"_nm\":\"Ada Admin\"}");
            Assert.Contains("tv_name TextView \"Ada Admin\"", screen);
            Assert.Contains("(1 rows)", screen);
            Assert.Contains("\"Purpose : Return\"", screen);
            Tap(s, "tv_fr_date");
            s.Phone.Date("2020-01-01");
            Assert.Contains("(2 rows)", s.Phone.Click("btn_edit"));
        }

        [Fact]
        public void Vehicle_setup_keeps_whether_a_meter_image_is_needed()
        {
            using var s = new Session();
            s.SignIn();
            Assert.Contains("radio_no_need RadioButton \"No need\" [x]", s.Phone.StartActivity("LT_Vehicle_Setup_Activity"));
            s.Phone.Check("radio_need");
            Assert.Contains("\"Saved successfully.\"", Send(s, "btn_send", "btn_xml_yes"));
            Assert.Equal("1", (string)s.Kept("company_setup").Single(r => (string)r["_option"] == "5")["_value"]);
            Assert.Contains("radio_need RadioButton \"Need\" [x]", s.Phone.StartActivity("LT_Vehicle_Setup_Activity"));
        }

        // ---- organisation setup ----

        [Fact]
        public void Department_setup_saves_two_departments_and_deletes_one()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Department_Setup_Activity");
            Assert.Contains("toast: Information: Please enter department name.", Department(s, "", "08:00", "17:30"));
            Department(s, "Sales", "08:00", "17:30");
            string screen = Department(s, "Field", "09:00", "18:00");
            Assert.Contains("listview ListView (2 rows)", screen);
            Assert.Contains("\"Name : Field\" \"Tracking Time : 09:00 To 18:00\"", screen);

            Assert.Contains("et_name EditText \"Sales\"", Pick(s, "listview", 0));
            screen = Send(s, "btn_delete", "yes_button");
            Assert.Contains("(1 rows)", screen);
            Assert.Equal("Field", (string)s.Kept("department").Single()["_name"]);
        }

        [Fact]
        public void Designation_setup_saves_two_designations_and_renames_one()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("LT_Designation_Setup_Activity");
            Assert.Contains("Please enter designation name.", Send(s, "lt_attendance_type_btn_send", "id_btn_yes"));
            Designation(s, "Manager");
            Assert.Contains("(2 rows)", Designation(s, "Officer"));

            Assert.Contains("lt_desig_set_uni_id TextView \"1002\"", Pick(s, "lt_desig_set_lv", 1));
            string screen = Designation(s, "Senior Officer");
            Assert.Contains("\"Updated successfully.\"", screen);
            Assert.Contains("\"Name : Senior Officer\"", screen);
            Assert.Equal(new[] { "Manager", "Senior Officer" }, s.Kept("designation").Select(r => (string)r["_name"]));
        }

        [Fact]
        public void Location_setup_saves_two_locations_of_a_department_and_deletes_one()
        {
            using var s = new Session();
            string cc = s.Register()._General_No;
            foreach (string dept in new[] { "Sales", "Service" })
                new LT_WebService_Access().Set_Lt_Department_Ins_Upd_Del(new BO.LT_Department_BO { _name = dept, _status = "A", _c_code = cc, _op = 1 });
            s.SignInAs(Session.Admin, Session.Password);
            string screen = s.Phone.StartActivity("LT_Location_Setup_Activity");
            Assert.Contains("spinner_department_name Spinner \"Sales\"", screen);
            Assert.Contains("Please enter location name.", Send(s, "btn_send", "btn_yes"));
            Location(s, "Dhaka");
            Pick(s, "spinner_department_name", 1);
            Assert.Contains("(2 rows)", Location(s, "Chittagong"));
            Assert.Equal(new[] { "1001", "1002" }, s.Kept("location").Select(r => (string)r["_dept_uni_code"]));
            foreach (int row in new[] { 0, 1 })
            {
                Pick(s, "lv_location", row);
                Send(s, "btn_send", "btn_yes");
            }
            Assert.Equal(new[] { "1001", "1002" }, s.Kept("location").Select(r => (string)r["_dept_uni_code"]));

            Assert.Contains("et_name EditText \"Dhaka\"", Pick(s, "lv_location", 0));
            Assert.Contains("(1 rows)", Send(s, "btn_delete", "btn_yes"));
            Assert.Equal("Chittagong", (string)s.Kept("location").Single()["_name"]);
        }

        [Fact]
        public void Currency_setup_keeps_the_companys_currency()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("OR_Currency_Setup_Activity");
            Assert.Contains("Please enter name.", Send(s, "btn_send", "iaaPopUpRequestIDYesbtn"));
            s.Phone.Type("inputName", "Taka");
            Assert.Contains("\"Saved successfully.\"", Send(s, "btn_send", "iaaPopUpRequestIDYesbtn"));

            Assert.Contains("inputName EditText \"Taka\"", s.Phone.StartActivity("OR_Currency_Setup_Activity"));
            s.Phone.Type("inputName", "Dollar");
            Assert.Contains("\"Updated successfully.\"", Send(s, "btn_send", "iaaPopUpRequestIDYesbtn"));
            Assert.Equal("Dollar", (string)s.Kept("currency").Single()["_Name"]);
        }

        [Fact]
        public void Sales_location_setup_saves_two_locations_and_deletes_one()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("OR_Sales_Location_Setup_Activity");
            Assert.Contains("Please enter name.", Send(s, "btn_send", "btn_yes"));
            SalesLocation(s, "North");
            string screen = SalesLocation(s, "South");
            Assert.Contains("lv_designation ListView (2 rows)", screen);
            Assert.Contains("\"Name : South\"", screen);

            Pick(s, "lv_designation", 0);
            Assert.Contains("\"Deleted successfully.\"", Send(s, "btn_delete", "btn_yes"));
            Assert.Equal("South", (string)s.Kept("sales_location").Single()["_Name"]);
        }

        // ---- help, tutorials, company information, subscription ----

        [Theory]
        [InlineData("LT_Compability_Check_Activity", "txt_information_message TextView \"Your mobile is fully compatible.\"", "\"Latitude : 23.8103\nLongitude : 90.4125\n")]
        [InlineData("LT_Software_Company_Info_Activity", "navigation_text TextView \"DRAROLIN Info\"")]
        [InlineData("OR_Help_Activity", "tv_toolbar_title TextView \"HELP MENU\"")]
        public void An_information_page_shows_its_content(string activity, params string[] shown)
        {
            using var s = new Session();
            s.SignIn();
            string screen = s.Phone.StartActivity(activity);
            foreach (string text in shown) Assert.Contains(text, screen);
        }

        [Fact]
        public void Dedicated_app_page_opens_the_store_page_of_the_apps()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("Dedicated_App_Activity");
            Assert.Contains("opened: android.intent.action.VIEW https://play.google.com/store/apps/developer?id=braremex-ltd", s.Phone.Click("clients_textView"));
        }

        [Fact]
        public void Web_page_screen_shows_the_title_and_address_passed_to_it()
        {
            using var s = new Session();
            s.SignIn();
            string screen = s.Phone.StartActivity("LT_Show_WebView_Activity", "_title=Privacy policy", "_url=file:///android_asset/privacy.html");
            Assert.Contains("txt_page_title TextView \"Privacy policy\"", screen);
            Assert.Contains("my_webview WebView \"file:///android_asset/privacy.html\"", screen);
        }

        [Fact]
        public void Video_tutorials_are_listed_and_the_chosen_one_opens()
        {
            using var s = new Session();
            s.SignIn();
            string screen = s.Phone.StartActivity("LT_Video_Tutorial_Activity");
            Assert.Contains("lv_product ListView (3 rows)", screen);
            Assert.Contains("\"02\" \"Tracking\" \"Title : Tour plan\"", screen);
            Assert.Contains("opened: android.intent.action.VIEW vnd.youtube:trk-tour-02", s.Phone.Pick("lv_product", 1));
        }

        [Fact]
        public void Purchase_lists_the_packages_and_an_unpaid_purchase_is_refused()
        {
            using var s = new Session();
            s.SignIn();
            string screen = s.Phone.StartActivity("LT_Purchase");
            Assert.Contains("lvProduct ListView (2 rows)", screen);
            Assert.Contains("\"Package : Business\"", screen);
            Assert.Contains("Cannot connect with google billing system.", s.Phone.Pick("lvProduct", 1));

            var kept = s.Kept("purchase").Single();
            Assert.Equal("business_monthly", (string)kept["_product_keyword"]);
            Assert.Equal("2", (string)kept["_option"]);
            Assert.Equal("", (string)kept["_purchase_token"]);
        }

        // ---- helpers ----

        static string Admin(Session s) => (string)s.Kept("user")[0]["_id"];

        /// <summary>A click on the screen's view; a message still open from before is touched away first.</summary>
        static string Tap(Session s, string id)
        {
            if (s.Phone.Screen().Contains("-- dialog")) s.Phone.Click(id);
            return s.Phone.Click(id);
        }

        static string Pick(Session s, string list, int row)
        {
            if (s.Phone.Screen().Contains("-- dialog")) s.Phone.Click(list);
            return s.Phone.Pick(list, row);
        }

        /// <summary>Clicks the send (or delete) button and answers its popup with yes.</summary>
        static string Send(Session s, string button, string yes)
        {
            Tap(s, button);
            return s.Phone.Click(yes);
        }

        static string Tour(Session s, string location, string purpose, string date = null)
        {
            if (date != null) { Tap(s, T + "tv_date"); s.Phone.Date(date); }
            s.Phone.Type(T + "et_location", location);
            s.Phone.Type(T + "et_purpose", purpose);
            return Send(s, T + "btn_send", TourYes);
        }

        static string Journey(Session s, string purpose, string transport, string amount, string date = null)
        {
            if (!s.Phone.Screen().Contains("btn_send Button")) Tap(s, "btn_new");
            if (date != null) { Tap(s, "tv_date"); s.Phone.Date(date); }
            s.Phone.Type("et_purpose", purpose);
            s.Phone.Type("et_transport", transport);
            s.Phone.Type("et_amount", amount);
            return Send(s, "btn_send", "btn_ok");
        }

        static string Department(Session s, string name, string from, string to)
        {
            s.Phone.Type("et_name", name);
            Tap(s, "tv_from_date");
            s.Phone.Time(from);
            Tap(s, "tv_to_date");
            s.Phone.Time(to);
            return Send(s, "buttonsend", "yes_button");
        }

        static string Designation(Session s, string name)
        {
            s.Phone.Type("lt_desig_set_name", name);
            return Send(s, "lt_attendance_type_btn_send", "id_btn_yes");
        }

        static string Location(Session s, string name)
        {
            s.Phone.Type("et_name", name);
            return Send(s, "btn_send", "btn_yes");
        }

        static string SalesLocation(Session s, string name)
        {
            s.Phone.Type("et_name", name);
            return Send(s, "btn_send", "btn_yes");
        }
    }
}
