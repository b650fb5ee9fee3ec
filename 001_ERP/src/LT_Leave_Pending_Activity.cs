/*
 * Lists the leave applications waiting for approval and lets the user narrow them with a search
 * box. OnCreate titles the page "Leave Approval" and reaches Populate_ListView through
 * Initial_View, which fetches the list from the web service on a background thread. The result is
 * kept in _list_all. Each search rebuilds _list_current from it and binds a new adapter, and the
 * total label shows the count of whichever list is bound.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using System;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Leave_Pending_Activity : Activity
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        private Adapter_Listview_Leave_Pending adapter_listview;

        /// <summary>
        /// Full result of the last fetch; searches filter it but never change it.
        /// </summary>
        private System.Collections.Generic.List<BO.Leave_BO> _list_all = new System.Collections.Generic.List<BO.Leave_BO>();

        /// <summary>
        /// The list bound to the ListView, either _list_all itself or a filtered copy of it.
        /// </summary>
        private System.Collections.Generic.List<BO.Leave_BO> _list_current = new System.Collections.Generic.List<BO.Leave_BO>();

        private Android.Widget.ListView lv_visit;
        private Android.Widget.TextView tv_total;
        private Android.Widget.SearchView sv_customer;
        private int _option;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            //-- Remove Top Bar --
            this.ActionBar.Hide();

            //-- Show Page UI --
            SetContentView(Resource.Layout.lt_leave_pending);

            //-- Find Controls --
            FindViews();

            _option = Intent.GetIntExtra("option", 1);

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
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            this.FindViewById<Android.Widget.TextView>(Resource.Id.window_title).Text = "Leave Approval";


            tv_total = FindViewById<Android.Widget.TextView>(Resource.Id.tv_total);
            sv_customer = FindViewById<Android.Widget.SearchView>(Resource.Id.sv_customer);
            lv_visit = FindViewById<Android.Widget.ListView>(Resource.Id.lv_visit);

            tv_total.Text = "";

            FindViewById<Android.Widget.RelativeLayout>(Resource.Id.fixFocus).RequestFocus();
        }

        private void HandleEvents()
        {
            // Every change to the search text filters the list again and binds it anew.
            sv_customer.QueryTextChange += this.SearchView_QueryTextChange;
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        private void Initial_View()
        {
            try
            {
                Populate_ListView();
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
                    // If the filter returns null, the previous adapter is bound again unchanged.
                    adapter_listview = new Adapter_Listview_Leave_Pending(this, Resource.Layout.lt_leave_pending_listview, _list_current,1,this);
                }

                //-- Attached blank View on listview --
                this.lv_visit.Adapter = adapter_listview;

                // Counts the bound list. For example, 12 fetched and 3 matching shows "Total
                // Application : 3".
                tv_total.Text = "Total Application : " + _list_current.Count.ToString();

                this.lv_visit.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns _list_all itself for null or empty text. Otherwise it returns a new list of the
        /// entries whose _ref followed directly by _name contains the text, ignoring case. Because
        /// the two fields are joined, a query can span them: _ref "12" and _name "Ab" give "12ab",
        /// which matches "2a". Null entries are skipped, and any exception returns the unfiltered
        /// list.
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
                            if ((hadith._ref + hadith._name).ToLower().Contains(text))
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

        /// <summary>
        /// Asks for the pending leave of the signed-in user's company. Dates are blank; department,
        /// location, sub-user and reference are "0"; _op is "3"; and _uid and _cc come from the
        /// signed-in user. The method returns as soon as the worker thread starts, so the list is
        /// filled in later.
        /// </summary>
        private async void Populate_ListView()
        {
            BO.Leave_BO _leave = new BO.Leave_BO();
            _leave._fr_date = "";
            _leave._to_date = "";
            _leave._dpt = "0";
            _leave._loc = "0";

            _leave._suid = "0";
            _leave._uid = _me._uid.ToString();
            _leave._cc = _me._cc.ToString();

            _leave._ref = "0";
            _leave._op = "3";

            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();

                // The thread's delegate is async, so the work after await continues off the UI
                // thread. View changes therefore go through RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        System.Collections.Generic.List<BO.Leave_BO> response = await new LT_WebService_Access().Get_LT_Leave_Info(_leave);
                        // Both lists point at the same fetched list, so a search starts from the
                        // full result.
                        _list_all = response;
                        _list_current = _list_all;

                        this.RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_all != null)
                                {
                                    adapter_listview = new Adapter_Listview_Leave_Pending(this, Resource.Layout.lt_leave_pending_listview, _list_all,1,this);
                                    //-- Attached blank View on listview --
                                    this.lv_visit.Adapter = adapter_listview;
                                }

                                // A zero count shows a "No record found." toast but still binds
                                // the empty adapter and shows a total of 0.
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

                    // Runs after the fetch whether it succeeded or threw, because exceptions from
                    // the call are caught above, so the progress dialog is closed either way.
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
