/*
 * Shows the feedback status for one task and lets the user call the phone number on a feedback
 * row. The calling screen passes the task's reference, date and text as Intent extras.
 * Populate_Listview asks the web service for the task's feedback rows and binds them to the list.
 * _list_tbo is the list the adapter displays and the one the click handler indexes, so a row's
 * position picks its number.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BO;
using ERP;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Task_Status_Activity : Activity
    {
        private LT_Adapter_Listview_Task_Status adapter_listview;
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private EditText et_task;
        private TextView tv_date;
        private ListView lv_user;
        private string _ref_no = "";
        private string _date = "";
        private string _task = "";
        private int _option;
        private List<LT_Task_Feedback_BO> _list_tbo = new List<LT_Task_Feedback_BO>();
        

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Task_Condition_Layout);
            FindViews();
            // The extras are read after FindViews but before Initial_View, which shows _date and
            // _task and uses _ref_no in the query. A missing extra gives null.
            _ref_no = Intent.GetStringExtra("ref_no");
            _date = Intent.GetStringExtra("date");
            _task = Intent.GetStringExtra("task");
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_main_label).Text = "TASK STATUS";

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_header_user_me));

            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_task = FindViewById<EditText>(Resource.Id.md_et_task);

            lv_user = FindViewById<ListView>(Resource.Id.lv_user);

            FindViewById<RelativeLayout>(Resource.Id.left_drawer).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_header));
                TextInfo cultureInfo = new CultureInfo("en-US", false).TextInfo;
                cultureInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_main_label).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            lv_user.ItemClick += Lv_curr_user_ItemClick; ;
        }

        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes the same list the adapter shows, so the number matches the
                // tapped row. A tap before the list loads throws, and the catch swallows it.
                string mob = _list_tbo[e.Position]._mob;
                AlertDialog.Builder builder1 = new AlertDialog.Builder(this);
                // The Yes/No dialog is built from an inflated layout, so its buttons are taken
                // from that view rather than from the dialog.
                Android.Views.View view1 = LayoutInflater.Inflate(Resource.Layout.Dialog_YesNo_Layout, null);
                Button b_yes = view1.FindViewById<Button>(Resource.Id.btn_yes);
                Button b_no = view1.FindViewById<Button>(Resource.Id.btn_no);
                TextView l_caption = view1.FindViewById<TextView>(Resource.Id.tv_main_label);
                TextView l_message = view1.FindViewById<TextView>(Resource.Id.tvMsg);
                l_caption.Text = "Info";
                l_message.Text = "Do you want to call this number " + mob + " ?";
                builder1.SetView(view1);

                var ad = builder1.Create();
                ad.Show();

                b_yes.Click += (a, c) =>
                {
                    ad.Dismiss();
                    // ActionCall with a tel: URI starts the call directly instead of only opening
                    // the dialer.
                    var uri = Android.Net.Uri.Parse("tel:" + mob);
                    var intent = new Intent(Intent.ActionCall);
                    intent.SetData(uri);
                    StartActivity(intent);
                };

                b_no.Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }

        private void Initial_View()
        {
            try
            {
                tv_date.Text = _date;
                et_task.Text = _task;
                // Populate_Listview is not awaited, so this method returns while the request is
                // still running. Errors from the request are handled inside Populate_Listview.
                Populate_Listview();
            }
            catch (Exception ex)
            {

            }
        }

        private async Task Populate_Listview()
        {
            try
            {
                // Only _option 4, the reference and the user's _uid and _cc vary here; the dates,
                // department, location and sub-user are fixed values.
                BO.LT_Report_BO _report_bo = new BO.LT_Report_BO();
                _report_bo._from_date = "2018-01-01";
                _report_bo._to_date = "2018-01-01";
                _report_bo._dept_code = "0";
                _report_bo._loc_code = "0";
                _report_bo._sub_user_id = "0";
                _report_bo._user_id = _me._uid.ToString();
                _report_bo._cc = _me._cc.ToString();
                _report_bo._ref_no = _ref_no;
                _report_bo._option = 4;

                _list_tbo = await new LT_WebService_Access().Get_Lt_Task_Feedback_Info(_report_bo);
                // The adapter is given the same list instance the click handler indexes. The final
                // argument 2 is passed through unchanged.
                adapter_listview = new LT_Adapter_Listview_Task_Status(this, Resource.Layout.LT_Task_Condition_Row_Layout, _list_tbo, 2);
                lv_user.Adapter = adapter_listview;
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }

        


    }
}
