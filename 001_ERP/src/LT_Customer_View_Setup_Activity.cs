/*
 * Lets the logged-in user view and change one company setup flag, the customer view permission,
 * shown as an open/close radio pair. OnCreate loads the layout, and FindViews then loads the user
 * record from the local database into _me. Both web calls take the user id and company code from
 * _me. Initial_View reads the flag from the web service with option 1 and checks one radio. The
 * save button asks for confirmation and then writes the flag back with the same option.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Globalization;
using BO;
using Android.Content;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_View_Setup_Activity : Activity
    {
        RadioButton radio_open, radio_close;
        Button btn_send;
        /// <summary>
        /// Holds the logged-in user. FindViews replaces this first instance with the record read
        /// from the local database, and both web calls read _uid and _cc from it.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.customer_view);
            FindViews();
            HandleEvents();
            Initial_View();
        }


        private void FindViews()
        {
            _me = new ERP.DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.activity_txt_title).Text = "Customer View Permission";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.activity_image_cropImageView));
            radio_open = FindViewById<RadioButton>(Resource.Id.LT_att_rad_open);
            radio_close = FindViewById<RadioButton>(Resource.Id.LT_att_rad_close);
            btn_send = FindViewById<Button>(Resource.Id.LT_att_btn_save);
            btn_send.Visibility = ViewStates.Visible;

            FindViewById<RelativeLayout>(Resource.Id.LT_LI_relative_clear_focus).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.LT_LI_lout_toolbar));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                string ddd = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.activity_txt_title).Text);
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
                AlertDialog.Builder d = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?");
                AlertDialog ad = d.Create();
                ad.Show();

                // The buttons are looked up on the dialog after Show has been called. Yes
                // dismisses the dialog and then saves; No only dismisses.
                ad.FindViewById<Button>(Resource.Id.lout_yesno_btn_yes).Click += delegate
                {
                    ad.Dismiss();
                    Set_LT_Bill_Ins_Upd_Del();
                };
                ad.FindViewById<Button>(Resource.Id.lout_yesno_btn_no).Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// This is async void, so Initial_View does not wait for it and its try/catch cannot see
        /// errors raised after the await. The radios are set when the reply arrives, and an
        /// exception here leaves both radios unchecked.
        /// </summary>
        private async void Populate_Info()
        {
            try
            {
                Company_Setup_BO bo = new Company_Setup_BO();
                bo._user_id = _me._uid;
                bo._c_code = _me._cc.ToString();
                bo._option = (1).ToString();

                bo = await new LT_WebService_Access().Get_Company_Setup(bo);

                // Only the exact string "True" checks Close; "False", null or any other value
                // falls through to Open.
                if (bo._value == "True")
                    radio_close.Checked = true;
                else
                    radio_open.Checked = true;
            }
            catch (Exception ex)
            {

            }
        }

        private async void Set_LT_Bill_Ins_Upd_Del()
        {
            try
            {
                Company_Setup_BO bo = new Company_Setup_BO();
                bo._user_id = _me._uid;
                bo._c_code = _me._cc.ToString();
                // Open is sent as "0" and Close as "1", while Populate_Info treats a returned
                // "True" as Close.
                bo._value = radio_open.Checked ? "0" : "1";
                bo._option = (1).ToString();

                Result_BO res_bo = new Result_BO();
                // The service reply replaces the empty Result_BO. Its _Result chooses between a
                // success message and an information message, and both show the server's _Message.
                res_bo = await new LT_WebService_Access().Set_Company_Setup(bo);

                if (res_bo._Result)
                    new MyMessageForm().Succesfull_Message(this, res_bo._Message);
                else
                    new MyMessageForm().Information_Message(this, res_bo._Message);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
