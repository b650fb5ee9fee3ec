using BO;
using Xunit;

namespace ERP.Tests
{
    public class SupplierTests
    {
        /// <summary>A company with two warehouses, two products and two suppliers kept at the web service, its admin signed in.</summary>
        static Session Stocked()
        {
            var s = new Session();
            s.Register();
            var ws = new LT_WebService_Access();
            foreach (var name in new[] { "Main Store", "North Depot" })
                ws.Set_Warehouse(new Master_BO { _Name = name, _Status_Desc = "A", _c_code = "101", _op = 1 });
            foreach (var name in new[] { "Rice 5kg", "Sugar 1kg" })
                ws.Set_Product(new OR_Product_BO { _pnm = name, _cc = "101", _st = "A", _unm = "Bag", _rate = 10, _op = 1 });
            ws.Set_Supplier(new OR_Supplier_BO { _snm = "Alpha Supplies", _add = "5 Lane", _mob = "5551", _cc = "101", _st = "A", _op = "1" }).Wait();
            ws.Set_Supplier(new OR_Supplier_BO { _snm = "Beta Goods", _add = "9 Dock", _mob = "5552", _cc = "101", _st = "A", _op = "1" }).Wait();
            s.SignInAs(Session.Admin, Session.Password);
            return s;
        }

        /// <summary>The text of the report file the screen asked to open.</summary>
        static string SaveSupplier(Session s, string name, string mobile)
        {
            s.Phone.Type("et_supplier_name", name);
            s.Phone.Type("et_sup_mobile", mobile);
            s.Phone.Click("btnSend");
            string screen = s.Phone.Click("btnYes");
            s.Phone.Click("toolbar_title");
            return screen;
        }

        [Fact]
        public void Supplier_entry_saves_two_suppliers()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("OR_Supplier_Entry_Activity");
            Assert.Contains("Saved successfully.", SaveSupplier(s, "Alpha Supplies", "5551"));
            SaveSupplier(s, "Beta Goods", "5552");
            Assert.Equal(new[] { "Alpha Supplies", "Beta Goods" }, s.Kept("supplier").Select(r => (string)r["_snm"]));
            Assert.Equal("5552", (string)s.Kept("supplier")[1]["_mob"]);
        }

