using System.Linq;
using Xunit;

namespace ERP.Tests
{
    // The start: the launcher, registration, password change, the welcome page, every menu, the
    // attendance send, the colour picker, and the location service and receivers in the background.
    public class StartTests
    {
        /// <summary>
        /// Opens the menu afresh for each "item=Screen" (items clicked in turn: "a>b"), and checks the screen
        /// the last click opens shows without a crash.
        /// </summary>
        static void Opens(Session s, string menu, params string[] items)
        {
            foreach (string pair in items)
            {
                string[] p = pair.Split('=');
                string shown = s.Phone.StartActivity(menu);
                Assert.True(shown.StartsWith("== " + menu + "\n") && !shown.Contains("crash:"), menu + ":\n" + shown);
                foreach (string item in p[0].Split('>')) shown = s.Phone.Click(item);
                Assert.True(shown.StartsWith("== " + p[1] + "\n") && !shown.Contains("crash:"), pair + " opened:\n" + shown);
            }
        }

        static Session Admin()
        {
            var s = new Session();
            s.SignIn();
            return s;
        }

        /// <summary>A second officer of the registered company, kept by the web service (as the officer setup sends it).</summary>
        static void AddOfficer(Session s) =>
            Assert.True(new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(new BO.LT_User_BO
                { _cc = (string)s.Kept("company")[0]["_c_code"], _nm = "bob22", _pwd = "bobpass", _fn = "Bob Field", _op = 1 })._Result);

        [Fact]
        public void Main_menu_opens_each_tracking_item()
        {
            using var s = new Session();
            string menu = s.SignIn();
            Assert.Contains("tv_attendance TextView \"Attendance\"", menu);
            Assert.DoesNotContain("module_ordering", menu);
            Opens(s, "LT_MainMenu_Tracker_Activity", "cv_dashboard_tracking=LT_Dashboard_Single_Activity",
                "cv_location=LT_MainMenu_Sub_Location_Activity", "cv_customer_visit=LT_MainMenu_Sub_Visit_Activity",
                "cv_customer=LT_Customer_Search_Activity", "cv_attendance=LT_MainMenu_Sub_Attendance_Activity",
                "cv_leave=LT_MainMenu_Sub_Leave_Activity", "cv_task=LT_MainMenu_Sub_ToDo_Activity", "cv_tour=LT_MainMenu_Sub_Tour_Activity",
                "cv_travelling=LT_MainMenu_Sub_Travelling_Activity", "cv_bill=LT_MainMenu_Sub_Bill_Activity",
                "cv_vehicle=LT_MainMenu_Sub_Vehicle_Activity", "cv_profile=LT_MainMenu_Sub_Profile_Activity",
                "cv_customize=Dedicated_App_Activity", "img_user=LT_User_Setup_Own_Activity", "module_setup=LT_MainMenu_Sub_Setup_Activity",
                "module_self=LT_Dashboard_Single_Activity", "module_team=LT_Dashboard_All_Activity",
                "module_notification=LT_Notification_Activity", "module_contact=LT_Call_Officer_Activity");
        }

        [Fact]
        public void A_new_companys_admin_is_asked_to_purchase_the_ordering_module()
        {
            using var s = Admin();
            string screen = s.Phone.Click("cv_menu_ordering");
            Assert.Contains("\"You have no access to this moduel. Please purchase first.\"", screen);
            Assert.DoesNotContain("module_ordering", screen);
        }

        [Fact]
        public void Main_menu_opens_each_ordering_item()
        {
            using var s = new Session();
            s.SignIn(ordering: true);
            Opens(s, "LT_MainMenu_Tracker_Activity", "cv_menu_ordering>cv_dashboard_ordering=OR_Dashboard_Single_Activity",
                "cv_menu_ordering>cv_ordering=OR_SubMenu_Ordering_Activity", "cv_menu_ordering>cv_collection=OR_SubMenu_Collection_Activity",
                "cv_menu_ordering>cv_sales_report=OR_Sales_Report_Activity", "cv_menu_ordering>cv_ledger=OR_Customer_Ledger_Activity",
                "cv_menu_ordering>cv_target=OR_SubMenu_SalesTarget_Activity", "cv_menu_ordering>cv_supplier=OR_SubMenu_Supplier_Activity",
                "cv_menu_ordering>cv_purchase=OR_SubMenu_Purchase_Activity", "cv_menu_ordering>cv_stock=OR_SubMenu_Stock_Activity",
                "cv_menu_ordering>cv_profit=OR_Profit_Report_Activity", "cv_menu_ordering>module_setup=OR_SubMenu_Setup_Activity",
                "cv_menu_ordering>module_self=OR_Dashboard_Single_Activity", "cv_menu_ordering>module_team=OR_Dashboard_All_Activity");
        }

