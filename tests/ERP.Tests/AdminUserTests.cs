// Company administration, theme, officers and permissions: each screen through the device host
// on a signed-in device, asserting on what it shows and what the web service stand-in kept.
using System.Linq;
using Xunit;

namespace ERP.Tests
{
    public class AdminUserTests
    {
        /// <summary>
        /// Departments Sales/Service (1001/1002), locations Dhaka/Khulna (1001/1002 under them), designations
        /// Manager/Officer and the officers Bob Baker (1002) and Cat Cole (1003), kept before the admin (1001) signs in.
        /// </summary>
        static Session Org()
        {
            var s = new Session();
            string cc = s.Register()._General_No;
            var ws = new LT_WebService_Access();
            foreach (var (n, i) in new[] { ("Sales", "1001"), ("Service", "1002") })
            {
                ws.Set_Lt_Department_Ins_Upd_Del(new BO.LT_Department_BO { _name = n, _status = "A", _c_code = cc, _op = 1 });
                ws.Set_Lt_Location_Ins_Upd_Del(new BO.LT_User_Location_BO { _name = n == "Sales" ? "Dhaka" : "Khulna", _dept_uni_code = i, _status = "A", _c_code = cc, _op = 1 });
                ws.Set_Lt_Designation_Ins_Upd_Del(new BO.LT_Designation_BO { _name = n == "Sales" ? "Manager" : "Officer", _status = "A", _c_code = cc, _op = 1 });
            }
            ws.Set_Lt_User_Ins_Upd_Del(new BO.LT_User_BO { _nm = "bobby", _pwd = "secret1", _fn = "Bob Baker", _mob = "5550111", _cc = cc, _dept = "1001", _loc = "1001", _des = "1001", _op = 1 });
            ws.Set_Lt_User_Ins_Upd_Del(new BO.LT_User_BO { _nm = "catty", _pwd = "secret2", _fn = "Cat Cole", _mob = "5550122", _cc = cc, _dept = "1002", _loc = "1002", _des = "1002", _op = 1 });
            s.SignInAs(Session.Admin, Session.Password);
            return s;
        }

        static string[] Granted(Session s, string kind, string subject) =>
            s.Kept("permission").Where(p => (string)p["kind"] == kind && (string)p["subject"] == subject)
                .SelectMany(p => p["codes"].AsArray().Select(c => (string)c)).ToArray();

        // ---- company administration ----

        [Fact]
        public void Company_info_lists_the_companies_a_search_narrows_and_a_row_opens_the_main_menu()
        {
            using var s = SuperAdmin();
            s.Phone.Check("radioButton1");
            string screen = s.Phone.Click("buttonEdit");
            Assert.Contains("textViewList TextView \"List of Company : 2\"", screen);
            Assert.Contains("0: \"Serial : 1\" \"Beta Foods\" \"1 Road\" \"Person : Ada Admin\" \"Mobile : 5550100\"", screen);

            screen = s.Phone.Search("searchView1", "acme");
            Assert.Contains("listView5 ListView (1 rows)", screen);
            Assert.Contains("\"Acme Traders\"", screen);
            Assert.StartsWith("== LT_MainMenu_Tracker_Activity", s.Phone.Pick("listView5", 0));
        }

        /// <summary>The product's own staff: Beta Foods registers, then Acme Traders, whose admin the test's own setup marks as
        /// the super admin, who signs in at the launcher and lands on the company list.</summary>
        static Session SuperAdmin()
        {
            var s = new Session();
            s.Register("Beta Foods", "betaboss");
            s.MarkSuperAdmin(s.Register()._Ref_No);
            Assert.StartsWith("== LT_Company_Info_Activity", s.SignInAs(Session.Admin, Session.Password, "LT_Company_Info_Activity"));
            return s;
        }

