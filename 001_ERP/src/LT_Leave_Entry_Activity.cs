/*
 * Runs a leave entry screen: the user picks a from and to date, Add expands that range into one
 * row per day, and Send submits the days with a reason. Edit opens LT_Leave_Search_Activity and
 * waits for its result. A returned leave has its reason, reference and stored days loaded, so the
 * next Send uses operation 2 instead of 1, and Delete uses 3. _ref_no is the shared state that
 * marks a loaded leave. Initialize_Button and clear_form reset it, along with the list, reason and
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Leave_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region -------- Objects Creations -------
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        Spinner spinner_bill, spinner_category;
        EditText et_reason;

        Button btn_edit, btn_send, btn_delete, btn_undo, btn_add;

        /// <summary>
        /// Empty means the form holds a new leave. Populate_Leave_Info sets it, clear_form empties
        /// it, and Btn_send_Click picks the operation code from it.
        /// </summary>
        string _ref_no = "";
        #endregion
        #region ------------ Variable ------------
        /// <summary>
        /// Tells OnDateSet which field the picker writes to: 1 for from, 2 for to.
        /// </summary>
        private int Option;
        private int _option;
        private DatePickerFragment dialog;
        TextView tv_fr_date, tv_to_date, tv_total;
        ListView lv_leave;
        /// <summary>
        /// Days that will be submitted. Either Btn_add_Click builds them or Populate_Leave_Info
        /// loads them, and Get_XmlString_From_Object serialises them on send.
        /// </summary>
        List<BO.Leave_BO> _list_applied_date = new List<BO.Leave_BO>();
        Adapter_Listview_Leave_Days _lv_adapter;
        #endregion
        /// <summary>
        /// FindViews also calls Initialize_Button, so the buttons and form are reset before
        /// HandleEvents seeds the date fields with the login date.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.lt_leave_entry_activity_layout);

            FindViews();
            HandleEvents();

            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            TextView tv_form_name = FindViewById<TextView>(Resource.Id.tv_form_title);

            tv_form_name.Text = "LEAVE ENTRY";

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_login_user));


            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);
             et_reason = FindViewById<EditText>(Resource.Id.et_lt_la_reason);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_add = FindViewById<Button>(Resource.Id.btn_add_pa);

            lv_leave = FindViewById<ListView>(Resource.Id.lv_leave);

            // Starting state: Edit and Send visible, with the form cleared.
            Initialize_Button();

            RelativeLayout lay_root = FindViewById<RelativeLayout>(Resource.Id.lay_root);
            lay_root.RequestFocus();
            Customize_Theme_Apply();
        }
        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;

            btn_add.Click += Btn_add_Click;

            tv_fr_date.Click += delegate
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };
            tv_to_date.Click += delegate
            {
                ShowDatePickerDialog(tv_to_date, 2);
            };

            // Both dates start at the login date, so pressing Add straight away yields a single
            // day.
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;
        }

        /// <summary>
        /// string.Format receives the field text as its format string, with no placeholders, so it
        /// returns the text itself and the pattern argument has no effect. The text must therefore
        /// be something DateTime.Parse accepts; otherwise the catch shows the yyyy-MM-dd hint.
        /// </summary>
        private void Btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Leave_BO bo = new BO.Leave_BO();

                bo._fr_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

                // Rejects a from date after the to date. From day 10 to day 8 gives 2, which is
                // rejected; equal dates give 0, which is allowed.
                if (DateTime.Parse(bo._fr_date).Subtract(DateTime.Parse(bo._to_date)).Days > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than From date. Please enter valid date.");
                    return;
                }

                int total_days = 0;
                // The loop runs from 0 to total_days inclusive, so from day 8 to day 10 gives a
                // difference of 2 and three rows.
                total_days = DateTime.Parse(bo._to_date).Subtract(DateTime.Parse(bo._fr_date)).Days;

                // Replaces any previously loaded days. _ref_no is not touched, so after a leave
                // has been loaded, re-adding days still sends as operation 2.
                _list_applied_date = new List<BO.Leave_BO>();

                DateTime result;
                result = default(DateTime);
                result = DateTime.Parse(bo._fr_date);

                for (var i = 0; i <= total_days; i++)
                {
                    bo = new BO.Leave_BO();

                    bo._date = result.AddDays(i).ToString("yyyy-MM-dd");
                    // Holds the English weekday name, such as "Monday", shown in each row.
                    bo._day = result.AddDays(i).DayOfWeek.ToString();

                    _list_applied_date.Add(bo);
                }
                _lv_adapter = new Adapter_Listview_Leave_Days(this, Resource.Layout.row_listview_entry_1, _list_applied_date, 1);
                lv_leave.Adapter = _lv_adapter;

                tv_total.Text = "Total Days : " + _list_applied_date.Count.ToString();
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Please enter valid date like yyyy-MM-dd.");
            }
        }
        private void Initial_View()
        {


        }

        #region ----- Customize Theme -----
        /// <summary>
        /// Applies the stored theme only when a theme record exists with a non-empty app name. A
        /// colour string that ParseColor cannot read throws and is swallowed, leaving the bar's
        /// default colour.
        /// </summary>
        public  void Customize_Theme_Apply()
        {
            try
            {
                DataBase dbc = new DataBase();

                BO.Theme_BO bo = new BO.Theme_BO();

                bo = dbc.Theme_BO_Select();

                if (bo != null && bo._app_name != "")
                {
                    MyTheme myTheme = new MyTheme();
                    myTheme.Set_Top_Window_Color(this);

                    FindViewById<LinearLayout>(Resource.Id.lay_actionbar).SetBackgroundColor(Android.Graphics.Color.ParseColor(bo._bottom_color));

                }
            }
            catch (System.Exception ex)
            {

            }
        }
        #endregion
        #region ----------- Dialog creation for Date , Time ---------
        /// <summary>
        /// Records which field is being edited before showing the picker. The picker opens on that
        /// field's date, or today if the field is blank.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker reports months from 0, hence the +1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        /// <summary>
        /// Writes the chosen date as yyyy-MM-dd into the field chosen by Option; any value other
        /// than 1 or 2 writes both fields.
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
        #region ----------- Button Click -----------
        #region ----------- Send and Delete Pass ---------
        /// <summary>
        /// The form is checked inside Set_Leave_Information, after the user confirms. A non-empty
        /// _ref_no means a loaded leave, so operation 2 is sent; otherwise operation 1 is sent.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                //ConfirmationMessage
                var ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                Android.Widget.Button btnYes = ad.FindViewById<Android.Widget.Button>(Resource.Id.btnPopUpYes);
                Android.Widget.Button btnNo = ad.FindViewById<Android.Widget.Button>(Resource.Id.btnPopUpNo);

                btnYes.Click += (a, c) =>
                {
                    ad.Dismiss();
                    int option = 1;
                    if (_ref_no != "")
                    {
                        option = 2;
                    }
                    Set_Leave_Information(option);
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
        /// Sends operation 3 with the current _ref_no. Delete becomes visible only after a search
        /// result has been loaded.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {

                //ConfirmationMessage
                var ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to delete ?").Create();
                ad.Show();
                Android.Widget.Button btnYes = ad.FindViewById<Android.Widget.Button>(Resource.Id.btnPopUpYes);
                Android.Widget.Button btnNo = ad.FindViewById<Android.Widget.Button>(Resource.Id.btnPopUpNo);

                btnYes.Click += (a, c) =>
                {
                    ad.Dismiss();
                    Set_Leave_Information(3);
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
        #endregion
        #region ------ Search -------
        /// <summary>
        /// Passes the user id as JSON, with option 1 and both dates set to the login date, to the
        /// search screen. Request code 1 is what OnActivityResult matches.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO bbo = new BO.LT_User_BO();
                bbo._id = _me._uid;

                Intent inte = new Intent(this, typeof(LT_Leave_Search_Activity));
                inte.PutExtra("LT_User_BO", JsonConvert.SerializeObject(bbo));
                inte.PutExtra("option", 1);

                inte.PutExtra("fr_date", _me._login_date);
                inte.PutExtra("to_date", _me._login_date);


                this.StartActivityForResult(inte, 1);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Resets to the Edit and Send state and clears the form, including _ref_no, so the next
        /// Send creates a new leave.
        /// </summary>
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }

        /// <summary>
        /// Reacts only to request code 1 with an OK result. The form is cleared first, Undo and
        /// Delete are shown on top of Edit and Send, and then the returned leave is loaded. A
        /// missing or unreadable Leave_BO extra is swallowed.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    Initialize_Button();

                    BO.Leave_BO _cbo = JsonConvert.DeserializeObject<BO.Leave_BO>(data.GetStringExtra("Leave_BO"));

                    btn_undo.Visibility = Android.Views.ViewStates.Visible;
                    btn_delete.Visibility = Android.Views.ViewStates.Visible;

                    Populate_Leave_Info(_cbo);
                }

            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        #endregion
        /// <summary>
        /// The date range check uses the current date fields, which are also sent with the query.
        /// Operation "1", department and location "0", and the user as both user ids make up the
        /// query, together with the returned reference. The reason and _ref_no are set at once,
        /// before the fetch. The day list is replaced only when the background call returns a
        /// non-null list.
        /// </summary>
        private void Populate_Leave_Info(BO.Leave_BO _cbo)
        {
            try
            {
                BO.Leave_BO bo = new BO.Leave_BO();

                bo._fr_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

                if (DateTime.Parse(bo._fr_date).Subtract(DateTime.Parse(bo._to_date)).Days > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                    return;
                }
                bo._dpt = "0";
                bo._loc = "0";
                bo._suid = _me._uid.ToString();
                bo._uid = _me._uid.ToString();
                bo._cc =_me._cc.ToString();
                bo._ref = _cbo._ref;
                bo._op = "1";

                et_reason.Text = _cbo._reason;

                _ref_no = _cbo._ref;

             

                Android.App.ProgressDialog progressBar = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    progressBar.Show();
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            List<BO.Leave_BO> _list_all = new List<BO.Leave_BO>();

                            var list = await new LT_WebService_Access().Get_LT_Leave_Info(bo);
                            _list_all = list;


                            this.RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (_list_all != null)
                                    {
                                        _list_applied_date = _list_all;
                                        _lv_adapter = new Adapter_Listview_Leave_Days(this, Resource.Layout.row_listview_entry_1, _list_all, 1);
                                        lv_leave.Adapter = _lv_adapter;
                                        tv_total.Text = "Total Days : " + _list_all.Count.ToString();
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            });
                        }
                        catch (Exception ex)
                        {

                        }
                        progressBar.Dismiss();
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

        /// <summary>
        /// Empties the total, reference, reason and day list, then detaches the adapter. Because
        /// everything sits in one try, an exception stops the remaining steps.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_total.Text = "Total Days : 0";
                _ref_no = "";
                et_reason.Text = "";
                _list_applied_date.Clear();
                _lv_adapter.NotifyDataSetChanged();
                lv_leave.Adapter = null;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Builds a one-column table with one Applied_Date row per day (three days give three rows)
        /// and returns its XML. Rows.Add(1) creates a row whose value is overwritten straight away.
        /// An empty list yields a table with no rows, which Set_Leave_Information checks against
        /// MyStatic_Class.Default_Xml_String.
        /// </summary>
        private string Get_XmlString_From_Object()
        {
            DataTable dt = new DataTable();

            dt.Columns.Add(new DataColumn("Applied_Date"));

            int no = 0;

            foreach (var item in _list_applied_date)
            {
                dt.Rows.Add(1);

                dt.Rows[no]["Applied_Date"] = item._date;

                no++;
            }

            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }

        /// <summary>
        /// Builds the request first, then returns early with a message if the reason is blank or no
        /// dates were added. The web call runs on a worker thread and returns before the request
        /// finishes. On success, Initialize_Button clears the form and _ref_no; on failure, the
        /// server's message is shown and the form is kept.
        /// </summary>
        private async void Set_Leave_Information(int Option)
        {
            try
            {
                BO.Leave_BO bo = new BO.Leave_BO();

                bo._ref = _ref_no;
                bo._reason = et_reason.Text.Trim();

               
                bo._uid = _me._uid;
                bo._cc = _me._cc.ToString();


                bo._op = Option.ToString();
                bo._xml_str = Get_XmlString_From_Object();


                #region ---------Blank Validation--------
                if (et_reason.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter reason for leave.");
                    return;
                }

                if (bo._xml_str == MyStatic_Class.Default_Xml_String || bo._xml_str == null)
                {
                    new MyMessageForm().Information_Message(this, "Please add applied dates.");
                    return;
                }
                #endregion

                BO.Result_BO rbo = new BO.Result_BO();

                Android.App.ProgressDialog progressDia = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");

                try
                {
                    progressDia.Show();
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            rbo = await new LT_WebService_Access().Set_LT_Leave_Info(bo);

                            if (rbo._Result)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    Initialize_Button();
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

        #region ------------- Button Style --------
        /// <summary>
        /// Hides the four action buttons but not Add, then clears the form.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = Android.Views.ViewStates.Gone;
            btn_delete.Visibility = Android.Views.ViewStates.Gone;
            btn_send.Visibility = Android.Views.ViewStates.Gone;
            btn_edit.Visibility = Android.Views.ViewStates.Gone;

            clear_form();
        }
        /// <summary>
        /// clear_form runs twice here, once through Invisible_All_Button; the second call finds the
        /// form already empty.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;

            clear_form();
        }
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;

            clear_form();
        }
        /// <summary>
        /// Unlike the other button states, this one does not clear the form, so loaded leave data
        /// stays visible.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = Android.Views.ViewStates.Visible;
            btn_edit.Visibility = Android.Views.ViewStates.Visible;
            btn_delete.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;
        }
        #endregion
    }
}
