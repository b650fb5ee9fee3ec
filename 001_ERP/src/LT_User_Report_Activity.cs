/*
 * Lets the signed-in user pick a report type and an output format, fetches the report from the web
 * service on a background thread and opens the returned file. The "option" extra, defaulting to 1,
 * only sets the title and, when it is 2, preselects the second report type. The option sent with
 * the request is decided later from the chosen report's name. Spinners are filled in Initial_View,
 * and the click handler maps their selected positions back into lists, so each list's order must
 * match its spinner's order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_User_Report_Activity : Activity
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        private Button btn_get_location;
        private Button btn_attendance_report;
        private SpinnerAdapterCommon adapter;
        private Spinner spinner_rpt_format, spinner_rpt_type;
        private List<Master_BO> list_report_type;
        private List<Master_BO> list_report_format;
        private TextView tv_rpt_type;
        /// <summary>
        /// The default 0 is replaced in OnCreate before FindViews reads it.
        /// </summary>
        private int _option = 0;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide(); SetContentView(Resource.Layout.LT_User_Attendance_Report);
            // Read before FindViews because the page title depends on it.
            _option = Intent.GetIntExtra("option", 1);
            this.FindViews();
            this.HandleEvents();
            this.Initial_View();

        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_user));
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            btn_get_location = FindViewById<Button>(Resource.Id.btn_get_location);
            btn_attendance_report = FindViewById<Button>(Resource.Id.btn_attendance_report);
            tv_rpt_type = FindViewById<TextView>(Resource.Id.tv_rpt_type);

            FindViewById<TextView>(Resource.Id.lbl_pagetitle).Text = "OFFICER REPORT";
            if (_option == 2)
            {
                FindViewById<TextView>(Resource.Id.lbl_pagetitle).Text = "PERMISSION REPORT";
            }
            FindViewById<RelativeLayout>(Resource.Id.root_layout).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.topbar));
                var title = FindViewById<TextView>(Resource.Id.lbl_pagetitle).Text;
                var titleCase = new CultureInfo("en-US", false).TextInfo.ToTitleCase(title);
            }
            catch (Exception) { }
        }
        private void HandleEvents()
        {
            btn_attendance_report.Click += Btn_user_report_Click;
        }
        private void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                list_report_format = new TempDatabase_Update().Get_Report_Format_List();
                // Report types come from MyCommon_BLL for the code "7" and are kept so the click
                // handler can map the spinner position back to a report file name.
                list_report_type = new MyCommon_BLL().LT_Get_Report_Info("7");
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
                if (_option == 2)
                {
                    // Preselects the second entry in the type spinner for option 2.
                    spinner_rpt_type.SetSelection(1);
                }
            }
            catch (Exception) { }
        }
        private void Btn_user_report_Click(object sender, EventArgs e)
        {
            try
            {
                Result_BO res_bo = new Result_BO();
                Report_BO rep_bo = new Report_BO();
                LT_Report_BO bo = new LT_Report_BO();
                // A position outside list_report_type throws here, and the outer catch silently
                // ends the click.
                bo._report_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                // The format list is read again from TempDatabase_Update and indexed by the format
                // spinner's position to get the format code.
                bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();
                bo._option = _option;
                // Overrides the option set just above: a case-insensitive match on the permission
                // report's name sends 1, and every other report sends 2.
                if (bo._report_file_name.ToUpper() == "Lt_User_Permission_Info".ToUpper())
                {
                    bo._option = 1;
                }
                else
                {
                    bo._option = 2;
                }
                // Shown on the UI thread before the background thread starts; it stays up until
                // that thread's work ends.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The async delegate runs the web call off the UI thread, and every UI update
                // inside it goes through RunOnUiThread.
                new Thread(async delegate ()
                {
                    try
                    {
                        rep_bo = await new LT_WebService_Access().Report_Get_User_Access_Report(bo);
                        if (rep_bo._res_status)
                        {
                            // On success the returned bytes go to Show_Report with the shared
                            // report name and the chosen format; if Show_Report reports failure,
                            // the service's message is shown.
                            res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);
                            if (!res_bo._Result)
                            {
                                RunOnUiThread(new Action(delegate ()
                                {
                                    new MyMessageForm().Information_Message_Toast(this, rep_bo._res_message);
                                }));
                            }
                        }
                        else
                        {
                            // A failed status from the service shows its message as a toast.
                            RunOnUiThread(new Action(delegate ()
                            {
                                new MyMessageForm().Information_Message_Toast(this, rep_bo._res_message);
                            }));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the request or from Show_Report are shown as a toast
                        // instead of escaping the thread.
                        RunOnUiThread(new Action(delegate ()
                        {
                            new MyMessageForm().Information_Message_Toast(this, ex.Message);
                        }));
                    }
                    // Placed after the try/catch, so the dialog is dismissed after success,
                    // failure and exception alike.
                    prodialog.Dismiss();
                }).Start();
            }
            catch (Exception) { }
        }
    }
}
