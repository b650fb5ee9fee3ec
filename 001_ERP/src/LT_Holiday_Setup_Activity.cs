/*
 * Runs an Android screen that lists a company's holidays from a web service and lets the user
 * enter a description and date, then send or delete a holiday record. OnCreate binds the views,
 * loads the start state (status list, holiday list, login date), wires the events, and then
 * simulates a tap on New so the form opens in entry mode. Tapping a row copies its description and
 * date into the form and switches to edit mode. Send and Delete each ask for confirmation, then
 * post the form's values with operation code 1 or 3 on a worker thread; on success the list is
 * reloaded and the form reset.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System.Threading;
using System.Collections.Generic;
using Plugin.CurrentActivity;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "Department Setup",
             ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Holiday_Setup_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region --------- Objects --------

        /// <summary>
        /// Current user's record, replaced in FindViews by the locally stored one; it supplies the
        /// company code, user id and default login date used by later requests.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private bool _is_modified;
        private Adapter_Listview_Holiday adapter_listview;
        private ListView lv_holiday;
        private DatePickerFragment dialog;
        private Spinner spinner_status;
        private List<BO.Master_BO> list_status;
        private EditText et_name;
        private TextView tv_date, tv_total_items;

        private Button btn_new, btn_send, btn_delete, btn_undo;


        /// <summary>
        /// Rows currently bound to the list view. Row clicks index it by position, so it must hold
        /// the same list the adapter was built from; each reload replaces it.
        /// </summary>
        List<BO.LT_Holiday_BO> list_dept = new List<BO.LT_Holiday_BO>();

        #endregion
        #region------------- Variables --------------
        private int Option;
        #endregion

        /// <summary>
        /// FindViews must run first because Initial_View and HandleEvents dereference the view
        /// fields it fills, and HandleEvents ends by clicking New.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The screen draws its own bar (lay_actionbar), which FindViews themes.
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lt_holidaysetup_activity_layout);

            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            // Loaded before anything else because the list request and Get_User_Object read the
            // company code and user id from it.
            _me = new DataBase().LT_User_Own_Info_Select();
            TextView tv_form_name = FindViewById<TextView>(Resource.Id.tv_form_title);

            tv_form_name.Text = "Holiday Setup";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_login_user));

            et_name = FindViewById<EditText>(Resource.Id.et_hd_name);
            tv_date = FindViewById<TextView>(Resource.Id.tv_hd_date);
            tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);

            lv_holiday = FindViewById<ListView>(Resource.Id.lv_holiday);

            btn_new = FindViewById<Button>(Resource.Id.btn_new);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);

            RelativeLayout lay_root = FindViewById<RelativeLayout>(Resource.Id.lay_root);
            // Moving focus to the root layout keeps the initial focus off the name field.
            lay_root.RequestFocus();
            #region-- Theme ---

            // Theme failures are swallowed so the screen still opens with its default colours.
            try
            {
                MyTheme td = new MyTheme();
                td.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lay_actionbar));

                var str = new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(tv_form_name.Text);
            }
            catch (Exception ex)
            {
            }
            #endregion

        }
        private void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().Load_Status(this, spinner_status);

                list_status = new TempDatabase_Update().Get_Status_List();


                // Browse state with only New visible; HandleEvents' PerformClick moves it straight
                // on to entry mode.
                btn_new.Visibility = Android.Views.ViewStates.Visible;
                btn_undo.Visibility = Android.Views.ViewStates.Gone;
                btn_send.Visibility = Android.Views.ViewStates.Gone;

                // Not awaited: it returns once the worker thread starts, and the list fills later
                // on the UI thread.
                Populate_ListView(1);

                // The date field starts at the login date, so a user who never opens the picker
                // sends that date.
                tv_date.Text = _me._login_date;

            }
            catch (Exception ex)
            {

            }

        }

        private void HandleEvents()
        {
            try
            {

                btn_new.Click += Button_btn_new_Click;
                btn_undo.Click += Btn_undo_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;

                lv_holiday.ItemClick += lv_holiday_ItemClick;

                tv_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_date, 1);
                };

                // PerformClick runs Button_btn_new_Click synchronously, so the screen settles with
                // New hidden and Undo and Send shown.
                btn_new.PerformClick();

            }
            catch (Exception ex)
            {

            }
        }

        #region ----------- Dialog creation for Date , Time ---------
        /// <summary>
        /// Seeds the picker with the date already in the field, or with today when the field is
        /// blank. If the text cannot be parsed, Convert.ToDateTime throws, the catch swallows it,
        /// and no dialog appears.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, System.DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                dialog.Show(FragmentManager, null);

            }
            catch (Exception ex)
            {

            }
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            try
            {
                // The picker reports months from 0, so a monthOfYear of 4 becomes month 5.
                DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);

                // Written as yyyy-MM-dd, the form the request sends and that ShowDatePickerDialog
                // parses back.
                tv_date.Text = date.ToString("yyyy-MM-dd");

            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region --------- Large Listview -------
        /// <summary>
        /// Clears the name first, then fills name and date from the tapped row. An out-of-range
        /// position or a null list throws and is swallowed. Delete becomes visible only through
        /// this path.
        /// </summary>
        private void lv_holiday_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Clear_View();
                BO.LT_Holiday_BO bo = new BO.LT_Holiday_BO();

                bo = list_dept[e.Position];

                et_name.Text = bo._desc;
                tv_date.Text = bo._date;

                btn_new.Visibility = Android.Views.ViewStates.Gone;
                btn_undo.Visibility = Android.Views.ViewStates.Visible;
                btn_send.Visibility = Android.Views.ViewStates.Visible;
                btn_delete.Visibility = Android.Views.ViewStates.Visible;

            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        /// <summary>
        /// Returns to browse state. Clear_View empties only the name, so the last chosen date stays
        /// in the field.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                btn_new.Visibility = Android.Views.ViewStates.Visible;
                btn_undo.Visibility = Android.Views.ViewStates.Gone;

                btn_send.Visibility = Android.Views.ViewStates.Gone;
                btn_delete.Visibility = Android.Views.ViewStates.Gone;
            }
            catch
            {

            }
        }


        #region ----------- Send and Delete ---------
        /// <summary>
        /// Both fields must be non-blank before the confirmation shows; the request goes out only
        /// when Yes is pressed.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                if (et_name.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter holiday description.");
                    return;
                }

                if (tv_date.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter holiday date.");
                    return;
                }


                //ConfirmationMessage
                var ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                // The buttons are looked up after Show because the dialog's content view exists
                // only once it is shown.
                Android.Widget.Button btnYes = ad.FindViewById<Android.Widget.Button>(Resource.Id.btnPopUpYes);
                Android.Widget.Button btnNo = ad.FindViewById<Android.Widget.Button>(Resource.Id.btnPopUpNo);

                btnYes.Click += (a, c) =>
                {
                    ad.Dismiss();
                    Set_Leave_Information(1);
                };
                btnNo.Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }

            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Builds its own confirmation from message_form, wiring the inflated view's buttons before
        /// Create. Yes sends operation 3 with whatever the form currently holds.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder popDialog = new Android.App.AlertDialog.Builder(this);
                Android.Views.View viewMessage;
                viewMessage = LayoutInflater.Inflate(Resource.Layout.message_form, null);

                Button btnOk = viewMessage.FindViewById<Button>(Resource.Id.btnPopUpYes);
                Button btnCancel = viewMessage.FindViewById<Button>(Resource.Id.btnPopUpNo);
                TextView tv_pop_title = viewMessage.FindViewById<TextView>(Resource.Id.tv_pop_title);
                TextView tv_pop_body = viewMessage.FindViewById<TextView>(Resource.Id.tv_pop_body);

                tv_pop_title.Text = "Save Info";
                tv_pop_body.Text = "Do you want to Delete ?";

                popDialog.SetView(viewMessage);
                var ad = popDialog.Create();

                ad.Show();
                btnOk.Click += (a, c) =>
                {
                    ad.Dismiss();
                    Set_Leave_Information(3);
                };
                btnCancel.Click += (a, c) =>
                {
                    ad.Dismiss();
                };

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Marked async void, so callers do not wait for it: it returns as soon as the worker
        /// thread starts. The web call is awaited on that thread, and the message, list reload and
        /// button reset are marshalled back with RunOnUiThread. On success, reloading and clicking
        /// New return the screen to entry mode with a fresh list. A failed result shows the
        /// server's message instead. An exception in the call is swallowed, and the progress dialog
        /// is dismissed either way.
        /// </summary>
        private async void Set_Leave_Information(int Option)
        {
            try
            {
                BO.Result_BO rbo = new BO.Result_BO();

                BO.LT_Holiday_BO bo = new BO.LT_Holiday_BO();

                // Get_User_Object sets operation 1 by default; the caller's code (1 send, 3
                // delete) overrides it here.
                bo = Get_User_Object();
                bo._op = Option;

                Android.App.ProgressDialog progressDia = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");

                try
                {
                    progressDia.Show();
                    new Thread(new ThreadStart(async delegate
                    {
                        try
                        {
                            rbo = await new LT_WebService_Access().Set_LT_Holiday_Info(bo);

                            if (rbo._Result)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    Populate_ListView(1);
                                    btn_new.PerformClick();
                                });
                            }
                            else
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, rbo._Message);
                                });
                            }

                        }
                        catch (Exception) { }

                        progressDia.Dismiss();

                    })).Start();
                }
                catch
                {
                }

            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region ----------------- Button ------------
        /// <summary>
        /// Enters entry mode: clears the name, hides New, and shows Undo and Send. Delete
        /// visibility is left as it was.
        /// </summary>
        private void Button_btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                btn_new.Visibility = Android.Views.ViewStates.Gone;
                btn_undo.Visibility = Android.Views.ViewStates.Visible;
                btn_send.Visibility = Android.Views.ViewStates.Visible;

            }
            catch
            {
            }
        }

        #endregion
        #region ---------------Clear View and Get Method--------------
        /// <summary>
        /// Only the name is cleared; the date is kept so several holidays can be entered against
        /// the same date.
        /// </summary>
        private void Clear_View()
        {
            et_name.Text = "";

        }
        #endregion

        /// <summary>
        /// Copies the trimmed name and date plus the user id and company code into a new holiday
        /// object. A failure part-way returns whatever was filled so far.
        /// </summary>
        private BO.LT_Holiday_BO Get_User_Object()
        {
            BO.LT_Holiday_BO sbo = new BO.LT_Holiday_BO();

            try
            {
                sbo._name = et_name.Text.Trim();
                sbo._date = tv_date.Text.Trim();
                sbo._user_id = _me._uid;

                sbo._c_code = _me._cc;

                sbo._op = 1;
            }
            catch (Exception ex)
            {

            }
            return sbo;
        }
        #region ---- Populate Incomplete List -----
        /// <summary>
        /// Requests the company's holidays with operation 2 on a worker thread and rebinds the
        /// adapter on the UI thread. list_dept is swapped before the UI update, so a null reply
        /// leaves the old adapter shown but makes row clicks fail. The title shows the row count,
        /// for example "Total [12]" for twelve rows. If the call throws, only the progress dialog
        /// is closed.
        /// </summary>
        private async System.Threading.Tasks.Task Populate_ListView(int option)
        {
            Android.App.ProgressDialog progressBar = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                progressBar.Show();
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        BO.LT_Holiday_BO st = new BO.LT_Holiday_BO();
                        st._c_code = _me._cc;
                        st._op = 2;

                        var list = await new LT_WebService_Access().Get_LT_Holiday_Info(st);
                        list_dept = list;

                        this.RunOnUiThread(() =>
                        {
                            try
                            {
                                if (list_dept != null)
                                {
                                    adapter_listview = new Adapter_Listview_Holiday(this,
                                        Resource.Layout.row_listview_holiday, list_dept, 1);
                                    lv_holiday.Adapter = adapter_listview; tv_total_items.Text = "List of Holiday, Total [" + list_dept.Count.ToString() + "]";

                                }
                                lv_holiday.NestedScrollingEnabled = true;

                            }
                            catch (Exception ex)
                            {

                            }
                            progressBar.Dismiss();
                        });
                    }
                    catch (Exception ex)
                    {
                        this.RunOnUiThread(() => progressBar.Dismiss());
                    }
                })).Start();
            }
            catch
            {

            }

        }
        #endregion
    }
}
