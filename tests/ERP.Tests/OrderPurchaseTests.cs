// Sales orders, products, collections and purchases: each screen through the device host, on
// records posted through the app's own web service client before sign-in.
using BO;
using Xunit;

namespace ERP.Tests
{
    public class OrderPurchaseTests
    {
        string _cc, _uid;
        static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>A company with two warehouses, two sales locations, a product type, two products, two customers
        /// and two suppliers; with orders, a pending and an invoiced order and two pending collections; its admin signed in.</summary>
        Session Seeded(bool orders = false)
        {
            var s = new Session();
            var reg = s.Register();
            _cc = reg._General_No;
            _uid = reg._Ref_No;
            var ws = new LT_WebService_Access();
            foreach (var name in new[] { "Main Store", "North Depot" })
                ws.Set_Warehouse(new Master_BO { _Name = name, _Status_Desc = "A", _c_code = _cc, _op = 1 });
            foreach (var loc in new[] { "North", "South" })
                ws.Set_Sales_Location(new Master_BO { _Name = loc, _Status_Desc = "A", _c_code = _cc, _op = 1 });
            ws.Set_Product_Type(new Master_BO { _Name = "Tiles", _Status_Desc = "A", _c_code = _cc, _op = 1 });
            ws.Set_Product(new OR_Product_BO { _cc = _cc, _pnm = "Floor Tile", _tid = "1001", _unm = "Box", _rate = 12.5m, _vat = 5, _st = "A", _op = 1 });
            ws.Set_Product(new OR_Product_BO { _cc = _cc, _pnm = "Wall Tile", _tid = "1001", _unm = "Box", _rate = 8, _st = "A", _op = 1 });
            ws.Set_LT_Customer_Ins_Upd_Del(new LT_Customer_BO { _cc = _cc, _cnm = "Bolt Shop", _cad = "2 Lane", _lid = "1001", _st = "A", _op = "1" }).Wait();
            ws.Set_LT_Customer_Ins_Upd_Del(new LT_Customer_BO { _cc = _cc, _cnm = "Cobalt Store", _cad = "3 Street", _lid = "1002", _st = "A", _op = "1" }).Wait();
            ws.Set_Supplier(new OR_Supplier_BO { _snm = "Alpha Supplies", _cc = _cc, _st = "A", _op = "1" }).Wait();
            ws.Set_Supplier(new OR_Supplier_BO { _snm = "Beta Goods", _cc = _cc, _st = "A", _op = "1" }).Wait();
            if (orders)
            {
                foreach (var (cid, pid, qty, op) in new[] { ("1001", "1001", 2m, 1), ("1002", "1002", 3m, 4) })
                    ws.Set_Sales_Order_Customer(new Sales_BO
                    {
                        _c_code = _cc, _User_Id = _uid, _cid = cid, _paymode_id = "1", _inv_type_id = "1", _wh_id = "1001", _op = op,
                        _product_list = { new OR_Product_BO { _pid = pid, _pnm = pid == "1001" ? "Floor Tile" : "Wall Tile", _qty = qty, _rate = pid == "1001" ? 12.5m : 8, _net_amt = pid == "1001" ? 25 : 24 } },
                    });
                foreach (var (cid, amt) in new[] { ("1001", 100m), ("1002", 250m) })
                    ws.Set_Collection_Customer(new Collection_BO { _c_code = _cc, _entry_by = _uid, _cid = cid, _amt = amt, _cm_id = "1", _coll_for_id = "1", _date = Today, _op = 1 });
            }
            s.SignInAs(Session.Admin, Session.Password);
            return s;
        }

        static string Photo(Session s)
        {
            string file = Path.Combine(s.Dir, "shot.jpg");
            File.WriteAllBytes(file, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 });
            s.Phone.Click("btn_take_photo");
            return s.Phone.Photo(file);
        }

