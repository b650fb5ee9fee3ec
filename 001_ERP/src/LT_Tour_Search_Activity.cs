/*
 * Lists tours for a date range fetched from a web service, filters them by location and reference
 * text, and returns the tapped tour as a JSON result to the activity that opened it. OnCreate
 * reads the option and user from the intent, sets both date fields to the stored login date and
 * loads the list. Date fields open a picker whose result is routed through the shared Option
 * field. Loading runs the service call on a worker thread and updates the adapter and total
 * through RunOnUiThread. _list_all keeps the last loaded tours and _list_current the subset on
 * screen, which item taps index into.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Tour_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the locally stored login record, whose _uid, _cc and
        /// _login_date feed the query and default dates.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        private LT_Adapter_Listview_Tour adapter_listview;

        private ListView lv_visit;
        private TextView tv_fr_date, tv_to_date, tv_total;
        private SearchView sv_customer;
        private Button btn_edit;
        private string fr_date, to_date;

        private DatePickerFragment dialog;

        /// <summary>
        /// Which date field opened the picker: 1 from, 2 to; read by UpdateDisplay when a date is
        /// chosen.
        /// </summary>
        private int Option;

        /// <summary>
        /// The full last load. _list_current below is what the adapter shows, the same list or a
        /// filtered copy.
        /// </summary>
        private List<BO.LT_Tour_BO> _list_all = new List<BO.LT_Tour_BO>();
        private List<BO.LT_Tour_BO> _list_current = new List<BO.LT_Tour_BO>();
        private BO.LT_User_BO _user = new BO.LT_User_BO();
        /// <summary>
        /// 1 queries the passed user's id; any other value, such as the 3 sent by
        /// LT_Tour_Entry_Activity, queries the logged-in user's own id.
        /// </summary>
        private int _option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Tour_Search_Layout);

            // Views and _me must exist before HandleEvents and Initial_View run.
            FindViews();

            _option = Intent.GetIntExtra("option", 1);
            _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");

            HandleEvents();
            Initial_View();
            // The simulated click calls Populate_ListView again after the call inside
            // Initial_View.
            btn_edit.PerformClick();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView title = FindViewById<TextView>(Resource.Id.NavigationBar_tv_title_text);
            title.Text = "TOUR INFO";

            tv_fr_date = FindViewById<TextView>(Resource.Id.LT_Tour_Search_Layout_tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.LT_Tour_Search_Layout_tv_to_date);
            tv_total = FindViewById<TextView>(Resource.Id.LT_Tour_Search_Layout_tv_total);

            sv_customer = FindViewById<SearchView>(Resource.Id.LT_Tour_Search_Layout_sv_customer);
            btn_edit = FindViewById<Button>(Resource.Id.LT_Tour_Search_Layout_btn_edit);

            btn_edit.Visibility = ViewStates.Visible;

            lv_visit = FindViewById<ListView>(Resource.Id.LT_Tour_Search_Layout_lv_doc);
            FindViewById<RelativeLayout>(Resource.Id.LT_Tour_Search_Layout_rl_main).RequestFocus();

            try
            {
                LinearLayout linearLayout = FindViewById<LinearLayout>(Resource.Id.LinearLayout_Menu);
                TextView textView = FindViewById<TextView>(Resource.Id.NavigationBar_tv_title_text);

                MyTheme action_bar_color = new MyTheme(); // Action bar color set
                action_bar_color.Set_Actionbar_Background_Color(linearLayout);

                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(textView.Text);
            }
            catch (Exception ex)
            {

            }
        }

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            lv_visit.ItemClick += Lv_curr_user_ItemClick;
            sv_customer.QueryTextChange += SearchView_QueryTextChange;

            // Each field passes its own option, so the chosen date lands in the field that was
            // tapped.
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        private void Initial_View()
        {
            try
            {
                // Both ends start at the login date, so the first query covers that one day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            //Decalare a DatePickerDialog and pass a DateContainer DateTime variable
            //as initialized to the current date on invocation of the DatePickerDialog
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                // Text set by the picker is yyyy-MM-dd and is parsed as the starting date; an
                // empty field starts at today.
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Set before Show because the later OnDateSet callback learns the target field only
            // through it.
            Option = local_option;
            dialog.Show(this.FragmentManager, null);
        }

        /* The OnDateSet method is where the DatePickerDialog result is handled and will put the
         * chosen date's string representation into the TextView in the main interface layout */
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based; monthOfYear 0 becomes January, month 1.
            DateTime chosenDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(chosenDate);
        }

        /* Once the user has returned from the DatePickerDialog, OnDateSet will call UpdateDisplay to put the new date string
         * representation into the main interface TextView */
        private void UpdateDisplay(DateTime selectedDate)
        {
            // 1 writes the from date, 2 the to date, anything else both, always as yyyy-MM-dd so
            // Populate_ListView can parse them.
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
                // Set the fr num and to date textboxes
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Return the selected item of the current tour list
        /// </summary>
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            BO.LT_Tour_BO _cbo = new BO.LT_Tour_BO();
            // e.Position indexes _list_current, the list behind the current adapter, so a tap in a
            // filtered view returns the filtered item.
            _cbo = _list_current[e.Position];

            Intent returnIntent = new Intent(this, typeof(LT_Tour_Entry_Activity));
            // Sent back as JSON under "LT_Tour_BO", the key LT_Tour_Entry_Activity reads. The
            // intent only carries the result and is not started.
            returnIntent.PutExtra("LT_Tour_BO", JsonConvert.SerializeObject(_cbo));
            SetResult(Result.Ok, returnIntent);
            Finish();
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Rebuilds the adapter on each text change. If the filter yields null, the old
                // adapter stays and the Count access throws into the catch.
                _list_current = FindInsideHadithsList(e.NewText);
                if (_list_current != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Tour(this, Resource.Layout.LT_Tour_Search_Adapter_Layout, _list_current, 1);
                }

                lv_visit.Adapter = adapter_listview;
                tv_total.Text = "Total Visits : " + _list_current.Count.ToString(); // Set total number
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Null or empty text returns _list_all itself. Otherwise a new list holds every non-null
        /// tour whose location and reference, joined by a space, contain the text ignoring case:
        /// "Depot t" matches location "North Depot" with ref "T-7" via "north depot t-7". The local
        /// _list_current shadows the field.
        /// </summary>
        private List<BO.LT_Tour_BO> FindInsideHadithsList(string text)
        {
            List<BO.LT_Tour_BO> _list_current = new List<BO.LT_Tour_BO>(); // set all list to current list

            _list_current = _list_all;
            try
            {
                List<BO.LT_Tour_BO> _list_find = new List<BO.LT_Tour_BO>();

                if (text != null && text.Length > 0)
                {
                    foreach (var item in _list_current)
                    {
                        if (item != null)
                        {
                            text = text.ToLower();
                            if ((item._tloc + " " + item._ref).ToLower().Contains(text))
                            {
                                _list_find.Add(item);
                            }
                        }
                    }
                    return _list_find;
                }
            }
            catch
            {
            }
            // Reached for empty text, or after an exception inside the loop, returning the
            // unfiltered list.
            return _list_current;
        }

        private async void Populate_ListView()
        {
            BO.LT_Tour_BO _vbo = new BO.LT_Tour_BO();

            // The date text has no placeholders, so string.Format returns the trimmed text
            // unchanged.
            _vbo._frd = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
            _vbo._tod = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

            // From minus to: from three days after to gives ts.Days 3 and stops the query; equal
            // dates give 0 and pass.
            TimeSpan ts = DateTime.Parse(_vbo._frd).Subtract(DateTime.Parse(_vbo._tod));
            if (ts.Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            // _dept, _loc, and _ref and _op below go out as fixed values on every query.
            _vbo._dept = "0";
            _vbo._loc = "0";

            if (_option == 1)
            {
                _vbo._suid = _user._id;
            }
            else
            {
                _vbo._suid = _me._uid.ToString();
            }

            _vbo._uid = _me._uid.ToString();
            _vbo._cc = _me._cc.ToString();
            _vbo._ref = "0";
            _vbo._op = "2";

            MyCommon_BLL BLL = new MyCommon_BLL();
            ProgressDialog prodialog = BLL.Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The service call runs on a separate thread, and view changes go back through
                // RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        List<BO.LT_Tour_BO> _list_temp = await new LT_WebService_Access().Get_Lt_Tour_Info(_vbo);
                        // A null result becomes an empty list, so _list_all is never null after a
                        // completed load and Count below cannot fail for that reason.
                        _list_all = _list_temp ?? new List<BO.LT_Tour_BO>();
                        _list_current = _list_all;

                        RunOnUiThread(() =>
                        {
                            if (_list_all != null)
                            {
                                adapter_listview = new LT_Adapter_Listview_Tour(this, Resource.Layout.LT_Tour_Search_Adapter_Layout, _list_all, 1);
                                lv_visit.Adapter = adapter_listview;
                            }

                            // An empty result shows a toast and a total of 0 with an empty
                            // adapter.
                            if (_list_all.Count == 0)
                            {
                                new MyMessageForm().Information_Message_Toast(this, "No record found.");
                            }

                            tv_total.Text = "Total Visits : " + _list_all.Count.ToString(); // Set total number
                        });
                    }
                    catch (Exception ex)
                    {
                    }

                    // After the try/catch, so the progress dialog closes even when the service
                    // call throws.
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {
            }
        }
    }
}
