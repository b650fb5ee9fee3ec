/*
 * Lets the user choose a year, officer, report format and report type, then requests a sales
 * target report from the web service on a background thread and shows it through Show_Report. Each
 * spinner has a matching list, and the button handler indexes into those lists by the spinner's
 * SelectedItemPosition. OnCreate looks up the views before wiring the button and loading the
 * spinners, since both of those use them.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using ERP;
using System;
using BO;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SalesTarget_Report_Activity : Activity
    {
        Button btn_show;
        Spinner spinner_year, spinner_officer, spinner_rpt_format, spinner_rpt_type;
        /// <summary>
        /// These lists are read at the matching spinner's position, so their order must match the
        /// spinner's items.
        /// </summary>
        List<Master_BO> list_year = new List<Master_BO>();
        List<Master_BO> list_officer = new List<Master_BO>();
        List<Master_BO> list_report_type = new List<Master_BO>();
        List<Master_BO> list_retailer = new List<Master_BO>();

        LT_User_Access_BO _me = new LT_User_Access_BO();
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.OR_SalesTarget_Report_Layout);

            FindViews();

            HandleEvents();

            Initial_View();
        }

        private void FindViews()
        {
            // Supplies the company code and user id sent with the report request.
            _me = new DataBase().LT_User_Own_Info_Select();
            TextView tv_title = FindViewById<TextView>(Resource.Id.tv_toolbar_title);
            tv_title.Text = "Sales Target Report";

            //Find Search
            spinner_year = FindViewById<Spinner>(Resource.Id.spinner_year);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);

            btn_show = FindViewById<Button>(Resource.Id.btn_show);
            RelativeLayout relative_layout_focus = FindViewById<RelativeLayout>(Resource.Id.layout_focus);
            relative_layout_focus.RequestFocus();

            try
            {
                //Set Theme
                LinearLayout layout_toolbar;
                layout_toolbar = FindViewById<LinearLayout>(Resource.Id.layout_toolbar);
                new MyTheme().Set_Actionbar_Background_Color(layout_toolbar);
                CultureInfo usCulture = new CultureInfo("en-US");
                usCulture.TextInfo.ToTitleCase(tv_title.Text);
            }
            catch (Exception e)
            {

            }
        }
        private void Initial_View()
        {
            try
            {
                // Fills list_report_type and the report type spinner from one list, so positions
                // match.
                Load_Report_Info();
                Initial_List();
                // The spinner is filled by LT_Load_Year, while list_year comes from
                // Get_Load_Year_List, and the click handler reads list_year at the spinner's
                // position.
                new LT_Load_Spinner().LT_Load_Year(this, spinner_year);
                new LT_Load_Spinner().Load_User(this, spinner_officer, new TempDatabase_Update().Get_Officer_List_With_All());
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
            }
            catch (Exception e)
            {

            }
        }

        private void Initial_List()
        {
            list_year = new TempDatabase_Update().Get_Load_Year_List();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }
        private void HandleEvents()
        {
            try
            {
                btn_show.Click += Btn_show_Click;
            }
            catch (Exception e)
            {

            }
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            Report_BO rbo = new Report_BO();
            Sales_Target_BO bo = new Sales_Target_BO();
            Result_BO sbo = new Result_BO();
            try
            {
                // If any lookup here throws, the exception is swallowed and the request below
                // still goes out with whatever fields were set before the throw.
                try
                {
                    bo._c_code = _me._cc;
                    bo._user_id = _me._uid;
                    bo._year = list_year[spinner_year.SelectedItemPosition]._Code;
                    bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                    bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    // The format list is fetched again on each click and indexed by the format
                    // spinner's position. Its _Code is also passed to Show_Report.
                    bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    bo._op = 1;
                }
                catch (Exception)
                {
                }
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The report call runs on a new thread so the UI is not blocked while the report
                // loads.
                new Thread(new ThreadStart(async delegate
                {

                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Sales_Target(bo);
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);
                        if (!sbo._Result)
                        {
                            new MyMessageForm().Information_Message_Toast(this, sbo._Message);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure is shown as a toast with the exception message, posted to the
                        // UI thread.
                        RunOnUiThread(() => new MyMessageForm().Information_Message_Toast(this, e.Message));
                    }



                    prodialog.Dismiss();

                })).Start();
            }
            catch (Exception excp)
            {
                new MyMessageForm().Information_Message_Toast(this, excp.Message);
            }
        }

        public void Load_Report_Info()
        {
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info(5);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }
    }
}
