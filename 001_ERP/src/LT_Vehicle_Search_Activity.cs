/*
 * Lists vehicle meter readings within a date range and hands the picked one back to the caller as
 * a JSON result. OnCreate reads _from_option before FindViews, which sets the start or end title
 * from it, and then reads the requesting user, the mode and the dates, wires the events and loads
 * the list. Populate_ListView builds a filter from the two date fields, fetches the records on a
 * background thread and binds them to the list on the UI thread. Tapping a row returns that record
 * with Result.Ok and closes the screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Vehicle_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        LT_Adapter_Listview_Vehicle_Single adapter_listview;
        ListView lv_visit;

        TextView tv_fr_date, tv_to_date;

        Button btn_edit;

        string fr_date, to_date;

        /// <summary>
        /// User record from the local database; supplies the login date, the own user id and _cc
        /// for the query.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Vehicle_Search);

            // Must come before FindViews, which chooses the title from it.
            _from_option = Intent.GetIntExtra("_from_option", 1);

            // Create your application here
            FindViews();

            //read from intent
            _option = Intent.GetIntExtra("option", 1);
            // The user passed in as JSON by the caller; its _id is used as the listed user only
            // when option is 1.
            _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");

            HandleEvents();

            Initial_View();

            // Fires Btn_edit_Click, which loads the list a second time after the load in
            // Initial_View.
            btn_edit.PerformClick();
        }

        private void FindViews()
        {            
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.Tv_form_title).Text = "Start Meter Reading";
            if (_from_option == 2)
            {
                FindViewById<TextView>(Resource.Id.Tv_form_title).Text = "End Meter Reading";
            }

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);

            btn_edit = FindViewById<Button>(Resource.Id.btn_vehicle_edit);
            btn_edit.Visibility = ViewStates.Visible;

            lv_visit = FindViewById<ListView>(Resource.Id.listview);

            FindViewById<RelativeLayout>(Resource.Id.headerLayout).RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar));

                var CultureInfo = new CultureInfo("en-US", false);
                CultureInfo.TextInfo.ToTitleCase(
                    FindViewById<TextView>(Resource.Id.Tv_form_title).Text);

            }
            catch (Exception)
            {

            }
        }

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            lv_visit.ItemClick += Lv_curr_user_ItemClick;

            tv_fr_date.Click += (a, c) => {

                ShowDatePickerDialog(tv_fr_date, 1);

            };

            tv_to_date.Click += (a, c) => {
                // Mode 1 targets the from field and mode 2 the to field; UpdateDisplay uses the
                // mode to choose which text to set.
                ShowDatePickerDialog(tv_to_date, 2);
            };
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();

        }

        private void Initial_View()
        {
            try
            {
                // Both ends start at the login date, so the first load covers that single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
               

                Populate_ListView();                

            }
            catch (Exception)
            { }
        }
        //=========================Date====================

        private DatePickerFragment dialog;
        int Option;
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today; otherwise the field text is parsed as the
            // starting date.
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
        public void OnDateSet(DatePicker view, int year,
                              int monthOfYear, int dayOfMonth)
        {
            // Android months are zero-based, hence the +1.
            var selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        void UpdateDisplay(DateTime selectedDate)
        {
            // Mode 1 sets the from date, mode 2 the to date, and any other mode sets both.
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
               
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Vehicle_BO _mbo = new BO.LT_Vehicle_BO();
                // _list_current is the same list that is bound to the adapter, so the row position
                // indexes the tapped record.
                _mbo = _list_current[e.Position];

                // The intent only carries the record back through SetResult; the caller reads
                // "LT_Vehicle_BO" in its OnActivityResult.
                Intent _Intent = new Intent(this, typeof(LT_Vehicle_Entry_Activity));

                _Intent.PutExtra("LT_Vehicle_BO", JsonConvert.SerializeObject(_mbo));

                SetResult(Result.Ok, _Intent);
                this.Finish();

            }
            catch (Exception)
            { }
        }



        private async void Populate_ListView()
        {
            BO.LT_Vehicle_BO _cbo = new BO.LT_Vehicle_BO();
            // The date text is the format string and has no placeholder, so these are just the
            // trimmed field texts.
            _cbo._frd = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
            _cbo._tod = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

            // A from date later than the to date gives a positive day count and stops the search;
            // from one day after the to date gives Days 1 and is rejected, while equal dates give
            // 0 and pass.
            if ((DateTime.Parse(_cbo._frd).Subtract(DateTime.Parse(_cbo._tod)).Days > 0))
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            _cbo._dept = "0";
            _cbo._loc = "0";

            // Option 1 lists the user passed in the intent; every other mode, including 3 from the
            // entry screen, lists the logged-in user.
            if (_option == 1)
            {
                _cbo._suid = _user._id;
            }
            else
            {
                _cbo._suid = _me._uid.ToString();
            }

            _cbo._uid = _me._uid.ToString();
            _cbo._cc = _me._cc.ToString();
            _cbo._ref = "0";
            // _type selects start (1) or end (2) readings. _op 2 and the zero reference,
            // department and location are fixed values for this query.
            _cbo._type = _from_option.ToString();
            _cbo._op = "2";

            var customDialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                customDialog.Show();

                Thread T = new Thread(async delegate ()
                {
                    try
                    {
                        var vTest = await new LT_WebService_Access().Get_Lt_Vehicle_Info(_cbo);

                        // Both fields point to the same returned list.
                        _list_all = vTest;
                        _list_current = _list_all;


                        RunOnUiThread(() =>
                        {

                            try
                            {
                                // The adapter is rebuilt only when the service returned a list; an
                                // empty result shows a "No record found." toast.
                                if (_list_all != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Vehicle_Single(this, Resource.Layout.LT_Vehicle_Record, _list_all, _from_option);

                                    lv_visit.Adapter = adapter_listview;
                                }


                                if (_list_all.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }

                                lv_visit.NestedScrollingEnabled = true;
                            }
                            catch (Exception)
                            { }
                        });

                    }
                    catch (Exception)
                    { }
                    // Closes the loading dialog once the fetch has completed or thrown.
                    customDialog.Dismiss();

                });
                T.Start();
            }
            catch
            { }
        }

        #region ListVie
        /// <summary>
        /// _list_all holds the last fetched result; _list_current is the list that item clicks read
        /// from.
        /// </summary>
        List<BO.LT_Vehicle_BO> _list_all = new List<BO.LT_Vehicle_BO>();
        List<BO.LT_Vehicle_BO> _list_current = new List<BO.LT_Vehicle_BO>();
        BO.LT_User_BO _user = new BO.LT_User_BO();
        /// <summary>
        /// Value of the "option" extra, defaulting to 1; it chooses whose readings are listed.
        /// </summary>
        int _option = 1;
        /// <summary>
        /// 1 for start, 2 for end; it chooses the title, the request _type and the adapter's
        /// display.
        /// </summary>
        int _from_option = 1;
        #endregion
    }
}