        [Fact]
        public void Tracking_sub_menus_open_their_screens()
        {
            using var s = Admin();
            Opens(s, "LT_MainMenu_Sub_Attendance_Activity", "cv_entry_in=LT_Attendacne_Send_Activity", "cv_entry=LT_Attendacne_Send_Activity",
                "cv_view=LT_Attendance_View_Activity", "cv_report=LT_Attendance_Report_Activity", "cv_setup=LT_Attendance_Setup_Activity");
            Opens(s, "LT_MainMenu_Sub_Bill_Activity", "cv_bill_entry=LT_Bill_Entry_Activity", "cv_bill_report=LT_Attendance_Report_Activity");
            Opens(s, "LT_MainMenu_Sub_Leave_Activity", "cv_leave_entry=LT_Leave_Entry_Activity", "cv_leave_report=LT_Attendance_Report_Activity",
                "cv_leave_approval=LT_Leave_Pending_Activity", "cv_holiday=LT_Holiday_Setup_Activity", "cv_weekend=LT_Weekend_Setup_Activity");
            Opens(s, "LT_MainMenu_Sub_Location_Activity", "cv_last_loc_map=LT_Current_Location_Activity",
                "cv_last_loc_view=LT_Current_Location_UI_Activity", "cv_loc_history=LT_Current_Location_UI_Activity",
                "cv_loc_report=LT_Location_History_Activity", "cv_service=LT_Service_Check_Activity",
                "cv_loc_offinfo=LT_Attendance_Report_Activity", "cv_current_loc=LT_Current_Location_Update_Activity");
            Opens(s, "LT_MainMenu_Sub_Tour_Activity", "cv_tour_entry=LT_Tour_Entry_Activity", "cv_tour_report=LT_Attendance_Report_Activity");
            Opens(s, "LT_MainMenu_Sub_Travelling_Activity", "cv_entry=LT_Travelling_Activity", "cv_report=LT_Attendance_Report_Activity");
            Opens(s, "LT_MainMenu_Sub_Vehicle_Activity", "cv_start_meter=LT_Vehicle_Entry_Activity", "cv_end_meter=LT_Vehicle_Entry_Activity",
                "cv_view=LT_Vehicle_Meter_View_Activity", "cv_report=LT_Attendance_Report_Activity", "cv_setup=LT_Vehicle_Setup_Activity");
            Opens(s, "LT_MainMenu_Sub_ToDo_Activity", "cv_task_assign=LT_Task_Assign_Activity", "cv_task_feedback=LT_Task_Feedback_Search_Activity",
                "cv_feedback_status=LT_Task_Assign_Search_Activity", "cv_task_report=LT_Attendance_Report_Activity",
                "cv_mytask=LT_Task_Own_Activity", "cv_mytask_report=LT_Attendance_Report_Activity");
        }

