/*
 * Entry screen that sends a device with a stored user straight to the login screen, and otherwise
 * offers two buttons. Yes opens the login screen; No first requires internet and location service,
 * then opens company setup.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using BO;

namespace ERP
{
    [Activity(Label = "Tracking Plus Ordering", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Welcome_Activity : global::Android.App.Activity
    {
        DataBase db = new DataBase();
        Button btn_no;
        Button btn_yes;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Welcome_Layout);
            FindViews();
            HandleEvents();
            try
            {
                // The table is created before it is read, and any stored row skips the choice and
                // goes straight to login.
                db.LT_User_Access_BO_CreateTable();
                List<LT_User_Access_BO> lt_user_access = new List<LT_User_Access_BO>();
                lt_user_access = db.LT_User_Access_BO_Select();
                if (lt_user_access.Count > 0)
                {
                    Intent intent_corporation = new Intent(this, typeof(UserLoging_Activity));
                    this.StartActivity(intent_corporation);
                }
            }
            catch (System.Exception ex)
            {
                return;
            }
        }

        private void FindViews()
        {
            btn_no = FindViewById<Button>(Resource.Id._pop_msg_no);
            btn_yes = FindViewById<Button>(Resource.Id._pop_msg_yes);
        }
        private void HandleEvents()
        {
            try
            {
                btn_no.Click += Btn_no_Click;
                btn_yes.Click += Btn_yes_Click;
            }
            catch (System.Exception ex)
            {
                return;
            }
        }

        private void Btn_yes_Click(object sender, EventArgs e)
        {
            Intent intent_set_user = new Intent(this, typeof(ERP.UserLoging_Activity));
            this.StartActivity(intent_set_user);
        }

        /// <summary>
        /// When either check fails a message is shown and navigation stops; an exception thrown by
        /// a check is ignored and company setup still opens.
        /// </summary>
        private void Btn_no_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection.");
                    return;
                }

                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service.");
                    return;
                }
            }
            catch (System.Exception ex)
            {
                // ignored
            }

            Intent intent_set_user = new Intent(this, typeof(ERP.LT_Company_Setup_Activity));
            this.StartActivity(intent_set_user);
        }
    }
}
