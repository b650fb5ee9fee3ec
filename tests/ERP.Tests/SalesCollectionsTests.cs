// Sales targets, products, sales reports; collections, forecasts and the customer ledger:
// each screen through the device host, on records posted through the app's own client.
using BO;
using Xunit;

namespace ERP.Tests
{
    public class SalesCollectionsTests
    {
        string _cc, _uid;

        /// <summary>A company with two locations, a warehouse, a product type, two products, two customers, an invoiced
        /// and a pending order, a verified and a pending collection; its admin signed in.</summary>
        Session Seeded()
        {
            var s = new Session();
            var reg = s.Register();
            _cc = reg._General_No;
            _uid = reg._Ref_No;
            var ws = new LT_WebService_Access();
            foreach (var loc in new[] { "North", "South" })
                ws.Set_Sales_Location(new Master_BO { _Name = loc, _Status_Desc = "A", _c_code = _cc, _op = 1 });
            ws.Set_Warehouse(new Master_BO { _Name = "Main Store", _Status_Desc = "A", _c_code = _cc, _op = 1 });
            ws.Set_Product_Type(new Master_BO { _Name = "Tiles", _Status_Desc = "A", _c_code = _cc, _op = 1 });
            ws.Set_Product(new OR_Product_BO { _cc = _cc, _pnm = "Floor Tile", _tid = "1001", _unm = "Box", _rate = 12.5m, _cost_rate = 10, _vat = 5, _st = "A", _op = 1 });
            ws.Set_Product(new OR_Product_BO { _cc = _cc, _pnm = "Wall Tile", _tid = "1001", _unm = "Box", _rate = 8, _cost_rate = 5, _st = "A", _op = 1 });
            ws.Set_LT_Customer_Ins_Upd_Del(new LT_Customer_BO { _cc = _cc, _cnm = "Bolt Shop", _cad = "2 Lane", _lid = "1001", _st = "A", _op = "1" }).Wait();
            ws.Set_LT_Customer_Ins_Upd_Del(new LT_Customer_BO { _cc = _cc, _cnm = "Cobalt Store", _cad = "3 Street", _lid = "1002", _st = "A", _op = "1" }).Wait();
            Order(ws, "1001", "1001", 2, 4);
            Order(ws, "1002", "1002", 3, 1);
            Collect(ws, "1001", 100, 1);
            Collect(ws, "1002", 250, 1);
            Collect(ws, "1001", 100, 4, "1001");
            s.SignInAs(Session.Admin, Session.Password);
            return s;
        }

        void Order(LT_WebService_Access ws, string cid, string pid, decimal qty, int op) =>
            ws.Set_Sales_Order_Customer(new Sales_BO
            {
                _c_code = _cc, _User_Id = _uid, _entry_by = _uid, _cid = cid, _wh_id = "1001", _op = op,
                _product_list = { new OR_Product_BO { _pid = pid, _tid = "1001", _qty = qty, _rate = pid == "1001" ? 12.5m : 8 } },
            });

        void Collect(LT_WebService_Access ws, string cid, decimal amt, int op, string refNo = null) =>
            ws.Set_Collection_Customer(new Collection_BO { _c_code = _cc, _ref_no = refNo, _entry_by = _uid, _cid = cid, _amt = amt, _cm_id = "1", _date = DateTime.Now.ToString("yyyy-MM-dd"), _op = op });

        static string Report(Session s) => File.ReadAllText(Path.Combine(s.Dir, "sdcard", "PG_Report.PDF"));

        static void Opened(string screen) => Assert.Contains("opened: android.intent.action.VIEW file://", screen);