        [Fact]
        public void Visit_menus_open_their_screens()
        {
            using var s = Admin();
            Opens(s, "LT_MainMenu_Sub_Visit_Activity", "cv_customer_entry=LT_Customer_Entry_Activity",
                "cv_customer_view=LT_Customer_Search_Activity", "cv_visit_entry=LT_Customer_Visit_Activity",
                "cv_non_visit_entry=LT_Customer_Non_Visit_Activity", "cv_visit_report=LT_Customer_Visit_Report_Activity",
                "cv_cust_report=LT_Customer_Report_Activity", "cv_find_nearby=LT_Customer_Search_Distance_View_Activity",
                "cv_visit_view=LT_Customer_Visit_OnDate_View_Activity", "lout_setup=LT_MainMenu_Sub_Visit_Setup_Activity");
            Opens(s, "LT_MainMenu_Sub_Visit_Setup_Activity", "cv_sales_location=OR_Sales_Location_Setup_Activity",
                "cv_cust_view=LT_Customer_View_Setup_Activity", "cv_image_setup=LT_Customer_Image_Need_Activity",
                "cv_visit_image=LT_Customer_Visit_Image_Need_Activity", "cv_customer_type=LT_Customer_Type_Setup_Activity",
                "cv_distance_setup=LT_Customer_VisitDistance_Setup_Activity");
        }

        [Fact]
        public void Setup_profile_and_other_menus_open_their_screens()
        {
            using var s = Admin();
            Opens(s, "LT_MainMenu_Sub_Settings_Activity", "cv_setup=LT_MainMenu_Sub_Setup_Activity", "cv_permission=LT_MainMenu_Sub_Permission_Activity");
            Opens(s, "LT_MainMenu_Sub_Setup_Activity", "cv_company=LT_Company_Setup_Activity", "cv_department=LT_Department_Setup_Activity",
                "cv_location=LT_Location_Setup_Activity", "cv_designation=LT_Designation_Setup_Activity", "cv_officer=LT_User_Setup_Activity",
                "cv_officer_view=LT_User_Search_Activity", "cv_report=LT_User_Report_Activity", "cv_permission=LT_User_Search_Activity",
                "cv_copyto=LT_Permission_Admin_Activity", "cv_permission_report=LT_User_Report_Activity", "cv_theme=LT_Theme_Activity");
            Opens(s, "LT_MainMenu_Sub_Permission_Activity", "cv_permission=LT_User_Search_Activity", "cv_copyto=LT_User_Search_Activity");
            Opens(s, "LT_PermissionMenu_Activity", "btn_department_setup=LT_User_Search_Activity", "btn_copymove=LT_User_Setup_Activity");
            Opens(s, "LT_MainMenu_Sub_Profile_Activity", "cv_bill_entry=LT_User_Setup_Own_Activity",
                "cv_bill_report=LT_User_Profile_Search_Activity", "cv_gps_edit=LT_User_Profile_Search_Activity");
            Opens(s, "LT_MainMenu_Sub_Other_Activity", "cv_profile=LT_User_Setup_Own_Activity", "cv_call=LT_Call_Officer_Activity",
                "cv_help=LT_Video_Tutorial_Activity");
        }