        /// <summary>Fills the product setup and sends it; the screen after the save (its dialog dismissed).</summary>
        static string SaveProduct(Session s, string name, string rate, int unit)
        {
            Photo(s);
            s.Phone.Type("et_prd_name", name);
            s.Phone.Type("et_sales_rate", rate);
            s.Phone.Pick("spinner_unit", unit);
            s.Phone.Click("btn_send");
            string screen = s.Phone.Click("btn_yes");
            s.Phone.Click("txtmenutextnav");
            return screen;
        }

        // ---------------------------------------------------------------- products

        [Fact]
        public void Product_info_lists_searches_and_opens_a_products_details()
        {
            using var s = Seeded();
            string screen = s.Phone.StartActivity("OR_ProductInfo_Activity", "option=4");
            Assert.Contains("lv_product ListView (2 rows)", screen);
            Assert.Contains("0: \"Code : 1001\" \"Serial No : 1\" \"Name : Floor Tile\" \"Type : Tiles\" \"Unit : Box\" \"Rate : 12.5\"", screen);
            screen = s.Phone.Search("searchView_pr", "wall");
            Assert.Contains("lv_product ListView (1 rows)", screen);
            Assert.DoesNotContain("Floor Tile", screen);
            screen = s.Phone.Pick("lv_product", 0);
            Assert.StartsWith("== OR_ProductDetails_Activity", screen);
            Assert.Contains("tv_product_name TextView \"Wall Tile\"", screen);
        }

        [Fact]
        public void Product_setup_saves_two_products_and_edits_one_picked_from_the_list()
        {
            using var s = Seeded();
            Assert.Contains("spinner_unit Spinner \"Bag\"", s.Phone.StartActivity("OR_Product_Setup_Activity"));
            Assert.Contains("Information has saved successfully.", SaveProduct(s, "Blue Paint", "20", 1));
            SaveProduct(s, "Rice", "3.5", 0);
            var kept = s.Kept("product").Skip(2).ToList();
            Assert.Equal(new[] { "Blue Paint:20:1", "Rice:3.5:2" }, kept.Select(r => r["_pnm"] + ":" + r["_rate"] + ":" + r["_uid"]));
            Assert.NotNull(kept[0]["_img_byte"]);

            string screen = s.Phone.Click("btn_edit");
            Assert.Contains("3: \"Code : 1004\" \"Serial No : 4\" \"Name : Rice\" \"Type : Tiles\" \"Unit : Bag\" \"Rate : 3.5\"", screen);
            s.Phone.Search("searchView_pr", "paint");
            screen = s.Phone.Pick("lv_product", 0);
            Assert.Contains("tv_prd_id TextView \"1003\"", screen);
            Assert.Contains("et_prd_name EditText \"Blue Paint\"", screen);
            SaveProduct(s, "Blue Paint", "22", 1);
            Assert.Equal("22", s.Kept("product")[2]["_rate"].ToString());
            Assert.Equal(4, s.Kept("product").Count);
        }

        [Fact]
        public void Product_setup_asks_for_a_picture_then_a_name()
        {
            using var s = Seeded();
            s.Phone.StartActivity("OR_Product_Setup_Activity");
            s.Phone.Type("et_prd_name", "Blue Paint");
            s.Phone.Type("et_sales_rate", "20");
            s.Phone.Click("btn_send");
            Assert.Contains("No picture found. Please add product image.", s.Phone.Click("btn_yes"));
            s.Phone.Click("txtmenutextnav");
            Photo(s);
            s.Phone.Type("et_prd_name", "");
            s.Phone.Click("btn_send");
            Assert.Contains("toast: Information: Please enter product name.", s.Phone.Click("btn_yes"));
            Assert.Equal(2, s.Kept("product").Count);
        }

        // ---------------------------------------------------------------- sales orders

