using System.Linq;
using BO;
using Newtonsoft.Json;
using Xunit;

namespace ERP.Tests
{
    /// <summary>Attendance, tasks, bills and vehicle logs (issue 16): each screen through the device host.</summary>
    public class AttendanceTaskTests
    {
        static string Today => DateTime.Now.ToString("yyyy-MM-dd");
        static string Yesterday => DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        const string Ben = "1002";

        /// <summary>Registers the company, adds the officer Ben Field (1002), lets seed post records, then signs in as user.</summary>
        static Session SignedIn(Action<LT_WebService_Access> seed = null, string user = Session.Admin)
        {
            var s = new Session();
            s.Register();
            var ws = new LT_WebService_Access();
            Assert.True(ws.Set_Lt_User_Ins_Upd_Del(new LT_User_BO { _cc = "101", _nm = "ben", _fn = "Ben Field", _pwd = Session.Password, _mob = "5550199", _op = 1 })._Result);
            seed?.Invoke(ws);
            s.SignInAs(user, Session.Password);
            return s;
        }

        static string Json(object o) => "LT_User_BO=" + JsonConvert.SerializeObject(o);

        /// <summary>The file the screen asked another app to open.</summary>
        static string Opened(string screen) =>
            new Uri(screen.Split('\n').Single(l => l.StartsWith("opened: ")).Split(' ').Single(w => w.StartsWith("file://"))).LocalPath;

        // ---- bills ----

        static string SendBill(Session s, string desc, string fareId, string fare)
        {
            s.Phone.Type("et_description", desc);
            s.Phone.Type(fareId, fare);
            s.Phone.Click("btn_send");
            string screen = s.Phone.Click("btncross");
            s.Phone.Click("RelativeLayout1");
            return screen;
        }

        static void Bill(LT_WebService_Access ws, string uid, string date, string desc, string fare) =>
            Assert.True(ws.Set_LT_Bill_Ins_Upd_Del(new LT_Bill_BO { _cc = "101", _uid = uid, _eby = uid, _bdt = date, _bdesc = desc, _fare1 = fare, _op = "1" }).Result._Result);

        [Fact]
        public void Bill_entry_keeps_two_bills_with_their_amount_and_photo()
        {
            using var s = SignedIn();
            s.Phone.StartActivity("LT_Bill_Entry_Activity");
            s.Phone.Photo(Png());
            Assert.Contains("imageView1 ImageViewAsync image: bitmap", s.Phone.Click("btn_take_photo"));
            Assert.Contains("Saved successfully.", SendBill(s, "Taxi to client", "et_fare_1", "120"));
            SendBill(s, "Courier", "et_postage", "45.5");

            var kept = s.Kept("bill");
            Assert.Equal(new[] { "Taxi to client", "Courier" }, kept.Select(b => (string)b["_bdesc"]));
            Assert.Equal(new[] { "120", "45.5" }, kept.Select(b => (string)b["_bamt"]));
            Assert.NotEmpty(kept[0]["_img_byte"].AsArray());
            Assert.Null(kept[1]["_img_byte"]);
        }

        [Fact]
        public void Bill_entry_edit_picks_a_bill_from_its_search_and_deletes_it()
        {
            using var s = SignedIn(ws => { Bill(ws, "1001", Today, "Taxi to client", "120"); Bill(ws, "1001", Today, "Lunch", "30"); });
            s.Phone.StartActivity("LT_Bill_Entry_Activity");
            Assert.Contains("\"Amount : 30\"", s.Phone.Click("btn_edit"));
            string screen = s.Phone.Pick("LT_Bill_Search_Layout_lv_doc", 1);
            Assert.StartsWith("== LT_Bill_Entry_Activity", screen);
            Assert.Contains("et_description EditText \"Lunch\"", screen);

            s.Phone.Click("btn_delete");
            Assert.Contains("Deleted successfully.", s.Phone.Click("btncross"));
            Assert.Equal("Taxi to client", (string)Assert.Single(s.Kept("bill"))["_bdesc"]);
        }

        [Fact]
        public void Bill_search_lists_the_users_bills_and_searches_by_reference()
        {
            using var s = SignedIn(ws =>
            {
                Bill(ws, Ben, Today, "Taxi to client", "120");
                Bill(ws, Ben, Today, "Lunch", "30");
                Bill(ws, "1001", Today, "Admin fuel", "80");
            });
            string screen = s.Phone.StartActivity("LT_Bill_Search_Activity", Json(new { _id = Ben }), "option=1", "fr_date=" + Today, "to_date=" + Today);
            Assert.Contains("LT_Bill_Search_Layout_tv_total TextView \"Total Bill : 2\"", screen);
            Assert.Contains("0: \"1001\" \"Date : " + Today + "\" \"Amount : 120\" \"Type : \" \"Description : Taxi to client\" \"Submitted By : Ben Field\"", screen);
            Assert.DoesNotContain("Admin fuel", screen);

            screen = s.Phone.Search("LT_Bill_Search_Layout_sv_customer", "1002");
            Assert.Contains("Total Bill : 1", screen);
            Assert.Contains("Description : Lunch", screen);
        }

        [Fact]
        public void Attendance_UI_lists_a_users_bills_and_opens_one_to_view()
        {
            using var s = SignedIn(ws => { Bill(ws, Ben, Today, "Taxi to client", "120"); Bill(ws, Ben, Today, "Lunch", "30"); });
            string screen = s.Phone.StartActivity("LT_Attendance_UI_Activity", Json(new { _id = Ben, _nm = "Ben Field" }),
                "fr_date=" + Today, "to_date=" + Today, "option=bill_report");
            Assert.Contains("tv_name TextView \"Ben Field\"", screen);
            Assert.Contains("lv_curr_user ListView (2 rows)", screen);

            screen = s.Phone.Pick("lv_curr_user", 1);
            Assert.StartsWith("== LT_Bill_Entry_Activity", screen);
            Assert.Contains("et_description EditText \"Lunch\"", screen);
            Assert.DoesNotContain("btn_send", screen);
        }

        static string Png()
        {
            string file = Path.Combine(Path.GetTempPath(), "erp-tests", "bill.png");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAEUlEQVR4nGM4YWSEFTEMpAQAmGY4Qb/QtQgAAAAASUVORK5CYII="));
            return file;
        }
    }
}
