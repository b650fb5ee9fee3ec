/*
 * Shows every supplier's opening amount for the signed-in user and company, lets the user edit the
 * amounts, and sends the whole list back to the web service. On creation, the user record is read
 * from the local database, the views are wired up and the list is loaded on a background thread,
 * with UI updates marshalled back through RunOnUiThread. Two fields hold the data: _list_all holds
 * every loaded supplier and _list_current holds what the search currently shows. Edits from the
 * row dialog are written into _list_all, and the send button packs all of _list_all into XML
 * whatever filter is applied.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BO;

namespace ERP
{
    /// <summary>
    /// Because orientation and screen-size changes are declared here, Android does not recreate the
    /// activity on rotation, so the loaded list and any unsent edits stay in memory.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Supplier_Opening_Activity : Activity
    {
        #region[Variable]
        /// <summary>
        /// Filled from the local database in FindViews; its _uid and _cc are copied into both the
        /// load request and the send request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// The full result of the last load; row edits are written here and sending reads every
        /// entry, so filtering never drops an edit from the upload.
        /// </summary>
        List<OR_Supplier_BO> _list_all = new List<OR_Supplier_BO>();
        /// <summary>
        /// Drives the ListView and the total label: after a load or an empty search it is the same
        /// list object as _list_all, otherwise it is a filtered subset.
        /// </summary>
        List<OR_Supplier_BO> _list_current = new List<OR_Supplier_BO>();
        LT_User_BO _user = new LT_User_BO();
        private LT_Adapter_Listview_Supplier_Opening adapter_listview;
        int _option = 1;


        private Button btn_send;

        private ListView lv_visit;

        private TextView tv_total;
        private SearchView sv_customer;

        private int Option;
        #endregion

        #region[On Create]
        /// <summary>
        /// Order matters: FindViews sets _me and the view fields that HandleEvents subscribes to
        /// and that Populate_ListView reads for the request and the adapter.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.oracle_ap_opening_layout);

            FindViews();
            HandleEvents();
            Initial_View();
        }
        #endregion

        #region[Methods]
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView tv = FindViewById<TextView>(Resource.Id.textView_M); tv.Text = "Supplier Opening Entry";
           
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);
            
            sv_customer = FindViewById<SearchView>(Resource.Id.sv_customer);

            btn_send = FindViewById<Button>(Resource.Id.btn_check);
            btn_send.Visibility = ViewStates.Visible;

            lv_visit = FindViewById<ListView>(Resource.Id.lv_visit);

            // Moves initial focus onto the root layout, so the search view is not the focused view
            // when the screen opens.
            FindViewById<RelativeLayout>(Resource.Id.linearLayout1).RequestFocus();

            // Theming and the title text are wrapped so that a failure here cannot stop the
            // activity from finishing its setup.
            try
            {
                LinearLayout linearLayout_tittle = FindViewById<LinearLayout>(Resource.Id.linearLayout_tittle); new MyTheme().Set_Actionbar_Background_Color(linearLayout_tittle);
                string _activity_name = ((TextView)FindViewById<TextView>(Resource.Id.textView_M)).Text;

                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(_activity_name);
            }
            catch (Exception ex)
            { }

        }
        private void HandleEvents()
        {
            #region
            sv_customer.QueryTextChange += SearchView_QueryTextChange;
            lv_visit.ItemClick += Lv_curr_user_ItemClick;
            btn_send.Click += btn_send_Click;
            #endregion
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        /// <summary>
        /// Any exception from starting the load is swallowed, so the screen still opens with an
        /// empty list.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                Populate_ListView();
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Only opens a yes/no confirmation; the actual upload starts from the yes handler.
        /// </summary>
        private async void btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                Button btn_yes;

                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.lt_change_confrimation_layout, null);

                btn_yes = view.FindViewById<Button>(Resource.Id.btn_g_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_g_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.tv_g_title);
                TextView tv_ms = view.FindViewById<TextView>(Resource.Id.tv_g_message);
                tv_title.Text = "Send Info";
                tv_ms.Text = "Do you want to send ?";

                alert.SetView(view);
                AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += delegate
               {
                   // Disabled before dismissing, so a second tap on this same dialog cannot start
                   // a second upload.
                   btn_yes.Enabled = false;
                   ad.Dismiss();

                   Set_Opening_Ins_Upd_Del();
               };

                btn_no.Click += delegate

               {
                   ad.Dismiss();
               };
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Edits one row's amount in a dialog; the tapped row view e.View supplies both the current
        /// amount (tv_amount) and the supplier id (tv_ref).
        /// </summary>
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.erp_rel_opening_edit_layout, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_g_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_g_no);
                Button btn_plush = view.FindViewById<Button>(Resource.Id.btn_plush);
                Button btn_minus = view.FindViewById<Button>(Resource.Id.btn_minus);
                EditText et_input = view.FindViewById<EditText>(Resource.Id.et_input);
                et_input.Text = e.View.FindViewById<TextView>(Resource.Id.tv_amount).Text;

                alert.SetView(view);
                AlertDialog ad = alert.Create();
                ad.Show();
                
                // Each tap converts the current text and adds one, e.g. "10.5" becomes 11.5; minus
                // works the same way, and nothing is saved until yes is pressed.
                btn_plush.Click += delegate
                {
                    et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) + 1).ToString();
                };

                btn_minus.Click += delegate
                {
                    et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) - 1).ToString();
                };
                
                btn_yes.Click += delegate
                {
                    string _sid = e.View.FindViewById<TextView>(Resource.Id.tv_ref).Text;
                    // The id is used to find the entry in _list_all, so the edit lands on the
                    // shared object that both lists reference; the amount is stored as the
                    // converted value, turned back into a string.
                    _list_all.Where(x => x._sid == _sid).FirstOrDefault()._amt = new MyCommon_BLL().Convert_Decimal_Value(et_input.Text).ToString();
                    ad.Dismiss();
                    // The visible row is updated directly, so no adapter rebuild is needed to show
                    // the new amount.
                    e.View.FindViewById<TextView>(Resource.Id.tv_amount).Text = et_input.Text;
                };
                btn_no.Click += delegate

               {


                   ad.Dismiss();
               };
            }
            catch (Exception EX)
            { }

        }
        /// <summary>
        /// Uploads every supplier's amount; the progress dialog is shown on the UI thread and the
        /// work runs on a new thread.
        /// </summary>
        private async void Set_Opening_Ins_Upd_Del()
        {
            try
            {
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending...");
                prodialog.Show();
                try
                {
                    System.Threading.Thread thrd = new System.Threading.Thread(async () =>
                    {
                        OR_Supplier_BO _bo_50 = new OR_Supplier_BO();
                        _bo_50._cc = _me._cc;
                        _bo_50._uid = _me._uid;
                        _bo_50._op = "1";
                        System.Data.DataTable dtbl = new System.Data.DataTable();
                        dtbl.Columns.Add(new System.Data.DataColumn("_id"));
                        dtbl.Columns.Add(new System.Data.DataColumn("_amt"));
                        // One row per entry in _list_all, in list order; with three suppliers the
                        // table gets rows 0, 1 and 2, each holding that supplier's _sid and _amt.
                        for (int i = 0; i < _list_all.Count; i++)
                        {
                            // The table starts empty, so the row just added is always at index i,
                            // and its placeholder value is overwritten by the two assignments that
                            // follow.
                            dtbl.Rows.Add(1);
                            dtbl.Rows[i]["_id"] = _list_all[i]._sid;
                            dtbl.Rows[i]["_amt"] = _list_all[i]._amt;
                        }
                        _bo_50._xml = new MyCommon_BLL().Get_XmlString_From_DataTable(dtbl);
                        // When the serialized table equals the default XML string there is nothing
                        // to upload, so the message is shown, the progress dialog is closed and
                        // the thread ends early.
                        if (_bo_50._xml == MyStatic_Class.Default_Xml_String)
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Succesfull_Message(this, "No record found.");
                            });
                            prodialog.Dismiss();
                            return;
                        }
                        try
                        {
                            BO.Result_BO rbo = new BO.Result_BO();
                            rbo = await new LT_WebService_Access().Set_Supplier_Opening(_bo_50);
                            // Success and failure both show the service's own _Message through the
                            // same message form; only exceptions get the "Sending failed." prefix.
                            if (rbo._Result)
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                });
                            } 
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                });
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Succesfull_Message(this, "Sending failed. " + ex.Message);
                            });
                        }
                        // Reached after a result or a caught exception, so the progress dialog
                        // closes in both cases.
                        prodialog.Dismiss();
                    });
                    thrd.Start();
                }
                catch
                { }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Re-filters on every keystroke and rebuilds the adapter; if the filter returns null, the
        /// previous adapter stays in place.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _list_current = FindInsideHadithsList(e.NewText);
                if (_list_current != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Supplier_Opening(this, Resource.Layout.erp_rel_opening_listview_layout, _list_current, 1);

                }

                lv_visit.Adapter = adapter_listview;
                tv_total.Text = "Total Supplier : " + _list_current.Count.ToString();
                lv_visit.NestedScrollingEnabled = true;

            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Matches, without regard to case, against the name and id joined by a space; e.g. "ltd 4"
        /// matches _snm "Abc Ltd" with _sid "42", because "abc ltd 42" contains it.
        /// </summary>
        private List<OR_Supplier_BO> FindInsideHadithsList(string text)
        {
            List<OR_Supplier_BO> _list = new List<OR_Supplier_BO>();
            // For null or empty text, this same _list_all reference is returned unfiltered.
            _list = _list_all;

            try
            {
                List<OR_Supplier_BO> HadithsList = new List<OR_Supplier_BO>();

                if (text != null && text.Length > 0)
                {
                    foreach (OR_Supplier_BO content in _list)
                    {
                        if (content != null)
                        {
                            text = text.ToLower();
                            if ((content._snm + " " + content._sid).ToLower().Contains(text))
                            {
                                HadithsList.Add(content);
                            }
                        }
                    }
                    return HadithsList;
                }
            }
            catch
            {
            }
            return _list;
        }
        /// <summary>
        /// Requests the supplier list with _sid "0" and _op "1", replaces both lists with the
        /// result on a background thread, then rebuilds the adapter and total on the UI thread.
        /// </summary>
        private async void Populate_ListView()
        {
            OR_Supplier_BO _bo_50 = new OR_Supplier_BO();
            _bo_50._uid = _me._uid.ToString();
            _bo_50._cc = _me._cc.ToString();
            _bo_50._sid = "0";
            _bo_50._op = "1";

            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show(); 
                System.Threading.Thread thrd = new System.Threading.Thread(async () =>
                 {
                     try
                     {
                         List<OR_Supplier_BO> _listresult = await new LT_WebService_Access().Get_Supplier_Opening(_bo_50);
                         _list_all = _listresult;
                         _list_current = _list_all;

                         RunOnUiThread(() =>
                         {
                             try
                             {
                                 if (_list_all != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Supplier_Opening(this, Resource.Layout.erp_rel_opening_listview_layout, _list_all, 1);
                                    lv_visit.Adapter = adapter_listview;
                                }
                                // An empty result still sets the total to 0 but also shows a "No
                                // record found." toast.
                                if (_list_all.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                 }
                                 tv_total.Text = "Total Supplier : " + _list_all.Count.ToString();
                                 lv_visit.NestedScrollingEnabled = true;
                             }
                             catch (Exception ex)
                             { }
                         });
                     }
                     catch (Exception ex)
                     {
                     }
                     // Runs after the fetch whether it succeeded or threw, so the loading dialog
                     // always closes.
                     prodialog.Dismiss();
                 });
                thrd.Start();
            }
            catch
            { }
        }
        #endregion
    }
}