        [Fact]
        public void Sales_order_takes_two_orders_of_picked_customers_and_products()
        {
            using var s = Seeded();
            var p = s.Phone;
            // as the customer list opens it for a customer
            string screen = p.StartActivity("OR_SalesOrder_Activity", "option=2", "LT_Customer_BO={\"_cid\":\"1001\",\"_cnm\":\"Bolt Shop\"}");
            Assert.Contains("lv_customer ListView (1 rows)\n  0: \"Customer ID : 1001\" \"SN-1\" \"Customer : Bolt Shop\"", screen);
            p.Click("btn_send");
            Assert.Contains("toast: Information: No product found. please add product first.", p.Click("btn_message_yes"));
            screen = s.Order(null, 0, "2");
            Assert.Contains("\"Name : Floor Tile\"", screen);
            Assert.Contains("\"Sales Qty : 2\" \"Bonus Qty : 0\" \"Total Qty : 2\" \"26.25\"", screen);
            Assert.Contains("tv_grand_total TextView \"Amount : 26.25\"", screen);
            Assert.Contains("Saved successfully.", screen);
            s.Order(1, 1, "3");
            var kept = s.Kept("sales_order");
            Assert.Equal(new[] { "1001:Bolt Shop:26.25:Pending", "1002:Cobalt Store:24:Pending" },
                kept.Select(r => r["_s_id"] + ":" + r["_dealer_name"] + ":" + r["_amount"] + ":" + r["_status_name"]));
            Assert.Equal("1", kept[0]["_inv_type_id"].ToString());
        }

        [Fact]
        public void Sales_order_all_lists_filters_searches_and_opens_an_order()
        {
            using var s = Seeded(orders: true);
            var p = s.Phone;
            string screen = p.StartActivity("OR_SalesOrderAll_Activity", "option=all_order_view");
            Assert.Contains("tv_lb_pending_status TextView \"Total : 2\"", screen);
            Assert.Contains("0: \"Order No. : 1001\" \"Order Date : " + Today + "\" \"Customer : Bolt Shop\" \"Order By : Ada Admin\" \"Amount : 25.00\" \"Status : Pending\"", screen);
            Assert.Contains("1: \"Order No. : 1002\"", screen);
            p.Pick("spinner_status", 2);
            screen = p.Click("btn_search");
            Assert.Contains("lv_sales_order ListView (1 rows)\n  0: \"Order No. : 1002\"", screen);
            Assert.Contains("\"Status : Invoice Done\"", screen);
            p.Pick("spinner_status", 0);
            p.Click("btn_search");
            Assert.Contains("Total : 1", p.Search("sv_search_list", "bolt"));
            screen = p.Pick("lv_sales_order", 0);
            Assert.StartsWith("== OR_SalesOrder_Activity", screen);
            Assert.Contains("tv_ref_no TextView \"1001\"", screen);
            Assert.Contains("\"Sales Qty : 2\"", screen);
        }

        [Fact]
        public void Sales_order_search_finds_an_order_and_the_order_screen_edits_it()
        {
            using var s = Seeded(orders: true);
            var p = s.Phone;
            p.StartActivity("OR_SalesOrder_Activity", "option=new_order");
            string screen = p.Click("btn_edit");
            Assert.StartsWith("== OR_SalesOrder_Search_Activity", screen);
            Assert.Contains("reportView_lv_sales_order ListView (2 rows)", screen);
            screen = p.Search("reportView_sv_search_list", "bolt");
            Assert.Contains("reportView_lv_sales_order ListView (1 rows)\n  0: \"Order No. : 1001\"", screen);
            screen = p.Pick("reportView_lv_sales_order", 0);
            Assert.StartsWith("== OR_SalesOrder_Activity", screen);
            Assert.Contains("tv_ref_no TextView \"1001\"", screen);
            Assert.Contains("\"Customer : Bolt Shop\"", screen);
            p.Type("et_ord_remark", "Deliver Monday");
            p.Click("btn_send");
            Assert.Contains("Updated successfully.", p.Click("btn_message_yes"));
            var order = s.Kept("sales_order")[0];
            // the edit keeps the officer who took the order and its status
            Assert.Equal(("Deliver Monday", _uid, "Ada Admin", "Pending"),
                ((string)order["_rmk_order"], (string)order["_order_by_user_id"], (string)order["_order_by_name"], (string)order["_status_name"]));
            Assert.Equal(2, s.Kept("sales_order").Count);
        }

