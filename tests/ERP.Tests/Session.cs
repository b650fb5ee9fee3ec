// The tests' device: a fresh data folder, the web service stand-in on a free loopback port, the device
// host on top; and the sign-in the screen tests start from: a company registered through the app's own
// web service client, its admin signed in through the launcher.
using DeviceHost;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ERP.Tests
{
    public sealed class Session : IDisposable
    {
        public const string Admin = "admin", Password = "pass123";

        public Phone Phone { get; private set; }
        public string Dir { get; }

        public Session()
        {
            Dir = Path.Combine(Path.GetTempPath(), "erp-tests", Guid.NewGuid().ToString("N"));
            Phone = Phone.Start(Dir);
        }

        /// <summary>Registers a company with its admin, as the registration screen sends it.</summary>
        public BO.Result_BO Register(string company = "Acme Traders", string user = Admin, string password = Password) =>
            new LT_WebService_Access().Set_LT_Company_Assign_Ins_Upd_Del(new BO.LT_Company_BO
            {
                _c_name = company, _adress = "1 Road", _user_name = user, _user_pwd = password, _name = "Ada Admin",
                _email = "ada@example.com", _mobile = "5550100", _business = "Trade", _country_code = "74", _option = "1",
            }).Result;

        /// <summary>Registers a company (extended with the ordering module when asked) and signs its admin in on the
        /// launcher: the screen is the main menu.</summary>
        public string SignIn(bool ordering = false)
        {
            string cc = Register()._General_No;
            if (ordering) ExtendWithOrdering(cc);
            return SignInAs(Admin, Password);
        }

        public string SignInAs(string user, string password, string screen = "LT_MainMenu_Tracker_Activity")
        {
            Phone.StartActivity(null);
            Phone.Click("btnOk");
            Phone.Type("et_username", user);
            Phone.Type("et_password", password);
            Phone.Click("btn_next");
            return Phone.Wait("== " + screen);
        }

        /// <summary>Extends a company's licence with module "1" (Tracking + Ordering), as the super admin's extension screen sends it.</summary>
        public static void ExtendWithOrdering(string cc) =>
            Xunit.Assert.True(new LT_WebService_Access().Set_Company_Extension(new BO.LT_Company_BO { _c_code = cc, _option = "2",
                _expiry_date = DateTime.Today.AddMonths(1).ToString("yyyy-MM-dd"), _no_of_officer = "10", _module_id = "1" }).Result._Result);

        /// <summary>The test's own setup: marks a kept user as the product's super admin (no screen of the app makes one),
        /// in the stand-in's file, on a phone started again on the same data folder.</summary>
        public void MarkSuperAdmin(string uid)
        {
            Phone.Dispose();
            string file = Path.Combine(Dir, "erp-server.json");
            var root = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file));
            root["tables"]["user"].AsArray().Single(u => (string)u["_id"] == uid)["_is_sup_admin"] = "1";
            File.WriteAllText(file, root.ToJsonString());
            Phone = Phone.Start(Dir);
        }

        /// <summary>The text of the file the screen's last `opened:` line names (a report the app handed to a viewer).</summary>
        public static string Opened(string screen) =>
            File.ReadAllText(new Uri(screen.Split('\n').Last(l => l.StartsWith("opened: ")).Split(' ').First(w => w.StartsWith("file://"))).LocalPath);

        /// <summary>Registers a company and posts, through the app's client, two customer types (Retail, Wholesale), two sales
        /// locations (North, South) and two customers: Bolt Store (North, Retail) and Nut Mart (South, Wholesale).</summary>
        public (string Cc, string Uid, string[] Cid) RegisterWithCustomers()
        {
            var company = Register();
            string cc = company._General_No, uid = company._Ref_No;
            var ws = new LT_WebService_Access();
            foreach (var name in new[] { "Retail", "Wholesale" })
                ws.Set_Lt_Customer_Type_Info(new BO.Master_BO { _Name = name, _Status_Desc = "A", _c_code = cc, _entry_by = uid, _op = 1 });
            foreach (var name in new[] { "North", "South" })
                ws.Set_Sales_Location(new BO.Master_BO { _Name = name, _Status_Desc = "A", _c_code = cc, _entry_by = uid, _op = 1 });
            string[] type = Codes("customer_type", "_Code"), loc = Codes("sales_location", "_Code");
            ws.Set_LT_Customer_Ins_Upd_Del(new BO.LT_Customer_BO { _cc = cc, _uid = uid, _op = "1", _cnm = "Bolt Store", _cad = "1 Bolt Rd", _pnm = "Pat",
                _lat = "23.8103", _lng = "90.4125", _lid = loc[0], _oid = uid, _st = "A", _ctype = type[0] }).Wait();
            ws.Set_LT_Customer_Ins_Upd_Del(new BO.LT_Customer_BO { _cc = cc, _uid = uid, _op = "1", _cnm = "Nut Mart", _cad = "2 Nut Ln", _pnm = "Sam",
                _lat = "23.75", _lng = "90.39", _lid = loc[1], _oid = uid, _st = "A", _ctype = type[1] }).Wait();
            string[] cid = Codes("customer", "_cid");
            return (cc, uid, cid);
        }

        /// <summary>A kept customer as JSON, as the screens pass it in the LT_Customer_BO extra.</summary>
        public string Customer(string name) => Kept("customer").Single(r => (string)r["_cnm"] == name).ToJsonString();

        /// <summary>On the order screen: picks a customer (unless null keeps the one shown) and a product with its quantity,
        /// then sends the order; the screens after the product and after the send.</summary>
        public string Order(int? customer, int product, string qty)
        {
            if (customer != null)
            {
                Phone.Click("btn_add");
                Phone.Click("btn_search_server");
                Phone.Pick("lv_customer", customer.Value);
            }
            Phone.Click("button_add_product");
            Phone.Pick("lv_product", product);
            Phone.Type("et_sales_qty", qty);
            Phone.Click("btn_order");
            string screen = Phone.Back();
            Phone.Click("btn_send");
            screen += Phone.Click("btn_message_yes");
            Phone.Click("tv_title");
            return screen;
        }

        /// <summary>The keys of the records kept in a table, in the order they were kept.</summary>
        public string[] Codes(string table, string key) => Kept(table).Select(r => (string)r[key]).ToArray();

        /// <summary>The records the web service stand-in keeps in a table, as it last wrote them.</summary>
        public List<System.Text.Json.Nodes.JsonObject> Kept(string table)
        {
            string file = Path.Combine(Dir, "erp-server.json");
            if (!File.Exists(file)) return new List<System.Text.Json.Nodes.JsonObject>();
            var tables = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file))["tables"];
            return (tables?[table] as System.Text.Json.Nodes.JsonArray)?.OfType<System.Text.Json.Nodes.JsonObject>().ToList()
                ?? new List<System.Text.Json.Nodes.JsonObject>();
        }

        public void Dispose()
        {
            Phone.Dispose();
            try { Directory.Delete(Dir, true); } catch { }
        }
    }
}
