using Xunit;

namespace ERP.Tests
{
    public class CoreTests
    {
        [Fact]
        public void Help_screen_shows_its_title()
        {
            using var s = new Session();
            string screen = s.Phone.StartActivity("LT_Help_Activity");
            Assert.StartsWith("== LT_Help_Activity", screen);
            Assert.Contains("main_title_bar_id TextView \"HELP MENU\"", screen);
        }

        [Fact]
        public void Web_service_keeps_a_registered_company_and_signs_in_only_its_admin()
        {
            using var s = new Session();
            var result = s.Register();
            Assert.True(result._Result);

            var ws = new LT_WebService_Access();
            var valid = ws.Get_LT_Valid_User_Login(new BO.LT_User_Access_BO { _uid = Session.Admin, _pwd = Session.Password });
            Assert.Equal("1", valid._isvalid_user);
            Assert.Equal(result._Ref_No, valid._uid);

            var wrong = ws.Get_LT_Valid_User_Login(new BO.LT_User_Access_BO { _uid = Session.Admin, _pwd = "nope" });
            Assert.Equal("0", wrong._isvalid_user);
            Assert.False(string.IsNullOrEmpty(wrong._message));
        }

        [Fact]
        public void A_message_shows_as_a_dialog_and_a_touch_outside_dismisses_it()
        {
            using var s = new Session();
            s.Phone.StartActivity(null);
            s.Phone.Click("btnOk");
            s.Phone.Type("et_username", "someone");
            string screen = s.Phone.Click("btn_next");
            Assert.Contains("-- dialog", screen);
            Assert.Contains("txt_information_message TextView \"Please enter password.\"", screen);

            screen = s.Phone.Click("et_username");
            Assert.DoesNotContain("-- dialog", screen);
        }

        [Fact]
        public void Signing_in_opens_the_main_menu()
        {
            using var s = new Session();
            string screen = s.SignIn();
            Assert.StartsWith("== LT_MainMenu_Tracker_Activity", screen);
        }
    }
}