        /// <summary>A target of 100 a month for the admin this year, as the entry screen sends it.</summary>
        void Target(bool collection)
        {
            var t = new Sales_Target_BO { _c_code = _cc, _user_id = _uid, _entry_by = _uid, _year = DateTime.Now.Year.ToString(), _op = 1 };
            foreach (var f in typeof(Sales_Target_BO).GetFields().Where(f => f.Name is "_january" or "_february" or "_march" or "_april" or "_may" or "_june"
                or "_july" or "_august" or "_september" or "_october" or "_november" or "_december"))
                f.SetValue(t, "100");
            var ws = new LT_WebService_Access();
            Assert.True(collection ? ws.Set_Collection_Target_Customer(t)._Result : ws.Set_Sales_Target(t)._Result);
        }

        // ---------------------------------------------------------------- sales targets, products, sales reports

        [Fact]
        public void Sales_target_menu_opens_each_of_its_screens()
        {
            using var s = new Session();
            s.SignIn();
            var p = s.Phone;
            Assert.Contains("tv_target_entry TextView \"Target Entry\"", p.StartActivity("OR_SubMenu_SalesTarget_Activity"));
            Assert.StartsWith("== OR_SalesTarget_Entry_Activity", p.Click("cv_target_entry"));
            p.Back();
            Assert.StartsWith("== OR_SalesTarget_Report_Activity", p.Click("cv_target_report"));
            p.Back();
            Assert.StartsWith("== OR_SalesTarget_VS_Sales_Report_Activity", p.Click("cv_target_vs_sales"));
        }

        [Fact]
        public void Product_type_setup_saves_two_types_and_lists_them()
        {
            using var s = new Session();
            s.SignIn();
            var p = s.Phone;
            p.StartActivity("OR_ProductType_Setup_Activity");
            foreach (var name in new[] { "Tiles", "Paint" })
            {
                p.Click("btn_new");
                p.Type("et_name", name);
                p.Click("btn_send");
                Assert.Contains("Information Saved Successfully.", p.Click("btn_yes"));
                p.Back();
            }
            string screen = p.Screen();
            Assert.Contains("List of Product Type, Total [2]", screen);
            Assert.Contains("\"Name : Tiles\" \"Status : Active\" \"Code : 1001\"", screen);
            Assert.Contains("\"Name : Paint\" \"Status : Active\" \"Code : 1002\"", screen);
            Assert.Equal(new[] { "Tiles", "Paint" }, s.Kept("product_type").Select(r => (string)r["_Name"]));
        }

        [Fact]
        public void Product_type_setup_asks_for_a_name_and_edits_a_clicked_row()
        {
            using var s = new Session();
            s.SignIn();
            var p = s.Phone;
            p.StartActivity("OR_ProductType_Setup_Activity");
            p.Click("btn_new");
            p.Click("btn_send");
            Assert.Contains("toast: Information: Please enter name.", p.Click("btn_yes"));
            Assert.Empty(s.Kept("product_type"));

            p.Type("et_name", "Tiles");
            p.Click("btn_send");
            p.Click("btn_yes");
            p.Back();
            Assert.Contains("tv_unique_code TextView \"1001\"", p.Pick("listview_designation", 0));
            p.Type("et_name", "Ceramic Tiles");
            p.Click("btn_send");
            p.Click("btn_yes");
            Assert.Contains("\"Name : Ceramic Tiles\"", p.Back());
            Assert.Equal("Ceramic Tiles", (string)Assert.Single(s.Kept("product_type"))["_Name"]);
        }

