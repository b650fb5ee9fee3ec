// PCL.svc stand-in, ordering methods: product types, warehouses, sales locations, currency, products and
// opening stock, suppliers (opening, purchases, payments), customer sales orders and collections, sales
// and collection targets, and the ordering dashboards and reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using BO;

namespace ErpServer
{
    internal sealed partial class Api
    {
        private static readonly string[] Months =
            { "_january", "_february", "_march", "_april", "_may", "_june", "_july", "_august", "_september", "_october", "_november", "_december" };

        private void RegisterOrdering()
        {
            // ---- simple Master_BO setups (no parameter but the company) ----
            foreach (var (set, get, table) in new[]
            {
                ("Set_Product_Type", "Get_Product_Type", "product_type"),
                ("Set_Warehouse", "Get_Warehouse", "warehouse"),
                ("Set_Sales_Location", "Get_Sales_Location", "sales_location"),
            })
            {
                string t = table;
                On<Master_BO, Result_BO>(set, c => Save(c, t, "_Code"));
                On<Master_BO, List<Master_BO>>(get, c => Bo.ShapeAll<Master_BO>(Where(c, Store.T(t), "_c_code=_c_code")));
            }
            // One currency per company.
            On<Master_BO, Result_BO>("Set_Currency", c => Save(c, "currency", "_c_code", fill: (r, isNew) => { if (Bo.Blank(r.S("_Code"))) r["_Code"] = "1"; }));
            On<Master_BO, List<Master_BO>>("Get_Currency", c => Bo.ShapeAll<Master_BO>(Where(c, Store.T("currency"), "_c_code=_c_code")));

            // ---- products and opening stock ----
            On<OR_Product_BO, Result_BO>("Set_Product", c => Save(c, "product", "_pid"));
            On<OR_Product_BO, List<OR_Product_BO>>("Get_Product", c => Bo.ShapeAll<OR_Product_BO>(ProductRows(c)));
            On<OR_Product_BO, Result_BO>("Set_Stock_Opening", c =>
            {
                string wh = c.Q("_tid");
                var rows = Store.T("stock_opening");
                foreach (var x in XmlRows(c.Q("_xml")).Where(x => x.ContainsKey("_id")))
                {
                    var row = rows.FirstOrDefault(r => Eq(r.S("_wh"), wh) && Eq(r.S("_pid"), x["_id"]));
                    if (row == null) { row = new JsonObject { ["_cc"] = c.Q("_cc"), ["_wh"] = wh, ["_pid"] = x["_id"] }; rows.Add(row); }
                    row["_qty"] = x.TryGetValue("_qty", out var q) ? q : "0";
                    row["_date"] = Today;
                }
                Store.Save();
                return Ok("Saved successfully.", wh);
            });
            On<OR_Product_BO, List<OR_Product_BO>>("Get_Stock_Opening", c =>
            {
                string wh = c.Q("_tid");
                var q = (JsonObject)c.J.DeepClone();
                q["_tid"] = null;
                var products = Where(q, Store.T("product"), "_cc=_cc", "_pid=_pid").Select(ProductView);
                return products.Select(p =>
                {
                    var x = (JsonObject)p.DeepClone();
                    x["_qty"] = Opening(wh, p.S("_pid"));
                    x.Remove("_img_byte");
                    return Bo.Shape<OR_Product_BO>(x);
                }).ToList();
            });
            On<Purchase_BO, Report_BO>("Report_Get_Opening_Stock", c =>
            {
                var rows = Where(c, Store.T("stock_opening"), "_cc=_cc", "_wh_id=_wh", "_prdid=_pid")
                    .Select(r => { var x = (JsonObject)r.DeepClone(); var p = Product(r.S("_pid")); x["_pnm"] = p.S("_pnm"); x["_tid"] = p.S("_tid"); x["_wh_nm"] = WarehouseName(r.S("_wh")); return x; });
                rows = Where(c, rows, "_type_id=_tid");
                return Report(Title(c, "Opening stock"), rows, "_wh", "_wh_nm", "_pid", "_pnm", "_qty");
            });
            On<Purchase_BO, Report_BO>("Report_Get_Stock", c => Report(Title(c, "Stock"), StockRows(c), "_wh", "_pid", "_pnm", "_opening", "_purchase", "_sales", "_balance"));

            // ---- suppliers ----
            On<OR_Supplier_BO, Result_BO>("Set_Supplier", c => Save(c, "supplier", "_sid", fill: (r, isNew) => { if (isNew && r.S("_amt") == null) r["_amt"] = "0"; }));
            On<OR_Supplier_BO, List<OR_Supplier_BO>>("Get_Supplier", c => Bo.ShapeAll<OR_Supplier_BO>(Where(c, Store.T("supplier"), "_cc=_cc", "_sid=_sid").Select(SupplierView)));
            On<OR_Supplier_BO, Result_BO>("Set_Supplier_Opening", c =>
            {
                foreach (var x in XmlRows(c.Q("_xml")).Where(x => x.ContainsKey("_id")))
                {
                    var s = Store.T("supplier").FirstOrDefault(r => Eq(r.S("_sid"), x["_id"]));
                    if (s != null) s["_amt"] = x.TryGetValue("_amt", out var a) ? a : "0";
                }
                Store.Save();
                return Ok("Saved successfully.");
            });
            On<OR_Supplier_BO, List<OR_Supplier_BO>>("Get_Supplier_Opening", c => Bo.ShapeAll<OR_Supplier_BO>(Where(c, Store.T("supplier"), "_cc=_cc", "_sid=_sid").Select(SupplierView)));
            // _op1 2 (the supplier menu's opening report): each supplier's opening balance, else their information.
            On<LT_Report_BO, Report_BO>("Report_Get_Supplier_Information", c => c.Q("_op1") == "2"
                ? Report(Title(c, "Supplier opening"), Where(c, Store.T("supplier"), "_cc=_cc"), "_sid", "_snm", "_amt")
                : Report(Title(c, "Supplier information"), Where(c, Store.T("supplier"), "_cc=_cc"), "_sid", "_snm", "_add", "_mob", "_email", "_pnm", "_agdt", "_st", "_amt"));

            // ---- supplier purchases ----
            On<Purchase_BO, Result_BO>("Set_Supplier_Purchase", c => Save(c, "purchase_order", "_ref", fill: (r, isNew) =>
            {
                Dated("_date")(r, isNew);
                r["_snm"] = SupplierName(r.S("_sid"));
                r["_wh_nm"] = WarehouseName(r.S("_wh_id"));
                r["_amount"] = Bo.Num(LinesTotal(r, "_product_list"));
                if (c.Q("_op") == "6") r["_received"] = "1";
            }));
            On<Purchase_BO, List<Purchase_BO>>("Get_Supplier_Purchase", c => Bo.ShapeAll<Purchase_BO>(PurchaseRows(c)));
            On<Purchase_BO, Report_BO>("Report_Get_Supplier_Purchase", c =>
            {
                var lines = PurchaseRows(c).SelectMany(p => Lines(p, "_product_list").Select(l =>
                {
                    var x = (JsonObject)l.DeepClone();
                    x["_ref"] = p.S("_ref"); x["_date"] = p.S("_date"); x["_snm"] = p.S("_snm"); x["_wh_nm"] = p.S("_wh_nm");
                    return x;
                }));
                lines = Where(c, lines, "_type_id=_tid", "_prdid=_pid");
                return Report(Title(c, "Supplier purchase"), lines, "_ref", "_date", "_snm", "_wh_nm", "_pid", "_pnm", "_qty", "_rate", "_amt");
            });

            // ---- supplier payments and ledger ----
            On<Payment_BO, Result_BO>("Set_Supplier_Payment", c =>
            {
                var r = Save(c, "supplier_payment", "_ref_no", fill: (row, isNew) =>
                {
                    Dated("_date")(row, isNew);
                    row["_snm"] = SupplierName(row.S("_sid"));
                    row["_mod_nm"] = MasterName("23", row.S("_mod_id"));
                    row["_unm"] = FullName(User(Bo.Blank(row.S("_entry_by")) ? row.S("_uid") : row.S("_entry_by")));
                });
                if (r._Result && c.Q("_op") != "3")
                {
                    var s = Store.T("supplier").FirstOrDefault(x => Eq(x.S("_sid"), c.Q("_sid")));
                    r._General_No = s.S("_mob") ?? "";
                    r._Message1 = "Paid " + c.Q("_amt") + " to " + (s.S("_snm") ?? "") + ", ref " + r._Ref_No + ".";
                }
                return r;
            });
            On<Payment_BO, List<Payment_BO>>("Get_Supplier_Payment", c => Bo.ShapeAll<Payment_BO>(PaymentRows(c)));
            On<Payment_BO, Report_BO>("Report_Get_Supplier_Payment", c =>
                Report(Title(c, "Supplier payment"), PaymentRows(c), "_ref_no", "_date", "_sid", "_snm", "_mod_nm", "_amt", "_rmk"));
            On<Payment_BO, Report_BO>("Report_Get_Ledger_Supplier", c => Report(Title(c, "Supplier ledger"), SupplierLedger(c), "_date", "_ref", "_sid", "_snm", "_desc", "_debit", "_credit", "_balance"));
            // op 2 (the supplier menu's payment report): the payments within the dates, else the ledger.
            On<Payment_BO, Report_BO>("Report_Get_Supplier_Ledger", c => c.Q("_op") == "2"
                ? Report(Title(c, "Supplier payment"), PaymentRows(c), "_ref_no", "_date", "_sid", "_snm", "_mod_nm", "_amt", "_rmk")
                : Report(Title(c, "Supplier ledger"), SupplierLedger(c), "_date", "_ref", "_sid", "_snm", "_desc", "_debit", "_credit", "_balance"));

            // ---- customer sales orders: op 1/2 keep, 3 delete, 4 invoice, 5 deliver, 6 cancel, 7 pending again ----
            On<Sales_BO, Result_BO>("Set_Sales_Order_Customer", c =>
            {
                string op = c.Q("_op");
                return Save(c, "sales_order", "_s_id", fill: (r, isNew) =>
                {
                    if (isNew)
                    {
                        r["_o_date"] = Today;
                        r["_order_by_user_id"] = r.S("_User_Id") ?? "";
                        r["_order_by_name"] = FullName(User(r.S("_User_Id")));
                        r["_status_code"] = "1";
                    }
                    var cust = Store.T("customer").FirstOrDefault(x => Eq(x.S("_cid"), r.S("_cid")));
                    if (cust != null)
                    {
                        var cv = CustomerView(cust);
                        r["_dealer_name"] = cv.S("_cnm") ?? ""; r["_dealer_address"] = cv.S("_cad") ?? "";
                        r["_dealer_location"] = cv.S("_lnm") ?? ""; r["_dealer_type"] = cv.S("_ctype_nm") ?? "";
                        r["_loc_id"] = cv.S("_lid") ?? "0"; r["_loc_name"] = cv.S("_lnm") ?? "";
                    }
                    r["_wh_name"] = WarehouseName(r.S("_wh_id"));
                    if (op == "4") { r["_status_code"] = "2"; if (string.IsNullOrWhiteSpace(r.S("_i_date"))) r["_i_date"] = Today; }
                    if (op == "5") { r["_status_code"] = "3"; if (string.IsNullOrWhiteSpace(r.S("_d_date"))) r["_d_date"] = Today; }
                    if (op == "6") r["_status_code"] = "4";
                    if (op == "7") r["_status_code"] = "1";
                    r["_status_name"] = OrderStatus(r.S("_status_code"));
                    r["_amount"] = Bo.Num(LinesTotal(r, "_product_list"));
                });
            });
            On<Sales_BO, List<Sales_Order_View_BO>>("Get_Sales_Order_Customer", c => OrderRows(c).Select(r => new Sales_Order_View_BO
            {
                _sid = r.S("_s_id") ?? "", _odt = r.S("_o_date") ?? "", _idt = r.S("_i_date") ?? "", _ddt = r.S("_d_date") ?? "",
                _st = r.S("_status_name") ?? "", _oby = r.S("_order_by_name") ?? "", _cnm = r.S("_dealer_name") ?? "",
                _amt = r.S("_amount") ?? "", _loc = r.S("_loc_id") ?? "0", _wh = r.S("_wh_id") ?? "0", _itp = r.S("_inv_type_id") ?? "1",
            }).ToList());
            On<Sales_BO, Sales_BO>("Get_Sales_Order_Customer_Single", c =>
            {
                var row = Store.T("sales_order").FirstOrDefault(r => Eq(r.S("_s_id"), c.Q("_s_id")));
                return row == null ? new Sales_BO() : Bo.Shape<Sales_BO>(row);
            });
            On<Sales_BO, Report_BO>("Report_Get_Sales_Order_Info_Customer", c =>
            {
                var lines = SalesReportRows(c).SelectMany(o => Lines(o, "_product_list").Select(l =>
                {
                    var x = (JsonObject)l.DeepClone();
                    foreach (var f in new[] { "_s_id", "_o_date", "_i_date", "_d_date", "_dealer_name", "_order_by_name", "_status_name", "_paymode_id" })
                        x[f] = o.S(f);
                    // cost of the line at the product's cost rate, and the profit over it
                    decimal cost = l.D("_qty") * (l.D("_cost_rate") != 0 ? l.D("_cost_rate") : Product(l.S("_pid")).D("_cost_rate"));
                    x["_cost"] = Bo.Num(cost);
                    x["_profit"] = Bo.Num(l.D("_amt") - cost);
                    return x;
                }));
                lines = Where(c, lines, "_type_id=_tid", "_prdid=_pid");
                return Report(Title(c, "Sales order"), lines, "_s_id", "_o_date", "_i_date", "_d_date", "_dealer_name", "_order_by_name", "_status_name",
                    "_pid", "_pnm", "_qty", "_rate", "_amt", "_cost", "_profit");
            });

            // ---- customer collections: op 1/2 keep, 3 delete, 4 verify, 5 decline ----
            On<Collection_BO, Result_BO>("Set_Collection_Customer", c =>
            {
                string op = c.Q("_op");
                var r = Save(c, "collection", "_ref_no", fill: (row, isNew) =>
                {
                    Dated("_date")(row, isNew);
                    if (isNew) { row["_cs_id"] = "1"; row["_entry_time"] = Now; }
                    if (op == "4") row["_cs_id"] = "2";
                    if (op == "5") row["_cs_id"] = "3";
                    row["_cs_nm"] = CollectionStatus(row.S("_cs_id"));
                    var cust = Store.T("customer").FirstOrDefault(x => Eq(x.S("_cid"), row.S("_cid")));
                    if (cust != null)
                    {
                        var cv = CustomerView(cust);
                        row["_cnm"] = cv.S("_cnm") ?? ""; row["_cadd"] = cv.S("_cad") ?? ""; row["_cloc"] = cv.S("_lnm") ?? "";
                        row["_l_id"] = cv.S("_lid") ?? ""; row["_l_nm"] = cv.S("_lnm") ?? "";
                        row["_c_type"] = cv.S("_ctype") ?? ""; row["_c_type_nm"] = cv.S("_ctype_nm") ?? "";
                    }
                    row["_cm_nm"] = MasterName("23", row.S("_cm_id"));
                    row["_coll_for_nm"] = MasterName("24", row.S("_coll_for_id"));
                    row["_unm"] = FullName(User(row.S("_entry_by")));
                    row["_uid"] = row.S("_entry_by");
                });
                if (r._Result && op != "3")
                {
                    var row = Store.T("collection").FirstOrDefault(x => Eq(x.S("_ref_no"), r._Ref_No));
                    var cust = Store.T("customer").FirstOrDefault(x => Eq(x.S("_cid"), row.S("_cid")));
                    r._General_No = cust.S("_cmo") ?? "";
                    r._Message1 = "Received " + Bo.Num(row.D("_amt")) + " from " + (row.S("_cnm") ?? "") + ", ref " + r._Ref_No + ".";
                }
                return r;
            });
            On<Collection_BO, List<Collection_View_BO>>("Get_Collection_Customer", c => CollectionRows(c).Select(r => new Collection_View_BO
            {
                _ref = r.S("_ref_no") ?? "", _dt = r.S("_date") ?? "", _dtt = r.S("_entry_time") ?? "", _loc = r.S("_cloc") ?? "",
                _nm = r.S("_cnm") ?? "", _pnm = r.S("_cm_nm") ?? "", _pay_for_nm = r.S("_coll_for_nm") ?? "", _amt = Bo.Num(r.D("_amt")),
                _rpt = r.S("_receipt") ?? "", _unm = r.S("_unm") ?? "", _st = r.S("_cs_nm") ?? "",
            }).ToList());
            On<Collection_BO, Collection_BO>("Get_Collection_Customer_Single", c =>
            {
                var row = Store.T("collection").FirstOrDefault(r => Eq(r.S("_ref_no"), c.Q("_ref_no")));
                return row == null ? new Collection_BO { _ref_no = "" } : Bo.Shape<Collection_BO>(row);
            });
            On<Collection_BO, Report_BO>("Report_Get_Collection_Info_Customer", c =>
                Report(Title(c, "Collection"), CollectionRows(c), "_ref_no", "_date", "_cid", "_cnm", "_cloc", "_cm_nm", "_coll_for_nm", "_amt", "_receipt", "_unm", "_cs_nm"));
            On<Collection_BO, Report_BO>("Report_Get_Ledger_Customer", c => Report(Title(c, "Customer ledger"), CustomerLedger(c),
                "_date", "_ref", "_cid", "_cnm", "_desc", "_debit", "_credit", "_balance"));

            // ---- sales and collection targets, by officer and year ----
            foreach (var (set, get, table) in new[]
            {
                ("Set_Sales_Target", "Get_Sales_Target_Single", "sales_target"),
                ("Set_Collection_Target_Customer", "Get_Collection_Target_Customer_Single", "collection_target"),
            })
            {
                string t = table;
                On<Sales_Target_BO, Result_BO>(set, c => Save(c, t, "_user_id", "_op", null, null, "_year", "_c_code"));
                On<Sales_Target_BO, Sales_Target_BO>(get, c =>
                {
                    var row = Store.T(t).FirstOrDefault(r => Eq(r.S("_user_id"), c.Q("_user_id")) && Eq(r.S("_year"), c.Q("_year")) && Eq(r.S("_c_code"), c.Q("_c_code")));
                    return row == null ? new Sales_Target_BO() : Bo.Shape<Sales_Target_BO>(row);
                });
            }
            On<Sales_Target_BO, Report_BO>("Report_Get_Sales_Target", c => Report(Title(c, "Sales target"), TargetRows(c, "sales_target"), TargetFields()));
            On<Sales_Target_BO, Report_BO>("Report_Get_Collection_Target_Customer", c => Report(Title(c, "Collection target"), TargetRows(c, "collection_target"), TargetFields()));
            On<Sales_Target_BO, Report_BO>("Report_Get_SalesTarget_VS_Sales", c => Report(Title(c, "Sales target vs sales"), TargetVersus(c, "sales_target", false),
                "_user_id", "_name", "_target", "_actual", "_percent"));
            On<Sales_Target_BO, Report_BO>("Report_Get_Collection_Target_VS_Collection_Customer", c => Report(Title(c, "Collection target vs collection"),
                TargetVersus(c, "collection_target", true), "_user_id", "_name", "_target", "_actual", "_percent"));

            // ---- ordering dashboards ----
            On<LT_Dashboard_Single_BO, List<LT_Dashboard_Single_BO>>("Get_OR_Dashboard_Single_Info", c => new List<LT_Dashboard_Single_BO> { DashboardSingle(c) });
            On<OR_Dashboard_All_BO, List<OR_Dashboard_All_BO>>("Get_OR_Dashboard_All_Info", c => new List<OR_Dashboard_All_BO> { OrDashboardAll(c) });
            On<LT_Dashboard_Single_BO, List<OR_Dashboard_Detail_BO>>("Get_OR_Dashboard_All_Detail", OrDashboardDetail);
        }

