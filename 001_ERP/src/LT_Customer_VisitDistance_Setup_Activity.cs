/*
 * Lets the user read and change the minimum customer visit distance, kept as company setup option
 * 6 on the web service. On open it loads the current user from the local database, asks the
 * service for the option-6 value and puts it in the edit box. Send checks that the entered number
 * is at least 0.5, asks for confirmation, then posts the value. On success it also writes the
 * value to the local user access record. Both service calls use the _uid and _cc of the user
 * loaded in FindViews, so that method must run first.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_VisitDistance_Setup_Activity : Activity
    {
        /// <summary>
        /// Overwritten in FindViews by the locally stored user record, whose _uid and _cc address
        /// every service request here.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();

        private EditText et_distance;
        private Button btn_send;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.lt_customer_visit_distance_setup_activity);
            FindViews();
            HandleEvents();
            // Initial_View runs last because Populate_Info reads _me and writes et_distance, and
            // both are set in FindViews.
            Initial_View();

        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.topbar_label).Text = "Customer Visit Distance Setup";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.login_user_imgv_profile));
            et_distance = FindViewById<EditText>(Resource.Id.distance_editText);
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
                this.Populate_Info();
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // The check is strictly "less than", so text that converts to 0.3 is refused with
                // a message and nothing is sent, while exactly 0.5 passes.
                double distance = new MyCommon_BLL().Convert_Double_Value(et_distance.Text.Trim());

                if (distance < 0.5)
                {
                    new MyMessageForm().Information_Message(this, "You have to set minimum distance 0.5 KM. Otherwise visit entry will not possible");
                    return;
                }


                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?").Create();
                ad.Show();
                // The yes handler dismisses first and then saves, and the saved value is re-read
                // from et_distance at that moment rather than taken from the number checked above.
                ad.FindViewById<Button>(Resource.Id.yes_button).Click += (a, c) =>
                {
                    ad.Dismiss();

                    Set_LT_Bill_Ins_Upd_Del();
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

        /// <summary>
        /// Async void, so the caller does not wait. The awaited reply's raw _value string fills
        /// et_distance, and any failure leaves the box as it was.
        /// </summary>
        private async void Populate_Info()
        {
            try
            {
                Company_Setup_BO _cbo = new Company_Setup_BO();

                _cbo._user_id = _me._uid;
                _cbo._c_code = _me._cc.ToString();
                _cbo._option = 6.ToString();

                _cbo = await new LT_WebService_Access().Get_Company_Setup(_cbo);
                et_distance.Text = _cbo._value;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends option 6 with the trimmed text as _value. Only when _Result is true is the same
        /// text copied into the local record, through a new LT_User_Access_BO that carries just
        /// _visit_distance. Otherwise the server's message is shown.
        /// </summary>
        private async void Set_LT_Bill_Ins_Upd_Del()
        {
            try
            {
                Company_Setup_BO _cbo = new Company_Setup_BO();

                _cbo._user_id = _me._uid;
                _cbo._c_code = _me._cc.ToString();
                _cbo._value = et_distance.Text.Trim();
                _cbo._option = 6.ToString();

                Result_BO _rbo = new Result_BO();

                _rbo = await new LT_WebService_Access().Set_Company_Setup(_cbo);

                if (_rbo._Result)
                {
                    new MyMessageForm().Succesfull_Message(this, _rbo._Message);

                    LT_User_Access_BO _ubo = new LT_User_Access_BO();
                    _ubo._visit_distance = et_distance.Text.Trim();

                    DataBase _db = new DataBase();

                    _db.LT_User_Access_BO_Update_Customer_Visit_Distance(_ubo);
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
