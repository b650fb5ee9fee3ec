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

        public Phone Phone { get; }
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

        /// <summary>Registers a company and signs its admin in on the launcher: the screen is the main menu.</summary>
        public string SignIn()
        {
            Register();
            return SignInAs(Admin, Password);
        }

        public string SignInAs(string user, string password)
        {
            Phone.StartActivity(null);
            Phone.Click("btnOk");
            Phone.Type("et_username", user);
            Phone.Type("et_password", password);
            Phone.Click("btn_next");
            return Phone.Wait("== LT_MainMenu_Tracker_Activity");
        }

        /// <summary>The text of the file the screen's last `opened:` line names (a report the app handed to a viewer).</summary>
        public static string Opened(string screen) =>
            File.ReadAllText(new Uri(screen.Split('\n').Last(l => l.StartsWith("opened: ")).Split(' ').First(w => w.StartsWith("file://"))).LocalPath);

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
