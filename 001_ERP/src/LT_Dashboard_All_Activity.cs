/*
 * Shows a one-day dashboard of counts and amounts for a group of officers, lets the user open a
 * detail list behind each figure, and can fetch an attendance report. OnCreate reads a serialized
 * LT_Dashboard_Single_BO from the launching intent, finds the views, loads the dashboard once,
 * then wires the events. That filter object is shared state: the loader, the report builder and
 * every card handler read or change the same instance. Load_Dashboard sends the filter to the web
 * service on a background thread and writes the first returned LT_Dashboard_All_BO into the labels
 * on the UI thread. Each card click stops when its figure is "0"; otherwise it stamps a title and
 * option codes onto the filter and passes it as JSON to LT_Dashboard_All_Detail_Activity.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Android.Content;
using BO;
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using ERP;
using FFImageLoading.Views;
using System.Threading.Tasks;

namespace ERP
{
    /// <summary>
    /// Declaring Orientation and ScreenSize as handled changes means rotating the device does not
    /// recreate the activity, so loaded figures and changes to the filter object survive a rotation
    /// without another web call.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Dashboard_All_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Variables
        /// <summary>
        /// Tappable cards, one per dashboard figure; each is paired with a label on the next line
        /// and has its own click handler wired in HandleEvents.
        /// </summary>
        private CardView cv_active, cv_delay_below, cv_delay_over, cv_not_found, cv_in_done, cv_in_pending, cv_out_done, cv_out_pending, cv_visit_done_emp, cv_visit_not_done_emp, cv_visit_no_of_visit, cv_collection, cv_bill, cv_traveling, cv_tour, cv_not_tour, cv_my_task_done, cv_mytask_pending, cv_assign_task_done, cv_assign_task_pending;
        /// <summary>
        /// Labels filled by Load_Dashboard from _dash_bo_all. Collection, bill and traveling
        /// figures each have a count label and a separate amount label.
        /// </summary>
        private TextView tv_active, tv_delay_below, tv_delay_over, tv_not_found_today, tv_in_done, tv_in_pending, tv_out_done, tv_out_pending, tv_visit_done_emp, tv_visit_not_done_emp, tv_visit_no_of_visit, tv_collection_number, tv_collection_amount, tv_no_of_bill, tv_bill_amt, tv_no_of_trav, tv_trav_amt, tv_tour, tv_not_tour, tv_mytask_done, tv_mytask_pending, tv_assign_task_done, tv_assign_task_pending;
        private TextView tv_name, tv_desig, tv_dept, tv_loc;
        private ImageViewAsync img_user;
        private Button btn_search, btn_report;
        /// <summary>
        /// Holds the single day the dashboard and report are queried for. It is seeded from the
        /// caller's _frd, and after a pick it holds the yyyy-MM-dd text written by UpdateDisplay.
        /// </summary>
        private TextView tv_date;
        /// <summary>
        /// Set by ShowDatePickerDialog before the picker opens and read by UpdateDisplay to decide
        /// which label gets the chosen date; only the value 1 is passed here.
        /// </summary>
        private int Option;
        /// <summary>
        /// Most recent picker fragment. A new one replaces it each time the date label is tapped.
        /// </summary>
        private DatePickerFragment dialog;
        /// <summary>
        /// Record of the signed-in user read from the local database in FindViews.
        /// Report_Button_Click takes the user id and _cc from it.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Filter object from the launching intent. Load_Dashboard rewrites its dates, and every
        /// card click rewrites _title and _op fields on this same instance before forwarding it.
        /// Fields set by one click, such as _op2, therefore stay set for later loads and clicks.
        /// </summary>
        private LT_Dashboard_Single_BO _dash_bo_single = new LT_Dashboard_Single_BO();
        /// <summary>
        /// Figures from the most recent successful load. The card handlers compare these string
        /// fields with "0" to decide whether a detail screen is worth opening. It is replaced on a
        /// background thread and read on the UI thread.
        /// </summary>
        private LT_Dashboard_All_BO _dash_bo_all = new LT_Dashboard_All_BO();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The layout supplies its own header (tv_title inside ll_lt_dashboard_all_header), so
            // the system action bar is hidden.
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Lt_Dashboard_All_Activity);
            // The extra key matches the one every card handler uses when starting the detail
            // activity. The filter must be deserialized before FindViews, because FindViews copies
            // its _frd into tv_date.
            _dash_bo_single = JsonConvert.DeserializeObject<LT_Dashboard_Single_BO>(Intent.GetStringExtra("LT_Dashboard_Single_BO"));
            // Order matters: views must exist before Initial_View, which reads tv_date and writes
            // the labels. Events are attached last, after the fields they use have been assigned.
            FindViews();
            Initial_View();
            HandleEvents();
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Resolves every view into its field. One outer try covers all the lookups, so an
        /// exception midway leaves the later fields null. HandleEvents would then throw at the
        /// first null subscription, and its catch would skip the remaining handlers.
        /// </summary>
        private void FindViews()
        {
            try
            {

                // The user record comes from the local database, not from the intent, and is kept
                // for the report request.
                _me = new DataBase().LT_User_Own_Info_Select();
                this.FindViewById<TextView>(Resource.Id.tv_title).Text = "Dashboard of Your Officers";
                tv_date = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_date);
                // Shows the caller's start date. Load_Dashboard later reads this text back into
                // both _frd and _tod, so the label is the single source of the query date.
                tv_date.Text = _dash_bo_single._frd;
                btn_search = this.FindViewById<Button>(Resource.Id.btn_lt_dashboard_all_search);
                btn_report = this.FindViewById<Button>(Resource.Id.btn_lt_dashboard_all_report);
                cv_active = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_active);
                cv_delay_below = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_below);
                cv_delay_over = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_over);
                cv_not_found = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_not_found);
                cv_in_done = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_in_done);
                cv_in_pending = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_in_pending);
                cv_out_done = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_out_done);
                cv_out_pending = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_out_pending);
                cv_visit_done_emp = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_visit_done);
                cv_visit_not_done_emp = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_visit_not_done);
                cv_visit_no_of_visit = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_total_visit);
                cv_collection = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_collection);
                cv_bill = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_bill);
                cv_traveling = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_traveling);
                cv_tour = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_tour);
                cv_not_tour = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_not_tour);
                cv_my_task_done = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_my_task_done);
                cv_mytask_pending = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_my_task_pending);
                cv_assign_task_done = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_assign_task_done);
                cv_assign_task_pending = this.FindViewById<CardView>(Resource.Id.cv_lt_dashboard_all_assign_task_pending);

                tv_active = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_active);
                tv_delay_below = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_below);
                tv_delay_over = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_over);
                tv_not_found_today = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_not_found);
                tv_in_done = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_in_done);
                tv_in_pending = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_in_pending);
                tv_out_done = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_out_done);
                tv_out_pending = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_out_pending);
                tv_visit_done_emp = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_visit_done);
                tv_visit_not_done_emp = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_visit_not_done);
                tv_visit_no_of_visit = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_total_visit);
                tv_collection_number = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_collection);
                tv_collection_amount = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_collection_amt);
                tv_no_of_bill = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_bill);
                tv_bill_amt = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_bill_amt);
                tv_no_of_trav = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_traveling);
                tv_trav_amt = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_traveling_amt);
                tv_tour = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_tour);
                tv_not_tour = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_not_tour);
                tv_mytask_done = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_my_task_done);
                tv_mytask_pending = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_my_task_pending);
                tv_assign_task_done = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_assign_task_done);
                tv_assign_task_pending = this.FindViewById<TextView>(Resource.Id.tv_lt_dashboard_all_assign_task_pending);

                // Styling sits in its own try so that a theming failure does not discard the view
                // lookups already completed above.
                try
                {
                    // MyTheme colours the custom header layout that stands in for the hidden
                    // action bar.
                    new MyTheme().Set_Actionbar_Background_Color(this.FindViewById<LinearLayout>(Resource.Id.ll_lt_dashboard_all_header));
                    new CultureInfo("en-US", false).TextInfo.ToTitleCase(this.FindViewById<TextView>(Resource.Id.tv_title).Text);
                }
                catch (System.Exception) { }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Subscribes each control exactly once per activity instance. The card handlers rely on
        /// _dash_bo_all, which holds the previous load's values until a newer load finishes.
        /// </summary>
        private void HandleEvents()
        {

            try
            {
                // Tapping the date opens the picker tagged with option 1. Picking a date only
                // changes the label; the dashboard is not reloaded until Search is pressed.
                tv_date.Click += (sender, e) => {
                    ShowDatePickerDialog(tv_date, 1);
                };

                btn_search.Click += Search_Button_Click;
                btn_report.Click += Report_Button_Click;
                cv_active.Click += cv_active_Click;
                cv_delay_below.Click += Cv_Delay_Below_Click;
                cv_delay_over.Click += cv_delay_over_Click;
                cv_not_found.Click += cv_not_found_today_Click;
                cv_in_done.Click += cv_in_done_Click;
                cv_in_pending.Click += cv_in_pending_Click;
                cv_out_done.Click += cv_out_done_Click;
                cv_out_pending.Click += cv_out_pending_Click;
                cv_visit_done_emp.Click += cv_visit_done_emp_Click;
                cv_visit_not_done_emp.Click += cv_visit_not_done_emp_Click;
                cv_visit_no_of_visit.Click += cv_Total_Visit_Click;
                cv_collection.Click += cv_collection_Click;
                cv_bill.Click += Cv_bill_Click;
                cv_traveling.Click += cv_traveling_Click;
                cv_tour.Click += cv_tour_Click;
                cv_not_tour.Click += cv_not_tour_Click;
                cv_my_task_done.Click += cv_mytask_done_Click;
                cv_mytask_pending.Click += cv_mytask_pending_Click;
                cv_assign_task_done.Click += cv_assign_task_done_Click;
                cv_assign_task_pending.Click += cv_assign_task_pending_Click;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Triggers the first load using the date the caller passed in, which FindViews already
        /// placed in tv_date.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                Load_Dashboard();
            }
            catch (Exception) { }
        }



        #endregion

        #region Methods
        /// <summary>
        /// Copies the date from tv_date into the filter, shows a progress dialog, and fetches the
        /// figures on a new thread. It returns before the data arrives, so callers cannot assume
        /// the labels or _dash_bo_all are updated when it returns.
        /// </summary>
        private async void Load_Dashboard()
        {
            try
            {
                // string.Format uses the trimmed label text as the format string. Unless that text
                // contains braces, the result is the text unchanged and the "yyyy-MM-dd" argument
                // is ignored. A picked date therefore reaches the service as its yyyy-MM-dd text,
                // and text with braces throws FormatException, which the outer catch absorbs.
                _dash_bo_single._frd = string.Format(this.tv_date.Text.Trim(), "yyyy-MM-dd");
                // _tod gets the same text as _frd, so every request covers a single day.
                _dash_bo_single._tod = string.Format(this.tv_date.Text.Trim(), "yyyy-MM-dd");
                // The dialog is built and shown on the UI thread before the worker starts. The
                // worker dismisses it at the end.
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The thread body is an async lambda. The new thread runs only up to the first
                    // await; the remaining code, including Dismiss, continues when the awaited
                    // list completes, not necessarily on this thread.
                    System.Threading.Thread loading_thread = new System.Threading.Thread(async () =>
                    {
                        try
                        {
                            List<LT_Dashboard_All_BO> _localList = new List<LT_Dashboard_All_BO>();
                            // Sends the whole filter object, including any _op, _op1, _op2 and
                            // _title values left by an earlier card click.
                            _localList = await new LT_WebService_Access().Get_Lt_Dashboard_All_Info(_dash_bo_single);
                            // Only the first element is used. An empty list throws here, the catch
                            // below absorbs it, _dash_bo_all keeps its previous value, and the
                            // labels are left as they were.
                            _dash_bo_all = _localList[0];
                            // Android views may only be changed on the UI thread, so all label
                            // updates are posted there as one batch.
                            RunOnUiThread(() => {
                                try
                                {
                                    tv_active.Text = _dash_bo_all._active; ;
                                    tv_delay_below.Text = _dash_bo_all._delay_below;
                                    tv_delay_over.Text = _dash_bo_all._delay_over;
                                    tv_not_found_today.Text = _dash_bo_all._not_found_today;
                                    tv_in_done.Text = _dash_bo_all._in_done;
                                    tv_in_pending.Text = _dash_bo_all._in_pending;
                                    tv_out_done.Text = _dash_bo_all._out_done;
                                    tv_out_pending.Text = _dash_bo_all._out_pending;
                                    tv_visit_done_emp.Text = _dash_bo_all._visit_done_emp;
                                    tv_visit_not_done_emp.Text = _dash_bo_all._visit_not_done_emp;
                                    tv_visit_no_of_visit.Text = _dash_bo_all._visit_number;
                                    // Amounts arrive as strings and are converted to decimal
                                    // before formatting. "N2" adds group separators and two
                                    // decimals for the current culture, e.g. 1234.5 shows as
                                    // 1,234.50 under en-US.
                                    tv_collection_amount.Text = new MyCommon_BLL().Convert_Decimal_Value(_dash_bo_all._coll_amt).ToString("N2");
                                    tv_no_of_bill.Text = _dash_bo_all._no_of_bill;
                                    // Bill and traveling amounts get an "Amount : " prefix. The
                                    // collection amount above is shown without one.
                                    tv_bill_amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_dash_bo_all._bill_amt).ToString("N2");
                                    tv_no_of_trav.Text = _dash_bo_all._no_of_tra;
                                    tv_trav_amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_dash_bo_all._tra_amt).ToString("N2");
                                    tv_tour.Text = _dash_bo_all._tour;
                                    tv_not_tour.Text = _dash_bo_all._not_tour;
                                    tv_mytask_done.Text = _dash_bo_all._mytask_done;
                                    tv_mytask_pending.Text = _dash_bo_all._mytask_pending;
                                    tv_assign_task_done.Text = _dash_bo_all._asstask_done;
                                    tv_assign_task_pending.Text = _dash_bo_all._asstask_pending;

                                }
                                catch (Exception) { }
                            });
                        }
                        catch (Exception) { }
                        // Placed after the catch so the progress dialog is dismissed whether the
                        // fetch succeeded or threw.
                        prodialog.Dismiss();
                    });
                    // Start returns immediately, and Load_Dashboard ends while the fetch is still
                    // running.
                    loading_thread.Start();
                }
                catch { }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Opens a date picker preset to the date in tv_control, or to today when the label is
        /// empty. local_option records which label should receive the result.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    // Convert.ToDateTime parses with the current culture. Text it cannot parse
                    // throws here, before Option is assigned, so the catch leaves Option unchanged
                    // and no picker opens.
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                // Stored before the dialog shows so that OnDateSet, called later through this
                // activity as listener, knows where the picked date belongs.
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Callback from DatePickerDialog.IOnDateSetListener. This activity is passed as the
        /// listener to DatePickerFragment in ShowDatePickerDialog.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker reports months zero-based, so 1 is added: monthOfYear 0 becomes month 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        /// <summary>
        /// Both Option branches write the same yyyy-MM-dd text into tv_date. That is the form
        /// Load_Dashboard and the report later read back.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        private String _option = "";
        #endregion

        /// <summary>
        /// Every card handler follows the same pattern: refuse when the figure is "0", otherwise
        /// set a title and option codes on the shared filter and open the detail activity with it.
        /// The check is a plain string comparison, so text such as "00" does not count as zero.
        /// </summary>
        private void cv_active_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._active == "0")
                {
                    new MyMessageForm().Information_Message(this, "No active officer found.");
                    return;
                }
                // _op carries the enum member's numeric value as text, and _op1 carries its name,
                // e.g. "active" for MyEnum.Dashboard.active.
                _dash_bo_single._op = ((int)MyEnum.Dashboard.active).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.active.ToString();
                _dash_bo_single._title = "Active list";

                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                // The whole filter is serialized, so the detail screen receives the current date,
                // the department and location fields, and the codes just set.
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the list for the delay_less option with a "Delay less than 2 hours" title. The
        /// guard reads the same _delay_below value that is shown on the card.
        /// </summary>
        private void Cv_Delay_Below_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._delay_below == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Delay less than 2 hours";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.delay_less).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.delay_less.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Counterpart for delay_over. It guards on _delay_over and uses the matching enum member
        /// for both codes.
        /// </summary>
        private void cv_delay_over_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._delay_over == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Delay Over 2 hours";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.delay_over).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.delay_over.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Guards on _not_found_today and forwards the not_found_today option.
        /// </summary>
        private void cv_not_found_today_Click(object sender, EventArgs e)
        {

            try
            {
                if (_dash_bo_all._not_found_today == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Not found Today";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.not_found_today).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.not_found_today.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Attendance IN handlers: this one uses in_done, and the next one uses in_pending, each
        /// guarded by the figure shown on its card.
        /// </summary>
        private void cv_in_done_Click(object sender, EventArgs e)
        {

            try
            {

                if (_dash_bo_all._in_done == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Attendance IN found";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.in_done).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.in_done.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }
        private void cv_in_pending_Click(object sender, EventArgs e)
        {

            try
            {
                if (_dash_bo_all._in_pending == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Attendance IN Pending";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.in_pending).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.in_pending.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Attendance OUT handlers: this one uses out_done, and the next one uses out_pending.
        /// </summary>
        private void cv_out_done_Click(object sender, EventArgs e)
        {

            try
            {

                if (_dash_bo_all._out_done == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Attendance OUT Done";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.out_done).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.out_done.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        private void cv_out_pending_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._out_pending == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Attendance OUT Pending";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.out_pending).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.out_pending.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Visit handlers: this one uses the count of officers with a visit, the next one uses
        /// those without, and cv_Total_Visit_Click uses the total number of visits.
        /// </summary>
        private void cv_visit_done_emp_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._visit_done_emp == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Visit Done";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.visit_done).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.visit_done.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        private void cv_visit_not_done_emp_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._visit_not_done_emp == "0")
                {
                    new MyMessageForm().Information_Message(this, "No officer found.");
                    return;
                }
                _dash_bo_single._title = "Visit Not Done";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.visit_not_done).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.visit_not_done.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }
        private void cv_Total_Visit_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._visit_number == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "Visit List";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.total_visit).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.total_visit.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The guard tests the collection amount string, not a count, so an amount written as
        /// "0.00" would pass the check.
        /// </summary>
        private void cv_collection_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._coll_amt == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "Collection list";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.collection).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.collection.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Guards on the number of bills, not the bill amount, before opening the bill list.
        /// </summary>
        private void Cv_bill_Click(object sender, EventArgs e)
        {

            try
            {
                if (_dash_bo_all._no_of_bill == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "Bill Submitted";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.bill).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.bill.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Guards on the number of traveling entries, the figure in tv_no_of_trav.
        /// </summary>
        private void cv_traveling_Click(object sender, EventArgs e)
        {
            try
            {

                if (_dash_bo_all._no_of_tra == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "Traveling Submitted";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.traveling).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.traveling.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Tour handlers: this one uses tour, and the next one uses not_tour.
        /// </summary>
        private void cv_tour_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._tour == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "On Tour";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.tour).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.tour.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }
        private void cv_not_tour_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._not_tour == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "Not Tour";
                _dash_bo_single._op = ((int)MyEnum.Dashboard.not_tour).ToString();
                _dash_bo_single._op1 = MyEnum.Dashboard.not_tour.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The four task handlers set _op to a literal code instead of an enum value: "6" for done
        /// and "7" for pending. _op1 chooses own tasks (task_single_own) or assigned tasks
        /// (task_single_assign), and _op2 is task_all. _op2 stays on the shared filter for any
        /// later request.
        /// </summary>
        private void cv_mytask_done_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._mytask_done == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "My Task Done";
                _dash_bo_single._op = "6";
                _dash_bo_single._op1 = MyEnum.Dashboard.task_single_own.ToString();
                _dash_bo_single._op2 = MyEnum.Dashboard.task_all.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same as cv_mytask_done_Click except _op is "7" for pending tasks.
        /// </summary>
        private void cv_mytask_pending_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._mytask_pending == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "My Task pending";
                _dash_bo_single._op = "7";
                _dash_bo_single._op1 = MyEnum.Dashboard.task_single_own.ToString();
                _dash_bo_single._op2 = MyEnum.Dashboard.task_all.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Assigned-task counterpart of the own-task handlers, with "6" for done.
        /// </summary>
        private void cv_assign_task_done_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._asstask_done == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "Assign Task Done";
                _dash_bo_single._op = "6";
                _dash_bo_single._op1 = MyEnum.Dashboard.task_single_assign.ToString();
                _dash_bo_single._op2 = MyEnum.Dashboard.task_all.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Assigned tasks still pending: _op "7" with task_single_assign.
        /// </summary>
        private void cv_assign_task_pending_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dash_bo_all._asstask_pending == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }
                _dash_bo_single._title = "Assign Task Pending";
                _dash_bo_single._op = "7";
                _dash_bo_single._op1 = MyEnum.Dashboard.task_single_assign.ToString();
                _dash_bo_single._op2 = MyEnum.Dashboard.task_all.ToString();
                Intent intent = new Intent(this, typeof(LT_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reloads with whatever date tv_date currently shows. This is how a date chosen in the
        /// picker takes effect.
        /// </summary>
        private void Search_Button_Click(object sender, EventArgs e)
        {
            try
            {
                Load_Dashboard();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Builds an attendance report request for the shown day and filter, fetches it on a
        /// background thread, and hands the returned bytes to Show_Report. Each outcome is reported
        /// through an information message on the UI thread.
        /// </summary>
        private void Report_Button_Click(object sender, EventArgs e)
        {
            try
            {
                Report_BO rep_bo = new Report_BO();
                LT_Report_BO bo = new LT_Report_BO();
                Result_BO res_bo = new Result_BO();

                // Same string.Format behaviour as in Load_Dashboard: the label text passes through
                // unchanged, giving a one-day range.
                bo._from_date = string.Format(this.tv_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(this.tv_date.Text.Trim(), "yyyy-MM-dd");
                // Department, location and sub-user filters come from the caller's filter object,
                // so the report matches the dashboard's scope.
                bo._dept_code = _dash_bo_single._dept;
                bo._loc_code = _dash_bo_single._loc;
                bo._sub_user_id = _dash_bo_single._suid;
                bo._report_file_name = "";
                bo._report_format = "1";
                // The user id and _cc come from the local user record loaded in FindViews.
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();
                // Convert.ToInt16 on an enum member yields its underlying numeric value, which
                // selects the Pivot_Device_Wise layout.
                bo._option = Convert.ToInt16(MyEnum.User_Attendance_Report.Pivot_Device_Wise);

                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The report call itself is not awaited, so the whole request runs on this new
                // thread.
                System.Threading.Thread loading_thread = new System.Threading.Thread(async () =>
                {
                    try
                    {

                        rep_bo = new LT_WebService_Access().Report_Get_User_Attendance_Report(bo);

                        // A false _res_status means the service produced no report; its
                        // _res_message is shown instead.
                        if (rep_bo._res_status)
                        {
                            // Show_Report receives the file bytes, the report name held in
                            // MyStatic_Class, the format code "1" and this activity. Its Result_BO
                            // says whether the report could be shown.
                            res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);
                            for (int i = 0; i < 1; i++)
                            {
                                await Task.Delay(1);
                            }
                            if (!res_bo._Result)
                            {
                                // Messages must be shown from the UI thread, so each failure path
                                // posts its dialog through RunOnUiThread.
                                RunOnUiThread(() => { new MyMessageForm().Information_Message(this, res_bo._Message); });
                            }
                        }
                        else
                        {
                            RunOnUiThread(() => { new MyMessageForm().Information_Message(this, rep_bo._res_message); });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception during the request or display is shown to the user with
                        // its own message.
                        RunOnUiThread(() => { new MyMessageForm().Information_Message(this, ex.Message); });
                    }

                    // Runs after every branch, including the exception path, so the progress
                    // dialog never stays open.
                    prodialog.Dismiss();
                });
                loading_thread.Start();
            }
            catch (Exception) { }
        }
    }


}