        [Fact]
        public void Product_details_show_a_listed_product_and_add_it_to_the_order()
        {
            using var s = Seeded();
            var p = s.Phone;
            MyStatic_Class._sales_order = new Sales_BO();
            string screen = p.StartActivity("OR_ProductDetails_Activity", "prdid=1001", "option=2");
            Assert.Contains("tv_product_name TextView \"Floor Tile\"", screen);
            Assert.Contains("tv_tp_name TextView \"Tiles\"", screen);
            Assert.Contains("tv_netSalesAmount TextView \"13.12\"", screen);
            p.Type("et_sales_qty", "0");
            Assert.Contains("toast: Please enter valid sales quantity.", p.Click("btn_order"));
            p.Type("et_sales_qty", "4");
            Assert.Contains("tv_netSalesAmount TextView \"52.50\"", p.Type("et_discount", "0"));
            Assert.Contains("toast: Product added succesfully.", p.Click("btn_order"));
            p.StartActivity("OR_ProductDetails_Activity", "prdid=1002", "option=2");
            p.Click("btn_order");
            Assert.Equal(new[] { "1001:4", "1002:1" }, MyStatic_Class._sales_order._product_list.Select(x => x._pid + ":" + x._qty));
            Assert.DoesNotContain("btn_order", p.StartActivity("OR_ProductDetails_Activity", "prdid=1002", "option=4"));
        }

        [Fact]
        public void Profit_report_shows_the_profit_of_the_invoiced_sales()
        {
            using var s = Seeded();
            s.Phone.StartActivity("OR_Profit_Report_Activity");
            Opened(s.Phone.Click("or_profit_report_btn_show"));
            string report = Report(s);
            Assert.StartsWith("Rpt_Profit_Details", report);
            Assert.Contains("_s_id=1001;", report);
            Assert.Contains("_amt=25.0; _cost=20; _profit=5", report);
            Assert.DoesNotContain("_s_id=1002;", report);
        }

        [Fact]
        public void Sales_order_print_lists_searches_and_prints_the_clicked_order()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_SalesOrder_Print_Activity");
            string screen = p.Click("btn_search");
            Assert.Contains("tv_lb_pending_status TextView \"Total : 2\"", screen);
            Assert.Contains("\"Order No. : 1001\" \"Order Date : " + DateTime.Now.ToString("yyyy-MM-dd") + "\" \"Customer : Bolt Shop\"", screen);
            Assert.Contains("\"Order No. : 1002\"", screen);
            screen = p.Search("sv_search_list", "cobalt");
            Assert.Contains("mobileList ListView (1 rows)", screen);
            Opened(p.Pick("mobileList", 0));
            string report = Report(s);
            Assert.StartsWith("Rpt_Delivery_Challan", report);
            Assert.Contains("_s_id=1002;", report);
            Assert.DoesNotContain("_s_id=1001;", report);
        }

