/*
 * Shows and saves one company setting, whether a meter image is needed, as a pair of radio
 * buttons. On open it reads the setting for the logged-in user and company through option 5 of the
 * company setup service. After a Yes in the confirmation popup it writes the chosen value back. A
 * successful write also stores the flag in the local user record and shows the server's message.
 * Both service calls are awaited from the UI thread, so the radio and message updates after each
 * await run back on it.
 */
using System;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Vehicle_Setup_Activity : Activity
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        private RadioButton radio_need, radio_no_need;
        private Button btn_send;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Vehicle_Setup_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.toolbar_title).Text = "Meter Image Upload Option";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.login_user_image));
            radio_need = FindViewById<RadioButton>(Resource.Id.radio_need);
            radio_no_need = FindViewById<RadioButton>(Resource.Id.radio_no_need);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_send.Visibility = ViewStates.Visible;
            RelativeLayout ll = FindViewById<RelativeLayout>(Resource.Id.linearLayout_Main);
            ll.RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar_view));
                TextInfo tm_info = new CultureInfo("en-US", false).TextInfo;
                tm_info.ToTitleCase(FindViewById<TextView>(Resource.Id.toolbar_title).Text);
            }
            catch (Exception) { }
        }
        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }
        private void Initial_View()
        {
            try
            {
                Populate_Info();
            }
            catch (Exception) { }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                // The Yes/No popup is inflated by hand and its title and message are set before
                // the builder takes the view.
                View popup = LayoutInflater.Inflate(Resource.Layout.PopUp_YesNo_Layout, null);
                Button _Yes = popup.FindViewById<Button>(Resource.Id.btn_xml_yes);
                Button _No = popup.FindViewById<Button>(Resource.Id.btn_xml_no);
                TextView tv_title = popup.FindViewById<TextView>(Resource.Id.toolbar_title);
                TextView tv_message = popup.FindViewById<TextView>(Resource.Id.tv_message);
                tv_title.Text = "Send Info";
                tv_message.Text = "Do you want to send ?";
                builder.SetView(popup);
                AlertDialog ad = builder.Create();
                ad.Show();
                // Handlers attach after Show; only Yes dismisses the popup and starts the save.
                _Yes.Click += (s, m) =>
                {
                    ad.Dismiss();
                    Set_Company_Setup_Ins_Upd_Del();
                };
                _No.Click += (s, m) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }
        private async void Populate_Info()
        {
            try
            {
                // Option 5 selects the meter image setting, the same code the save sends.
                Company_Setup_BO _sbo = new Company_Setup_BO();
                _sbo._user_id = _me._uid;
                _sbo._c_code = _me._cc.ToString();
                _sbo._option = 5.ToString();
                _sbo = await new LT_WebService_Access().Get_Company_Setup(_sbo);
                // Only the exact string "True" checks "need"; any other value, null included,
                // checks "no need".
                if (_sbo._value == "True")
                {
                    radio_need.Checked = true;
                    return;
                }
                radio_no_need.Checked = true;
            }
            catch (Exception) { }
        }
        private async void Set_Company_Setup_Ins_Upd_Del()
        {
            try
            {
                Company_Setup_BO _sbo = new Company_Setup_BO();
                _sbo._user_id = _me._uid;
                _sbo._c_code = _me._cc.ToString();
                // Saves "1" for need and "0" for no need, while the read step compares against
                // "True".
                _sbo._value = radio_need.Checked ? "1" : "0";
                _sbo._option = 5.ToString();
                Result_BO rbo = new Result_BO();
                rbo = await new LT_WebService_Access().Set_Company_Setup(_sbo);
                if (rbo._Result)
                {
                    // The local update gets a fresh record carrying only _meter_image, set to the
                    // same "1" or "0" just sent.
                    LT_User_Access_BO _ubo = new LT_User_Access_BO();
                    _ubo._meter_image = radio_need.Checked ? "1" : "0";
                    DataBase db = new DataBase();
                    db.LT_User_Access_BO_Update_Meter_Image(_ubo);
                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                    return;
                }
                new MyMessageForm().Information_Message(this, rbo._Message);
            }
            catch (Exception ex) { new MyMessageForm().Information_Message(this, ex.Message); }
        }
    }
}