        // ---------------------------------------------------------------- helpers

        private JsonObject Product(string pid) => Store.T("product").FirstOrDefault(p => Eq(p.S("_pid"), pid));

        private string SupplierName(string sid) => Store.T("supplier").FirstOrDefault(s => Eq(s.S("_sid"), sid)).S("_snm") ?? "";

        private string WarehouseName(string code) => Store.T("warehouse").FirstOrDefault(w => Eq(w.S("_Code"), code)).S("_Name") ?? "";

        private string MasterName(string type, string code) =>
            Store.T("master").FirstOrDefault(m => Eq(m.S("_Unique_ID"), type) && Eq(m.S("_Code"), code)).S("_Name") ?? "";

        private static string OrderStatus(string code) =>
            code == "1" ? "Pending" : code == "2" ? "Invoice Done" : code == "3" ? "Delivery Done" : code == "4" ? "Cancelled" : "";

        private static string CollectionStatus(string code) =>
            code == "1" ? "Pending" : code == "2" ? "Collected" : code == "3" ? "Decline" : "";

        private JsonObject ProductView(JsonObject p)
        {
            var x = (JsonObject)p.DeepClone();
            var type = Store.T("product_type").FirstOrDefault(t => Eq(t.S("_Code"), p.S("_tid")));
            if (type != null) x["_tnm"] = type.S("_Name");
            // the product setup posts the unit and discount type by code (_uid, _discount_id); the lists show their names
            if (Bo.Blank(p.S("_unm")) && !Bo.Blank(p.S("_uid"))) x["_unm"] = MasterName("22", p.S("_uid"));
            if (Bo.Blank(p.S("_discount_nm")) && !Bo.Blank(p.S("_discount_id"))) x["_discount_nm"] = MasterName("31", p.S("_discount_id"));
            return x;
        }

