/*
 * Shows the detail rows behind one dashboard item as a searchable, checkable list of officers, and
 * sends a typed notification to the checked ones. OnCreate reads the dashboard item from the
 * intent, binds the views, and wires the search box, select-all checkbox and send button; it then
 * starts a background fetch that fills _list_db. Search and select-all rebuild the adapter over
 * _list_current, which holds either _list_db itself or a filtered subset of the same row objects,
 * so a checked flag set on a visible row is also seen in _list_db. Sending asks for confirmation,
 * checks the text, builds an XML list of checked ids from _list_db and posts it through the web
 * service.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using System.Threading;
using BO;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using System.Linq;
using System.Data;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// The activity handles ScreenSize and Orientation changes itself, so rotation does not
    /// recreate it, and the fetched lists and typed text survive.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]

    public class OR_Dashboard_All_Detail_Activity : Activity
    {
        /// <summary>
        /// Rebuilt on each fetch, search or select-all, over the rows being displayed at that
        /// moment.
        /// </summary>
        LT_Adapter_Listview_Dashboard_Ordering_Officer adapter_officer;

        /// <summary>
        /// The logged-in user's own record, loaded from the local database in FindViews; its _uid
        /// and _cc go into each notification sent.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        /// <summary>
        /// The dashboard item passed in as JSON: its _title becomes the page title, the whole
        /// object is the query for the detail fetch, and its _op is handed to each adapter.
        /// </summary>
        LT_Dashboard_Single_BO _dash_bo_single = new LT_Dashboard_Single_BO();

        /// <summary>
        /// The full list returned by the web service; Get_Xml_String reads checked rows from here,
        /// not from the filtered view.
        /// </summary>
        List<OR_Dashboard_Detail_BO> _list_db = new List<OR_Dashboard_Detail_BO>();
        /// <summary>
        /// The rows currently displayed: after a fetch it is the same list object as _list_db, and
        /// after a search it is a new list holding a subset of the same rows.
        /// </summary>
        List<OR_Dashboard_Detail_BO> _list_current = new List<OR_Dashboard_Detail_BO>();

        LinearLayout layout_notification;
        SearchView sv_user;
        TextView tv_selectall;
        TextView tv_total_task;
        EditText et_notification;
        CheckBox chk_box_all;
        Button btn_send;
        ListView lv_user;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Dashboard_Detail);
            // Must run before FindViews, which reads _title, and before Populate_Listview, which
            // sends this object to the web service.
            _dash_bo_single = JsonConvert.DeserializeObject<LT_Dashboard_Single_BO>(Intent.GetStringExtra("LT_Dashboard_Single_BO"));

            // Views are found before HandleEvents attaches handlers to them, and the fetch starts
            // last so its results land in bound views.
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_page_title).Text = _dash_bo_single._title;
                layout_notification = FindViewById<LinearLayout>(Resource.Id.layout_notification);
                sv_user = FindViewById<SearchView>(Resource.Id.searchView1);
                tv_selectall = FindViewById<TextView>(Resource.Id.tv_selectall);
                tv_total_task = FindViewById<TextView>(Resource.Id.tv_total_task);
                lv_user = FindViewById<ListView>(Resource.Id.listview_user_list);
                et_notification = FindViewById<EditText>(Resource.Id.et_notification);
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_bix_all);

                et_notification.Hint = "Write notification by english or your own language";
                sv_user.SetQueryHint("Search by Officer name or user id");

                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_send.Visibility = ViewStates.Visible;

                ((RelativeLayout)FindViewById<RelativeLayout>(Resource.Id.layout_main_head)).RequestFocus();
            }
            catch (Exception)
            {
            }
            // Theming has its own try, so a failed view lookup above still lets the header be
            // colored, and a theming failure does not affect the lookups.
            try
            {
                LinearLayout ll_head_color = FindViewById<LinearLayout>(Resource.Id.layout_head);
                MyTheme mythemp = new MyTheme();
                mythemp.Set_Actionbar_Background_Color(ll_head_color);
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {
            try
            {
                btn_send.Click += Btn_send_Click;
                sv_user.QueryTextChange += SearchView_QueryTextChange;
                chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            }
            catch (Exception)
            {
            }
        }

        private async void Initial_View()
        {
            try
            {
                Populate_Listview();
            }
            catch (Exception)
            {

            }
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Filtering is skipped until the fetch has produced rows; with no rows the current
                // adapter stays as it is.
                if (_list_db.Count > 0)
                {
                    // An empty query returns _list_db itself, which restores the full list.
                    _list_current = FindInsideHadithsList(e.NewText);
                    adapter_officer = new LT_Adapter_Listview_Dashboard_Ordering_Officer(this, Resource.Layout.LT_Adapter_Listview_Dashboard_Ordering_Officer, _list_current, _dash_bo_single._op);
                    lv_user.Adapter = adapter_officer;
                }
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception)
            {

            }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {

                var builder = new AlertDialog.Builder(this);
                var layoutView = LayoutInflater.Inflate(Resource.Layout.Confirm_AlertBox, null);
                Button btn_yes = layoutView.FindViewById<Button>(Resource.Id.btnDialogYes);
                Button btn_no = layoutView.FindViewById<Button>(Resource.Id.btnDialogNo);
                TextView tv_title = layoutView.FindViewById<TextView>(Resource.Id.tv_title);
                TextView txtMsg = layoutView.FindViewById<TextView>(Resource.Id.txt_dialog);

                tv_title.Text = "Send Info";
                txtMsg.Text = "Do you want to send notification ?";

                builder.SetView(layoutView);
                var dialog = builder.Create();
                dialog.Show();
                // Disabling Yes stops a second tap on the same dialog from sending twice; the
                // fixed option 1 becomes the notification's _op.
                btn_yes.Click += (a, c) =>
                {
                    btn_yes.Enabled = false;
                    dialog.Dismiss();
                    int bo = 1;
                    Set_Notification(bo);
                };

                btn_no.Click += (a, c) =>
                {
                    dialog.Dismiss();
                };
            }
            catch (Exception)
            {

            }
        }
        public override void OnBackPressed()
        {
            try
            {
                // Only unsent text counts as being in transaction mode; checked rows alone do not
                // trigger the confirmation.
                if (et_notification.Text.Trim().Length > 0)
                {
                    var builder = new AlertDialog.Builder(this);
                    var layoutView = LayoutInflater.Inflate(Resource.Layout.Confirm_AlertBox, null);
                    Button btn_yes = layoutView.FindViewById<Button>(Resource.Id.btnDialogYes);
                    Button btn_no = layoutView.FindViewById<Button>(Resource.Id.btnDialogNo);
                    TextView tv_title = layoutView.FindViewById<TextView>(Resource.Id.tv_title);
                    TextView txtMsg = layoutView.FindViewById<TextView>(Resource.Id.txt_dialog);

                    tv_title.Text = "Back Info";
                    txtMsg.Text = "Your are in transaction mode. Do you want to back ?";

                    builder.SetView(layoutView);
                    var dialog = builder.Create();
                    dialog.Show();
                    btn_yes.Click += (a, c) =>
                    {
                        dialog.Dismiss();
                        // Called from the dialog handler, so the activity closes only after the
                        // user confirms.
                        base.OnBackPressed();
                    };

                    btn_no.Click += (a, c) =>
                    {
                        dialog.Dismiss();
                    };
                }
                else
                {
                    base.OnBackPressed();
                }

            }
            catch (Exception)
            {
                // If building the dialog throws, the default back behavior still runs.
                base.OnBackPressed();
            }
        }

        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                // Applies the checkbox state only to the visible rows, and rows hidden by a search
                // keep their flags. Because _list_current shares row objects with _list_db,
                // Get_Xml_String later reads these new flags.
                bool bo = chk_box_all.Checked;
                if (_list_current.Count > 0)
                {
                    foreach (OR_Dashboard_Detail_BO xbo in _list_current)
                    {
                        xbo._ha = bo;
                    }
                    adapter_officer = new LT_Adapter_Listview_Dashboard_Ordering_Officer(this, Resource.Layout.LT_Adapter_Listview_Dashboard_Ordering_Officer, _list_current, _dash_bo_single._op);
                    lv_user.Adapter = adapter_officer;
                    // Shows the visible row count, not the number of rows checked.
                    tv_total_task.Text = "Total List : " + _list_current.Count.ToString();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Case-insensitive substring search over each row's name and id joined by a space. For
        /// example, _nm "North Unit" with _id "1023" gives "north unit 1023", which the query "UNIT
        /// 10" matches. A null or empty query, or an exception during the scan, returns the
        /// unfiltered _list_db, and null rows are skipped.
        /// </summary>
        private List<OR_Dashboard_Detail_BO> FindInsideHadithsList(string text)
        {
            List<OR_Dashboard_Detail_BO> hadithsList = new List<OR_Dashboard_Detail_BO>();
            try
            {
                hadithsList = _list_db;
                List<OR_Dashboard_Detail_BO> updatedList = new List<OR_Dashboard_Detail_BO>();

                if (text != null && text.Length > 0)
                {
                    foreach (OR_Dashboard_Detail_BO item in hadithsList)
                    {
                        if (item != null)
                        {
                            text = text.ToLower();
                            if ((item._nm + " " + item._id).ToLower().Contains(text))
                            {
                                updatedList.Add(item);
                            }
                        }
                    }

                    return updatedList;
                }
            }
            catch
            {

            }
            return hadithsList;

        }

        /// <summary>
        /// Builds a one-column DataTable "uc" with one row for each checked row in _list_db,
        /// holding that row's _id, and turns it into the XML string the notification carries
        /// through MyCommon_BLL. Each row is added with a placeholder value and then overwritten by
        /// index p, which counts only the rows added. Set_Notification compares the result with
        /// MyStatic_Class.Default_Xml_String to detect that no officer was assigned.
        /// </summary>
        private string Get_Xml_String()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("uc"));
            int p = 0;
            try
            {
                if (_list_db.Count > 0)
                {
                    foreach (OR_Dashboard_Detail_BO bo in _list_db)
                    {
                        if (bo._ha)
                        {
                            dt.Rows.Add(1);
                            dt.Rows[p]["uc"] = bo._id;
                            p++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }

        /// <summary>
        /// Shows a progress dialog, then fetches on a new thread so the UI stays responsive. The
        /// adapter and total are set back on the UI thread through RunOnUiThread, since views may
        /// only be touched there.
        /// </summary>
        private async void Populate_Listview()
        {
            try
            {
                MyCommon_BLL mycommon = new MyCommon_BLL();
                Android.App.ProgressDialog prodialog = mycommon.Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    new Thread(async delegate ()
                    {

                        try
                        {
                            _list_db = await new LT_WebService_Access().Get_OR_Dashboard_All_Detail(_dash_bo_single);
                            // Both fields point to one list, so select-all and search work on the
                            // fetched rows and share their checked flags.
                            _list_current = _list_db;
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A null result leaves the list empty and the total unchanged;
                                    // the progress dialog is still dismissed below.
                                    if (_list_db != null)
                                    {
                                        adapter_officer = new LT_Adapter_Listview_Dashboard_Ordering_Officer(this, Resource.Layout.LT_Adapter_Listview_Dashboard_Ordering_Officer, _list_db, _dash_bo_single._op);
                                        lv_user.Adapter = adapter_officer;
                                        tv_total_task.Text = "Total List : " + _list_db.Count.ToString();
                                    }
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch
                                {

                                }
                            });
                        }
                        catch
                        {

                        }
                        // Reached whether or not the fetch threw, so the loading dialog does not
                        // stay up after a failure.
                        prodialog.Dismiss();
                    }).Start();

                }
                catch
                {

                }

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Checks and sends the notification: Option becomes _op and _fr is fixed at "4". The
        /// checks run in order, text length first, then the selection, and only then the web call.
        /// The returned Result_BO decides between a success message and an information message,
        /// either showing the server's _Message.
        /// </summary>
        private async void Set_Notification(int Option)
        {
            try
            {
                // Trimmed text under 4 characters is rejected before any XML is built; for
                // example, "Hi " trims to "Hi" with length 2.
                if (et_notification.Text.Trim().Length < 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter notification. Length minimum 4 character.");
                    return;
                }
                LT_Notification_BO nbo = new LT_Notification_BO();
                nbo._uid = _me._uid.ToString();
                nbo._cc = _me._cc.ToString();
                nbo._xml = Get_Xml_String();
                nbo._mes = et_notification.Text.Trim();
                nbo._fr = 4.ToString();
                nbo._op = Option.ToString();
                if (nbo._xml == MyStatic_Class.Default_Xml_String)
                {
                    new MyMessageForm().Information_Message(this, "Please assign offier for notification.");
                    return;
                }
                Result_BO rbo = new Result_BO();
                rbo = await new LT_WebService_Access().Set_Lt_Notification_Info(nbo);
                if (rbo._Result)
                {
                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                }
                else
                {
                    new MyMessageForm().Information_Message(this, rbo._Message);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
