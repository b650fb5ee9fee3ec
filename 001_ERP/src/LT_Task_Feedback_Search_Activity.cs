/*
 * Lists tasks assigned to the logged-in user between a from date and a to date, and opens the
 * feedback screen for the chosen task. OnCreate binds the views, reads the "option" intent extra
 * (default 1), hides the user panel and wires events. Initial_View then sets both dates to the
 * login date and, for option 1, loads an image and fills the list; the final PerformClick on the
 * edit button fills it again. The date text views open a picker, and the shared Option field sends
 * its result to the matching view. Tapping a row serializes that task to JSON and passes it to
 * LT_Task_Feedback_Activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Globalization;
using FFImageLoading.Views;

using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Task_Feedback_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region MyRegion

        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Current query result. Item clicks index into it by row position, so it must stay the
        /// same list the adapter is bound to.
        /// </summary>
        List<BO.LT_Task_BO> _lists = new List<BO.LT_Task_BO>();
        LT_Adapter_Listview_Task_Feedback_Search adapter_listview;
        ListView lv_info;
        TextView tv_name,
          tv_desig,
          tv_dept,
          tv_loc;
        /// <summary>
        /// Never reassigned in this class, so its _id keeps the value of a new LT_User_BO when the
        /// image URL is built.
        /// </summary>
        BO.LT_User_BO _user = new BO.LT_User_BO();
        ImageViewAsync user_image;
        TextView tv_fr_date,
            tv_to_date;
        LinearLayout lout_user;


        Button btn_edit;

        string fr_date, to_date;
        DatePickerFragment dialog;

        /// <summary>
        /// Picks which date view the open picker writes to: 1 for from, 2 for to, and any other
        /// value writes both. It is set just before the picker opens and read when the date comes
        /// back.
        /// </summary>
        int Option;
        /// <summary>
        /// Launch mode from the intent; 1 makes Initial_View load the user image and the list.
        /// </summary>
        int _option = 1;
        #endregion  

        #region Method

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.lt_task_feedback_search_activity);
            FindViews();
            // Read after FindViews but before Initial_View, which branches on it.
            _option = Intent.GetIntExtra("option", 1);
            lout_user.Visibility = ViewStates.Gone;
            HandleEvents();
            Initial_View();
            // Simulates the edit button so the list is fetched at start even when the option is
            // not 1; with option 1 this is a second fetch.
            btn_edit.PerformClick(); 
        }

        #endregion

        #region User Define Function

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select ();

            FindViewById<TextView>(Resource.Id.tv_header_caption).Text = "TASK FEEDBACK STATUS";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.user_image));
            tv_name = FindViewById<TextView>(Resource.Id.tv_user_name);
            tv_desig = FindViewById<TextView>(Resource.Id.tv_designation);
            tv_dept = FindViewById<TextView>(Resource.Id.tv_dept);
            tv_loc = FindViewById<TextView>(Resource.Id.tv_loc);
            user_image = FindViewById<ImageViewAsync>(Resource.Id.user_image);

             
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);

            lout_user = FindViewById<LinearLayout>(Resource.Id.lout_current_user_info);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_edit.Visibility = ViewStates.Visible;
             
            lv_info = FindViewById<ListView>(Resource.Id.lv_current_user_info);  
             
            FindViewById<RelativeLayout>(Resource.Id.rl_main_lout).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ab_cs_linear_layout));
                string caption = (new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_header_caption).Text));
            }
            catch (System.Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            lv_info.ItemClick += Lv_curr_user_ItemClick;

            tv_fr_date.Click += (s, arg) =>
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };
            tv_to_date.Click += (s, arg) =>
            {
                ShowDatePickerDialog(tv_to_date, 2);
            };

        }

        private void Btn_edit_Click(object sender, System.EventArgs e)
        {
             Populate_ListView();  
        }

        private void Initial_View()
        {
            try
            {
                // Both ends start at the stored login date, so the first query covers a single
                // day. The text must parse as a DateTime, because the picker and Populate_ListView
                // both convert it.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;

                if (_option == 1)
                {
                    var user_img_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_user._id, _me._cc);
                    new ImageHelper().Load_Image(user_img_url, user_image);
                    Populate_ListView();
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty view opens the picker on today; otherwise the current text is converted,
            // and that throws if the text is not a readable date.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Set before the dialog opens, because OnDateSet gets no reference to the view that
            // opened the picker.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so +1 is added; for example, March arrives as 2
            // and is stored as month 3.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        void UpdateDisplay(DateTime selectedDate)
        { 
            if (Option == 1)
            {
                // The yyyy-MM-dd format keeps the text parseable for DateTime.Parse in
                // Populate_ListView and for the next picker opening.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd"); 
            }
        }

        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            BO.LT_Task_BO bobj = new BO.LT_Task_BO();
            // Row position maps straight to the list index, because the adapter was built from
            // this same list.
            bobj = _lists[e.Position];

            Intent intent = new Intent(this, typeof(LT_Task_Feedback_Activity));
             
            // The extra key must match the one LT_Task_Feedback_Activity reads in OnCreate.
            intent.PutExtra("LT_Task_BO", JsonConvert.SerializeObject(bobj));
            StartActivity(intent);
        }

        /// <summary>
        /// Called from the edit button and from Initial_View. Any failure, such as a date that does
        /// not parse, is caught and dropped, leaving the previous rows on screen.
        /// </summary>
        private async void Populate_ListView()
        {
            try
            {
                BO.LT_Report_BO bo = new BO.LT_Report_BO();

                bo._from_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

                // Subtracts the to date from the from date in whole days. For example, a from date
                // two days after the to date gives 2, which is more than 0, so the method shows a
                // message and stops; equal dates give 0 and pass.
                if (System.DateTime.Parse(bo._from_date).Subtract(System.DateTime.Parse(bo._to_date)).Days > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                    return;
                }
                     bo._dept_code = "0";
                     bo._loc_code = "0";
                     // Both user ids are the logged-in user, sent with department and location
                     // codes of "0" and option 3.
                     bo._sub_user_id = _me._uid.ToString();
                     bo._user_id = _me._uid.ToString();
                     bo._cc = _me._cc.ToString(); 

                    bo._option = 3;
                // A null reply from the service becomes an empty list, so the count check below
                // always has a list to read.
                _lists = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(bo) ?? new List<BO.LT_Task_BO>();

                if (_lists != null)
                {
                    // A new adapter is built on each fetch and replaces the previous rows; the
                    // final argument 2 is passed to the adapter unchanged.
                    adapter_listview = new LT_Adapter_Listview_Task_Feedback_Search(this, Resource.Layout.lt_task_feedback_search_listview, _lists, 2);
                    lv_info.Adapter = adapter_listview;
                }

                // An empty result still replaces the adapter, which clears the old rows, and then
                // shows a toast.
                if (_lists.Count == 0)
                {
                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                }

                lv_info.NestedScrollingEnabled = true;
            }
            catch (System.Exception ex)
            {

            }
        }

        #endregion
    }
}