        [Fact]
        public void Company_extension_asks_for_a_date_then_keeps_the_new_expiry_and_the_ordering_module_its_admin_reaches()
        {
            using var s = SuperAdmin();
            s.Phone.Click("buttonEdit");
            string screen = s.Phone.Pick("listView5", 0, "img_extend");
            Assert.Contains("tv_c_code TextView \"Code : 101\"", screen);
            s.Phone.Click("btn_send");
            Assert.Contains("\"Please enter valid date.\"", s.Phone.Click("btn_xml_yes"));
            s.Phone.Back();

            s.Phone.Type("et_new_officer", "12");
            s.Phone.Click("tv_ex_date");
            s.Phone.Date("2027-06-30");
            s.Phone.Pick("spinner_module", 1);
            s.Phone.Click("btn_send");
            Assert.Contains("\"Updated successfully.\"", s.Phone.Click("btn_xml_yes"));
            var beta = s.Kept("company").Single(c => (string)c["_c_code"] == "101");
            Assert.Equal(("2027-06-30", "12", "1"), ((string)beta["_expiry_date"], (string)beta["_no_of_officer"], (string)beta["_module_id"]));

            s.Phone.Back();
            s.Phone.Back();
            s.Phone.Check("radioButto1");
            screen = s.Phone.Click("buttonEdit");
            Assert.Contains("listView5 ListView (1 rows)", screen);
            Assert.Contains("\"Beta Foods\" \"1 Road\" \"Person : Ada Admin\" \"Mobile : 5550100\" \"Total Officer : 12\"", screen);

            s.SignInAs("betaboss", Session.Password);
            Assert.Contains("module_ordering", s.Phone.Click("cv_menu_ordering"));
        }

        [Fact]
        public void Theme_setup_takes_a_picked_colour_and_keeps_one_theme_a_company()
        {
            using var s = new Session();
            s.SignIn();
            string screen = s.Phone.StartActivity("LT_Theme_Activity");
            Assert.Contains("edt_theme_app_name EditText \"Acme Traders\"", screen);
            s.Phone.Click("btn_save_as_new");
            Assert.Contains("\"Please enter valid top color.\"", s.Phone.Click("btn_popup_yes"));
            s.Phone.Back();

            s.Phone.Click("btn_top_color");
            s.Phone.Click("btn_color_red");
            Assert.Contains("edt_theme_top_color EditText \"#F44336\"", s.Phone.Click("btn_ok"));
            s.Phone.Type("edt_theme_bottom_color", "#00FF00");
            s.Phone.Click("btn_save_as_new");
            Assert.Contains("\"Updated successfully.\"", s.Phone.Click("btn_popup_yes"));
            s.Phone.Back();
            s.Phone.Type("edt_theme_app_name", "Acme Field");
            s.Phone.Click("btn_save_as_new");
            s.Phone.Click("btn_popup_yes");

            var theme = Assert.Single(s.Kept("theme"));
            Assert.Equal(("Acme Field", "#F44336", "#00FF00"), ((string)theme["_app_name"], (string)theme["_top_color"], (string)theme["_bottom_color"]));
        }

        // ---- officers ----

        [Fact]
        public void Phone_book_lists_the_officers_with_their_numbers_and_dials_the_one_picked()
        {
            using var s = Org();
            string screen = s.Phone.StartActivity("LT_Call_Officer_Activity");
            Assert.Contains("listView5 ListView (3 rows)", screen);
            Assert.Contains("1: \"1002\" \"Bob Baker\" \"Manager\" \"Sales\" \"Dhaka\" \"5550111\"", screen);
            screen = s.Phone.Search("searchView1", "cat");
            Assert.Contains("listView5 ListView (1 rows)", screen);
            s.Phone.Pick("listView5", 0);
            Assert.Contains("opened: android.intent.action.DIAL tel:5550122", s.Phone.Click("btn_yes"));
        }

        /// <summary>Fills the officer form and answers yes; the screen after the answer.</summary>
        static string Officer(Session s, string user, string name, string mobile, int org)
        {
            s.Phone.Type("et_user_name", user);
            s.Phone.Type("et_password", "secret9");
            s.Phone.Type("et_farm_name", name);
            s.Phone.Type("et_mobile", mobile);
            foreach (var sp in new[] { "spinner_department", "spinner_location", "spinner_designation" }) s.Phone.Pick(sp, org);
            s.Phone.Click("btn_send");
            string screen = s.Phone.Click("btnYes");
            s.Phone.Back();
            return screen;
        }

        [Fact]
        public void Officer_setup_keeps_two_officers_with_their_posts_and_photo()
        {
            using var s = Org();
            s.Phone.StartActivity("LT_User_Setup_Activity");
            Assert.Contains("\"Username cannot be blank.\"", Officer(s, "", "Dora Day", "5550133", 0));

            s.Phone.Click("btn_camera");
            string photo = Path.Combine(s.Dir, "dora.jpg");
            File.WriteAllBytes(photo, new byte[] { 1, 2, 3, 4 });
            s.Phone.Photo(photo);
            Assert.Contains("\"Saved successfully.\"", Officer(s, "doraday", "dora day", "5550133", 0));
            Officer(s, "eddyeast", "Eddy East", "5550144", 1);

            var kept = s.Kept("user").Skip(3).ToList();
            Assert.Equal(new[] { "Dora Day|1001|1001|1001|4", "Eddy East|1002|1002|1002|0" },
                kept.Select(u => $"{u["_fn"]}|{u["_dept"]}|{u["_loc"]}|{u["_des"]}|{(u["_img_byte"] as System.Text.Json.Nodes.JsonArray)?.Count ?? 0}"));
        }

