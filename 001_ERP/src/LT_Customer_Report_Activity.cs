/*
 * Shows a customer report screen: the user picks a location, an officer and a report format, then
 * asks a web service for the report and opens the returned file. OnCreate calls FindViews,
 * HandleEvents and Initial_View in that order. FindViews loads the signed-in user into _me, whose
 * id and company code the click handler later sends. Initial_View fills the lists that the click
 * handler indexes by spinner position. The report request runs on a background thread behind a
 * progress dialog, and any failure message is shown as a toast on the UI thread.
 */
using Android.App;
using Android.Widget;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Globalization;
using BO;

namespace ERP
{
    /// <summary>
    /// Declaring orientation and screen-size changes makes Android keep this activity alive on
    /// rotation instead of recreating it, so the fields and spinner selections survive a turn of
    /// the device.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Report_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews by the stored signed-in user record; only its _uid and _cc are
        /// read later, to stamp each report request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        Button btn_get_location;
        Button btn_attendance_report;
        SpinnerAdapterCommon adapter;
        Spinner spinner_rpt_format,spinner_location,spinner_officer;
        /// <summary>
        /// Each of these lists is indexed by its spinner's SelectedItemPosition, so a spinner's
        /// items must appear in the same order as its list.
        /// </summary>
        List<Master_BO> list_location;
        List<Master_BO> list_officer;
        List<Master_BO> list_report_format;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Customer_Report);          
 
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // Must run before any report click, since Btn_user_report_Click reads _me._uid and
            // _me._cc.
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.toolbar_img_userimage));

            spinner_location = FindViewById<Spinner>(Resource.Id.sp_cust_loc);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_cust_officer);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.sp_rpt_format);
                             
            btn_get_location = FindViewById<Button>(Resource.Id.btn_location);
            btn_attendance_report = FindViewById<Button>(Resource.Id.btn_att_report);

            FindViewById<TextView>(Resource.Id.toolbar_title).Text = "CUSTOMER REPORT";
            FindViewById<RelativeLayout>(Resource.Id.main_screen).RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_toolbar_layout));
                var title = FindViewById<TextView>(Resource.Id.toolbar_title).Text;
                new CultureInfo("en-US", false).TextInfo.ToTitleCase(title);
            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            // Only the report button is wired; pressing it starts the whole request flow.
            btn_attendance_report.Click += new EventHandler(Btn_user_report_Click);       
        }

        private void Initial_View()
        {
            try
            {               
                // These lists come from the local temporary database, and each includes the
                // entries the spinners display.
                list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
                list_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
                list_report_format = new TempDatabase_Update().Get_Report_Format_List();

                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
                // The officer spinner is built from list_officer itself, so its positions line up
                // with that list.
                new LT_Load_Spinner().LT_Load_User(this, spinner_officer,list_officer);
            } catch (Exception ex) { }
        }
                
        private void Btn_user_report_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Result_BO res_bo = new BO.Result_BO();
                BO.Report_BO rep_bo = new BO.Report_BO();
                BO.LT_Report_BO bo = new BO.LT_Report_BO();
                
                bo._report_file_name = "Lt_Customer_Info";
                // Spinner positions map straight to list entries, for example position 2 sends
                // list_location[2]._Code.
                bo._loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                bo._sub_user_id = list_officer[spinner_officer.SelectedItemPosition]._Code;
                // The format list is read again here and indexed by the format spinner's current
                // position.
                bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();
                bo._option = 4;

                // The dialog is shown before the thread starts and is dismissed from inside it
                // once the request ends.
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The web call runs off the UI thread so the screen stays responsive, and every
                // toast is posted back with RunOnUiThread because Android views may only be
                // touched from the UI thread.
                new Thread(async delegate ()
                {
                    try
                    {
                        rep_bo = new LT_WebService_Access().Get_Lt_Customer_Report(bo);
                        // A false _res_status means the service returned no report, so its message
                        // is shown instead.
                        if (rep_bo._res_status)
                        {
                            // The returned bytes are opened in the chosen format; a false _Result
                            // from Show_Report shows the service message.
                            res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);
                        
                            for (int i = 0; i < 1; i++)
                            {
                                await Task.Delay(1);
                            }
                            if (!res_bo._Result)
                            {
                                
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message_Toast(this,rep_bo._res_message);
                                });
                            }
                        }
                        else
                        {
                            
                            this.RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message_Toast(this, rep_bo._res_message);
                            });
                        }

                    }
                    catch (Exception ex) 
                    {
                        this.RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message_Toast(this, ex.Message);
                        });
                    }                

                    // Reached after success, a failure status or a caught exception, so the
                    // progress dialog closes on every path.
                    prodialog.Dismiss();
                    
                }).Start();      
            }
            catch (Exception ex) { }
        }
    }
}