        [Fact]
        public void Sales_order_to_invoice_lists_pending_orders_and_invoices_the_clicked_one()
        {
            using var s = Seeded(orders: true);
            var p = s.Phone;
            string screen = p.StartActivity("OR_SalesOrder_To_Invoice_Activity");
            Assert.Contains("tv_lb_pending_status TextView \"Total : 1\"", screen);
            Assert.Contains("0: \"Order No. : 1001\"", screen);
            Assert.DoesNotContain("Order No. : 1002", screen);
            screen = p.Pick("lv_sales_order", 0);
            Assert.Contains("btn_approve Button", screen);
            p.Click("btn_approve");
            screen = p.Click("btn_message_yes");
            Assert.StartsWith("== OR_SalesOrder_To_Invoice_Activity", screen);
            Assert.Contains("Total : 0", screen);
            var order = s.Kept("sales_order")[0];
            Assert.Equal(("Invoice Done", _uid), ((string)order["_status_name"], (string)order["_order_by_user_id"]));

            // a search stays on the list when the invoiced order leaves it
            foreach (var cid in new[] { "1001", "1002" })
                new LT_WebService_Access().Set_Sales_Order_Customer(new Sales_BO
                {
                    _c_code = _cc, _User_Id = _uid, _cid = cid, _paymode_id = "1", _inv_type_id = "1", _wh_id = "1001", _op = 1,
                    _product_list = { new OR_Product_BO { _pid = "1001", _pnm = "Floor Tile", _qty = 1, _rate = 12.5m, _net_amt = 12.5m } },
                });
            p.StartActivity("OR_SalesOrder_To_Invoice_Activity");
            p.Search("sv_search_list", "Cobalt");
            p.Pick("lv_sales_order", 0);
            p.Click("btn_approve");
            screen = p.Click("btn_message_yes");
            Assert.Contains("Total : 0", screen);
            Assert.DoesNotContain("Bolt Shop", screen);
        }

        [Fact]
        public void Sales_order_inv_to_delivery_lists_invoiced_orders_and_delivers_the_clicked_one()
        {
            using var s = Seeded(orders: true);
            var p = s.Phone;
            string screen = p.StartActivity("OR_SalesOrder_Inv_To_Delivery_Activity");
            Assert.Contains("tv_lb_pending_status TextView \"Total : 1\"", screen);
            Assert.Contains("0: \"Order No. : 1002\"", screen);
            Assert.DoesNotContain("Order No. : 1001", screen);
            screen = p.Pick("lv_sales_order", 0);
            Assert.Contains("btn_deliver Button", screen);
            p.Click("btn_deliver");
            Assert.Contains("toast: Information: No delivery date found.", p.Click("btn_message_yes"));
            p.Click("tv_del_date");
            p.Date(Today);
            p.Click("btn_deliver");
            screen = p.Click("btn_message_yes");
            Assert.StartsWith("== OR_SalesOrder_Inv_To_Delivery_Activity", screen);
            Assert.Contains("Total : 0", screen);
            Assert.Equal("Delivery Done", s.Kept("sales_order")[1]["_status_name"].ToString());
        }

        // ---------------------------------------------------------------- collections

        static string Collect(Session s, int? customer, string amount)
        {
            var p = s.Phone;
            if (customer != null)
            {
                p.Click("btn_add");
                p.Click("btn_search_server");
                p.Pick("lv_customer", customer.Value);
            }
            p.Type("et_amount", amount);
            p.Click("btn_send");
            string screen = p.Click("btn_yes");
            p.Click("tv_pagetitle");
            return screen;
        }

