/*
 * Shows a one-day activity summary for one user, who arrives as JSON in the intent along with a
 * start date and an option flag. OnCreate reads the extras. FindViews then binds the controls and
 * loads the signed-in user's own record into _me from the local database. Initial_View fills the
 * profile header and starts Load_Dashboard, and HandleEvents wires up the clicks. Load_Dashboard
 * fetches the summary from the web service on a worker thread, keeps the first result in
 * _dashboard_bo and writes it into the cards on the UI thread. Each card's click handler reads
 * _dashboard_bo to choose between a "not found" message and a detail screen for the date shown in
 * tv_date. A notification panel, hidden when viewing one's own dashboard, sends a typed message to
 * the viewed user after a Yes/No confirmation.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using BO;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Globalization;
using System.Data;

namespace ERP
{
    /// <summary>
    /// Listing Orientation, KeyboardHidden and ScreenSize in ConfigurationChanges lets the activity
    /// handle rotation and keyboard changes itself instead of being recreated. OnCreate does not
    /// run again, so the loaded dashboard and the date the user picked survive a rotation.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Dashboard_Single_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region "Control Identification"

        /// <summary>
        /// Tappable cards. Each card's handler in HandleEvents checks the matching value in
        /// _dashboard_bo before it opens a detail screen.
        /// </summary>
        private AndroidX.CardView.Widget.CardView
        cv_location, cv_gps_off,
        cv_attendance_in, cv_attendance_out, cv_visit, cv_collection, cv_bill,
        cv_traveling, cv_tour, cv_mytask_done, cv_mytask_pending,
        cv_assign_task_done, cv_assign_task_pending,
        cv_history_view, cv_history_map;
        
        /// <summary>
        /// Value labels. Load_Dashboard fills them from _dashboard_bo. tv_name, tv_desig, tv_dept
        /// and tv_loc are filled once from _user in Initial_View.
        /// </summary>
        private TextView
        tv_last_address, tv_last_time, tv_gps_off,
        tv_attendance_intime, tv_attendance_inaddress, tv_attendance_outtime, tv_attendance_outaddress,
        tv_visit, tv_collection, tv_no_of_bill, tv_bill_amt,
        tv_no_of_traveling, tv_traveling_amt, tv_tour,
        tv_mytask_done, tv_mytask_pending,
        tv_assign_task_done, tv_assign_task_pending,
        tv_found, tv_total_loc, tv_found_map, tv_total_loc_map,
        tv_name, tv_desig, tv_dept, tv_loc;
        /// <summary>
        /// Profile photo. Initial_View loads it through ImageHelper from a URL built from the
        /// viewed user's id and company code.
        /// </summary>
        private FFImageLoading.Views.ImageViewAsync img_view_user;
        private Button btn_search;
        /// <summary>
        /// The selected day as yyyy-MM-dd text. This text is the single source of the date for
        /// every load and every drill-down; from and to date are always both set to it.
        /// </summary>
        private TextView tv_date;
        /// <summary>
        /// Records which date control opened the picker, so UpdateDisplay knows where to write the
        /// result. It is set in ShowDatePickerDialog just before the dialog shows. This screen only
        /// passes 1.
        /// </summary>
        private int Option;
        /// <summary>
        /// The current picker fragment. A new one is created each time ShowDatePickerDialog runs.
        /// </summary>
        private DatePickerFragment dialog;
        /// <summary>
        /// Container for the notification text box and Send button. Initial_View hides it when the
        /// viewed user is the signed-in user.
        /// </summary>
        private LinearLayout layout_notification;
        private Button btn_send;
        private EditText et_notification;
        private LT_Adapter_Listview_Address adapter_listview;
        #endregion

        #region "Variable Identification"
        /// <summary>
        /// The signed-in user's own record, replaced in FindViews from the local database. Its _uid
        /// and _cc go into every request this screen makes.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// The user whose dashboard is shown, replaced in OnCreate from the "LT_User_BO" intent
        /// extra. When _option is "1" its _id is used as the subject of queries.
        /// </summary>
        BO.LT_User_BO _user = new BO.LT_User_BO();
        /// <summary>
        /// fr_date seeds tv_date. _option decides whose data is queried: "1" means drill down into
        /// _user, and any other value means the signed-in user's own info.
        /// </summary>
        string fr_date, to_date, _option = "";
        /// <summary>
        /// The most recently loaded summary. It starts as an empty instance and is replaced only
        /// when a load returns at least one item. Every card click handler reads it, so clicks
        /// before the first load finishes see the initial values.
        /// </summary>
        BO.LT_Dashboard_Single_BO _dashboard_bo = new BO.LT_Dashboard_Single_BO();
        #endregion

        #region "Control Event Identification"
        /// <summary>
        /// Reads the intent extras before any view work, because FindViews uses fr_date and
        /// Initial_View uses _user and _option.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The platform action bar is hidden; the layout's own layout_actionbar and tbTitle act
            // as the title bar.
            this.ActionBar.Hide(); base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_dashboard_single);

            //Fetch Data From Intent
            _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            // All three values come from the starting intent; a missing extra leaves the field
            // null.
            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");
            _option = Intent.GetStringExtra("option");

            // The order matters. Initial_View needs the views and _me set by FindViews, and
            // HandleEvents needs every control found. Load_Dashboard runs its network call on a
            // separate thread, so it can start before the handlers are attached.
            FindViews();
            Initial_View();
            HandleEvents();
        }
        /// <summary>
        /// Binds every control field to its layout id and loads _me. An exception anywhere in the
        /// outer try stops the remaining lookups without any message. Fields after that point stay
        /// null, and the first null control then throws in HandleEvents, which stops wiring the
        /// rest.
        /// </summary>
        void FindViews()
        {
            try
            {
                // _me is loaded here rather than in OnCreate, but it must be in place before
                // Initial_View compares ids and builds the image URL.
                _me = new DataBase().LT_User_Own_Info_Select();

                FindViewById<TextView>(Resource.Id.tbTitle).Text = "DASHBOARD SINGLE";

                layout_notification = FindViewById<LinearLayout>(Resource.Id.layout_notification);
                et_notification = FindViewById<EditText>(Resource.Id.et_notification);
                et_notification.Hint = "Write notification by english or your own language";

                tv_date = FindViewById<TextView>(Resource.Id.dtp_date);
                // The screen opens on the start date passed in; the to_date extra is not shown.
                tv_date.Text = fr_date;

                btn_search = FindViewById<Button>(Resource.Id.Search_Button);
                btn_send = FindViewById<Button>(Resource.Id.Send_Button);

                tv_name = FindViewById<TextView>(Resource.Id.tv_name);
                tv_desig = FindViewById<TextView>(Resource.Id.tv_desig);
                tv_dept = FindViewById<TextView>(Resource.Id.tv_dept);
                tv_loc = FindViewById<TextView>(Resource.Id.tv_loc);

                //Card Id Identify
                img_view_user = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_view_user);

                cv_location = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_location);
                cv_gps_off = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_gps_off);

                cv_history_view = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_history_view);
                cv_history_map = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_history_map);

                cv_attendance_in = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_attendance_in);
                cv_attendance_out = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_attendance_out);
                cv_visit = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_visit);
                cv_collection = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_collection);
                cv_bill = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_bill);
                cv_traveling = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_traveling);
                cv_tour = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_tour);
                cv_mytask_done = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_mytask_done);
                cv_mytask_pending = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_mytask_pending);
                cv_assign_task_done = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_assign_task_done);
                cv_assign_task_pending = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_assign_task_pending);

                //Text View Id Identify
                tv_last_address = FindViewById<TextView>(Resource.Id.tv_last_address);
                tv_last_time = FindViewById<TextView>(Resource.Id.tv_last_time);

                tv_found = FindViewById<TextView>(Resource.Id.tv_found);
                tv_total_loc = FindViewById<TextView>(Resource.Id.tv_total_loc);

                tv_found_map = FindViewById<TextView>(Resource.Id.tv_found_map);
                tv_total_loc_map = FindViewById<TextView>(Resource.Id.tv_total_loc_map);

                tv_gps_off = FindViewById<TextView>(Resource.Id.tv_gps_off);

                tv_attendance_intime = FindViewById<TextView>(Resource.Id.tv_attendance_intime);
                tv_attendance_inaddress = FindViewById<TextView>(Resource.Id.tv_attendance_inaddress);


                tv_attendance_outtime = FindViewById<TextView>(Resource.Id.tv_attendance_outtime);
                tv_attendance_outaddress = FindViewById<TextView>(Resource.Id.tv_attendance_outaddress);

                tv_visit = FindViewById<TextView>(Resource.Id.tv_visit);
                tv_collection = FindViewById<TextView>(Resource.Id.tv_collection);
                tv_no_of_bill = FindViewById<TextView>(Resource.Id.tv_no_of_bill);
                tv_bill_amt = FindViewById<TextView>(Resource.Id.tv_bill_amt);
                tv_no_of_traveling = FindViewById<TextView>(Resource.Id.tv_no_of_traveling);
                tv_tour = FindViewById<TextView>(Resource.Id.tv_tour);
                tv_traveling_amt = FindViewById<TextView>(Resource.Id.tv_traveling_amt);

                tv_mytask_done = FindViewById<TextView>(Resource.Id.tv_mytask_done);
                tv_mytask_pending = FindViewById<TextView>(Resource.Id.tv_mytask_pending);

                tv_assign_task_done = FindViewById<TextView>(Resource.Id.tv_assign_task_done);
                tv_assign_task_pending = FindViewById<TextView>(Resource.Id.tv_assign_task_pending);

                // Theme setup has its own try, so a failure there does not skip anything already
                // bound above it.
                try
                {
                    MyTheme _myTheme = new MyTheme();
                    LinearLayout layout_actionbar = FindViewById<LinearLayout>(Resource.Id.layout_actionbar);
                    // Colours the custom title bar through MyTheme.
                    _myTheme.Set_Actionbar_Background_Color(layout_actionbar);
                    TextView tbTitle = FindViewById<TextView>(Resource.Id.tbTitle);
                    CultureInfo CI = new CultureInfo("en-US", false);
                    string sString = tbTitle.Text;
                    sString = CI.TextInfo.ToTitleCase(sString);
                }
                catch (Exception ex_theme)
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Attaches one handler per control. The handlers read state, such as tv_date and
        /// _dashboard_bo, when they fire, not when they are attached.
        /// </summary>
        void HandleEvents()
        {
            try
            {
                // Tapping the date opens the picker with option 1, which makes UpdateDisplay write
                // the chosen day back into tv_date.
                tv_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_date, 1);
                };

                // Search reloads the dashboard for whatever date tv_date now shows; picking a date
                // alone does not reload.
                btn_search.Click += Search_Button_Click;
                btn_send.Click += Btn_send_Click;

                cv_location.Click += Cv_location_Click;
                cv_gps_off.Click += Cv_GPSOFF_Click;

                cv_history_view.Click += Cv_History_View_Click;
                cv_history_map.Click += Cv_History_Map_Click;

                cv_attendance_in.Click += cv_attendance_in_Click;
                cv_attendance_out.Click += cv_attendance_out_Click;
                cv_visit.Click += cv_visit_Click;
                cv_collection.Click += cv_collection_Click;
                cv_bill.Click += cv_Bill_Click;
                cv_traveling.Click += cv_Traveling_Click;
                cv_tour.Click += cv_tour_Click;
                cv_mytask_done.Click += cv_mytask_done_Click;
                cv_mytask_pending.Click += cv_mytask_pending_Click;
                cv_assign_task_done.Click += cv_assign_task_done_Click;
                cv_assign_task_pending.Click += cv_assign_task_pending_Click;
            }
            catch (Exception ex_events)
            {
            }
        }
        /// <summary>
        /// Fills the profile header from _user, loads the photo and starts the first dashboard
        /// load. Any exception skips the rest of these steps without any message.
        /// </summary>
        void Initial_View()
        {
            try
            {
                // There is no point notifying oneself, so the panel is removed when the viewed
                // user's id equals the signed-in user's id.
                if (_user._id == _me._uid)
                {
                    layout_notification.Visibility = ViewStates.Gone;
                }

                tv_name.Text = _user._nm;
                tv_desig.Text = _user._des;
                tv_dept.Text = _user._dept;
                tv_loc.Text = _user._loc;

                // The photo URL is built from the viewed user's id and the signed-in user's
                // company code.
                string _image_path = new MyCommon_BLL().Get_User_Image_URL_UserId(_user._id, _me._cc);
                ImageHelper _imageHelper = new ImageHelper();
                _imageHelper.Load_Image(_image_path, img_view_user);

                // The first load uses the date set from fr_date in FindViews.
                Load_Dashboard();
            }
            catch (Exception ex_initial_view)
            {
            }
        }
        /// <summary>
        /// Asks for confirmation before sending. The Yes and No buttons are looked up on the dialog
        /// after Show, once its content view exists, and each one dismisses the dialog.
        /// </summary>
        private void Btn_send_Click(object sender, System.EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send notification ?").Create();
                ad.Show();

                ad.FindViewById<Button>(Resource.Id.Yes_Button).Click += delegate
                {
                    ad.Dismiss();
                    // Passes 1 as the notification operation code; Set_Notification stores it in
                    // _op as text.
                    int o = 1;
                    Set_Notification(o);
                };

                ad.FindViewById<Button>(Resource.Id.No_Button).Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex_send)
            {
            }
        }
        /// <summary>
        /// Reloads the summary for the current tv_date. Load_Dashboard already catches its own
        /// errors, so this catch only guards the call itself.
        /// </summary>
        void Search_Button_Click(object sender, System.EventArgs e)
        {
            try
            {
                Load_Dashboard();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Opens the map screen at the last known location. It uses the lat and lng from the most
        /// recent load, with no check for an empty value.
        /// </summary>
        private void Cv_location_Click(object sender, System.EventArgs e)
        {
            try
            {
                Intent myIntent = new Intent(this, typeof(LT_Location_From_LatLng_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("lat", _dashboard_bo._lat_loc);
                myIntent.PutExtra("lng", _dashboard_bo._lng_loc);
                this.StartActivity(myIntent);
            }
            catch (Exception ex_cv_location)
            {
            }
        }
        /// <summary>
        /// A _gps_off count of "0" means nothing to show, so only a message appears. Otherwise the
        /// shared report screen opens for the single day in tv_date.
        /// </summary>
        private void Cv_GPSOFF_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._gps_off == "0")
                {
                    new MyMessageForm().Information_Message(this, "GPS Off information is not found.");
                    return;
                }

                Intent myIntent = new Intent(this, typeof(LT_Attendance_UI_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("fr_date", tv_date.Text);
                myIntent.PutExtra("to_date", tv_date.Text);
                // The option string selects which report LT_Attendance_UI_Activity shows; the
                // other report cards below pass their own enum names the same way.
                myIntent.PutExtra("option", MyEnum.LT_Activity_Options.location_service_off.ToString());
                this.StartActivity(myIntent);
            }
            catch (Exception ex_cv_GPS)
            {
            }
        }        
        /// <summary>
        /// Opens the location history list for the day. A fresh LT_User_BO is built so the payload
        /// carries only the id, name, the fields copied here, the day in _fn and _st, and _op 2. It
        /// is not the full _user object.
        /// </summary>
        private void Cv_History_View_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A total location count of "0" stops the navigation with a message. The map
                // handler below uses the same check.
                if (_dashboard_bo._total_loc == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }

                LT_User_BO user = new LT_User_BO();
                user._id = _user._id;
                user._nm = _user._nm;
                user._dtn = _user._dtn;
                user._dgn = _user._dgn;
                user._ln = _user._ln;
                user._fn = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                user._st = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                user._op = 2;

                Intent myIntent = new Intent(this, typeof(LT_Location_History_Single_UI_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(user));
                this.StartActivity(myIntent);
            }
            catch (Exception ex_his_view)
            {
            }
        }
        /// <summary>
        /// Same payload and the same "0" check as the history list handler above, but it opens the
        /// pin-history map screen instead.
        /// </summary>
        private void Cv_History_Map_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._total_loc == "0")
                {
                    new MyMessageForm().Information_Message(this, "No record found.");
                    return;
                }

                LT_User_BO user = new LT_User_BO();
                user._id = _user._id;
                user._nm = _user._nm;
                user._dtn = _user._dtn;
                user._dgn = _user._dgn;
                user._ln = _user._ln;
                user._fn = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                user._st = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                user._op = 2;

                Intent myIntent = new Intent(this, typeof(LT_Location_PinHistory_On_Map_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(user));
                this.StartActivity(myIntent);
            }
            catch (Exception ex_his_map)
            {
            }
        }        
        /// <summary>
        /// An empty in-time marks a day with no attendance IN; Load_Dashboard shows "Not Found" in
        /// that case. Otherwise the map opens at the IN punch coordinates.
        /// </summary>
        private void cv_attendance_in_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._att_in_time == "")
                {
                    new MyMessageForm().Information_Message(this, "Attendance IN is not found.");
                    return;
                }

                Intent myIntent = new Intent(this, typeof(LT_Location_From_LatLng_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("lat", _dashboard_bo._lat_in);
                myIntent.PutExtra("lng", _dashboard_bo._lng_in);
                this.StartActivity(myIntent);
            }
             
                catch (Exception ex_att_indeparture)
                {
            }
        }
        /// <summary>
        /// Mirrors the IN handler, using the out-time and the OUT punch coordinates.
        /// </summary>
        private void cv_attendance_out_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._att_out_time == "")
                {
                    new MyMessageForm().Information_Message(this, "Attendance OUT is not found.");
                    return;
                }

                Intent myIntent = new Intent(this, typeof(LT_Location_From_LatLng_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("lat", _dashboard_bo._lat_out);
                myIntent.PutExtra("lng", _dashboard_bo._lng_out);
                this.StartActivity(myIntent);
            }
            
             catch (Exception ex_out_arrival)
            {
            }
        }
        /// <summary>
        /// A visit count of "0" blocks navigation. Otherwise the visit report opens with from and
        /// to both set to the single day in tv_date.
        /// </summary>
        private void cv_visit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._no_of_visit == "0")
                {
                    new MyMessageForm().Information_Message(this, "Customer visit is not found.");
                    return;
                }

                Intent myIntent = new Intent(this, typeof(LT_Attendance_UI_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("fr_date", tv_date.Text);
                myIntent.PutExtra("to_date", tv_date.Text);
                myIntent.PutExtra("option", MyEnum.LT_Activity_Options.visit_report.ToString());
                this.StartActivity(myIntent);
            }
            
                 catch (Exception ex_view)
                {
            }
        }
        /// <summary>
        /// The check compares the raw amount text with "0". An amount the service sends in another
        /// form, such as "0.00", passes the check and opens the report.
        /// </summary>
        private void cv_collection_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._coll_amt == "0")
                {
                    new MyMessageForm().Information_Message(this, "Collection record is not found.");
                    return;
                }

                Intent myIntent = new Intent(this, typeof(LT_Attendance_UI_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("fr_date", tv_date.Text);
                myIntent.PutExtra("to_date", tv_date.Text);
                myIntent.PutExtra("option", MyEnum.LT_Activity_Options.collection_report.ToString());
                this.StartActivity(myIntent);
            }
             
            catch (Exception ex_collection)
            {
            }
        }
        /// <summary>
        /// Opens the bill report for the day unless the bill count is "0".
        /// </summary>
        private void cv_Bill_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._no_of_bill == "0")
                {
                    new MyMessageForm().Information_Message(this, "Bill record is not found.");
                    return;
                }

                Intent myIntent = new Intent(this, typeof(LT_Attendance_UI_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("fr_date", tv_date.Text);
                myIntent.PutExtra("to_date", tv_date.Text);
                myIntent.PutExtra("option", MyEnum.LT_Activity_Options.bill_report.ToString());
                this.StartActivity(myIntent);
            }
             catch (Exception ex_bill)
            {
            }
        }
        /// <summary>
        /// Opens the travel report for the day unless the travel count is "0".
        /// </summary>
        private void cv_Traveling_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._no_of_tra == "0")
                {
                    new MyMessageForm().Information_Message(this, "Traveling record is not found.");
                    return;
                }

                Intent myIntent = new Intent(this, typeof(LT_Attendance_UI_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("fr_date", tv_date.Text);
                myIntent.PutExtra("to_date", tv_date.Text);
                myIntent.PutExtra("option", MyEnum.LT_Activity_Options.travellling.ToString());
                this.StartActivity(myIntent);
            }
             catch (Exception ex_travle)
            {
            }
        }
        /// <summary>
        /// Opens the tour report for the day unless the tour count is "0".
        /// </summary>
        private void cv_tour_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._tour == "0")
                {
                    new MyMessageForm().Information_Message(this, "Tour record is not found.");
                    return;
                }

                Intent myIntent = new Intent(this, typeof(LT_Attendance_UI_Activity));
                myIntent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_user));
                myIntent.PutExtra("fr_date", tv_date.Text);
                myIntent.PutExtra("to_date", tv_date.Text);
                myIntent.PutExtra("option", MyEnum.LT_Activity_Options.tour_report.ToString());
                this.StartActivity(myIntent);
            }
             catch (Exception ex_tour)
            {
            }
        }
        /// <summary>
        /// Opens the task list for tasks the subject completed that day. The request is a
        /// serialized LT_Report_BO, not the user object the other cards send.
        /// </summary>
        private void cv_mytask_done_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._mytask_done == "0")
                {
                    new MyMessageForm().Information_Message(this, "My task done record is not found.");
                    return;
                }

                BO.LT_Report_BO _report = new BO.LT_Report_BO();
                _report._from_date = tv_date.Text;
                _report._to_date = tv_date.Text;
                // Department and location are both sent as "0", the same values Load_Dashboard
                // uses for its own query.
                _report._dept_code = "0";
                _report._loc_code = "0";
                
                if(_option == "1")  //Drill down
                {
                    _report._sub_user_id = _user._id;
                }
                else   // Own Info
                {
                    _report._sub_user_id = _me._uid.ToString();
                }

                // _user_id is always the signed-in user; only _sub_user_id switches between the
                // viewed user and oneself, following _option.
                _report._user_id = _me._uid.ToString();
                _report._cc = _me._cc.ToString();
                // The four task handlers differ only in three values. _option is 6 with task_done
                // or 7 with task_pending, and _op1 is task_single_own for my tasks or
                // task_single_assign for assigned tasks.
                _report._option = 6;
                _report._op1 = MyEnum.LT_Activity_Options.task_single_own.ToString();
                _report._op2 = MyEnum.LT_Activity_Options.task_done.ToString();

                Intent myIntent = new Intent(this, typeof(LT_Dashboard_Task_Activity));
                myIntent.PutExtra("LT_Report_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_report));
                this.StartActivity(myIntent);
            }
             catch (Exception ex_mytask_done)
            {
            }
        }
        /// <summary>
        /// Same request as the done handler, but with _option 7 and task_pending, giving the
        /// subject's own pending tasks.
        /// </summary>
        private void cv_mytask_pending_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._mytask_pending == "0")
                {
                    new MyMessageForm().Information_Message(this, "My task pending record is not found.");
                    return;
                }

                BO.LT_Report_BO _report = new BO.LT_Report_BO();
                _report._from_date = tv_date.Text;
                _report._to_date = tv_date.Text;
                _report._dept_code = "0";
                _report._loc_code = "0";
                
                 if(_option == "1")      //Drill down
                {
                    _report._sub_user_id = _user._id;
                }
                else   // Own Info
                {
                    _report._sub_user_id = _me._uid.ToString();
                }

                _report._user_id = _me._uid.ToString();
                _report._cc = _me._cc.ToString();
                _report._option = 7;
                _report._op1 = MyEnum.LT_Activity_Options.task_single_own.ToString();
                _report._op2 = MyEnum.LT_Activity_Options.task_pending.ToString();


                Intent myIntent = new Intent(this, typeof(LT_Dashboard_Task_Activity));
                myIntent.PutExtra("LT_Report_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_report));
                this.StartActivity(myIntent);
            }
             catch (Exception ex_mytask_pending)
            {
            }
        }
        /// <summary>
        /// Assigned-task counterpart of the my-task done handler: _option 6 with
        /// task_single_assign.
        /// </summary>
        private void cv_assign_task_done_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._asstask_done == "0")
                {
                    new MyMessageForm().Information_Message(this, "Task assign done record is not found.");
                    return;
                }

                BO.LT_Report_BO _report = new BO.LT_Report_BO();
                _report._from_date = tv_date.Text;
                _report._to_date = tv_date.Text;
                _report._dept_code = "0";
                _report._loc_code = "0";
               
                if(_option == "1")    //Drill down
                {
                    _report._sub_user_id = _user._id;
                }
                else   // Own Info
                {
                    _report._sub_user_id = _me._uid.ToString();
                }

                _report._user_id = _me._uid.ToString();
                _report._cc = _me._cc.ToString();
                _report._option = 6;
                _report._op1 = MyEnum.LT_Activity_Options.task_single_assign.ToString();
                _report._op2 = MyEnum.LT_Activity_Options.task_done.ToString();

                Intent myIntent = new Intent(this, typeof(LT_Dashboard_Task_Activity));
                myIntent.PutExtra("LT_Report_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_report));
                this.StartActivity(myIntent);
            }
             catch (Exception ex_assign_task_done)
            {
            }
        }
        /// <summary>
        /// Assigned-task counterpart of the my-task pending handler: _option 7 with
        /// task_single_assign and task_pending.
        /// </summary>
        private void cv_assign_task_pending_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_dashboard_bo._asstask_pending == "0")
                {
                    new MyMessageForm().Information_Message(this, "Task assign pending record is not found.");
                    return;
                }

                BO.LT_Report_BO _report = new BO.LT_Report_BO();
                _report._from_date = tv_date.Text;
                _report._to_date = tv_date.Text;
                _report._dept_code = "0";
                _report._loc_code = "0";

                if(_option == "1")     //Drill down
                {
                    _report._sub_user_id = _user._id;
                }
                else   // Own Info
                {
                    _report._sub_user_id = _me._uid.ToString();
                }

                _report._user_id = _me._uid.ToString();
                _report._cc = _me._cc.ToString();
                _report._option = 7;
                _report._op1 = MyEnum.LT_Activity_Options.task_single_assign.ToString();
                _report._op2 = MyEnum.LT_Activity_Options.task_pending.ToString();


                Intent myIntent = new Intent(this, typeof(LT_Dashboard_Task_Activity));
                myIntent.PutExtra("LT_Report_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_report));
                this.StartActivity(myIntent);
            }
             catch (Exception ex_assign_task_pending)
            {
            }
        }
        #endregion

        #region "Notification"
        /// <summary>
        /// Validates and sends one notification. It checks, in order, for an internet connection, a
        /// message of at least 4 characters after trimming, and a recipient list that differs from
        /// the default XML. Each failed check shows a message and stops. For example, "  Hi  "
        /// trims to 2 characters and is rejected, while " Hello " trims to 5 and is sent. The
        /// service's _Result flag decides whether its _Message appears as a success or as
        /// information.
        /// </summary>
        async void Set_Notification(int Option)
        {
            try
            {
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }

                if (et_notification.Text.Trim().Length < 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter notification. Length minimum 4 character.");
                    return;
                }

                BO.LT_Notification_BO _notification = new BO.LT_Notification_BO();
                // The sender's id and company code come from _me; the recipient is carried only
                // inside _xml.
                _notification._uid = _me._uid.ToString();
                _notification._cc = _me._cc.ToString();
                _notification._xml = Get_Xml_String();
                _notification._mes = et_notification.Text.Trim();
                _notification._fr = "4";
                _notification._op = Option.ToString();

                // An XML string equal to MyStatic_Class.Default_Xml_String is treated as having no
                // recipient, so nothing is sent.
                if (_notification._xml == MyStatic_Class.Default_Xml_String)
                {
                    new MyMessageForm().Information_Message(this, "Please assign offier for notification.");
                    return;
                }

                BO.Result_BO _result = new BO.Result_BO();
                // Awaited, so the confirmation dialog is already closed and the UI stays
                // responsive while the request runs.
                _result = await new LT_WebService_Access().Set_Lt_Notification_Info(_notification);

                if (_result._Result)
                {
                    new MyMessageForm().Succesfull_Message(this, _result._Message);
                    return;
                }

                new MyMessageForm().Information_Message(this, _result._Message);
            }
            catch (Exception ex_notification)
            {
            }
        }
        /// <summary>
        /// Builds the recipient list as a one-row table with a single "uc" column holding the
        /// viewed user's id, then converts it to XML through MyCommon_BLL. The row is created with
        /// a placeholder value that the next line overwrites.
        /// </summary>
        string Get_Xml_String()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("uc"));
            dt.Rows.Add(new object[] { 1 });
            dt.Rows[0]["uc"] = _user._id;
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }
        #endregion

        #region "Date Picker"
        /// <summary>
        /// Opens the picker on the date currently shown, or on today when the text is empty.
        /// Non-empty text goes through DateTime.Parse with the current culture, and text it cannot
        /// read throws FormatException here before any dialog appears.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            else
                dialog = new DatePickerFragment(this, DateTime.Parse(tv_control.Text), this);

            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        /// <summary>
        /// Android reports the month zero-based, so month index 2 becomes month 3 for DateTime. For
        /// example, year y, index 2, day 7 becomes y-03-07.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            System.DateTime selectedDate = new System.DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        /// <summary>
        /// Writes the day as yyyy-MM-dd, the form the date extras and requests use. It does not
        /// reload; the user must press Search.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_date.Text = (selectedDate.ToString("yyyy-MM-dd"));
            }
            else
            {
                tv_date.Text = (selectedDate.ToString("yyyy-MM-dd"));
            }
        }
        #endregion

        #region "Dashboard Identification"
        /// <summary>
        /// Builds the request from tv_date and _option, shows a progress dialog and runs the web
        /// call on a new thread. The result goes to _dashboard_bo, and the labels are updated on
        /// the UI thread. Only the first list item is used.
        /// </summary>
        async void Load_Dashboard()
        {
            try
            {
                ProgressDialog _prodialog;
                LT_Dashboard_Single_BO _bo = new LT_Dashboard_Single_BO();
                // From and to date are both taken from the single day shown in tv_date.
                _bo._frd = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                _bo._tod = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                _bo._dept = "0";
                _bo._loc = "0";

                // Drill down ("1") queries the viewed user; otherwise the signed-in user's own id
                // is the subject.
                if (_option == "1")
                {
                    _bo._suid = _user._id;
                }
                else
                {
                    _bo._suid = _me._uid.ToString();
                }
                
                _bo._uid = _me._uid.ToString();
                _bo._cc = _me._cc.ToString();
                _bo._op = "1";

                _prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

                try
                {
                    _prodialog.Show();

                    // The request runs off the UI thread so the progress dialog can show while it
                    // waits.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            List<BO.LT_Dashboard_Single_BO> _lstItem = new List<BO.LT_Dashboard_Single_BO>();
                            _lstItem = await new LT_WebService_Access().Get_Lt_Dashboard_Single_Info(_bo);
                            // An empty list throws at [0]. The catch below absorbs it, so
                            // _dashboard_bo keeps its previous values and no label changes. The
                            // progress dialog is dismissed after this try either way.
                            _dashboard_bo = _lstItem[0];

                            // Views may only be changed on the UI thread, so every label update is
                            // posted there.
                            this.RunOnUiThread(() =>
                            {
                                try
                                {
                                    tv_last_address.Text = _dashboard_bo._last_add;
                                    tv_last_time.Text = _dashboard_bo._last_time;

                                    tv_gps_off.Text = _dashboard_bo._gps_off;

                                    tv_total_loc.Text = _dashboard_bo._total_loc;
                                    // The same location count feeds both the list card and the map
                                    // card, and "0" shows "Not Found" on both.
                                    tv_found.Text = (_dashboard_bo._total_loc == "0") ? "Not Found" : "Found";

                                    tv_total_loc_map.Text = _dashboard_bo._total_loc;
                                    tv_found_map.Text = (_dashboard_bo._total_loc == "0") ? "Not Found" : "Found";

                                    tv_attendance_intime.Text = _dashboard_bo._att_in_time;
                                    tv_attendance_inaddress.Text = _dashboard_bo._att_in_add;
                                    // An empty in-time replaces the time with a red "Not Found" in
                                    // 15sp and hides the address line. Nothing in this method sets
                                    // the colour, size or visibility back.
                                    if (_dashboard_bo._att_in_time == "")
                                    {
                                        tv_attendance_intime.Text = "Not Found";
                                        TextView tv1 = tv_attendance_intime;
                                        Android.Graphics.Color color = new Android.Graphics.Color();
                                        color = Android.Graphics.Color.Red;
                                        tv1.SetTextColor(color);
                                        tv1.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                                        tv_attendance_inaddress.Visibility = ViewStates.Gone;
                                    }

                                    tv_attendance_outtime.Text = _dashboard_bo._att_out_time;
                                    tv_attendance_outaddress.Text = _dashboard_bo._att_out_add;
                                    // Same treatment for a missing OUT punch.
                                    if (_dashboard_bo._att_out_time == "")
                                    {
                                        tv_attendance_outtime.Text = "Not Found";
                                        TextView tv2 = tv_attendance_outtime;
                                        Android.Graphics.Color color = new Android.Graphics.Color();
                                        color = Android.Graphics.Color.Red;
                                        tv2.SetTextColor(color);
                                        tv2.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                                        tv_attendance_outaddress.Visibility = ViewStates.Gone;
                                    }
                                    tv_visit.Text = _dashboard_bo._no_of_visit;
                                    // The amount text is converted to a decimal and formatted N2,
                                    // which gives two decimals with group separators in the
                                    // current culture. Under en-US, for example, 1234.5 shows as
                                    // "1,234.50".
                                    tv_collection.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_dashboard_bo._coll_amt).ToString("N2");

                                    tv_no_of_bill.Text = _dashboard_bo._no_of_bill;
                                    tv_bill_amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_dashboard_bo._bill_amt).ToString("N2");

                                    tv_no_of_traveling.Text = _dashboard_bo._no_of_tra;
                                    // The travel amount is shown as received, without the N2
                                    // formatting used for the collection and bill amounts.
                                    tv_traveling_amt.Text = "Amount : " + _dashboard_bo._tra_amt;

                                    tv_tour.Text = _dashboard_bo._tour;

                                    // The task counts shown here are the same values the four task
                                    // card handlers compare with "0".
                                    tv_mytask_done.Text = _dashboard_bo._mytask_done;
                                    tv_mytask_pending.Text = _dashboard_bo._mytask_pending;

                                    tv_assign_task_done.Text = _dashboard_bo._asstask_done;
                                    tv_assign_task_pending.Text = _dashboard_bo._asstask_pending;
                                }
                                catch (Exception ex)
                                {
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                        }

                        //End of load
                        _prodialog.Dismiss();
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
    }
}