        [Fact]
        public void Ordering_menus_open_their_screens()
        {
            using var s = Admin();
            Opens(s, "OR_MainMenu_Ordering_Activity", "cv_dashboard=OR_Dashboard_Single_Activity", "cv_new_order=OR_SalesOrder_Activity",
                "cv_view_order=OR_SalesOrderAll_Activity", "cv_new_collection=OR_CollectionEntry_Activity",
                "cv_product_info=OR_ProductInfo_Activity", "cv_ordering=OR_SubMenu_Ordering_Activity",
                "cv_sales_report=OR_Sales_Report_Activity", "cv_ledger=OR_Customer_Ledger_Activity",
                "cv_target=OR_SubMenu_SalesTarget_Activity", "cv_collection=OR_SubMenu_Collection_Activity",
                "cv_supplier=OR_SubMenu_Supplier_Activity", "cv_purchase=OR_SubMenu_Purchase_Activity", "cv_stock=OR_SubMenu_Stock_Activity",
                "cv_tracker=LT_MainMenu_Tracker_Activity", "img_setup=OR_SubMenu_Setup_Activity", "img_user=LT_User_Setup_Own_Activity",
                "img_self=OR_Dashboard_Single_Activity");
            Opens(s, "OR_SubMenu_Ordering_Activity", "cv_new_order=OR_SalesOrder_Activity", "cv_view_order=OR_SalesOrderAll_Activity",
                "cv_pending_invoice=OR_SalesOrder_To_Invoice_Activity", "cv_invoice_to_delivery=OR_SalesOrder_Inv_To_Delivery_Activity",
                "cv_order_print=OR_SalesOrder_Print_Activity", "cv_order_report=OR_SalesOrder_Report_Activity",
                "cv_product_info=OR_ProductInfo_Activity");
            Opens(s, "OR_SubMenu_Collection_Activity", "cv_collection_entry=OR_CollectionEntry_Activity",
                "cv_collection_status=OR_CollectionStatus_Activity", "cv_forecast_entry=OR_Collection_Forecast_Entry_Activity",
                "cv_forecast_report=OR_Collection_Forecast_Report_Activity",
                "cv_forecast_vs_collection=OR_Collection_Forecast_VS_Collection_Report_Activity", "cv_collection_report=OR_Collection_Report_Activity");
            Opens(s, "OR_SubMenu_Setup_Activity", "cv_product=OR_Product_Setup_Activity", "cv_product_type=OR_ProductType_Setup_Activity",
                "cv_warehouse=OR_Warehouse_Setup_Activity", "cv_sales_location=OR_Sales_Location_Setup_Activity",
                "cv_currency=OR_Currency_Setup_Activity");
            Opens(s, "OR_SubMenu_Purchase_Activity", "cv_purchase_entry=OR_Supplier_Purchase_Entry_Activity",
                "cv_purchase_verification=OR_Supplier_Purchase_Search_Activity", "cv_purchase_report=OR_Supplier_Purchase_Report_Activity");
            Opens(s, "OR_SubMenu_Settings_Activity", "cv_setup=OR_SubMenu_Setup_Activity", "cv_permission=OR_SubMenu_Permission_Activity");
            Opens(s, "OR_SubMenu_Permission_Activity", "cv_invoice=OR_Permission_Invoice_Activity", "cv_delivery=OR_Permission_Delivery_Activity",
                "cv_collection=OR_Permission_Collection_Activity");
        }

        [Fact]
        public void Sign_in_with_an_empty_user_or_a_wrong_password_shows_the_message()
        {
            using var s = new Session();
            s.Register();
            s.Phone.StartActivity(null);
            s.Phone.Click("btnOk");
            Assert.Contains("\"Please enter username.\"", s.Phone.Click("btn_next"));
            s.Phone.Click("et_username");
            s.Phone.Type("et_username", Session.Admin);
            s.Phone.Type("et_password", "wrong1");
            string screen = s.Phone.Click("btn_next");
            Assert.Contains("\"Invalid user name or password.\"", screen);
            Assert.StartsWith("== UserLoging_Activity", screen);
        }

        [Fact]
        public void Registering_a_company_on_the_launcher_keeps_it_and_its_admin_signs_in()
        {
            using var s = new Session();
            s.Phone.StartActivity(null);
            s.Phone.Click("btnOk");
            string screen = s.Phone.Click("btn_register");
            Assert.StartsWith("== LT_Company_Setup_Activity", screen);
            Assert.Contains("\"Please enter valid company name. Minimum lenght 4 character.\"", s.Phone.Click("btn_send"));
            s.Phone.Click("et_cname");
            Assert.Contains("spinner_mobile_Code Spinner \"India\"", s.Phone.Pick("spinner_mobile_Code", 1));
            foreach (var (id, text) in new[] { ("et_cname", "Globe Traders"), ("et_address", "7 Hill Street"), ("et_username", "globe1"),
                ("et_name", "Grace Hopper"), ("et_email", "grace@example.com"), ("et_mobile", "5550111"), ("et_passwords", "secret9") })
                s.Phone.Type(id, text);
            s.Phone.Click("btn_send");
            s.Phone.Click("dailog_save_Yes");
            screen = s.Phone.Wait("Company has register Successfully.");
            Assert.Contains("et_username EditText \"globe1\"", screen);
            var company = Assert.Single(s.Kept("company"));
            Assert.Equal("Globe Traders", (string)company["_c_name"]);
            Assert.Equal("99", (string)company["_country_code"]);
            Assert.Equal("globe1", (string)Assert.Single(s.Kept("user"))["_nm"]);

            Assert.StartsWith("== LT_MainMenu_Tracker_Activity", s.SignInAs("globe1", "secret9"));
        }