        [Fact]
        public void Officer_setup_keeps_an_officer_with_the_photo_picked_from_the_gallery()
        {
            using var s = Org();
            s.Phone.StartActivity("LT_User_Setup_Activity");
            string photo = Path.Combine(s.Dir, "fay.jpg");
            File.WriteAllBytes(photo, new byte[] { 5, 6, 7 });
            s.Phone.Click("btn_gallery");
            Assert.Contains("imageView1 ImageViewAsync image: bitmap 3 bytes", s.Phone.Photo(photo));
            Assert.Contains("\"Saved successfully.\"", Officer(s, "fayfox", "Fay Fox", "5550155", 0));
            var fay = s.Kept("user").Single(u => (string)u["_nm"] == "fayfox");
            Assert.Equal(new[] { 5, 6, 7 }, fay["_img_byte"].AsArray().Select(b => (int)b));
        }

        [Fact]
        public void Officer_setup_edits_an_officer_picked_from_the_search_and_deletes_another()
        {
            using var s = Org();
            s.Phone.StartActivity("LT_User_Setup_Activity");
            Assert.Contains("== LT_User_Search_Activity", s.Phone.Click("btn_update"));
            string screen = s.Phone.Pick("lv_user", 2);
            Assert.Contains("et_farm_name EditText \"Cat Cole\"", screen);
            Assert.Contains("spinner_location Spinner \"Khulna\"", screen);
            s.Phone.Type("et_mobile", "5550777");
            s.Phone.Click("btn_send");
            Assert.Contains("\"Updated successfully.\"", s.Phone.Click("btnYes"));
            s.Phone.Back();

            s.Phone.Click("btn_update");
            s.Phone.Pick("lv_user", 1);
            s.Phone.Click("btn_delete");
            Assert.Contains("\"Deleted successfully.\"", s.Phone.Click("btnYes"));
            Assert.Equal(new[] { "admin|5550100", "catty|5550777" }, s.Kept("user").Select(u => $"{u["_nm"]}|{u["_mob"]}"));
        }

        [Fact]
        public void Officer_search_lists_the_officers_narrows_by_name_and_opens_the_one_picked()
        {
            using var s = Org();
            string screen = s.Phone.StartActivity("LT_User_Search_Activity", "option=6");
            Assert.Contains("toolbar_tv_sub_title TextView \"Total officers : 3\"", screen);
            Assert.Contains("2: \"1003\" \"Cat Cole | 1003 | Active\" \"Officer\" \"Service\" \"Khulna\" \"SN-3\"", screen);
            screen = s.Phone.Search("sv_user", "bob");
            Assert.Contains("lv_user ListView (1 rows)", screen);
            screen = s.Phone.Pick("lv_user", 0);
            Assert.Contains("== LT_User_Setup_Activity", screen);
            Assert.Contains("et_user_name EditText \"bobby\"", screen);
        }

        [Fact]
        public void Officer_assign_search_narrows_the_officers_and_hands_the_checked_ones_to_the_task()
        {
            using var s = Org();
            s.Phone.StartActivity("LT_Task_Assign_Activity");
            s.Phone.Click("btn_new");
            string screen = s.Phone.Click("btn_add");
            Assert.Contains("== LT_User_Search_Assign_Activity", screen);
            Assert.Contains("lv_user ListView (3 rows)", screen);
            screen = s.Phone.Search("sv_user", "cat");
            Assert.Contains("0: \"1003\" \"Cat Cole\" \"Officer\" \"Service\" \"Khulna\"", screen);
            Assert.Contains("lv_user ListView (1 rows)", screen);
            s.Phone.Pick("lv_user", 0, "list_item_checkbox_one");
            screen = s.Phone.Back();
            Assert.Contains("== LT_Task_Assign_Activity", screen);
            Assert.Contains("0: \"1003\" \"Cat Cole\"", screen);
        }

