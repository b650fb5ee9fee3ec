/*
 * Lists tasks for a date range and hands the picked task back to the caller or on to a status
 * screen. OnCreate sets both dates to the user's login date and clicks the edit button in code, so
 * the list loads as soon as the screen opens. Tapping a date label opens a picker, and the shared
 * Option field records which label the picked date is written to. Populate_ListView checks the
 * range, builds a report filter from the own-user record, and fetches assigned or own tasks
 * depending on the "option" extra. A row tap returns the task's reference or serialized task, or
 * opens the status screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Android.Content.PM;
using System.Globalization;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Task_Assign_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {


        #region Data Members
        /// <summary>
        /// Signed-in user's record from the local database; supplies the login date and the ids and
        /// _cc sent with the request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        List<BO.LT_Task_BO> _lists = new List<BO.LT_Task_BO>();
        List<BO.LT_Task_BO> _lists_current = new List<BO.LT_Task_BO>();
        BO.LT_User_BO _user = new BO.LT_User_BO();
        /// <summary>
        /// From the "option" extra: 1 and 2 fetch assigned tasks, 3 fetches own tasks; on a row
        /// tap, 1 returns ref_no, 2 opens the status screen and 3 returns the serialized task.
        /// </summary>
        int _option = 1;

        LT_Adapter_Listview_Task_Assign_Search adapter_listview;

        TextView tv_name, tv_desig, tv_dept, tv_loc;
        ImageView img_user;

        LinearLayout lout_user;
        Button btn_edit;

        TextView tv_fr_date, tv_to_date;
        DatePickerFragment dialog;
        /// <summary>
        /// Which label the next OnDateSet writes: 1 the from date, 2 the to date, any other value
        /// both. Separate from _option.
        /// </summary>
        int Option;

        readonly object _scrollLockObject = new object();
        bool _is_searching = false;
        int _items_per_page = 25;

        /// <summary>
        /// Paging state: more rows wanted, index of the next source row, and a guard against
        /// overlapping page loads.
        /// </summary>
        Boolean _can_load_more_items { get; set; }
        int _current_page_value { get; set; }
        bool _is_busy { get; set; }

        ListView lv_info;




        #endregion

        #region Constructor
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_925_Report_Task_Assign_Search);
            FindViews();
            _option = Intent.GetIntExtra("option", 1);
            HandleEvents();
            Initial_View();

            // Fires btnEdit_Click for the first load; it must follow HandleEvents, which attaches
            // the handler, and Initial_View, which fills the dates.
            btn_edit.PerformClick();
        }
        #endregion

        #region Find Views
        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            tv_name = FindViewById<TextView>(Resource.Id.tvName);
            tv_desig = FindViewById<TextView>(Resource.Id.tvDesignation);
            tv_dept = FindViewById<TextView>(Resource.Id.tvDepartment);
            tv_loc = FindViewById<TextView>(Resource.Id.tvLocation);
            img_user = FindViewById<ImageView>(Resource.Id.imgUser);

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_task_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_taks_to_date);

            lout_user = FindViewById<LinearLayout>(Resource.Id.lout_users);


            lv_info = FindViewById<ListView>(Resource.Id.lv_info);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_edit.Visibility = ViewStates.Visible;

            var search_layout = FindViewById<RelativeLayout>(Resource.Id.searchLayout);
            search_layout.RequestFocus();
            try
            {
                MyTheme _mythm = new MyTheme();
                _mythm.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.LinearActionbarOption1Screen));
                TextInfo info = new CultureInfo("en-US", false).TextInfo;
                string Screen_Title = info.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_title).Text);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Handle Events
        void HandleEvents()
        {
            btn_edit.Click += btnEdit_Click;
            lv_info.ItemClick += Lv_curr_user_ItemClick;

            tv_fr_date.Click += delegate
            {
                // The second argument becomes Option, so the picked date lands in the from label.
                ShowDatePickerDialog(tv_fr_date, 1);
            };

            tv_to_date.Click += delegate
            {
                ShowDatePickerDialog(tv_to_date, 2);
            };
            lv_info.Scroll += KeepScrollingInfinitely;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        #endregion

        #region Initial_View
        void Initial_View()
        {
            // Both dates start at the login date, so the first load covers that single day.
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;
        }

        #endregion

        #region ShowDatePickerDialog
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // Instantiate our function to display dialog to receive date from numberpicker

            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Set before showing the dialog because OnDateSet reads it later, when the user
            // confirms.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        #endregion

        #region OnDateSet
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based, so 0 becomes January here.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        #endregion

        #region UpdateDisplay
        /// <summary>
        /// Writes the date in year-month-day form, the same form the label text is later parsed
        /// from.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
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
        #endregion

        #region Lv_curr_user_ItemClick
        void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Task_BO _task_bao = new BO.LT_Task_BO();
                // Position indexes _lists, the list shown by the adapter.
                _task_bao = _lists[e.Position];
                if (_option == 1)
                {
                    var view_intent = new Intent(this, typeof(LT_Task_Assign_Activity));
                    view_intent.PutExtra("ref_no", _task_bao._rfn);
                    view_intent.PutExtra("option", 2);
                    SetResult(Result.Ok, view_intent);
                    Finish();

                }

                else if (_option == 2)
                {
                    var view_intent = new Intent(this, typeof(LT_Task_Status_Activity));
                    view_intent.PutExtra("ref_no", _task_bao._rfn);
                    view_intent.PutExtra("task", _task_bao._tm);
                    view_intent.PutExtra("date", _task_bao._td);
                    StartActivity(view_intent);
                }
                else if (_option == 3)
                {
                    var view_intent = new Intent(this, typeof(LT_Task_Own_Activity));
                    view_intent.PutExtra("LT_Task_BO", JsonConvert.SerializeObject(_task_bao));
                    SetResult(Result.Ok, view_intent);
                    Finish();
                }


            }
            catch (Exception ex)
            {


            }
        }
        #endregion

        #region KeepScrollingInfinitely
        void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            lock (_scrollLockObject)
            {
                // True once the last visible row reaches the end of the loaded rows; for example,
                // 10 plus 15 visible rows against 25 total gives 25 >= 25.
                if (args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount && _can_load_more_items && !_is_busy)
                {
                    // user has scrolled to the end of the list, lets get more items......
                    _is_busy = true;
                    Load_ListView_MoreItems(_items_per_page);
                    adapter_listview.NotifyDataSetChanged();
                    lv_info.InvalidateViews();


                }
            }

        }
        #endregion

        #region Populate_ListView
        async void Populate_ListView()
        {
            try
            {
                BO.LT_Report_BO _task_bao = new BO.LT_Report_BO();
                // The label text itself serves as the format string and has no placeholders, so
                // the result is simply the trimmed label text.
                _task_bao._from_date = String.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                _task_bao._to_date = String.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");
                // From date minus to date in whole days; a positive result means the range runs
                // backwards. For example, from the 10th to the 8th gives 2, so a message is shown
                // and nothing loads, while equal dates give 0 and are allowed.
                if (DateTime.Parse(_task_bao._from_date).Subtract(DateTime.Parse(_task_bao._to_date)).Days > 0)
                {
                    MyMessageForm MyMF = new MyMessageForm();
                    MyMF.Information_Message(this, "To date cannot less than from date. Please enter valid date.");

                    return;
                }

                _task_bao._dept_code = "0";
                _task_bao._loc_code = "0";
                // The signed-in user's id is sent both as the user and as the sub-user.
                _task_bao._sub_user_id = _me._uid.ToString();
                _task_bao._user_id = _me._uid.ToString();
                _task_bao._cc = _me._cc.ToString();
                _task_bao._option = 1;

                // Options 1 and 2 share the assigned-task service and adapter option 1; option 3
                // uses the own-task service with adapter option 2.
                if (_option == 1 || _option == 2)
                {
                    _lists = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(_task_bao);
                    _lists_current = _lists;
                    if (_lists != null)
                    {
                        adapter_listview = new LT_Adapter_Listview_Task_Assign_Search(this, Resource.Layout.LT_925_Report_Task_Assign_List, _lists_current, 1);
                        lv_info.Adapter = adapter_listview;
                    }
                }
                else if (_option == 3)
                {
                    _lists = await new LT_WebService_Access().Get_Lt_Task_Own_Info(_task_bao);
                    _lists_current = _lists;
                    if (_lists != null)
                    {
                        adapter_listview = new LT_Adapter_Listview_Task_Assign_Search(this, Resource.Layout.LT_925_Report_Task_Assign_List, _lists_current, 2);
                        lv_info.Adapter = adapter_listview;
                    }
                }

                // Runs after either branch, so any option with an empty result shows the toast.
                if (_lists.Count == 0)
                {
                    MyMessageForm MyMF = new MyMessageForm();
                    MyMF.Information_Message_Toast(this, "No record found.");
                }

                lv_info.NestedScrollingEnabled = true;

            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Load_ListView_MoreItems
        /// <summary>
        /// Appends up to _item_per_page rows from _lists, starting at _current_page_value, into
        /// _lists_current. When the source runs out mid-page, further loading is turned off and the
        /// index is set to the new count. For example, 30 rows with pages of 25 give rows 0 to 24
        /// and then 25 to 29.
        /// </summary>
        public void Load_ListView_MoreItems(int _item_per_page)
        {
            _is_busy = true;

            for (int s = _current_page_value; s < (_current_page_value + _item_per_page); s++)
            {
                if (s < _lists.Count)
                {
                    _lists_current.Add(_lists[s]);
                }
                else
                {
                    _can_load_more_items = false;
                    _current_page_value = _lists_current.Count;
                    _is_busy = false;
                    return;
                }

            }


            _can_load_more_items = true;
            _current_page_value = _lists_current.Count;
            _is_busy = false;
        }


        #endregion
    }
}