        [Fact]
        public void Password_change_checks_the_old_password_and_the_new_one_signs_in()
        {
            using var s = Admin();
            s.Phone.StartActivity(null);
            string screen = s.Phone.Click("btn_pwdchange");
            Assert.StartsWith("== User_PasswordChange_Activity", screen);
            string uid = (string)Assert.Single(s.Kept("user"))["_id"];
            Assert.Contains("et_username EditText \"" + uid + "\"", screen);
            s.Phone.Type("et_cur_password", "nope99");
            s.Phone.Type("et_new_password", "fresh77");
            s.Phone.Type("et_con_password", "fresh78");
            Assert.Contains("\"New password and confirm password are not same.\"", s.Phone.Click("btn_pwd_change"));
            s.Phone.Click("et_username");
            s.Phone.Type("et_con_password", "fresh77");
            Assert.Contains("\"Invalid user name or password.\"", s.Phone.Click("btn_pwd_change"));
            s.Phone.Click("et_username");
            s.Phone.Type("et_cur_password", Session.Password);
            s.Phone.Click("btn_pwd_change");
            screen = s.Phone.Wait("Password Changed Successfully.");
            Assert.Contains("== UserLoging_Activity", screen);
            Assert.Equal("fresh77", (string)s.Kept("user")[0]["_pwd"]);
            Assert.StartsWith("== LT_MainMenu_Tracker_Activity", s.SignInAs(Session.Admin, "fresh77"));
        }

        [Fact]
        public void Launcher_turns_the_location_service_off_and_on()
        {
            using var s = new Session();
            s.Phone.StartActivity(null);
            s.Phone.Click("btnNo");
            string[] shown = Enumerable.Range(0, 3).Select(_ => s.Phone.Click("btn_onoff_click")).ToArray();
            Assert.Contains(shown, x => x.Contains("toast: Information: You have turned OFF your location service."));
            Assert.Contains("btn_onoff_click ImageView image: drawable switchon", shown.Single(x => x.Contains("turned ON your location service.")));
        }

        [Fact]
        public void Launcher_sends_the_location_of_the_signed_in_user()
        {
            using var s = new Session();
            s.Register();
            s.Phone.StartActivity(null);
            s.Phone.Click("btnNo");
            Assert.Contains("\"Please loging first.\"", s.Phone.Click("faceboolimg"));
            s.Phone.Click("et_username");
            s.SignInAs(Session.Admin, Session.Password);
            s.Phone.StartActivity(null);
            s.Phone.Gps(23.7461, 90.3742);
            s.Phone.Click("faceboolimg");
            Assert.Contains("\"Location updated successfully.\"", s.Phone.Wait("Location updated successfully."));
            Assert.Contains(s.Kept("location_track"), r => (string)r["_latitude"] == "23.7461" && (string)r["_longitude"] == "90.3742");
        }

        [Fact]
        public void Launcher_opens_purchase_tutorial_and_rating()
        {
            using var s = Admin();
            s.Phone.StartActivity(null);
            Assert.StartsWith("== LT_Purchase", s.Phone.Click("btn_purchase"));
            s.Phone.Back();
            Assert.StartsWith("== LT_Video_Tutorial_Activity", s.Phone.Click("imv_com_info"));
            s.Phone.Back();
            Assert.Contains("opened: android.intent.action.VIEW https://play.google.com/", s.Phone.Click("imgv_rating"));
            Assert.Contains("\"Please contact with your company administrator.\"", s.Phone.Click("btn_forgotpwd"));
        }

        [Fact]
        public void Welcome_page_leads_to_the_launcher_or_registration()
        {
            using var s = new Session();
            Assert.Contains("_pop_msg_yes Button \"YES\"", s.Phone.StartActivity("LT_Welcome_Activity"));
            Assert.StartsWith("== LT_Company_Setup_Activity", s.Phone.Click("_pop_msg_no"));
            s.Phone.StartActivity("LT_Welcome_Activity");
            Assert.StartsWith("== UserLoging_Activity", s.Phone.Click("_pop_msg_yes"));
            s.Phone.Click("btnNo");
            s.SignIn();
            Assert.StartsWith("== UserLoging_Activity", s.Phone.StartActivity("LT_Welcome_Activity"));
        }

