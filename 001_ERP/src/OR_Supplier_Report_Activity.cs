/*
 * Produces a supplier report. The "option" extra from the launching intent picks the page title
 * and is also sent with the request. The user picks a report format, and the button asks the web
 * service for the report file on a background thread, then hands the bytes to
 * MyCommon_BLL.Show_Report. A service failure, a failed display or an exception each surface as a
 * toast on the UI thread.
 */
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.OS;
using System;
using System.Globalization;
using System.Threading;
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Runtime;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class OR_Supplier_Report_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private Button btn_get_location;
        private Button btn_attendance_report;
        SpinnerAdapterCommon adapter;

        private Spinner spinner_rpt_format;
        private Spinner spinner_rpt_type;

        List<BO.Master_BO> list_report_type;
        List<BO.Master_BO> list_report_format;
        /// <summary>
        /// Raw "option" extra from the caller. The values "1" and "2" choose the title, and the
        /// value is sent unchanged as the request's _op1.
        /// </summary>
        string _from_option = "";

        TextView tv_rpt_type;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.author_attendance_report);
            // Read before FindViews, which uses it to set the title.
            _from_option = Intent.GetStringExtra("option");
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            /*********** User Image ********/
            MyCommon_BLL myMessage = new MyCommon_BLL();
            myMessage.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_us_pic));
            /***** End *********/


            spinner_rpt_type = (Spinner)FindViewById(Resource.Id.spinner_rpt_type);
            spinner_rpt_format = (Spinner)FindViewById(Resource.Id.spinner_rpt_format);
            btn_get_location = (Button)FindViewById(Resource.Id.btnGetLocation);


            btn_attendance_report = (Button)FindViewById(Resource.Id.btn_au_au_rpt);

            tv_rpt_type = FindViewById<TextView>(Resource.Id.tv_lt_lb_rpt_type);

            // Any value other than "1" or "2" leaves the title as the layout defines it.
            if (_from_option=="1")
            {
                FindViewById<TextView>(Resource.Id.tv_lt_tv_actionbar_page_name).Text = "Supplier Report";
            }
            else if (_from_option == "2")
            {
                FindViewById<TextView>(Resource.Id.tv_lt_tv_actionbar_page_name).Text = "Supplier OPening Report";
            }
            RelativeLayout rl = FindViewById<RelativeLayout>(Resource.Id.rl);
            rl.RequestFocus();

            try
            {
                MyTheme myTheme = new MyTheme();
                myTheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ActionBar_color));
                CultureInfo culture = new CultureInfo("en-US", false);
                TextInfo textInfo = culture.TextInfo;
                textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_lt_tv_actionbar_page_name).Text);
            }
            catch (Exception ex)
            {

            }

        }
        private void HandleEvents()
        {

            btn_attendance_report.Click += Btn_user_report_Click;

        }
        private void Initial_View()
        {
            try
            {
                /*****Report Format*****/
                LT_Load_Spinner LT_Load_Spinner = new LT_Load_Spinner();
                LT_Load_Spinner.Load_Report_Format(this, spinner_rpt_format);
                list_report_format = new TempDatabase_Update().Get_Report_Format_List();
            }
            catch (Exception ex) { }
        }
        private void Btn_user_report_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Result_BO res_bo = new BO.Result_BO();
                BO.Report_BO rep_bo = new BO.Report_BO();
                BO.LT_Report_BO bo = new BO.LT_Report_BO();
                // The spinner position indexes a freshly loaded copy of the format list. The
                // spinner filled by Load_Report_Format must therefore list the formats in the same
                // order, or the wrong code is sent.
                bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();
                bo._op1 = _from_option;
                bo._option = 1;
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                // Shown before the thread starts. Every path in the thread, whether success,
                // failure or exception, ends at the Dismiss call below.
                prodialog.Show();


                // The service call and Show_Report run off the UI thread; only the toasts are
                // posted back with RunOnUiThread.
                new Thread(async () =>
                {
                    try
                    {
                        rep_bo = new LT_WebService_Access().Report_Get_Supplier_Information(bo);
                        // A false status means the service reported a failure, and its
                        // _res_message is toasted in the else branch.
                        if (rep_bo._res_status)
                        {
                            res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);
                            for (int i = 0; i < 1; i++) { await System.Threading.Tasks.Task.Delay(1); }
                            // When showing the file fails, the toast repeats the service's
                            // _res_message rather than anything from res_bo.
                            if (res_bo._Result == false)
                            {
                                RunOnUiThread(() =>
                                {
                                    MyMessageForm MyMessageForm = new MyMessageForm();
                                    MyMessageForm.Information_Message_Toast(this, rep_bo._res_message);
                                });
                            }
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                MyMessageForm MyMessageForm = new MyMessageForm();
                                MyMessageForm.Information_Message_Toast(this, rep_bo._res_message);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the service call or from Show_Report ends here, and
                        // its message is shown as the toast.
                        RunOnUiThread(() =>
                        {
                            MyMessageForm MyMessageForm = new MyMessageForm();
                            MyMessageForm.Information_Message_Toast(this, ex.Message);
                        });
                    };
                    prodialog.Dismiss();


                }).Start();
            }
            catch (Exception ex)
            {
            }
        }

    }
}
