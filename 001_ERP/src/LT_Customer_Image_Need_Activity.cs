/*
 * Lets the signed-in user choose whether customer images are needed, by loading one company setup
 * value from the web service and saving it back. OnCreate runs FindViews, which loads the local
 * user record into _me and binds the views. HandleEvents and Initial_View run after it, and
 * Initial_View's Populate_Info checks one radio button from the server value. The send button asks
 * for confirmation before Set_Company_Setup_Ins_Upd_Del posts the choice. On success that method
 * also writes the flag into the local database. Every exception in this class is caught and
 * dropped without a message, so a failed call leaves the screen unchanged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using Java.IO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Customer_Image_Need_Activity : Activity
    {
        /// <summary>
        /// Holds the signed-in user's locally stored record; FindViews replaces it, and both web
        /// calls read its _uid and _cc.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        RadioButton radio_need, radio_no_need;
        Button btn_send;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Setting_Customer_Image_NeedLayout);
            // FindViews must run first, because HandleEvents and Populate_Info use the button and
            // radio fields it assigns.
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.toolbar_title).Text = "Customer Image Upload";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.toolbar_userimage));

            radio_need = FindViewById<RadioButton>(Resource.Id.radio_need);
            radio_no_need = FindViewById<RadioButton>(Resource.Id.radio_no_need);
            btn_send = FindViewById<Button>(Resource.Id.btn_save);

            // The shared layout's save button is made visible here and acts as this screen's send
            // button.
            btn_send.Visibility = ViewStates.Visible;
            FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.linearLayout_toolbar));
                var cultureInfo = new System.Globalization.CultureInfo("en-US", false);
                cultureInfo.TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.toolbar_title).Text);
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
                AlertDialog.Builder builder = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?");
                AlertDialog ad = builder.Create();
                ad.Show();
                // The yes and no buttons are looked up on the dialog after Show, once its layout
                // has been inflated.
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (s, arg) =>
                {
                    ad.Dismiss();

                    // Runs only after the user confirms; pressing no just closes the dialog.
                    Set_Company_Setup_Ins_Upd_Del();
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (s, arg) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs as async void, so the caller does not wait and any failure is swallowed, leaving
        /// both radio buttons unchecked.
        /// </summary>
        private async void Populate_Info()
        {
            try
            {
                BO.Company_Setup_BO _BO = new BO.Company_Setup_BO();
                _BO._user_id = _me._uid;
                _BO._c_code = _me._cc.ToString();
                // Option 4 selects the same setup entry that Set_Company_Setup_Ins_Upd_Del writes,
                // so the two must change together.
                _BO._option = 4.ToString();
                _BO = await new LT_WebService_Access().Get_Company_Setup(_BO);

                // Only the exact string "True" checks radio_need; any other value, null included,
                // checks radio_no_need. The save below sends "1" or "0" instead.
                if (_BO._value == "True")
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
                BO.Company_Setup_BO _BO = new BO.Company_Setup_BO();
                _BO._user_id = _me._uid;
                _BO._c_code = _me._cc.ToString();

                // The choice is sent as "1" when radio_need is checked and "0" otherwise.
                _BO._value = radio_need.Checked ? "1" : "0";

                _BO._option = 4.ToString();

                Result_BO result_BO = new Result_BO();

                result_BO = await new LT_WebService_Access().Set_Company_Setup(_BO);

                // The local copy is updated only when the server reports success, so the stored
                // flag follows the server.
                if (result_BO._Result)
                {
                    // A fresh object carrying only _customer_image is passed; which local row
                    // changes is decided inside LT_User_Access_BO_Update_Customer_Image.
                    BO.LT_User_Access_BO _me_BO = new BO.LT_User_Access_BO();
                    _me_BO._customer_image = radio_need.Checked ? "1" : "0";

                    DataBase _database = new DataBase();

                    _database.LT_User_Access_BO_Update_Customer_Image(_me_BO);

                    new MyMessageForm().Succesfull_Message(this, result_BO._Message);
                }
                else
                {
                    new MyMessageForm().Information_Message(this, result_BO._Message);
                }

            }
            catch (Exception ex)
            {

            }
        }

    }
}