        [Fact]
        public void Attendance_in_and_out_are_sent_at_the_device_position()
        {
            using var s = Admin();
            s.Phone.Gps(23.7805, 90.4001);
            s.Phone.Click("cv_attendance");
            string screen = s.Phone.Click("cv_entry_in");
            Assert.Contains("tv_toolbar_title TextView \"ATTENDANCE IN\"", screen);
            Assert.Contains("Latitude : 23.7805", screen);
            s.Phone.Type("et_remark", "Reached office");
            Assert.Contains("\"Attendance saved successfully.\"", s.Phone.Click("btn_send"));
            s.Phone.Click("et_remark");
            s.Phone.Back();
            s.Phone.Gps(23.7901, 90.4102);
            Assert.Contains("\"ATTENDANCE OUT\"", s.Phone.Click("cv_entry"));
            s.Phone.Type("et_remark", "Leaving");
            Assert.Contains("\"Attendance saved successfully.\"", s.Phone.Click("btn_send"));
            var kept = s.Kept("attendance");
            Assert.Equal(2, kept.Count);
            Assert.Equal(new[] { "1", "2" }, kept.Select(r => r["_Proc_Option"]?.ToString()));
            Assert.Equal(new[] { "Reached office", "Leaving" }, kept.Select(r => (string)r["_remark"]));
            Assert.StartsWith("23.79", (string)kept[1]["_latitude"]);
        }

        [Fact]
        public void Colour_picker_hands_the_chosen_colour_back_to_the_theme()
        {
            using var s = Admin();
            s.Phone.StartActivity("LT_Theme_Activity");
            Assert.StartsWith("== ColorPickerActivity", s.Phone.Click("btn_top_color"));
            Assert.Contains("edt_color EditText \"#F44336\"", s.Phone.Click("btn_color_red"));
            string screen = s.Phone.Click("btn_ok");
            Assert.StartsWith("== LT_Theme_Activity", screen);
            Assert.Contains("edt_theme_top_color EditText \"#F44336\"", screen);
            s.Phone.Click("btn_bg_color");
            s.Phone.Type("edt_color", "#12345");
            Assert.Contains("\"Please enter valid color.\"", s.Phone.Click("btn_ok"));
        }

        [Fact]
        public void Ordering_menu_loads_the_masters_the_service_keeps()
        {
            using var s = Admin();
            AddOfficer(s);
            Assert.DoesNotContain("img_team", s.Phone.StartActivity("OR_MainMenu_Ordering_Activity"));
            Assert.Contains("\"Records have been synchronized successfully.\"", s.Phone.Click("img_sync"));
            Assert.Contains("img_team ImageView", s.Phone.StartActivity("OR_MainMenu_Ordering_Activity"));
        }

        [Fact]
        public void Company_setup_edits_the_signed_in_company()
        {
            using var s = Admin();
            string screen = s.Phone.StartActivity("LT_Company_Setup_Activity", "option=2");
            Assert.Contains("et_cname EditText \"Acme Traders\"", screen);
            s.Phone.Type("et_address", "22 New Market Road");
            s.Phone.Click("btn_send");
            Assert.Contains("\"Company information updated successfully.\"", s.Phone.Click("dailog_save_Yes"));
            Assert.Equal("22 New Market Road", (string)Assert.Single(s.Kept("company"))["_adress"]);
        }

        [Fact]
        public void A_user_without_the_ordering_module_is_told_to_purchase_it()
        {
            using var s = Admin();
            AddOfficer(s);
            string menu = s.SignInAs("bob22", "bobpass");
            Assert.DoesNotContain("cv_customize", menu);
            Assert.Contains("\"You have no access to this moduel. Please purchase first.\"", s.Phone.Click("cv_menu_ordering"));
            Assert.DoesNotContain("cv_dashboard_ordering", s.Phone.Screen());
        }

