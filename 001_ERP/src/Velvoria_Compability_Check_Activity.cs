/*
 * Checks whether the device can supply a usable location by fetching the current position and
 * reporting the result. HandleEvents wires the menu button and immediately fires it, so the check
 * runs once on opening and again on each press. The fetched fields are written into a text view,
 * and a success or information message follows.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Net.Sockets;
using Plugin.Geolocator;
using Android.Locations;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.Orientation)]
    public class LT_Compability_Check_Activity : Activity
    {
        #region Global Variable
        Button btn_edit;
        TextView tv_text;
        #endregion
        #region ON Create ***********************
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.velvoria_compability);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.textViewHeader_Title).Text = "COMPABILITY CHECK";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageViewLogin));
            btn_edit = FindViewById<Button>(Resource.Id.buttonMenu);
            tv_text = FindViewById<TextView>(Resource.Id.textView24);
            btn_edit.Visibility = ViewStates.Visible;
        }
        private void HandleEvents()
        {
            btn_edit.Click += btn_edit_Click;
            // PerformClick raises Click synchronously, so the handler must be attached first; this
            // runs the first check without a tap.
            btn_edit.PerformClick();
        }

        /// <summary>
        /// An async void handler, so exceptions would not reach the caller; the catch swallows
        /// them.
        /// </summary>
        private async void btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                // With location services off it only shows a message and returns, without
                // fetching.
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service.");
                    return;
                }
                BO.LT_Location_BO _myLocation = await new GoogleMap_Utility().Get_Current_Location();
                tv_text.Text = "Latitude : " + _myLocation._latitude + "\nLongitude : " + _myLocation._longitude + "\nCountry : " + _myLocation._country + "\nDivision : " + _myLocation._division + "\nDistrict : " + _myLocation._district + "\nThana : " + _myLocation._thana + "\nArea : " + _myLocation._area + "\nSub Area : " + _myLocation._sub_area;
                // Longitude is compared as a string, so only exactly "0" counts as no fix; "0.0"
                // would be reported as compatible.
                if (_myLocation != null && _myLocation._longitude != "0")
                {
                    new MyMessageForm().Succesfull_Message(this, "Your mobile is fully compatible.");
                }
                else
                {
                    new MyMessageForm().Information_Message(this, "Location cannot found. Please check again for compability in different place.");
                }
            }
            catch (Exception ex)
            {
            }
        }



        #endregion
    }
}