        [Fact]
        public void Sales_order_report_lists_the_orders_of_the_chosen_customer()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_SalesOrder_Report_Activity");
            Opened(p.Click("btn_show"));
            Assert.Contains("2 record(s)", Report(s));
            Assert.Contains("spinner_customer Spinner \"Cobalt Store\"", p.Pick("spinner_customer", 2));
            Opened(p.Click("btn_show"));
            Assert.Contains("_s_id=1002; _o_date=", Report(s));
            Assert.Contains("1 record(s)", Report(s));
        }

        [Fact]
        public void Sales_target_entry_saves_two_years_and_finds_them_back()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_SalesTarget_Entry_Activity");
            p.Click("btn_send");
            Assert.Contains("toast: Information: Please enter sales target.", p.Click("btn_okay"));
            foreach (var (year, jan) in new[] { (0, "1000"), (1, "500") })
            {
                p.Pick("spinner_year", year);
                p.Type("et_january", jan);
                p.Click("btn_send");
                Assert.Contains("Saved successfully.", p.Click("btn_okay"));
                p.Back();
            }
            var kept = s.Kept("sales_target");
            Assert.Equal(new[] { DateTime.Now.Year + ":1000", DateTime.Now.Year - 1 + ":500" }, kept.Select(r => r["_year"] + ":" + r["_january"]));
            p.Type("et_january", "");
            p.Pick("spinner_year", 0);
            string screen = p.Click("btn_search");
            Assert.Contains("et_january EditText \"1000\"", screen);
            Assert.Contains("btn_delete Button", screen);
        }

        [Fact]
        public void Sales_target_entry_deletes_the_found_target()
        {
            using var s = Seeded();
            Target(false);
            var p = s.Phone;
            p.StartActivity("OR_SalesTarget_Entry_Activity");
            p.Click("btn_search");
            p.Click("btn_delete");
            Assert.Contains("Deleted successfully.", p.Click("btn_okay"));
            Assert.Empty(s.Kept("sales_target"));
            p.Back();
            Assert.Contains("No record found.", p.Click("btn_search"));
        }

        [Fact]
        public void Sales_target_report_lists_the_targets_of_the_year()
        {
            using var s = Seeded();
            Target(false);
            s.Phone.StartActivity("OR_SalesTarget_Report_Activity");
            Opened(s.Phone.Click("btn_show"));
            Assert.Contains("Rpt_Sales_Target\n_year=" + DateTime.Now.Year + "; _user_id=" + _uid + "; _name=Ada Admin; _january=100;", Report(s));
            s.Phone.Pick("spinner_year", 1);
            Opened(s.Phone.Click("btn_show"));
            Assert.Contains("0 record(s)", Report(s));
        }

        [Fact]
        public void Sales_target_vs_sales_report_sets_the_invoiced_sales_against_the_target()
        {
            using var s = Seeded();
            Target(false);
            // the pending order invoiced through the to-invoice screen counts for the officer who took it
            s.Phone.StartActivity("OR_SalesOrder_To_Invoice_Activity");
            s.Phone.Pick("lv_sales_order", 0);
            s.Phone.Click("btn_approve");
            s.Phone.Click("btn_message_yes");
            s.Phone.StartActivity("OR_SalesTarget_VS_Sales_Report_Activity");
            Opened(s.Phone.Click("btnshow"));
            Assert.Contains("_name=Ada Admin; _target=100; _actual=49; _percent=49", Report(s));
        }

        [Fact]
        public void Sales_report_takes_invoiced_sales_by_the_chosen_date()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_Sales_Report_Activity");
            Opened(p.Click("btnshow"));
            Assert.StartsWith("Rpt_Sales_Details\n_s_id=1001;", Report(s));
            Assert.Contains("1 record(s)", Report(s));
            p.Pick("Spinner_based_date", 1);
            Opened(p.Click("btnshow"));
            Assert.Contains("0 record(s)", Report(s));
        }

        [Fact]
        public void A_report_refuses_a_to_date_before_the_from_date()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_Sales_Report_Activity");
            p.Click("tv_fr_date");
            p.Date(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"));
            string screen = p.Click("btnshow");
            Assert.Contains("To date cannot less than from date.", screen);
            Assert.DoesNotContain("opened:", screen);
        }

        [Fact]
        public void Pdf_view_writes_the_report_file_and_opens_it()
        {
            using var s = new Session();
            s.SignIn();
            Assert.StartsWith("== PDFView_Activity", s.Phone.StartActivity("PDFView_Activity"));
            AndroidStandIn.Device.Ui.Invoke(() => ((PDFView_Activity)AndroidStandIn.Device.Top).OpenFile(new byte[] { 37, 80, 68, 70 }, "order.pdf"));
            string screen = s.Phone.Screen();
            Assert.Contains("opened: android.intent.action.VIEW file://", screen);
            Assert.Contains("order.pdf application/pdf", screen);
            Assert.Equal("%PDF", File.ReadAllText(Path.Combine(s.Dir, "sdcard", "order.pdf")));
        }

        // ---------------------------------------------------------------- collections, forecasts, customer ledger

        [Fact]
        public void Collection_status_lists_searches_and_filters_by_location()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_CollectionStatus_Activity");
            string screen = p.Click("btn_search");
            Assert.Contains("lb_pending_status TextView \"Total : 2, Amount : 350.00\"", screen);
            Assert.Contains("\"Ref. No. : 1001\" \"Date : " + DateTime.Now.ToString("yyyy-MM-dd") + "\" \"Location : North\" \"Customer : Bolt Shop\"", screen);
            Assert.Contains("\"Customer : Cobalt Store\"", screen);
            Assert.Contains("\"Amount : 250.00\" \"Status : Pending\"", screen);
            screen = p.Search("sv_prod_list", "cobalt");
            Assert.Contains("listview_collection_status ListView (1 rows)", screen);
            p.Search("sv_prod_list", "");
            p.Pick("spinner_branch", 1);
            screen = p.Click("btn_search");
            Assert.Contains("Total : 1, Amount : 100.00", screen);
            Assert.DoesNotContain("Cobalt Store", screen);
            p.Pick("spinner_status", 1);
            Assert.Contains("toast: Information: No record found.", p.Click("btn_search"));
        }

        [Fact]
        public void Collection_forecast_entry_saves_two_years_and_finds_them_back()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_Collection_Forecast_Entry_Activity");
            p.Click("btnSend");
            Assert.Contains("toast: Information: Please enter sales target.", p.Click("btnAlertYes"));
            foreach (var (year, dec) in new[] { (0, "300"), (1, "200") })
            {
                p.Pick("spinnerYear", year);
                p.Type("etDecember", dec);
                p.Click("btnSend");
                Assert.Contains("Saved successfully.", p.Click("btnAlertYes"));
                p.Back();
            }
            Assert.Equal(new[] { DateTime.Now.Year + ":300", DateTime.Now.Year - 1 + ":200" },
                s.Kept("collection_target").Select(r => r["_year"] + ":" + r["_december"]));
            p.Type("etDecember", "");
            p.Pick("spinnerYear", 0);
            Assert.Contains("etDecember EditText \"300\"", p.Click("btnSearch"));
        }

        [Fact]
        public void Collection_forecast_report_lists_the_forecasts_of_the_year()
        {
            using var s = Seeded();
            Target(true);
            s.Phone.StartActivity("OR_Collection_Forecast_Report_Activity");
            Opened(s.Phone.Click("btnShow"));
            Assert.Contains("Rpt_Collection_Forecast\n_year=" + DateTime.Now.Year + "; _user_id=" + _uid + "; _name=Ada Admin; _january=100;", Report(s));
        }

        [Fact]
        public void Forecast_vs_collection_report_sets_the_collections_against_the_forecast()
        {
            using var s = Seeded();
            Target(true);
            s.Phone.StartActivity("OR_Collection_Forecast_VS_Collection_Report_Activity");
            Opened(s.Phone.Click("btn_ot_show"));
            Assert.Contains("Rpt_Collection_Forecast_VS_Collection\n_user_id=" + _uid + "; _name=Ada Admin; _target=100; _actual=350; _percent=350", Report(s));
        }

        [Fact]
        public void Collection_report_lists_the_verified_collections_of_the_chosen_location()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_Collection_Report_Activity");
            Opened(p.Click("btn_ot_show"));
            Assert.Contains("_ref_no=1001; _date=" + DateTime.Now.ToString("yyyy-MM-dd") + "; _cid=1001; _cnm=Bolt Shop; _cloc=North; _cm_nm=Cash; _amt=100", Report(s));
            Assert.Contains("1 record(s)", Report(s));
            p.Pick("spinner_cr_location", 2);
            Opened(p.Click("btn_ot_show"));
            Assert.Contains("0 record(s)", Report(s));
        }

        [Fact]
        public void Customer_ledger_lists_sales_and_collections_with_the_balance()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_Customer_Ledger_Activity");
            p.Pick("spinner_customer", 1);
            Opened(p.Click("btn_show"));
            string report = Report(s);
            Assert.StartsWith("Rpt_Customer_Ledger", report);
            Assert.Contains("_cnm=Bolt Shop; _desc=Sales; _debit=25; _credit=0; _balance=25", report);
            Assert.Contains("_cnm=Bolt Shop; _desc=Collection; _debit=0; _credit=100; _balance=-75", report);
            Assert.DoesNotContain("Cobalt", report);
        }
    }
}
