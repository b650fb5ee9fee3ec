/*
 * Lists one user's travelling records between two chosen dates and hands the tapped record back to
 * the launching activity. OnCreate reads an "option" extra. With 1 it shows the user passed in as
 * JSON and searches for that user; with any other value it hides the user panel and searches for
 * the signed-in user from the local database. Both date fields start at the login date and are
 * changed through one DatePickerFragment, whose callback fills whichever field the Option field
 * names. Populate_ListView sends the dates to the web service, replaces _lists and rebinds the
 * adapter, and item taps index into that same list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Travelling_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private LT_Adapter_Listview_Travelling adapter_listview;
        private ListView lv_info;
        private TextView tv_name, tv_desig, tv_dept, tv_loc;
        private ImageView img_user;
        private TextView tv_fr_date;
        private TextView tv_to_date;
        /// <summary>
        /// The signed-in user's own record, reloaded from the local database in FindViews; it
        /// supplies the login date, the user id and the _cc value for every search.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Current search results; Populate_ListView replaces this list and Lv_curr_user_ItemClick
        /// reads it by row position, so it must stay the list the adapter was built from.
        /// </summary>
        private List<BO.LT_Travelling_BO> _lists = new List<BO.LT_Travelling_BO>();
        private LinearLayout lout_user;
        private Button btn_edit;
        private string fr_date;
        private string to_date;
        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker edits: 1 for from and 2 for to; it is set just before
        /// the dialog is shown and read back in UpdateDisplay.
        /// </summary>
        private int Option;
        BO.LT_User_BO _user = new BO.LT_User_BO();
        /// <summary>
        /// Taken from the "option" intent extra; 1 means searching for the user passed in the
        /// intent, and any other value means searching for the signed-in user.
        /// </summary>
        private int _option = 1;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide(); SetContentView(Resource.Layout.LT_Search_Layout);
            this.FindViews();
            // Defaults to 1 when the caller supplies no option extra, so the LT_User_BO extra is
            // then expected.
            _option = Intent.GetIntExtra("option", 1);

            if (_option == 1)
            {
                _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
                fr_date = Intent.GetStringExtra("fr_date");
                to_date = Intent.GetStringExtra("to_date");
                tv_name.Text = _user._nm;
                tv_desig.Text = _user._dgn;
                tv_dept.Text = _user._dtn;
                tv_loc.Text = _user._ln;
                lout_user.Visibility = ViewStates.Visible;
            }
            else
            {
                lout_user.Visibility = ViewStates.Gone;
            }
            this.HandleEvents();
            this.Initial_View();
            // Raises the button's click handler, so a search runs on opening for every option
            // value, including those where Initial_View skips it.
            btn_edit.PerformClick();
        }
        private void FindViews()
        {
            // Must run before Initial_View, which reads _login_date from this record.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.lbl_pagetitle).Text = "TRAVELLING INFO";
            tv_name = FindViewById<TextView>(Resource.Id.tv_name);
            tv_desig = FindViewById<TextView>(Resource.Id.tv_desig);
            tv_dept = FindViewById<TextView>(Resource.Id.tv_dept);
            tv_loc = FindViewById<TextView>(Resource.Id.tv_loc);
            img_user = FindViewById<ImageView>(Resource.Id.img_user);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            lout_user = FindViewById<LinearLayout>(Resource.Id.lout_user);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_edit.Visibility = ViewStates.Visible;
            lv_info = FindViewById<ListView>(Resource.Id.lvw_jobtraveldetails);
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
            btn_edit.Click += Btn_edit_Click;
            lv_info.ItemClick += Lv_curr_user_ItemClick;
            tv_fr_date.Click += (a, c) => { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += (a, c) => { ShowDatePickerDialog(tv_to_date, 2); };
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        private void Initial_View()
        {
            try
            {
                // Both fields start on the same day, so the first search covers a single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                if (_option == 1)
                {
                    Populate_ListView();
                }
            }
            catch (Exception) { }
        }
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today; otherwise the displayed text is parsed
            // back, which suits the yyyy-MM-dd text that UpdateDisplay writes.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Both fields share one listener, so this value is how OnDateSet knows which field to
            // fill.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so a monthOfYear of 0 becomes month 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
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
                // Any Option other than 1 or 2, such as the initial 0, fills both fields with the
                // same day.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Travelling_BO information_BO = new BO.LT_Travelling_BO();
                // e.Position indexes _lists directly, matching the order the adapter was given; an
                // out-of-range index throws and is swallowed by the catch.
                information_BO = _lists[e.Position];
                Intent intent = new Intent(this, typeof(LT_Travelling_Activity));
                intent.PutExtra("LT_Travelling_BO", JsonConvert.SerializeObject(information_BO));
                intent.PutExtra("option", 1);
                // The chosen record goes back as JSON with option 1 as the activity result, and
                // then the screen closes.
                this.SetResult(Result.Ok, intent);
                this.Finish();
            }
            catch (Exception) { }
        }
        private async void Populate_ListView()
        {
            try
            {
                BO.LT_Report_BO bo = new BO.LT_Report_BO();
                // The trimmed text itself serves as the format string, so the value sent is the
                // field's text as shown.
                bo._from_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");
                // Days is positive only when from is at least one whole day after to. Equal dates
                // give 0 and pass, while a from date one day later gives 1 and stops the search.
                if (DateTime.Parse(bo._from_date).Subtract(DateTime.Parse(bo._to_date)).Days > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                    return;
                }
                bo._dept_code = "0";
                bo._loc_code = "0";
                // Option 1 searches for the user received in the intent, otherwise for the
                // signed-in user; in both cases _user_id stays the signed-in user.
                if (_option == 1)
                {
                    bo._sub_user_id = _user._id;
                }
                else
                {
                    bo._sub_user_id = _me._uid.ToString();
                }
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();
                bo._option = 1;
                // The method is async void, so callers do not wait for it. Any exception from this
                // call or from the parsing above ends in the empty catch with no message.
                _lists = await new LT_WebService_Access().Get_Lt_User_Travelling_Info(bo);

                if (_lists != null)
                {
                    // The adapter is rebound even for an empty list, so earlier rows are cleared
                    // before the toast.
                    adapter_listview = new LT_Adapter_Listview_Travelling(this, Resource.Layout.LT_Row_Travelling_Layout, _lists, 2);
                    lv_info.Adapter = adapter_listview;
                    if (_lists.Count == 0)
                    {
                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                        return;
                    }
                }

                else
                {
                    // A null result leaves the previous adapter and its rows in place while _lists
                    // is null.
                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                }
            }
            catch (Exception) { }
        }
    }
}