        private IEnumerable<JsonObject> ProductRows(Call c) =>
            Where(c, Store.T("product"), "_cc=_cc", "_pid=_pid", "_tid=_tid", "_st=_st").Select(ProductView);

        /// <summary>A product's opening stock in a warehouse, or in all warehouses when none is named.</summary>
        private string Opening(string wh, string pid) =>
            Bo.Num(Store.T("stock_opening").Where(r => (Bo.Blank(wh) || Eq(r.S("_wh"), wh)) && Eq(r.S("_pid"), pid)).Sum(r => r.D("_qty")));

        /// <summary>The product lines of a record (OR_Product_BO), each with its amount (_amt: net amount, else qty x rate).</summary>
        private static List<JsonObject> Lines(JsonObject r, string field) =>
            (r[field] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(l =>
            {
                var x = (JsonObject)l.DeepClone();
                x.Remove("_img_byte");
                decimal amt = l.D("_net_amt") != 0 ? l.D("_net_amt") : l.D("_qty") * l.D("_rate") - l.D("_dis") + l.D("_vat");
                x["_amt"] = amt;
                return x;
            }).ToList();

        private static decimal LinesTotal(JsonObject r, string field) => Lines(r, field).Sum(l => l.D("_amt"));

        private IEnumerable<JsonObject> PurchaseRows(Call c) =>
            Where(c, Store.T("purchase_order"), "_cc=_cc", "_ref=_ref", "_sid=_sid", "_wh_id=_wh_id", "_fr_dt.._to_dt=_date");

        /// <summary>Supplier payments; _entry_by as the lists show it (the name), _add the supplier's address.</summary>
        private IEnumerable<JsonObject> PaymentRows(Call c) =>
            Where(c, Store.T("supplier_payment"), "_cc=_cc", "_ref_no=_ref_no", "_sid=_sid", "_fr_date.._to_date=_date").Select(r =>
            {
                var x = (JsonObject)r.DeepClone();
                x["_entry_by"] = r.S("_unm") ?? FullName(User(r.S("_entry_by")));
                x["_add"] = Store.T("supplier").FirstOrDefault(s => Eq(s.S("_sid"), r.S("_sid"))).S("_add") ?? "";
                return x;
            });

        /// <summary>A supplier with _st_a, its status as the list shows it.</summary>
        private static JsonObject SupplierView(JsonObject r)
        {
            var x = (JsonObject)r.DeepClone();
            string st = r.S("_st");
            x["_st_a"] = Eq(st, "A") ? "Active" : Eq(st, "I") ? "Inactive" : (st ?? "");
            return x;
        }

        /// <summary>Per product and warehouse: opening + purchased - delivered or invoiced.</summary>
        private List<JsonObject> StockRows(Call c)
        {
            string wh = c.Q("_wh_id");
            var result = new List<JsonObject>();
            var to = ParseDate(c.Q("_to_dt"));
            foreach (var p in Where(c, Store.T("product"), "_cc=_cc", "_prdid=_pid", "_type_id=_tid"))
            {
                string pid = p.S("_pid");
                decimal opening = decimal.TryParse(Opening(wh, pid), NumberStyles.Float, CultureInfo.InvariantCulture, out var o) ? o : 0;
                decimal bought = Store.T("purchase_order")
                    .Where(r => (Bo.Blank(wh) || Eq(r.S("_wh_id"), wh)) && (to == null || (ParseDate(r.S("_date")) ?? DateTime.MinValue) <= to))
                    .SelectMany(r => Lines(r, "_product_list")).Where(l => Eq(l.S("_pid"), pid)).Sum(l => l.D("_qty"));
                decimal sold = Store.T("sales_order")
                    .Where(r => (r.S("_status_code") == "2" || r.S("_status_code") == "3") && (Bo.Blank(wh) || Eq(r.S("_wh_id"), wh)))
                    .SelectMany(r => Lines(r, "_product_list")).Where(l => Eq(l.S("_pid"), pid)).Sum(l => l.D("_qty"));
                result.Add(new JsonObject
                {
                    ["_wh"] = wh ?? "", ["_pid"] = pid, ["_pnm"] = p.S("_pnm"), ["_opening"] = Bo.Num(opening), ["_purchase"] = Bo.Num(bought),
                    ["_sales"] = Bo.Num(sold), ["_balance"] = Bo.Num(opening + bought - sold),
                });
            }
            return result;
        }

        private static JsonObject LedgerLine(string date, string reference, string party, string name, string desc, decimal debit, decimal credit) =>
            new JsonObject
            {
                ["_date"] = date, ["_ref"] = reference, ["_sid"] = party, ["_cid"] = party, ["_snm"] = name, ["_cnm"] = name, ["_desc"] = desc,
                ["_debit"] = Bo.Num(debit), ["_credit"] = Bo.Num(credit),
            };

        private static List<JsonObject> Running(IEnumerable<JsonObject> lines, decimal opening)
        {
            decimal balance = opening;
            var list = lines.OrderBy(l => Day(l.S("_date"))).ToList();
            foreach (var l in list)
            {
                balance += l.D("_debit") - l.D("_credit");
                l["_balance"] = Bo.Num(balance);
            }
            return list;
        }

        /// <summary>A supplier's purchases (debit) and payments (credit) within the dates, from the supplier's opening.</summary>
        private List<JsonObject> SupplierLedger(Call c)
        {
            var lines = new List<JsonObject>();
            var q = new JsonObject { ["_cc"] = c.Q("_cc"), ["_sid"] = c.Q("_sid"), ["_fr_dt"] = c.Q("_fr_date"), ["_to_dt"] = c.Q("_to_date") };
            foreach (var p in Where(q, Store.T("purchase_order"), "_cc=_cc", "_sid=_sid", "_fr_dt.._to_dt=_date"))
                lines.Add(LedgerLine(p.S("_date"), p.S("_ref"), p.S("_sid"), p.S("_snm"), "Purchase", LinesTotal(p, "_product_list"), 0));
            foreach (var p in PaymentRows(c).Where(p => Bo.Blank(c.Q("_sid")) || Eq(p.S("_sid"), c.Q("_sid"))))
                lines.Add(LedgerLine(p.S("_date"), p.S("_ref_no"), p.S("_sid"), p.S("_snm"), "Payment", 0, p.D("_amt")));
            decimal opening = Bo.Blank(c.Q("_sid")) ? 0 : Store.T("supplier").FirstOrDefault(s => Eq(s.S("_sid"), c.Q("_sid"))).D("_amt");
            return Running(lines, opening);
        }

        /// <summary>A customer's delivered or invoiced orders (debit) and collections (credit) within the dates.</summary>
        private List<JsonObject> CustomerLedger(Call c)
        {
            var lines = new List<JsonObject>();
            var q = new JsonObject { ["_c_code"] = c.Q("_c_code"), ["_cid"] = c.Q("_cid"), ["_From_Date"] = c.Q("_fr_date"), ["_To_Date"] = c.Q("_to_date"), ["_entry_by"] = c.Q("_entry_by"), ["_loc_id"] = c.Q("_l_id") };
            foreach (var o in Where(q, Store.T("sales_order"), "_c_code=_c_code", "_cid=_cid", "_From_Date.._To_Date=_o_date", "_entry_by=_order_by_user_id", "_loc_id=_loc_id")
                .Where(o => o.S("_status_code") == "2" || o.S("_status_code") == "3"))
                lines.Add(LedgerLine(o.S("_o_date"), o.S("_s_id"), o.S("_cid"), o.S("_dealer_name"), "Sales", LinesTotal(o, "_product_list"), 0));
            foreach (var r in CollectionRows(c).Where(r => r.S("_cs_id") != "3"))
                lines.Add(LedgerLine(r.S("_date"), r.S("_ref_no"), r.S("_cid"), r.S("_cnm"), "Collection", 0, r.D("_amt")));
            return Running(lines, 0);
        }

        /// <summary>Sales orders filtered as the order screens post a Sales_BO (op 12 pending, 13 invoiced).</summary>
        private IEnumerable<JsonObject> OrderRows(Call c)
        {
            var rows = Where(c, Store.T("sales_order"), "_c_code=_c_code", "_s_id=_s_id", "_From_Date.._To_Date=_o_date", "_cid=_cid",
                "_entry_by=_order_by_user_id", "_loc_id=_loc_id", "_status_code=_status_code", "_paymode_id=_paymode_id", "_inv_type_id=_inv_type_id");
            string op = c.Q("_op");
            if (op == "12") rows = rows.Where(r => r.S("_status_code") == "1");
            if (op == "13") rows = rows.Where(r => r.S("_status_code") == "2");
            return rows;
        }

        /// <summary>Orders of a sales report: op 4 (based on invoice date) or 5 (based on delivery date) takes the
        /// orders invoiced or delivered within the dates, status 2 standing for a sale (invoiced, or delivered since);
        /// any other op, the orders as OrderRows gives them.</summary>
        private IEnumerable<JsonObject> SalesReportRows(Call c)
        {
            string op = c.Q("_op");
            if (op != "4" && op != "5") return OrderRows(c);
            string field = op == "4" ? "_i_date" : "_d_date";
            var q = (JsonObject)c.J.DeepClone();
            if (q.S("_status_code") == "2") q["_status_code"] = null;
            return Where(q, Store.T("sales_order"), "_c_code=_c_code", "_From_Date.._To_Date=" + field, "_cid=_cid", "_entry_by=_order_by_user_id",
                    "_loc_id=_loc_id", "_status_code=_status_code", "_paymode_id=_paymode_id", "_inv_type_id=_inv_type_id")
                .Where(r => !Bo.Blank(r.S(field)) && r.S("_status_code") != "1" && r.S("_status_code") != "4");
        }

        /// <summary>Collections filtered as the collection screens post a Collection_BO (op 3: pending ones).</summary>
        private IEnumerable<JsonObject> CollectionRows(Call c)
        {
            var rows = Where(c, Store.T("collection"), "_c_code=_c_code", "_ref_no=_ref_no", "_fr_date.._to_date=_date", "_l_id=_l_id", "_cid=_cid",
                "_entry_by=_entry_by", "_cs_id=_cs_id", "_cm_id=_cm_id");
            if (c.Q("_op") == "3") rows = rows.Where(r => r.S("_cs_id") == "1");
            return rows;
        }

        private static string[] TargetFields() => new[] { "_year", "_user_id", "_name" }.Concat(Months).ToArray();

        private IEnumerable<JsonObject> TargetRows(Call c, string table) =>
            Where(c, Store.T(table), "_c_code=_c_code", "_year=_year", "_entry_by=_user_id")
                .Select(r => { var x = (JsonObject)r.DeepClone(); x["_name"] = FullName(User(r.S("_user_id"))); return x; });

        /// <summary>Per officer: the target of the months within the dates against the sales (invoiced or
        /// delivered orders) or the collections (not declined) of those dates.</summary>
        private List<JsonObject> TargetVersus(Call c, string table, bool collections)
        {
            var from = ParseDate(c.Q("_fr_date")) ?? new DateTime(DateTime.Now.Year, 1, 1);
            var to = ParseDate(c.Q("_to_date")) ?? DateTime.Now;
            var result = new List<JsonObject>();
            foreach (var u in Users(c.Q("_c_code")).Where(u => Bo.Blank(c.Q("_entry_by")) || Eq(u.S("_id"), c.Q("_entry_by"))))
            {
                string id = u.S("_id");
                decimal target = 0;
                for (var m = new DateTime(from.Year, from.Month, 1); m <= to; m = m.AddMonths(1))
                {
                    var row = Store.T(table).FirstOrDefault(r => Eq(r.S("_user_id"), id) && Eq(r.S("_year"), m.Year.ToString()));
                    target += row.D(Months[m.Month - 1]);
                }
                bool In(string date) { var d = ParseDate(date); return d != null && d.Value.Date >= from.Date && d.Value.Date <= to.Date; }
                decimal actual = collections
                    ? Store.T("collection").Where(r => Eq(r.S("_entry_by"), id) && r.S("_cs_id") != "3" && In(r.S("_date"))).Sum(r => r.D("_amt"))
                    : Store.T("sales_order").Where(r => Eq(r.S("_order_by_user_id"), id) && (r.S("_status_code") == "2" || r.S("_status_code") == "3") && In(r.S("_o_date")))
                        .Sum(r => LinesTotal(r, "_product_list"));
                if (target == 0 && actual == 0) continue;
                result.Add(new JsonObject
                {
                    ["_user_id"] = id, ["_name"] = FullName(u), ["_target"] = Bo.Num(target), ["_actual"] = Bo.Num(actual),
                    ["_percent"] = target == 0 ? "" : Bo.Num(Math.Round(actual * 100 / target, 2)),
                });
            }
            return result;
        }

        /// <summary>Whether an order reached a step on the day: invoiced (step "2": status 2, or 3 delivered since) on its
        /// invoice date, delivered (step "3": status 3) on its delivery date. The order screen posts both dates with a new
        /// order, so a date alone does not say the step happened; the status does.</summary>
        private static bool StepOnDay(JsonObject r, string step, string day) =>
            (r.S("_status_code") == step || r.S("_status_code") == "3") && OnDay(r, step == "2" ? "_i_date" : "_d_date", day);

        private OR_Dashboard_All_BO OrDashboardAll(Call c)
        {
            string day = DashDay(c);
            var d = ParseDate(day) ?? DateTime.Now;
            var ids = new HashSet<string>(DashUsers(c).Select(u => u.S("_id")), StringComparer.OrdinalIgnoreCase);
            var orders = Store.T("sales_order").Where(r => ids.Contains(r.S("_order_by_user_id") ?? "")).ToList();
            var colls = Store.T("collection").Where(r => ids.Contains(r.S("_entry_by") ?? "")).ToList();
            var todayOrders = orders.Where(r => OnDay(r, "_o_date", day)).ToList();
            var todayColls = colls.Where(r => OnDay(r, "_date", day)).ToList();
            bool InMonth(string s) { var x = ParseDate(s); return x != null && x.Value.Year == d.Year && x.Value.Month == d.Month; }
            decimal Target(string table) => Store.T(table).Where(r => ids.Contains(r.S("_user_id") ?? "") && Eq(r.S("_year"), d.Year.ToString())).Sum(r => r.D(Months[d.Month - 1]));
            decimal monSales = orders.Where(r => (r.S("_status_code") == "2" || r.S("_status_code") == "3") && InMonth(r.S("_o_date"))).Sum(r => LinesTotal(r, "_product_list"));
            decimal monColl = colls.Where(r => r.S("_cs_id") != "3" && InMonth(r.S("_date"))).Sum(r => r.D("_amt"));
            decimal sTarget = Target("sales_target"), cTarget = Target("collection_target");
            return new OR_Dashboard_All_BO
            {
                _cc = c.Q("_cc"), _frd = day, _tod = day, _dept = c.Q("_dept"), _loc = c.Q("_loc"),
                _od_sales = Bo.Num(todayOrders.Where(r => r.S("_status_code") != "4").Sum(r => LinesTotal(r, "_product_list"))),
                _od_coll = Bo.Num(todayColls.Where(r => r.S("_cs_id") != "3").Sum(r => r.D("_amt"))),
                _od_order = todayOrders.Count.ToString(),
                _od_invoice = orders.Count(r => StepOnDay(r, "2", day)).ToString(),
                _od_deliver = orders.Count(r => StepOnDay(r, "3", day)).ToString(),
                _od_cancel = todayOrders.Count(r => r.S("_status_code") == "4").ToString(),
                _od_coll_qty = todayColls.Count.ToString(),
                _od_coll_verify_qty = todayColls.Count(r => r.S("_cs_id") == "2").ToString(),
                _od_coll_decline = todayColls.Count(r => r.S("_cs_id") == "3").ToString(),
                _mon_starget = Bo.Num(sTarget), _mon_sales = Bo.Num(monSales),
                _mon_target_vs_sales = sTarget == 0 ? "0" : Bo.Num(Math.Round(monSales * 100 / sTarget, 2)),
                _mon_ctarget = Bo.Num(cTarget), _mon_coll = Bo.Num(monColl),
                _mon_target_vs_coll = cTarget == 0 ? "0" : Bo.Num(Math.Round(monColl * 100 / cTarget, 2)),
                _title = day,
            };
        }

        /// <summary>
        /// The rows behind a card of the ordering dashboards (_op): per officer the day's sales (1, 11 by amount),
        /// collections (2, 12), orders, invoices, deliveries, cancels (3-6), collections, verified, declined (7-9);
        /// the month's sales against the target (10), sales and collections by amount (13, 14), the collection
        /// target (17), collections (18) and collections against the target (19); op 15 each product sold in the
        /// month (type, name, unit, quantity, amount) and op 16 each customer (name, address, location, amount).
        /// Rows with nothing to show are left out.
        /// </summary>
        private List<OR_Dashboard_Detail_BO> OrDashboardDetail(Call c)
        {
            string day = DashDay(c), op = c.Q("_op");
            var d = ParseDate(day) ?? DateTime.Now;
            var users = DashUsers(c);
            bool InMonth(string s) { var x = ParseDate(s); return x != null && x.Value.Year == d.Year && x.Value.Month == d.Month; }
            bool Mine(JsonObject r, string f) => users.Any(u => Eq(u.S("_id"), r.S(f)));
            var orders = Store.T("sales_order").Where(r => Mine(r, "_order_by_user_id")).ToList();
            var colls = Store.T("collection").Where(r => Mine(r, "_entry_by")).ToList();
            var sold = orders.Where(r => (r.S("_status_code") == "2" || r.S("_status_code") == "3") && InMonth(r.S("_o_date"))).ToList();
            IEnumerable<OR_Dashboard_Detail_BO> rows;
            if (op == "15")
            {
                rows = sold.SelectMany(r => Lines(r, "_product_list")).GroupBy(l => l.S("_pid")).Select(g =>
                {
                    var p = ProductView(Product(g.Key) ?? new JsonObject());
                    return new OR_Dashboard_Detail_BO
                    {
                        _id = p.S("_tnm") ?? "", _nm = p.S("_pnm") ?? g.First().S("_pnm") ?? "", _dg = p.S("_unm") ?? "",
                        _sal = Bo.Num(g.Sum(l => l.D("_qty"))), _col = Bo.Num(g.Sum(l => l.D("_amt"))),
                    };
                }).OrderByDescending(x => decimal.Parse(x._col, CultureInfo.InvariantCulture));
            }
            else if (op == "16")
            {
                rows = sold.GroupBy(r => r.S("_cid") ?? "").Select(g =>
                {
                    var cust = CustomerView(Store.T("customer").FirstOrDefault(x => Eq(x.S("_cid"), g.Key)) ?? new JsonObject());
                    return new OR_Dashboard_Detail_BO
                    {
                        _id = cust.S("_cnm") ?? g.Key, _nm = cust.S("_cad") ?? "", _dg = cust.S("_lnm") ?? "",
                        _sal = Bo.Num(g.Sum(r => LinesTotal(r, "_product_list"))),
                    };
                }).OrderByDescending(x => decimal.Parse(x._sal, CultureInfo.InvariantCulture));
            }
            else
            {
                rows = users.Select(u =>
                {
                    string id = u.S("_id");
                    var own = orders.Where(r => Eq(r.S("_order_by_user_id"), id)).ToList();
                    var dayOrders = own.Where(r => OnDay(r, "_o_date", day)).ToList();
                    var ownColls = colls.Where(r => Eq(r.S("_entry_by"), id)).ToList();
                    var dayColls = ownColls.Where(r => OnDay(r, "_date", day)).ToList();
                    decimal Target(string table) => Store.T(table).FirstOrDefault(r => Eq(r.S("_user_id"), id) && Eq(r.S("_year"), d.Year.ToString())).D(Months[d.Month - 1]);
                    decimal monSales = sold.Where(r => Eq(r.S("_order_by_user_id"), id)).Sum(r => LinesTotal(r, "_product_list"));
                    decimal monColl = ownColls.Where(r => r.S("_cs_id") != "3" && InMonth(r.S("_date"))).Sum(r => r.D("_amt"));
                    decimal value = 0, target = 0;
                    switch (op)
                    {
                        case "1": case "11": value = dayOrders.Where(r => r.S("_status_code") != "4").Sum(r => LinesTotal(r, "_product_list")); break;
                        case "2": case "12": value = dayColls.Where(r => r.S("_cs_id") != "3").Sum(r => r.D("_amt")); break;
                        case "3": value = dayOrders.Count; break;
                        case "4": value = own.Count(r => StepOnDay(r, "2", day)); break;
                        case "5": value = own.Count(r => StepOnDay(r, "3", day)); break;
                        case "6": value = dayOrders.Count(r => r.S("_status_code") == "4"); break;
                        case "7": value = dayColls.Count; break;
                        case "8": value = dayColls.Count(r => r.S("_cs_id") == "2"); break;
                        case "9": value = dayColls.Count(r => r.S("_cs_id") == "3"); break;
                        case "10": value = monSales; target = Target("sales_target"); break;
                        case "13": value = monSales; break;
                        case "14": case "18": value = monColl; break;
                        case "17": value = Target("collection_target"); break;
                        case "19": value = monColl; target = Target("collection_target"); break;
                    }
                    return (value, target, row: new OR_Dashboard_Detail_BO
                    {
                        _id = id, _nm = FullName(u), _dg = DesigName(u.S("_des")), _loc = LocName(u.S("_loc")), _mob = u.S("_mob") ?? "",
                        _sal = Bo.Num(op == "19" ? monSales : value), _tar = Bo.Num(target), _col = Bo.Num(op == "19" ? value : monColl),
                        _per = target == 0 ? "0" : Bo.Num(Math.Round(value * 100 / target, 2)),
                    });
                }).Where(x => x.value != 0 || x.target != 0)
                  .OrderByDescending(x => op == "11" || op == "12" || op == "13" || op == "14" ? x.value : 0).Select(x => x.row);
            }
            return rows.ToList();
        }
    }
}
