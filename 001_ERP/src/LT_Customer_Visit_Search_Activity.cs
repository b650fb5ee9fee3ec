/*
 * Shows a searchable list of customer visits for a date range and returns the visit the user taps
 * to the calling activity. OnCreate reads a mode and a serialized user from the intent.
 * Initial_View then sets both date fields to the stored login date and loads visits through a web
 * service call on a worker thread. The full result is kept in _list_all, while _list_current holds
 * what the list shows after the search box narrows it. The tapped row is looked up in
 * _list_current, serialized as JSON and handed back with Result.Ok.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]

    public class LT_Customer_Visit_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private LT_Adapter_Listview_Customer_Visit adapter_listview;
        private ListView lv_visit;
        private TextView tv_fr_date;
        private TextView tv_to_date;
        private TextView tv_total;
        private SearchView sv_customer;
        private Button btn_edit;
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private List<LT_Visit_BO> _list_all = new List<LT_Visit_BO>();
        private List<LT_Visit_BO> _list_current = new List<LT_Visit_BO>();
        private string fr_date;
        private string to_date;
        private BO.LT_User_BO _user = new LT_User_BO();
        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker writes to: 1 for from, 2 for to. It is set just before
        /// the dialog is shown and read in UpdateDisplay.
        /// </summary>
        private int Option;
        /// <summary>
        /// Mode passed by the caller under the "option" extra. A value of 1 makes the search use
        /// the passed user's id, 7 changes the operation code sent, and any other value searches by
        /// the own user id.
        /// </summary>
        private int _option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.LT_Customer_Visit_Search);

            // FindViews has to run first because it loads _me from the local database, which
            // Initial_View and Populate_ListView read.
            FindViews();

            _option = Intent.GetIntExtra("option", 1);
            string res_object = Intent.GetStringExtra("LT_User_BO");
            _user = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_User_BO>(res_object);
            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");

            HandleEvents();
            // Runs last, since loading the list needs _me, _user and _option to be set already.
            Initial_View();
        }

        private void FindViews()
        {
            DataBase db = new DataBase();
            _me = db.LT_User_Own_Info_Select();

            TextView tv_title = FindViewById<TextView>(Resource.Id.tv_title);
            tv_title.Text = "CUSTOMER VISIT INFO";

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);

            sv_customer = FindViewById<SearchView>(Resource.Id.sv_cust_name);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);

            btn_edit.Visibility = ViewStates.Visible;

            lv_visit = FindViewById<ListView>(Resource.Id.lv_visit);

            RelativeLayout rl_main_layout = FindViewById<RelativeLayout>(Resource.Id.rl_main_layout);
            rl_main_layout.RequestFocus();

            try
            {
                MyTheme mt = new MyTheme();
                LinearLayout ll_activity_header = FindViewById<LinearLayout>(Resource.Id.ll_toolbar);
                mt.Set_Actionbar_Background_Color(ll_activity_header);

                CultureInfo cInfo = new System.Globalization.CultureInfo("en-US", false);
                TextInfo tInfo = cInfo.TextInfo;
                string display_string = tInfo.ToTitleCase(tv_title.Text);
            }
            catch (Exception ex){}
        }

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;

            // Clicks index into _list_current, so positions match whatever the search has left in
            // the list.
            lv_visit.ItemClick += Lv_curr_user_ItemClick;
            sv_customer.QueryTextChange += SearchView_QueryTextChange;

            tv_fr_date.Click += delegate
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };

            tv_to_date.Click += delegate
            {
                ShowDatePickerDialog(tv_to_date, 2);
            };
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            // Reloads from the server using whatever dates the two fields now show; picking a date
            // alone does not reload.
            Populate_ListView();
        }

        private void Initial_View()
        {
            try
            {
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;

                Populate_ListView();
            }
            catch{}
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today; otherwise the field's yyyy-MM-dd text is
            // parsed as the starting date.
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
            // The picker reports months from 0, so 0 becomes January here.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            try
            {
                // Option 1 sets the from field and 2 the to field; any other value sets both to
                // the same day.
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
            catch { }
        }

        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                LT_Visit_BO bo = new LT_Visit_BO();
                // Reads _list_current rather than _list_all, because the adapter shows the
                // filtered list.
                bo = _list_current[e.Position];

                // The intent only carries the chosen visit as JSON under "LT_Visit_BO" back to the
                // caller; it is not started here.
                Intent intent = new Intent(this, typeof(LT_Customer_Visit_Activity));
                string row_obj = Newtonsoft.Json.JsonConvert.SerializeObject(bo);
                intent.PutExtra("LT_Visit_BO", row_obj);
                SetResult(Result.Ok, intent);
                this.Finish();
            }
            catch (Exception ex)
            {
            }
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _list_current = FindInsideHadithsList(e.NewText);

                if (_list_current != null)
                {
                    // A new adapter is built on every query change from the filtered list.
                    adapter_listview = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.LT_Customer_Visit_Search_Row, _list_current, 1);
                }
                lv_visit.Adapter = adapter_listview;

                // Shows the filtered count; an empty query restores the full list and its count.
                tv_total.Text = "Total Visits : " + _list_current.Count.ToString();
                lv_visit.NestedScrollingEnabled = true;

            }
            catch (Exception ex)
            {

            }
        }

        private List<LT_Visit_BO> FindInsideHadithsList(string text)
        {
            List<LT_Visit_BO> templist = new List<LT_Visit_BO>();
            // templist is the same list object as _list_all, not a copy, so an empty query hands
            // back the full list itself.
            templist = _list_all;
            try
            {
                List<LT_Visit_BO> list = new List<LT_Visit_BO>();
                // Null or empty text skips filtering and falls through to return the full list.
                if (text != null && text.Length > 0)
                {
                    foreach (LT_Visit_BO h in templist)
                    {
                        if (h != null)
                        {
                            text = text.ToLower();
                            // Matches case-insensitively against the three fields joined by
                            // spaces. For example, the query "Ab" becomes "ab" and matches a visit
                            // whose _cnm is "Abc"; a query can also match across the joining space
                            // between two fields.
                            if ((h._cnm + " " + h._cmo + " " + h._ref).ToLower().Contains(text))
                            {
                                list.Add(h);
                            }
                        }
                    }
                    return list;
                }
            }
            catch { }
            // Also reached if the loop throws, so a failure shows the unfiltered list.
            return templist;
        }

        private async void Populate_ListView()
        {
            LT_Visit_BO bo = new LT_Visit_BO();
            bo._frd = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
            bo._tod = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");
            bo._dept = "0";

            // Subtracts the to date from the from date, so a positive day count means the from
            // date is later. For example, a from date two days after the to date gives Days = 2
            // and the load stops; equal dates give 0 and pass.
            TimeSpan ts = DateTime.Parse(bo._frd) - DateTime.Parse(bo._tod);
            if (ts.Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            // In mode 1 the visits of the user passed by the caller are searched; otherwise those
            // of the logged-in user are searched.
            if (_option == 1)
            {
                bo._suid = _user._id;
            }
            else
            {
                bo._suid = _me._uid.ToString();
            }

            bo._loc = "0";

            bo._uid = _me._uid.ToString();
            bo._cc = _me._cc.ToString();
            bo._ref = "0";

            // The operation code is "2" by default and "7" when the screen was opened with option
            // 7.
            bo._op = "2";
            if (_option == 7)
            {
                bo._op = "7";
            }

            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The web call runs on a separate thread, and every view change goes back through
                // RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        List<LT_Visit_BO> list = await new LT_WebService_Access().Get_Lt_Customer_Visit_Info(bo);
                        // Both lists now point at the new result, which drops any search filter
                        // while the search box keeps its text.
                        _list_all = list;
                        _list_current = _list_all;

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_all != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.LT_Customer_Visit_Search_Row, _list_all, 1);
                                    lv_visit.Adapter = adapter_listview;
                                }
                                
                                // Zero results still replace the adapter, so the list empties as
                                // the toast appears.
                                if(_list_all.Count==0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }

                                tv_total.Text = "Total Visits : " + _list_all.Count.ToString();
                            }
                            catch (Exception ex) { }
                        });
                    }
                    catch (Exception ex) { }
                    // Dismissed after the UI update is posted, whether or not the fetch succeeded.
                    prodialog.Dismiss();
                })).Start();
            }
            catch { }
        }
    }
}
