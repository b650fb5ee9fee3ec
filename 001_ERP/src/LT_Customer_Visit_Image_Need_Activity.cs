/*
 * Lets the user choose whether customer visits need an image, kept as company setup option 7 on
 * the web service. On open it loads the current user from the local database, fetches option 7 and
 * checks the matching radio button. Send asks for confirmation, posts "1" or "0", and on success
 * writes the same flag to the local user access record before showing the server message. _me must
 * be loaded in FindViews before either service call runs.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Globalization;
using BO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_Image_Need_Activity : Activity
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();

        /// <summary>
        /// Populate_Info checks one of these two buttons, and the save reads only radio_need.
        /// </summary>
        private RadioButton radio_need;
        private RadioButton radio_no_need;
        private Button btn_send;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.lt_customer_visit_image_need_activity);
            FindViews();
            HandleEvents();
            // Initial_View runs after FindViews because Populate_Info needs _me and both radio
            // buttons.
            Initial_View();

        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.topbar_label).Text = "Visit Image Upload";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.login_user_imgv_profile));
            radio_need = FindViewById<RadioButton>(Resource.Id.NeedRadioButton);
            radio_no_need = FindViewById<RadioButton>(Resource.Id.NoNeedRadioButton);

            btn_send = FindViewById<Button>(Resource.Id.btnSend);
            btn_send.Visibility = ViewStates.Visible;

            FindViewById<RelativeLayout>(Resource.Id.hr_main_layout).RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lnav_top_bar));
                var textInfo = new CultureInfo("en-US", false).TextInfo;
                string stringValue = textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.topbar_label).Text);
            }
            catch (Exception ex)
            {
            }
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
            catch (Exception ex)
            {
            }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog's own yes and no buttons are looked up after Show, once its content
                // view exists, and each handler dismisses the dialog first.
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.yes_button).Click += (a, c) =>
                {
                    ad.Dismiss();
                    Set_Company_Setup_Ins_Upd_Del();
                };

                ad.FindViewById<Button>(Resource.Id.no_button).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }

        private async void Populate_Info()
        {
            try
            {
                Company_Setup_BO _cbo = new Company_Setup_BO();

                _cbo._user_id = _me._uid;
                _cbo._c_code = _me._cc.ToString();
                _cbo._option = 7.ToString();

                _cbo = await new LT_WebService_Access().Get_Company_Setup(_cbo);

                // Only the exact string "True" selects Need, and any other value, including null,
                // selects No Need. A null reply object throws, the exception is caught, and
                // neither button gets checked.
                if (_cbo._value == "True")
                {
                    radio_need.Checked = true;
                }
                else
                {
                    radio_no_need.Checked = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void Set_Company_Setup_Ins_Upd_Del()
        {
            try
            {
                Company_Setup_BO _cbo = new Company_Setup_BO();

                _cbo._user_id = _me._uid;
                _cbo._c_code = _me._cc.ToString();
                // Need maps to "1" and No Need to "0". This runs only after the yes button has
                // been pressed.
                _cbo._value = radio_need.Checked ? "1" : "0";
                _cbo._option = 7.ToString();

                Result_BO _rbo = new Result_BO();

                _rbo = await new LT_WebService_Access().Set_Company_Setup(_cbo);

                if (_rbo._Result)
                {
                    // The local record is updated only after a successful reply, and the new
                    // LT_User_Access_BO carries just _customer_image for the update.
                    LT_User_Access_BO _ubo = new LT_User_Access_BO();
                    _ubo._customer_image = radio_need.Checked ? "1" : "0";

                    DataBase _db = new DataBase();

                    _db.LT_User_Access_BO_Update_Customer_Image(_ubo);

                    new MyMessageForm().Succesfull_Message(this, _rbo._Message);
                }
                else
                {
                    new MyMessageForm().Information_Message(this, _rbo._Message);
                }

            }
            catch (Exception ex)
            {
            }
        }

    }
}