        [Fact]
        public void Collection_entry_saves_two_collections_and_asks_for_a_customer()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_CollectionEntry_Activity");
            p.Type("et_amount", "150");
            p.Click("btn_send");
            Assert.Contains("toast: Information: please select customer.", p.Click("btn_yes"));
            Assert.Empty(s.Kept("collection"));
            p.Pick("sp_pay_mode", 1);
            string screen = Collect(s, 0, "150");
            Assert.Contains("Saved successfully.", screen);
            Assert.Contains("opened: android.intent.action.SENDTO smsto:", screen);
            // as the customer list opens it for a customer
            screen = p.StartActivity("OR_CollectionEntry_Activity", "option=3", "LT_Customer_BO={\"_cid\":\"1002\",\"_cnm\":\"Cobalt Store\"}");
            Assert.Contains("\"Customer ID : 1002\"", screen);
            p.Pick("sp_pay_mode", 1);
            Collect(s, null, "80");
            Assert.Equal(new[] { "1001:Bolt Shop:150:Cash", "1002:Cobalt Store:80:Cash" },
                s.Kept("collection").Select(r => r["_ref_no"] + ":" + r["_cnm"] + ":" + r["_amt"] + ":" + r["_cm_nm"]));
        }

        [Fact]
        public void Collection_search_lists_searches_and_the_entry_edits_and_deletes_the_picked_one()
        {
            using var s = Seeded(orders: true);
            var p = s.Phone;
            p.StartActivity("OR_CollectionEntry_Activity");
            p.Click("btn_edit");
            p.Pick("listview_collection_entry", 0);
            Assert.Contains("Updated successfully.", Collect(s, null, "120"));
            // the edit keeps the collection's status
            var kept = s.Kept("collection")[0];
            Assert.Equal(("120", "1", "Pending"), (kept["_amt"].ToString(), (string)kept["_cs_id"], (string)kept["_cs_nm"]));
            string screen = p.Click("btn_edit");
            Assert.StartsWith("== OR_Collection_Search_Activity", screen);
            Assert.Contains("0: \"Ref. No. : 1001\" \"Date : " + Today + "\" \"Location : North\" \"Customer : Bolt Shop\" \"Mode : Cash\"", screen);
            Assert.Contains("\"Amount : 250.00\" \"Status : Pending\" \"Collection Type : Cash Invoice\"", screen);
            screen = p.Search("sv_prod_list", "cobalt");
            Assert.Contains("listview_collection_entry ListView (1 rows)\n  0: \"Ref. No. : 1002\"", screen);
            screen = p.Pick("listview_collection_entry", 0);
            Assert.Contains("tv_ref_no TextView \"1002\"", screen);
            Assert.Contains("et_amount EditText \"250\"", screen);
            p.Click("btn_delete");
            Assert.Contains("Deleted successfully.", p.Click("btn_yes"));
            Assert.Equal("1001", Assert.Single(s.Kept("collection"))["_ref_no"].ToString());
        }

        [Fact]
        public void Collection_verify_lists_pending_collections_and_approves_the_clicked_one()
        {
            using var s = Seeded(orders: true);
            var p = s.Phone;
            p.StartActivity("OR_Collection_Verify_Activity");
            string screen = p.Click("btn_search");
            Assert.Contains("textView_total_page TextView \"Total : 2, Amount : 350.00\"", screen);
            screen = p.Search("searchview_list", "cobalt");
            Assert.Contains("listView_1 ListView (1 rows)\n  0: \"Ref. No. : 1002\"", screen);
            screen = p.Pick("listView_1", 0);
            Assert.Contains("btn_approve Button", screen);
            p.Click("btn_approve");
            screen = p.Click("btn_yes");
            Assert.StartsWith("== OR_Collection_Verify_Activity", screen);
            Assert.Contains("listView_1 ListView (0 rows)", screen);
            Assert.Equal(new[] { "Pending", "Collected" }, s.Kept("collection").Select(r => r["_cs_nm"].ToString()));
            screen = p.Search("searchview_list", "");
            Assert.Contains("Total : 1", p.Click("btn_search"));
        }

        // ---------------------------------------------------------------- supplier purchases

        /// <summary>Adds a product with its quantity to the purchase, picks the warehouse and sends it.</summary>
        static string Purchase(Session s, int supplier, int warehouse, int product, string qty)
        {
            var p = s.Phone;
            p.Click("btn_add_product");
            p.Pick("lv_product", product);
            p.Type("lt_product_details_qty_edittext", qty);
            p.Click("lt_product_details_order_button");
            p.Back();
            p.Pick("spinner_supplier", supplier);
            p.Pick("spinner_warehouse", warehouse);
            string screen = p.Click("btn_send");
            screen += p.Click("btn_yes");
            p.Click("tv_store_name");
            return screen;
        }

        [Fact]
        public void Supplier_purchase_entry_saves_two_purchases_and_asks_for_a_product()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_Supplier_Purchase_Entry_Activity", "option=1");
            p.Click("btn_send");
            Assert.Contains("toast: Information: No product found. please add product first.", p.Click("btn_yes"));
            string screen = Purchase(s, 0, 1, 1, "5");
            Assert.Contains("0: \"Name : Wall Tile\" \"Type : Tiles\" \"Rate : 8\" \"Qty: 5\" \"40.00\"", screen);
            Assert.Contains("tv_grand_total TextView \"Amount : 40.00\"", screen);
            Assert.Contains("Saved successfully.", screen);
            Purchase(s, 1, 0, 0, "3");
            Assert.Equal(new[] { "1001:Alpha Supplies:North Depot:40", "1002:Beta Goods:Main Store:37.5" },
                s.Kept("purchase_order").Select(r => r["_ref"] + ":" + r["_snm"] + ":" + r["_wh_nm"] + ":" + r["_amount"]));
        }

        [Fact]
        public void Supplier_purchase_search_filters_by_warehouse_and_supplier_and_opens_the_purchase()
        {
            using var s = Seeded();
            var p = s.Phone;
            p.StartActivity("OR_Supplier_Purchase_Entry_Activity", "option=1");
            Purchase(s, 0, 1, 1, "5");
            Purchase(s, 1, 0, 0, "3");
            string screen = p.StartActivity("OR_Supplier_Purchase_Search_Activity", "option=2");
            Assert.Contains("0: \"Ref. No. : 1001\" \"Date : " + Today + "\" \"Name : Alpha Supplies\" \"Amount : 40.00\" \"Warehouse : North Depot\"", screen);
            Assert.Contains("1: \"Ref. No. : 1002\"", screen);
            p.Pick("OR_Supplier_Purchase_Search_spinner_warehouse", 1);
            screen = p.Click("OR_Supplier_Purchase_Search_btn_show");
            Assert.Contains("OR_Supplier_Purchase_Search_listview ListView (1 rows)\n  0: \"Ref. No. : 1002\"", screen);
            p.Pick("OR_Supplier_Purchase_Search_spinner_warehouse", 0);
            p.Click("OR_Supplier_Purchase_Search_btn_show");
            screen = p.Search("OR_Supplier_Purchase_SearchProduct_SearchView", "alpha");
            Assert.Contains("OR_Supplier_Purchase_Search_listview ListView (1 rows)\n  0: \"Ref. No. : 1001\"", screen);
            screen = p.Pick("OR_Supplier_Purchase_Search_listview", 0);
            Assert.StartsWith("== OR_Supplier_Purchase_Entry_Activity", screen);
            Assert.Contains("tv_ref_no TextView \"1001\"", screen);
            Assert.Contains("spinner_warehouse Spinner \"North Depot\"", screen);
            Assert.Contains("\"Name : Wall Tile\" \"Type : Tiles\" \"Rate : 8\" \"Qty: 5\"", screen);
        }
    }
}
