using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Globalization;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Attendacne_Send_Activity : Activity
    {
        #region Variables

        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        //option 1 : in, option 2 : out (LT_MainMenu_Sub_Attendance_Activity)
        int _option = 1;

        TextView tv_title, tv_location;
        EditText et_remark;
        Button btn_send;

        #endregion

        #region Main Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            _option = Intent.GetIntExtra("option", 1);

            SetContentView(Resource.Layout.LT_Attendance_Send);

            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_login_user));

            tv_title = FindViewById<TextView>(Resource.Id.tv_toolbar_title);
            tv_location = FindViewById<TextView>(Resource.Id.tv_location);
            et_remark = FindViewById<EditText>(Resource.Id.et_remark);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);

            tv_title.Text = "ATTENDANCE IN";
            if (_option == 2)
            {
                tv_title.Text = "ATTENDANCE OUT";
            }

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar));

                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(tv_title.Text);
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
                tv_location.Text = "Searching location...";
                Populate_Current_Location();
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Events

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    return;
                }

                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }

                Set_LT_User_Attendance_Ins_Upd_Del(et_remark.Text.Trim());
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Methods

        private void Show_Location(string _latitude, string _longitude, string _address)
        {
            tv_location.Text = "Latitude : " + _latitude + "\n" +
                               "Longitude : " + _longitude + "\n" +
                               "Address : " + _address;
        }

        private void Populate_Current_Location()
        {
            new System.Threading.Thread(async () =>
            {
                try
                {
                    BO.LT_Location_BO _lo = await new GoogleMap_Utility().Get_Current_Location();

                    RunOnUiThread(() =>
                    {
                        try
                        {
                            if (_lo != null && !string.IsNullOrEmpty(_lo._latitude))
                            {
                                Show_Location(_lo._latitude, _lo._longitude, _lo._remark);
                            }
                            else
                            {
                                tv_location.Text = "No GPS Location found.";
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    });
                }
                catch (Exception ex)
                {
                }
            }).Start();
        }

        private void Set_LT_User_Attendance_Ins_Upd_Del(string _remark)
        {
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "SENDING...");

            try
            {
                prodialog.Show();

                new System.Threading.Thread(async () =>
                {
                    try
                    {
                        //the position at the time of sending
                        BO.LT_Location_BO _lo = await new GoogleMap_Utility().Get_Current_Location();

                        if (_lo == null || string.IsNullOrEmpty(_lo._latitude) || _lo._longitude == "0")
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, "No GPS Location found. Please try again.");
                            });
                            prodialog.Dismiss();
                            return;
                        }

                        //Get_Current_Location gives the short address in _remark; the attendance keeps it as the address and the user's remark as the remark
                        string _address = _lo._remark;

                        RunOnUiThread(() =>
                        {
                            Show_Location(_lo._latitude, _lo._longitude, _address);
                        });

                        _lo._user_id = _me._uid;
                        _lo._Proc_Option = _option;
                        _lo._full_address = _address;
                        _lo._remark = _remark;
                        _lo._data_mode = "1";

                        BO.Result_BO rbo = await new LT_WebService_Access().Set_LT_User_Attendance_Ins_Upd_Del(_lo);

                        RunOnUiThread(() =>
                        {
                            if (rbo != null && rbo._Result)
                            {
                                et_remark.Text = "";
                                new MyMessageForm().Succesfull_Message(this, rbo._Message);
                            }
                            else if (rbo != null && !string.IsNullOrEmpty(rbo._Message))
                            {
                                new MyMessageForm().Information_Message(this, rbo._Message);
                            }
                            else
                            {
                                new MyMessageForm().Information_Message(this, "Location found but cannot send to server.");
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                    }

                    prodialog.Dismiss();
                }).Start();
            }
            catch (Exception ex)
            {
                prodialog.Dismiss();
            }
        }

        #endregion
    }
}