        [Fact]
        public void Own_profile_takes_the_home_gps_and_keeps_only_the_profile_fields()
        {
            using var s = Org();
            string screen = s.Phone.StartActivity("LT_User_Setup_Own_Activity");
            Assert.Contains("et_mobile EditText \"5550100\"", screen);
            s.Phone.Click("btn_send");
            Assert.Contains("\"Please generate your GPS address.\"", s.Phone.Click("_pop_msg_yes"));
            s.Phone.Back();

            s.Phone.Gps(23.81, 90.41);
            Assert.Contains("marker: Ada Admin (23.81, 90.41)", s.Phone.Click("btn_loc"));
            Assert.Contains("et_gps_longitude EditText \"90.41\"", s.Phone.Back());
            s.Phone.Type("et_address", "12 Lake Road");
            s.Phone.Type("et_mobile", "5550199");
            s.Phone.Click("btn_send");
            Assert.Contains("\"Information Saved Successfully.\"", s.Phone.Click("_pop_msg_yes"));

            var me = s.Kept("user")[0];
            Assert.Equal("admin|pass123|5550199|23.81|12 Lake Road", $"{me["_nm"]}|{me["_pwd"]}|{me["_mob"]}|{me["_off_lat"]}|{me["_pre_add"]}");
        }

        [Fact]
        public void Profile_view_maps_an_officers_home_and_the_gps_edit_clears_it()
        {
            using var s = Org();
            new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(new BO.LT_User_BO { _id = "1003", _cc = "101", _fn = "Cat Cole", _mob = "5550122", _off_lat = "22.82", _off_lng = "89.55", _pre_add = "5 River Lane", _op = 5 });
            string screen = s.Phone.StartActivity("LT_User_Profile_Search_Activity", "option=1");
            Assert.Contains("2: \"1003\" \"Cat Cole | 1003\" \"Officer\" \"Service\" \"Khulna\" \"Address : 5 River Lane\" \"SN-3\"", screen);
            Assert.Contains("\"No Home GPS address found for this officer.\"", s.Phone.Pick("lv_user", 1));
            s.Phone.Back();
            Assert.Contains("(1 rows)", s.Phone.Search("sv_user", "cole"));
            Assert.Contains("marker: catty (22.82, 89.55)", s.Phone.Pick("lv_user", 0));

            s.Phone.StartActivity("LT_User_Profile_Search_Activity", "option=2");
            s.Phone.Pick("lv_user", 2);
            Assert.Contains("\"Information Saved Successfully.\"", s.Phone.Click("btn_yes"));
            var cat = s.Kept("user")[2];
            Assert.Equal("||5 River Lane|catty", $"{cat["_off_lat"]}|{cat["_off_lng"]}|{cat["_pre_add"]}|{cat["_nm"]}");
        }

        // ---- permissions ----

        [Fact]
        public void Admin_permission_keeps_the_checked_officers_and_shows_them_checked_again()
        {
            using var s = Org();
            s.Phone.StartActivity("LT_Permission_Admin_Activity", "option=4");
            s.Phone.Pick("lv_user", 1, "list_item_checkbox_one");
            s.Phone.Click("btn_send");
            Assert.Contains("\"Information Saved Successfully.\"", s.Phone.Click("btn_yes"));
            Assert.Equal(new[] { "1002" }, Granted(s, "admin", "101"));
            string screen = s.Phone.StartActivity("LT_Permission_Admin_Activity", "option=4");
            Assert.Contains("1: \"1002\" \"Bob Baker\" \"Manager\" \"Sales\" \"[x]\"", screen);
        }

        [Fact]
        public void Department_permission_keeps_departments_and_locations_and_a_department_opens_its_officers()
        {
            using var s = Org();
            s.Phone.StartActivity("LT_User_Search_Activity", "option=1");
            string screen = s.Phone.Pick("lv_user", 1);
            Assert.Contains("tv_lt_permission_officer_user_name TextView \"Bob Baker | 1002\"", screen);
            Assert.Contains("tv_permission_title TextView \"List of Deaprtment(s) : 2\"", screen);
            s.Phone.Pick("lv_permission", 1, "chk_box_single");
            s.Phone.Click("btn_lt_permission_send");
            Assert.Contains("\"Information Saved Successfully.\"", s.Phone.Click("btn_myform_yesno_ok"));
            s.Phone.Back();

            screen = s.Phone.Click("btn_lt_permission_location");
            Assert.Contains("0: \"1001\" \"Dhaka\" \"1001\" \"Department : Sales\"", screen);
            s.Phone.Check("chk_select_all");
            s.Phone.Click("btn_lt_permission_send");
            s.Phone.Click("btn_myform_yesno_ok");
            Assert.Equal(new[] { "1002" }, Granted(s, "dept", "1002"));
            Assert.Equal(new[] { "1001", "1002" }, Granted(s, "loc", "1002"));

            s.Phone.Back();
            s.Phone.Click("btn_lt_permission_department");
            screen = s.Phone.Pick("lv_permission", 1);
            Assert.Contains("location_des TextView \"Permission For Department-Service\"", screen);
            Assert.Contains("listView1 ListView (1 rows)", screen);
        }