        [Fact]
        public void Supplier_entry_asks_for_a_name()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("OR_Supplier_Entry_Activity");
            s.Phone.Click("btnSend");
            Assert.Contains("Please eneter supplier name.", s.Phone.Click("btnYes"));
            Assert.Empty(s.Kept("supplier"));
        }

        [Fact]
        public void Supplier_search_lists_filters_and_opens_one_for_edit()
        {
            using var s = Stocked();
            s.Phone.StartActivity("OR_Supplier_Entry_Activity");
            string screen = s.Phone.Click("btnEdit");
            Assert.Contains("== OR_Supplier_Search_Activity", screen);
            Assert.Contains("Total Supplier : 2", screen);
            screen = s.Phone.Search("sv_customer", "beta");
            Assert.Contains("0: \"1002\" \"S.N : 1\" \"Name : Beta Goods\"", screen);
            Assert.DoesNotContain("Alpha", screen);
            screen = s.Phone.Pick("lv_visit", 0);
            Assert.Contains("tv_supplier_code TextView \"1002\"", screen);
            s.Phone.Type("et_sup_address", "1 New Quay");
            s.Phone.Click("btnSend");
            Assert.Contains("Updated successfully.", s.Phone.Click("btnYes"));
            Assert.Equal("1 New Quay", (string)s.Kept("supplier")[1]["_add"]);
        }

        [Fact]
        public void Supplier_opening_sends_the_balances_typed_in()
        {
            using var s = Stocked();
            s.Phone.StartActivity("OR_Supplier_Opening_Activity");
            s.Phone.Pick("lv_visit", 0);
            s.Phone.Type("et_input", "250");
            s.Phone.Click("btn_g_yes");
            string screen = s.Phone.Search("sv_customer", "beta");
            Assert.Contains("Total Supplier : 1", screen);
            s.Phone.Pick("lv_visit", 0);
            s.Phone.Click("btn_plush");
            screen = s.Phone.Click("btn_g_yes");
            Assert.Contains("0: \"1002\" \"1\" \"Name : Beta Goods\"", screen);
            s.Phone.Click("btn_check");
            Assert.Contains("Saved successfully.", s.Phone.Click("btn_g_yes"));
            Assert.Equal(new[] { "250", "1" }, s.Kept("supplier").Select(r => (string)r["_amt"]));
        }

        static string Pay(Session s, int supplier, string amount)
        {
            s.Phone.Pick("spinner_OR_supplier_payment_entry_screen_customer", supplier);
            s.Phone.Type("et_supplier_payment_entry_amount", amount);
            s.Phone.Click("btn_supplier_payment_entry_send");
            string screen = s.Phone.Click("btn_normal_yes_no_dialog_yes");
            s.Phone.Click("tv_common_app_master_form_name");
            return screen;
        }

        [Fact]
        public void Supplier_payment_entry_saves_two_payments()
        {
            using var s = Stocked();
            s.Phone.StartActivity("OR_Supplier_Payment_Entry_Activity");
            string screen = Pay(s, 0, "500");
            Assert.Contains("Saved successfully.", screen);
            Assert.Contains("opened: android.intent.action.SENDTO smsto:5551", screen);
            Pay(s, 1, "300");
            var kept = s.Kept("supplier_payment");
            Assert.Equal(new[] { "1001", "1002" }, kept.Select(r => (string)r["_sid"]));
            Assert.Equal(new[] { "500", "300" }, kept.Select(r => (string)r["_amt"]));
        }

        [Fact]
        public void Supplier_payment_entry_asks_for_an_amount()
        {
            using var s = Stocked();
            s.Phone.StartActivity("OR_Supplier_Payment_Entry_Activity");
            s.Phone.Click("btn_supplier_payment_entry_send");
            Assert.Contains("toast: Information: Please enter amount.", s.Phone.Click("btn_normal_yes_no_dialog_yes"));
            Assert.Empty(s.Kept("supplier_payment"));
        }

        [Fact]
        public void Supplier_payment_search_lists_filters_and_opens_one()
        {
            using var s = Stocked();
            s.Phone.StartActivity("OR_Supplier_Payment_Entry_Activity");
            Pay(s, 0, "500");
            Pay(s, 1, "300");
            string screen = s.Phone.Click("btn_supplier_payment_entry_search");
            Assert.Contains("lv_sales_order ListView (2 rows)", screen);
            Assert.Contains("\"Name : Alpha Supplies\" \"Mode : Bank Transfer\" \"Entry By : Ada Admin\" \"Amount : 500.00\"", screen);
            screen = s.Phone.Search("sv_search_list", "beta");
            Assert.Contains("lv_sales_order ListView (1 rows)", screen);
            screen = s.Phone.Pick("lv_sales_order", 0);
            Assert.Contains("tv_supplier_payment_entry_screen_ref TextView \"1002\"", screen);
            Assert.Contains("et_supplier_payment_entry_amount EditText \"300\"", screen);
            Assert.Contains("btn_supplier_payment_entry_delete", screen);
        }

        [Fact]
        public void Supplier_payment_opens_read_only_from_its_reference()
        {
            using var s = Stocked();
            s.Phone.StartActivity("OR_Supplier_Payment_Entry_Activity");
            Pay(s, 1, "300");
            string screen = s.Phone.StartActivity("OR_Supplier_Payment_Entry_Activity", "option=2", "refno=1001");
            Assert.Contains("spinner_OR_supplier_payment_entry_screen_customer Spinner \"Beta Goods\"", screen);
            Assert.DoesNotContain("btn_supplier_payment_entry_send", screen);
        }

        static void SaveWarehouse(Session s, string name)
        {
            s.Phone.Click("base_button_new");
            s.Phone.Type("OR_012_editText_name", name);
            s.Phone.Click("base_button_send");
            s.Phone.Click("information_dialog_okBtn");
            s.Phone.Click("OR_012_textview_total");
        }

        [Fact]
        public void Warehouse_setup_saves_lists_and_edits_warehouses()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("OR_Warehouse_Setup_Activity");
            SaveWarehouse(s, "Main Store");
            SaveWarehouse(s, "North Depot");
            string screen = s.Phone.Screen();
            Assert.Contains("List of Warehouse, Total [2]", screen);
            Assert.Contains("1: \"SN : 2\" \"Name : North Depot\" \"Status : Active\" \"Code : 1002\"", screen);
            s.Phone.Pick("OR_012_listview_data", 0);
            s.Phone.Type("OR_012_editText_name", "South Store");
            s.Phone.Click("base_button_send");
            Assert.Contains("Information Saved Successfully.", s.Phone.Click("information_dialog_okBtn"));
            Assert.Equal(new[] { "South Store", "North Depot" }, s.Kept("warehouse").Select(r => (string)r["_Name"]));
        }

        [Fact]
        public void Warehouse_setup_asks_for_a_name()
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity("OR_Warehouse_Setup_Activity");
            s.Phone.Click("base_button_new");
            s.Phone.Click("base_button_send");
            Assert.Contains("toast: Information: Please enter name.", s.Phone.Click("information_dialog_okBtn"));
            Assert.Empty(s.Kept("warehouse"));
        }

        [Fact]
        public void Stock_opening_sends_quantities_per_warehouse()
        {
            using var s = Stocked();
            string screen = s.Phone.StartActivity("OR_Stock_Opening_Activity");
            Assert.Contains("Total Product : 2", screen);
            s.Phone.Pick("ah_lv_body", 0);
            s.Phone.Type("et_input", "40");
            s.Phone.Click("btn_yes");
            screen = s.Phone.Search("c_sv_search", "sugar");
            Assert.Contains("0: \"1002\" \"0\" \"Name : Sugar 1kg\"", screen);
            s.Phone.Pick("ah_lv_body", 0);
            s.Phone.Click("btn_plus");
            s.Phone.Click("btn_yes");
            s.Phone.Click("ah_fb_done");
            Assert.Contains("Saved successfully.", s.Phone.Click("btn_yes"));
            Assert.Equal(new[] { "1001:40", "1002:1" }, s.Kept("stock_opening").Select(r => r["_pid"] + ":" + r["_qty"]));
            Assert.All(s.Kept("stock_opening"), r => Assert.Equal("1001", (string)r["_wh"]));

            s.Phone.Click("ah_tv_total");
            screen = s.Phone.Pick("ah_Spinner_warehouse", 1);
            Assert.Contains("0: \"1001\" \"0\" \"Name : Rice 5kg\"", screen);
        }

        static void Opening(Session s, int warehouse, int product, string qty)
        {
            s.Phone.StartActivity("OR_Stock_Opening_Activity");
            s.Phone.Pick("ah_Spinner_warehouse", warehouse);
            s.Phone.Pick("ah_lv_body", product);
            s.Phone.Type("et_input", qty);
            s.Phone.Click("btn_yes");
            s.Phone.Click("ah_fb_done");
            s.Phone.Click("btn_yes");
            s.Phone.Back();
            s.Phone.Back();
        }

        [Fact]
        public void Opening_stock_report_lists_the_chosen_warehouse()
        {
            using var s = Stocked();
            Opening(s, 0, 0, "40");
            Opening(s, 1, 1, "7");
            string screen = s.Phone.StartActivity("OR_Stock_Opening_Report_Activity");
            Assert.Contains("c_Spinner_rpt_type Spinner \"Opening Stock\"", screen);
            s.Phone.Pick("c_Spinner_warehouse", 2);
            string report = Session.Opened(s.Phone.Click("c_btn_show"));
            Assert.StartsWith("Rpt_Opening_Stock", report);
            Assert.Contains("_wh_nm=North Depot; _pid=1002; _pnm=Sugar 1kg; _qty=7", report);
            Assert.DoesNotContain("Main Store", report);
        }

        [Fact]
        public void Stock_report_adds_openings_and_purchases()
        {
            using var s = Stocked();
            Opening(s, 0, 0, "40");
            Opening(s, 1, 0, "5");
            new LT_WebService_Access().Set_Supplier_Purchase(new Purchase_BO
            {
                _cc = "101", _sid = "1001", _wh_id = "1001", _date = DateTime.Now.ToString("yyyy-MM-dd"), _op = "1",
                _product_list = new List<OR_Product_BO> { new OR_Product_BO { _pid = "1001", _pnm = "Rice 5kg", _qty = 3, _rate = 10 } },
            });
            string screen = s.Phone.StartActivity("OR_Stock_Report_Activity");
            Assert.Contains("spinner_rpt_type Spinner \"Stock Details\"", screen);
            string report = Session.Opened(s.Phone.Click("buttonShow"));
            Assert.Contains("_pid=1001; _pnm=Rice 5kg; _opening=45; _purchase=3; _sales=0; _balance=48", report);
            s.Phone.Pick("spinnerWarehouse", 2);
            report = Session.Opened(s.Phone.Click("buttonShow"));
            Assert.Contains("_pid=1001; _pnm=Rice 5kg; _opening=5; _purchase=0; _sales=0; _balance=5", report);
        }

        [Fact]
        public void Supplier_purchase_report_lists_the_chosen_suppliers_purchases()
        {
            using var s = Stocked();
            var ws = new LT_WebService_Access();
            foreach (var (sid, qty) in new[] { ("1001", 3m), ("1002", 4m) })
                ws.Set_Supplier_Purchase(new Purchase_BO
                {
                    _cc = "101", _sid = sid, _wh_id = "1001", _date = DateTime.Now.ToString("yyyy-MM-dd"), _op = "1",
                    _product_list = new List<OR_Product_BO> { new OR_Product_BO { _pid = "1002", _pnm = "Sugar 1kg", _qty = qty, _rate = 10 } },
                });
            string screen = s.Phone.StartActivity("OR_Supplier_Purchase_Report_Activity", "option=1");
            Assert.Contains("spinner_rpt_type Spinner \"Purchase Details\"", screen);
            Assert.Contains("2 record(s)", Session.Opened(s.Phone.Click("buttonShow")));
            s.Phone.Pick("spinnerSupplier", 2);
            string report = Session.Opened(s.Phone.Click("buttonShow"));
            Assert.StartsWith("Rpt_Supplier_Purchase_Details", report);
            Assert.Contains("_snm=Beta Goods; _wh_nm=Main Store; _pid=1002; _pnm=Sugar 1kg; _qty=4; _rate=10; _amt=40", report);
            Assert.Contains("1 record(s)", report);
        }

        [Fact]
        public void Supplier_report_shows_information_or_openings()
        {
            using var s = Stocked();
            string screen = s.Phone.StartActivity("OR_Supplier_Report_Activity", "option=1");
            Assert.Contains("\"Supplier Report\"", screen);
            string report = Session.Opened(s.Phone.Click("btn_au_au_rpt"));
            Assert.Contains("_sid=1002; _snm=Beta Goods; _add=9 Dock; _mob=5552", report);
            s.Phone.StartActivity("OR_Supplier_Report_Activity", "option=2");
            Assert.Contains("_sid=1001; _snm=Alpha Supplies; _amt=0", Session.Opened(s.Phone.Click("btn_au_au_rpt")));
        }

        [Fact]
        public void Supplier_ledger_reports_payments_or_the_ledger()
        {
            using var s = Stocked();
            s.Phone.StartActivity("OR_Supplier_Payment_Entry_Activity");
            Pay(s, 0, "500");
            Pay(s, 1, "300");
            string screen = s.Phone.StartActivity("OR_Supplier_Ledger_Activity", "option=1");
            Assert.Contains("tv_store_name TextView \"Payment Report\"", screen);
            s.Phone.Pick("spinner_supplier", 1);
            string report = Session.Opened(s.Phone.Click("btn_show"));
            Assert.Contains("_ref_no=1001; _date=" + DateTime.Now.ToString("yyyy-MM-dd") + "; _sid=1001; _snm=Alpha Supplies; _mod_nm=Bank Transfer; _amt=500", report);
            Assert.Contains("1 record(s)", report);

            s.Phone.StartActivity("OR_Supplier_Ledger_Activity", "option=2");
            report = Session.Opened(s.Phone.Click("btn_show"));
            Assert.StartsWith("Supplier ledger", report);
            Assert.Contains("_snm=Beta Goods; _desc=Payment; _debit=0; _credit=300; _balance=-800", report);
        }

        [Fact]
        public void Purchase_product_details_adds_the_product_with_its_quantity()
        {
            using var s = Stocked();
            string screen = s.Phone.StartActivity("OR_Supplier_Purchase_Product_Details_Activity", "prdid=1002", "option=3");
            Assert.Contains("lt_product_details_productname_textview TextView \"Sugar 1kg\"", screen);
            Assert.Contains("lt_product_details_unit_textview TextView \"Bag\"", screen);
            s.Phone.Type("lt_product_details_qty_edittext", "3");
            screen = s.Phone.Type("lt_product_details_rate_edittext", "12.5");
            Assert.Contains("lt_product_details_netamount_textview TextView \"37.50\"", screen);
            Assert.Contains("toast: Product added succesfully.", s.Phone.Click("lt_product_details_order_button"));
            var line = Assert.Single(MyStatic_Class._sales_order._product_list, p => p._pid == "1002");
            Assert.Equal(3m, line._qty);
        }

        [Fact]
        public void Purchase_product_details_refuses_a_zero_quantity()
        {
            using var s = Stocked();
            s.Phone.StartActivity("OR_Supplier_Purchase_Product_Details_Activity", "prdid=1001", "option=3");
            s.Phone.Type("lt_product_details_qty_edittext", "0");
            string screen = s.Phone.Click("lt_product_details_order_button");
            Assert.Contains("toast: Please enter valid quantity.", screen);
            Assert.StartsWith("== OR_Supplier_Purchase_Product_Details_Activity", screen);
        }

        [Theory]
        [InlineData("OR_SubMenu_Supplier_Activity", "cv_supp_entry", "OR_Supplier_Entry_Activity")]
        [InlineData("OR_SubMenu_Supplier_Activity", "cv_supp_report", "\"Supplier Report\"")]
        [InlineData("OR_SubMenu_Supplier_Activity", "cv_opening", "OR_Supplier_Opening_Activity")]
        [InlineData("OR_SubMenu_Supplier_Activity", "cv_opening_report", "\"Supplier OPening Report\"")]
        [InlineData("OR_SubMenu_Supplier_Activity", "cv_payment_entry", "OR_Supplier_Payment_Entry_Activity")]
        [InlineData("OR_SubMenu_Supplier_Activity", "cv_supplier_payment", "\"Payment Report\"")]
        [InlineData("OR_SubMenu_Supplier_Activity", "cv_supplier_ledger", "\"Supplier Ledger\"")]
        [InlineData("OR_SubMenu_Stock_Activity", "cv_opening_stock", "OR_Stock_Opening_Activity")]
        [InlineData("OR_SubMenu_Stock_Activity", "cv_opening_stock_report", "OR_Stock_Opening_Report_Activity")]
        [InlineData("OR_SubMenu_Stock_Activity", "cv_stock_report", "OR_Stock_Report_Activity")]
        public void Menu_items_open_their_screens(string menu, string item, string shown)
        {
            using var s = new Session();
            s.SignIn();
            s.Phone.StartActivity(menu);
            Assert.Contains(shown, s.Phone.Click(item));
        }
    }
}
