/*
 * Reads the device's current location, shows it as labelled text, and sends it to the server.
 * OnCreate binds the views and loads the signed-in user, and HandleEvents wires the two buttons
 * and clicks the edit button at once, so a lookup runs as soon as the screen opens. Both handlers
 * first require location services and then an internet connection. If location services are off
 * they show a message, open the system location settings and stop. The edit button only displays
 * the location. The send button fetches the location again on a worker thread, displays it, and
 * posts it to the web service, then reports the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = (Android.Content.PM.ConfigChanges.ScreenSize |
                                          Android.Content.PM.ConfigChanges.Orientation))]
    public class LT_Current_Location_Update_Activity : Activity
    {
        Button btn_edit, btn_send;
        TextView tv_text;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Current_Location_Update);
            FindViews();
            HandleEvents();
        }
        private void FindViews()
        {
            // _me._uid becomes the user id on the record that btn_send_Click uploads.
            _me = new DataBase().LT_User_Own_Info_Select();
            MyCommon_BLL _myCommon_bll = new MyCommon_BLL();
            FindViewById<TextView>(Resource.Id.ToolbarTitle1).Text = "CURRENT LOCATION UPDATE";
            _myCommon_bll.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.ivUserProfile));
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            // Both buttons are forced visible whatever the layout sets.
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            tv_text = FindViewById<TextView>(Resource.Id.tv_text);

            try
            {
                MyTheme _myTheme = new MyTheme();
                _myTheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ToolbarTitle));

                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                string myString = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.ToolbarTitle1).Text);
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
            btn_edit.Click += btn_search_Click;
            btn_send.Click += btn_send_Click;
            // Triggers btn_search_Click right after the handlers are attached. If location
            // services are off, the settings screen opens as soon as this activity starts.
            btn_edit.PerformClick();
        }
        /// <summary>
        /// Handler for btn_edit; it looks up and displays the location on the UI thread and sends
        /// nothing.
        /// </summary>
        private async void btn_search_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        // Opens the system location settings as a new task. Both paths through
                        // this block return, so no lookup happens until the user taps again.
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        this.StartActivity(intent);//to go setting settings       
                        return;
                    }
                    catch (Exception ex)
                    {

                    }
                    return;
                }
                // The connection check runs before the lookup here as well, so even displaying the
                // location needs internet.
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }
                List<BO.LT_Location_BO> list_lo = new List<BO.LT_Location_BO>();
                BO.LT_Location_BO _lo = new BO.LT_Location_BO();
                BO.LT_Location_BO bo_tmp = new BO.LT_Location_BO();
                bo_tmp = await new GoogleMap_Utility().Get_Current_Location();
                _lo = bo_tmp;
                // The text is shown only when a result exists, its longitude is not the string
                // "0", and its short address (_remark) is not empty. The send handler skips the
                // _remark test, so a fix with coordinates but an empty address is rejected here
                // yet still shown and sent there.
                if (bo_tmp != null && bo_tmp._longitude != "0" && bo_tmp._remark != "")
                {
                    tv_text.Text = "Latitude : " + _lo._latitude + "\n" +
                     "Longitude : " + _lo._longitude + "\n" +
                     "Country : " + _lo._country + "\n" +
                     "Division : " + _lo._division + "\n" +
                     "District : " + _lo._district + "\n" +
                     "Thana : " + _lo._thana + "\n" +
                     "Area : " + _lo._area + "\n" +
                     "Sub Area : " + _lo._sub_area + "\n" +
                     "Short Address : " + _lo._remark;
                }
                else new MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same location and internet checks as btn_search_Click, then the lookup and upload run on
        /// a worker thread behind a "SENDING..." dialog.
        /// </summary>
        private async void btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        this.StartActivity(intent);//to go setting settings       
                        return;
                    }
                    catch (Exception ex)
                    {

                    }
                    return;
                }
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "SENDING...");
                // Worker body. Every UI change inside it goes through RunOnUiThread, and the
                // dialog is dismissed after the try block whether or not it succeeded.
                async void waySimplified()
                {
                    try
                    {
                        List<BO.LT_Location_BO> list_lo = new List<BO.LT_Location_BO>();
                        BO.LT_Location_BO bo_tmp = new BO.LT_Location_BO();
                        BO.LT_Location_BO _lo = new BO.LT_Location_BO();
                        bo_tmp = await new GoogleMap_Utility().Get_Current_Location();
                        _lo = bo_tmp;
                        RunOnUiThread(() =>
                        {
                            // This return leaves only the lambda. The upload step below does its
                            // own null check.
                            if (bo_tmp == null) return;
                            tv_text.Text = "Latitude : " + bo_tmp._latitude + "\n" +
                             "Longitude : " + bo_tmp._longitude + "\n" +
                             "Country : " + bo_tmp._country + "\n" +
                             "Division : " + bo_tmp._division + "\n" +
                             "District : " + bo_tmp._district + "\n" +
                             "Thana : " + bo_tmp._thana + "\n" +
                             "Area : " + bo_tmp._area + "\n" +
                             "Sub Area : " + bo_tmp._sub_area + "\n" +
                             "Short Address : " + bo_tmp._remark;
                        });
                        // Longitude is compared as a string, so only the exact text "0" counts as
                        // no fix.
                        if (bo_tmp != null && bo_tmp._longitude != "0")
                        {
                            // The fetched point is marked for insert and given the user id, then
                            // wrapped in a one-item list for Get_Location_Object_For_WebService.
                            // The returned object is a different instance, so the user id and
                            // insert option are set again on it, along with _data_mode "1".
                            _lo._Proc_Option = (int)MyEnum.LT_Location_Track_Options.M_Ins;
                            _lo._user_id = _me._uid;
                            list_lo = new List<BO.LT_Location_BO>();
                            list_lo.Add(_lo);
                            _lo = new BO.LT_Location_BO();
                            _lo = new GoogleMap_Utility().Get_Location_Object_For_WebService(list_lo);
                            _lo._user_id = _me._uid;
                            _lo._Proc_Option = (int)MyEnum.LT_Location_Track_Options.M_Ins;
                            _lo._data_mode = "1";
                            BO.Result_BO rbo = new BO.Result_BO();
                            rbo = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_lo);
                            // The server's _Result flag picks between the success message and the
                            // "found but cannot send" message.
                            if (rbo._Result)
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, "Location updated successfully.");
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, "Location found but cannot send to server.");
                                });
                            }
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, "No GPS Location found. Please try again.");
                            });
                        }

                    }
                    catch (Exception ex)
                    {

                    }
                    prodialog.Dismiss();
                }
                try
                {
                    prodialog.Show();
                    // The worker thread keeps the location lookup and the upload off the UI thread
                    // while the dialog is shown.
                    new System.Threading.Thread(waySimplified).Start();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