        [Fact]
        public void Other_menu_reloads_photos_and_shares_the_app()
        {
            using var s = Admin();
            s.Phone.StartActivity("LT_MainMenu_Sub_Other_Activity");
            Assert.Contains("\"Your all users photo has reloaded successfully.\"", s.Phone.Click("cv_image_reload"));
            s.Phone.Click("iv_login_user");
            Assert.Contains("opened: android.intent.action.CHOOSER", s.Phone.Click("cv_share"));
            Assert.Contains("opened: android.intent.action.VIEW https://play.google.com/", s.Phone.Click("cv_rate"));
        }

        /// <summary>How many locations the stand-in keeps at "lat, lng" once it keeps at least one (within the time given).</summary>
        static int Posted(Session s, string lat, string lng, int seconds)
        {
            var until = System.DateTime.UtcNow.AddSeconds(seconds);
            int n;
            while ((n = s.Kept("location_track").Count(r => (string)r["_latitude"] == lat && (string)r["_longitude"] == lng)) == 0 && System.DateTime.UtcNow < until)
                System.Threading.Thread.Sleep(250);
            return n;
        }

        [Fact]
        public void Location_service_started_by_the_launcher_posts_the_moved_position_on_its_timer()
        {
            using var s = Admin();
            s.Phone.Gps(23.7001, 90.3501);
            s.Phone.StartActivity(null);
            Assert.True(Posted(s, "23.7001", "90.3501", 20) > 0);
            s.Phone.Gps(23.7102, 90.3603);
            Assert.True(Posted(s, "23.7102", "90.3603", 60) > 0);
            string uid = (string)s.Kept("user")[0]["_id"];
            Assert.All(s.Kept("location_track"), r => Assert.Equal(uid, (string)r["_user_id"]));
        }

        [Fact]
        public void Boot_starts_the_location_service_through_both_boot_receivers()
        {
            using var s = Admin();
            s.Phone.Gps(23.7203, 90.3704);
            s.Phone.Boot();
            Assert.True(Posted(s, "23.7203", "90.3704", 20) > 0);
            System.Threading.Thread.Sleep(2000);
            Assert.Equal(2, Posted(s, "23.7203", "90.3704", 0));
        }

        [Fact]
        public void The_apps_own_intents_reach_the_background_and_job_receivers()
        {
            using var s = Admin();
            s.Phone.Gps(23.7304, 90.3805);
            Assert.Contains("toast: Alarm Success : Phase-2", s.Phone.Broadcast("BackgroundReceiver"));
            Assert.True(Posted(s, "23.7304", "90.3805", 20) > 0);
            s.Phone.Gps(23.7405, 90.3906);
            s.Phone.Broadcast("JobBroadCastReceiver");
            Assert.True(Posted(s, "23.7405", "90.3906", 20) > 0);
        }

        [Fact]
        public void Main_menu_sync_brings_the_company_theme_to_the_launcher()
        {
            using var s = Admin();
            string cc = (string)s.Kept("company")[0]["_c_code"];
            Assert.True(new LT_WebService_Access().Set_Theme_Information(new BO.Theme_BO
                { _c_code = cc, _app_name = "Acme Field", _top_color = "#112233", _bottom_color = "#334455", _option = "1" }).Result._Result);
            s.Phone.Click("module_sync_update");
            Assert.Contains("txtv_company_name TextView \"Acme Field\"", s.Phone.StartActivity(null));
        }

        [Fact]
        public void With_a_second_officer_the_menus_open_the_team_screens()
        {
            using var s = new Session();
            Session.ExtendWithOrdering(s.Register()._General_No);
            AddOfficer(s);
            s.SignInAs(Session.Admin, Session.Password);
            Opens(s, "LT_MainMenu_Tracker_Activity", "cv_dashboard_tracking=LT_Dashboard_Main_Activity",
                "cv_menu_ordering>cv_dashboard_ordering=OR_Dashboard_Main_Activity");
            Opens(s, "OR_MainMenu_Ordering_Activity", "cv_dashboard=OR_Dashboard_Main_Activity", "img_team=OR_Dashboard_All_Activity");
            Opens(s, "LT_MainMenu_Sub_Visit_Activity", "cv_visit_feedback=LT_Customer_Visit_OnDate_View_Activity");
        }
    }
}