        [Fact]
        public void Location_permission_keeps_the_checked_locations_and_a_location_opens_its_officers()
        {
            using var s = Org();
            s.Phone.StartActivity("LT_User_Search_Activity", "option=2");
            string screen = s.Phone.Pick("lv_user", 2);
            Assert.Contains("== LT_Permission_Location_Activity", screen);
            Assert.Contains("1: \"1002\" \"Khulna\" \"1002\" \"Department : Service\"", screen);
            s.Phone.Pick("listView1", 0, "list_item_checkbox_one");
            s.Phone.Click("btn_send");
            Assert.Contains("\"Information Saved Successfully.\"", s.Phone.Click("btn_yes"));
            Assert.Equal(new[] { "1001" }, Granted(s, "loc", "1003"));

            s.Phone.Back();
            screen = s.Phone.Pick("listView1", 0);
            Assert.Contains("location_des TextView \"Permission For Location-Dhaka\"", screen);
            Assert.Contains("listView1 ListView (1 rows)", screen);
            Assert.Contains("0: \"1002\" \"Bob Baker\"", screen);
        }

        [Fact]
        public void Officer_permission_grants_officers_of_one_department_without_touching_another()
        {
            using var s = Org();
            string[] who = { "_id=1001", "_name=Ada Admin | 1001", "option=1" };
            string screen = s.Phone.StartActivity("LT_Permission_User_Activity", who.Concat(new[] { "_code=1001", "_name_permission=Sales" }).ToArray());
            Assert.Contains("tv_total TextView \"Total Officer(s) :1\"", screen);
            s.Phone.Check("chk_box_all");
            s.Phone.Click("btn_send");
            Assert.Contains("\"Information Saved Successfully.\"", s.Phone.Click("btn_yes"));

            screen = s.Phone.StartActivity("LT_Permission_User_Activity", who.Concat(new[] { "_code=1002", "_name_permission=Service" }).ToArray());
            Assert.Contains("0: \"1003\" \"Cat Cole\" \"Officer\" \"Service\"", screen);
            s.Phone.Pick("listView1", 0, "list_item_checkbox_one");
            s.Phone.Click("btn_send");
            s.Phone.Click("btn_yes");
            Assert.Equal(new[] { "1002", "1003" }, Granted(s, "user", "1001"));
        }

        /// <summary>Starts an order permission screen, checks the rows and answers its save dialog.</summary>
        static string Grant(Session s, string screen, string list, string save, string yes, params int[] rows)
        {
            s.Phone.StartActivity(screen, "option=1");
            foreach (int r in rows) s.Phone.Pick(list, r, "list_item_checkbox_one");
            s.Phone.Click(save);
            return s.Phone.Click(yes);
        }

        [Fact]
        public void Collection_permission_keeps_who_may_verify_collections()
        {
            using var s = Org();
            Assert.Contains("\"Information Saved Successfully.\"", Grant(s, "OR_Permission_Collection_Activity", "lv_user", "btn_save_chn", "buttonYes", 1, 2));
            Assert.Equal(new[] { "1002", "1003" }, Granted(s, "collection", "101"));
            Assert.Contains("2: \"1003\" \"Cat Cole\" \"Officer\" \"Service\" \"[x]\"", s.Phone.StartActivity("OR_Permission_Collection_Activity", "option=1"));
        }

        [Fact]
        public void Delivery_permission_keeps_who_may_deliver()
        {
            using var s = Org();
            Assert.Contains("\"Information Saved Successfully.\"", Grant(s, "OR_Permission_Delivery_Activity", "OR_011_listview_user", "OR_011_button_send", "information_dialog_okBtn", 2));
            Assert.Equal(new[] { "1003" }, Granted(s, "delivery", "101"));
            Grant(s, "OR_Permission_Delivery_Activity", "OR_011_listview_user", "OR_011_button_send", "information_dialog_okBtn", 2, 0);
            Assert.Equal(new[] { "1001" }, Granted(s, "delivery", "101"));
        }

        [Fact]
        public void Invoice_permission_keeps_who_may_invoice()
        {
            using var s = Org();
            s.Phone.StartActivity("OR_Permission_Invoice_Activity", "option=1");
            s.Phone.Check("chk_box_all");
            s.Phone.Click("btn_send");
            Assert.Contains("\"Information Saved Successfully.\"", s.Phone.Click("btn_yes"));
            Assert.Equal(new[] { "1001", "1002", "1003" }, Granted(s, "invoice", "101"));
        }
    }
}
