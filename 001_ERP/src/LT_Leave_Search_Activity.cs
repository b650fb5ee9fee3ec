/*
 * Searches leave records between two dates and returns the row the user taps to the calling
 * screen. The calling intent supplies an option, a user as JSON and date extras. The date fields
 * start at the signed-in user's login date, and the from and to pickers write yyyy-MM-dd text back
 * into them. Populate_ListView checks the range, uses _option to pick whose leave to ask for, and
 * fetches into _list_all on a background thread; the search box filters that list into
 * _list_current. Tapping a row sends that record back as the "Leave_BO" result and closes the
 * page.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Leave_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        private Adapter_Listview_Leave adapter_listview;

        private System.Collections.Generic.List<BO.Leave_BO> _list_all = new System.Collections.Generic.List<BO.Leave_BO>();

        private System.Collections.Generic.List<BO.Leave_BO> _list_current = new System.Collections.Generic.List<BO.Leave_BO>();
        /// <summary>
        /// User deserialized from the "LT_User_BO" extra; when _option is 1, its _id is the user
        /// whose leave is fetched.
        /// </summary>
        private BO.LT_User_BO _user = new BO.LT_User_BO();

        private Android.Widget.ListView lv_visit;
        private Android.Widget.TextView tv_fr_date;
        private Android.Widget.TextView tv_to_date;
        private Android.Widget.TextView tv_total;
        private Android.Widget.SearchView sv_customer;
        private Android.Widget.Button btn_edit;
        private string fr_date;
        private string to_date;

        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker fills: 1 for from, 2 for to. ShowDatePickerDialog sets
        /// it before the dialog shows, and UpdateDisplay reads it.
        /// </summary>
        private int Option;
        /// <summary>
        /// Chooses whose leave is fetched: 1 means the user passed in, and any other value means
        /// the signed-in user.
        /// </summary>
        private int _option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            //-- Remove Top Bar --
            this.ActionBar.Hide();

            //-- Show Page UI --
            SetContentView(Resource.Layout.lt_leave_search);

            //-- Find Controls --
            FindViews();

            _option = Intent.GetIntExtra("option", 1);
            _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(this.FindViewById<Android.Widget.LinearLayout>(Resource.Id.layout_window_title));

                System.Globalization.TextInfo myTI = new System.Globalization.CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(this.FindViewById<Android.Widget.TextView>(Resource.Id.window_title).Text);
            }
            catch (Exception m)
            {
            }

            //-- Handle Events
            HandleEvents();

            //-- Initial View
            Initial_View();

            // The simulated tap runs Btn_edit_Click, which starts another Populate_ListView after
            // the one Initial_View has already started.
            btn_edit.PerformClick();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            this.FindViewById<Android.Widget.TextView>(Resource.Id.window_title).Text = "Leave INFO";

            tv_fr_date = FindViewById<Android.Widget.TextView>(Resource.Id.tv_fr_date);
            tv_to_date =  FindViewById<Android.Widget.TextView>(Resource.Id.tv_to_date);
            tv_total = FindViewById<Android.Widget.TextView>(Resource.Id.tv_total);

            sv_customer = FindViewById<Android.Widget.SearchView>(Resource.Id.sv_customer);
            btn_edit = FindViewById<Android.Widget.Button>(Resource.Id.btn_edit);
            btn_edit.Visibility = ViewStates.Visible;
            
            lv_visit = FindViewById<Android.Widget.ListView>(Resource.Id.lv_visit);

            tv_total.Text = "";

            FindViewById<Android.Widget.RelativeLayout>(Resource.Id.fixFocus).RequestFocus();
        }

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            this.lv_visit.ItemClick += Lv_curr_user_ItemClick;
            sv_customer.QueryTextChange += this.SearchView_QueryTextChange;
            // Each date field passes its own code so that the shared OnDateSet callback knows
            // which field to fill.
            tv_fr_date.Click += delegate{ ShowDatePickerDialog(tv_fr_date,1);};
            tv_to_date.Click += delegate{ ShowDatePickerDialog(tv_to_date,2);};
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        private void Initial_View()
        {
            try
            {
                // Both fields start at the login date, so the first search covers that single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Opens the picker at the date already in the field, or at today when the field is empty.
        /// Convert.ToDateTime reads the text with the current culture; text it can't read throws,
        /// the catch swallows the exception, and no picker appears.
        /// </summary>
        private void ShowDatePickerDialog(Android.Widget.TextView tv_control, int local_option)
        {
            try
            {
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, System.DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, System.Convert.ToDateTime(tv_control.Text), this);
                }
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex)
            {
            }
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so monthOfYear 0 becomes month 1, January.
            System.DateTime selectedDate = new System.DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        /// <summary>
        /// Writes the date as yyyy-MM-dd, which Populate_ListView later parses. An Option other
        /// than 1 or 2 fills both fields with the same date.
        /// </summary>
        private void UpdateDisplay(System.DateTime selectedDate)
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

        /// <summary>
        /// e.Position indexes _list_current, which lines up with the rows because every bind, after
        /// a search or a fetch, uses the list just stored in _list_current. The intent is never
        /// started; SetResult hands the JSON record to the activity that opened this one, and
        /// Finish returns there.
        /// </summary>
        private void Lv_curr_user_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.Leave_BO _leave = new BO.Leave_BO();
                _leave = _list_current[e.Position];

                var intent = new Android.Content.Intent(this, typeof(LT_Leave_Entry_Activity));
                intent.PutExtra("Leave_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_leave));

                SetResult(Android.App.Result.Ok, intent);
                this.Finish();
            }
            catch (Exception ex)
            {
            }
        }

        private void SearchView_QueryTextChange(object sender, Android.Widget.SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _list_current = FindInsideHadithsList(e.NewText);
                if (_list_current != null)
                {
                    adapter_listview = new Adapter_Listview_Leave(this, Resource.Layout.lt_leave_search_listview, _list_current,1);
                }

                //-- Attached blank View on listview --
                this.lv_visit.Adapter = adapter_listview;

                // Counts the bound list, as after a fetch.
                tv_total.Text = "Total Application : " + _list_current.Count.ToString();
                this.lv_visit.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns _list_all itself for null or empty text. Otherwise it returns a new list of the
        /// non-null entries whose _ref contains the text, ignoring case. For example, "ab" keeps
        /// _ref "AB-7" but not "A-B7". Any exception returns the unfiltered list.
        /// </summary>
        private System.Collections.Generic.List<BO.Leave_BO> FindInsideHadithsList(String text)
        {
            System.Collections.Generic.List<BO.Leave_BO> hadithsList = new System.Collections.Generic.List<BO.Leave_BO>();
            hadithsList = _list_all;

            try
            {
                System.Collections.Generic.List<BO.Leave_BO> fiteringHadithList = new System.Collections.Generic.List<BO.Leave_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (BO.Leave_BO hadith in hadithsList)
                    {
                        if (hadith != null)
                        {
                            text = text.ToLower();
                            if ((hadith._ref).ToLower().Contains(text))
                            {
                                fiteringHadithList.Add(hadith);
                            }
                        }
                    }

                    return fiteringHadithList;
                }
            }
            catch
            {
            }

            return hadithsList;
        }

        private async void Populate_ListView()
        {
            BO.Leave_BO _leave = new BO.Leave_BO();
            // The trimmed field text is passed as the format string, so text with no placeholders,
            // such as a yyyy-MM-dd date, comes through unchanged.
            _leave._fr_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd"); 
            _leave._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

            // Rejects a from date later than the to date. A from date one day later gives Days 1,
            // shows the message and skips the fetch; equal dates give 0 and go ahead.
            if (System.DateTime.Parse(_leave._fr_date).Subtract(System.DateTime.Parse(_leave._to_date)).Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            _leave._dpt = "0";
            _leave._loc = "0";
            // _suid names whose leave is listed: the passed-in user for option 1, otherwise the
            // signed-in user. _uid and _cc always come from the signed-in user, and _op "2" goes
            // with the dates.
            if (_option == 1)
            {
                _leave._suid = _user._id;
            }
            else
            {
                _leave._suid = _me._uid.ToString();
            }
            
            _leave._uid = _me._uid.ToString();
            _leave._cc = _me._cc.ToString();

            _leave._ref = "0";
            _leave._op = "2";

            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();

                // The fetch runs on a new thread with an async delegate, so the code after await
                // continues off the UI thread, and the list and labels are updated through
                // RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        System.Collections.Generic.List<BO.Leave_BO> response = await new LT_WebService_Access().Get_LT_Leave_Info(_leave);
                        // Resetting _list_current to the new list drops any earlier filter; text
                        // left in the search box isn't applied again until it changes.
                        _list_all = response;
                        _list_current = _list_all;

                        this.RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_all != null)
                                {
                                    adapter_listview = new Adapter_Listview_Leave(this, Resource.Layout.lt_leave_search_listview, _list_all,1);
                                    //-- Attached blank View on listview --
                                    this.lv_visit.Adapter = adapter_listview;
                                }

                                // An empty result shows a toast and a total of 0 while the empty
                                // list stays bound.
                                if (_list_all.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }

                                tv_total.Text = "Total Application : " + _list_all.Count.ToString();
                                this.lv_visit.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex)
                            {
                            }

                        });
                    }
                    catch (Exception ex)
                    {
                    }

                    // Dismissed once the fetch completes or fails, because exceptions from the
                    // call are caught above.
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
