/*
 * Lists companies from a web service, filtered by name and by a radio selection, and switches the
 * stored signed-in identity to the chosen company's user. FindViews loads the local user and
 * replaces its _uid with _admin_uid, so requests carry that id. Nothing is fetched at start.
 * btn_edit sets _chk_option from the radios, and Populate_ListView then fetches on a background
 * thread and binds on the UI thread. Tapping a company rewrites _me, downloads its image, replaces
 * the stored user record, reloads static data and opens the main menu. btn_skip opens the main
 * menu without switching, and btn_com opens company setup.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using System.Net.Sockets;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Net;
using System.Threading;
using Xamarin.Essentials;
using System.Linq;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation)]
    public class LT_Company_Info_Activity : Activity
    {
        #region Global Variable
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Full list from the last fetch; _lists_current is the subset the list view shows and the
        /// tap handler indexes.
        /// </summary>
        List<BO.LT_Company_BO> _lists = new List<BO.LT_Company_BO>();
        List<BO.LT_Company_BO> _lists_current = new List<BO.LT_Company_BO>();
        SearchView sv_user;
        ListView lv_user;
        /// <summary>
        /// Sent as _option in the fetch request; btn_search_Click resets it on every press.
        /// </summary>
        string _chk_option = "6";
        LT_Adapter_Company adapter_listview;
        RadioButton radio_license,radio_trail,radio_all;
        Button btn_skip,btn_com,btn_edit;
        TextView tv_list;
        #endregion
        #region ON Create ***********************
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.velvoria_company);
            FindViews();
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
                _me = new DataBase().LT_User_Own_Info_Select();
                 // Populate_ListView sends _me._uid as _user_name, so after this swap the company
                 // list is requested for the _admin_uid value.
                 _me._uid= _me._admin_uid;
            FindViewById<TextView>(Resource.Id.textViewHeader_Title).Text = "COMPANY INFO";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageViewLogin));
            lv_user = FindViewById<ListView>(Resource.Id.listView5);
            sv_user = FindViewById<SearchView>(Resource.Id.searchView1);
            sv_user.SetQueryHint("Search by Company Name");
            btn_skip = FindViewById<Button>(Resource.Id.buttonSkip);
            btn_com = FindViewById<Button>(Resource.Id.buttonMenu);
            btn_edit = FindViewById<Button>(Resource.Id.buttonEdit);
            radio_license = FindViewById<RadioButton>(Resource.Id.radioButto1);
            radio_trail = FindViewById<RadioButton>(Resource.Id.radioButton3);
            radio_all = FindViewById<RadioButton>(Resource.Id.radioButton1);
            btn_com.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            tv_list = FindViewById<TextView>(Resource.Id.textViewList);
            FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.linearLayout1));
                new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.textViewHeader_Title).Text);
            }
            catch (Exception ex1) { }
        }


        /// <summary>
        /// Empty, so the list stays blank until btn_edit is pressed.
        /// </summary>
        private void Initial_View()
        {
        }

        private void HandleEvents()
        {
            sv_user.QueryTextChange += SearchView_QueryTextChange;
            lv_user.ItemClick += listView_ItemClick;
            btn_skip.Click += Btn_skip_Click;
            btn_com.Click += Btn_com_Click;
            btn_edit.Click += btn_search_Click;
        }
        #endregion

        #region User Define Function
        private void Radio_license_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
        }

        private void btn_search_Click(object sender, EventArgs e)
        {
            // Starts at "6" and becomes "5" if radio_license is checked or "7" if radio_all is
            // checked; with radio_trail checked it stays "6".
            _chk_option = "6";
            if(radio_license.Checked)
            {
                _chk_option = "5";
            }
            if(radio_all.Checked)
            {
                _chk_option = "7";
            }
            // Not awaited; it only starts the background thread and returns.
            Populate_ListView();
        }

        private void Btn_com_Click(object sender, EventArgs e)
        {
            Intent _inst = new Intent(this, typeof(ERP.LT_Company_Setup_Activity));
            StartActivity(_inst);
        }

        private void Btn_skip_Click(object sender, EventArgs e)
        {
            Intent _inst = new Intent(this, typeof(ERP.LT_MainMenu_Tracker_Activity));
            StartActivity(_inst);
        }

        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Shown here on the UI thread and dismissed from the worker thread once the switch
            // finishes or fails.
            Android.App.ProgressDialog _prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Please wait...");
            try
            {
                _prodialog.Show();
                // The download and database writes run on a new thread, keeping them off the UI
                // thread.
                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        BO.LT_Company_BO _bo = new BO.LT_Company_BO();
                        // Indexes the filtered list bound to the adapter, so a position in search
                        // results maps to the right company.
                        _bo = _lists_current[e.Position];
                        // Overwrites the in-memory identity with the company's _user_name and
                        // _c_code; this is what gets stored below.
                        _me._uid = _bo._user_name;
                        _me._cc = _bo._c_code;
                        try
                        {
                            // Image errors are caught separately so the record is still saved;
                            // when no data arrives, _user_image keeps its previous bytes.
                            using (WebClient wc = new WebClient())
                            {
                                var data = wc.DownloadData(new System.Uri(new MyCommon_BLL().Get_User_Image_URL(_me)));
                                if (data != null && data.Length > 0)
                                {
                                    Bitmap bitmapImage = BitmapFactory.DecodeByteArray(data, 0, data.Length);
                                    _me._user_image = data;
                                }
                            }
                        }
                        catch (Exception ex) { }
                        DataBase _cls_db = new DataBase();
                        // Deleting every row before inserting leaves exactly one stored user
                        // record once the insert succeeds.
                        _cls_db.LT_User_Access_BO_Delete_All();
                        _cls_db.LT_User_Access_BO_Insert(_me);
                        new TempDatabase_Update().Load_Initial_Static_Variable(2);
                    }
                    catch (Exception ex)
                    {
                    }
                    // Reached even when the switch failed, because the inner catch swallows
                    // errors, so the main menu opens either way.
                    _prodialog.Dismiss();
                    Intent inst = new Intent(this, typeof(ERP.LT_MainMenu_Tracker_Activity));
                    StartActivity(inst);
                })).Start();
            }
            catch { }
        }
        
       
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // The count label follows the filtered list, not the full one.
                _lists_current = FindInsideHadithsList(e.NewText);
                adapter_listview = new LT_Adapter_Company(this, Resource.Layout.velvoria_company_lv, _lists_current, 1);
                lv_user.Adapter = adapter_listview;
                tv_list.Text = "List of Company : " + _lists_current.Count.ToString();
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Same matching as the user search, on _c_name: null or empty text returns _lists itself,
        /// and a null _c_name falls into the catch and returns the full list.
        /// </summary>
        private List<BO.LT_Company_BO> FindInsideHadithsList(string text)
        {
            List<BO.LT_Company_BO> list = new List<BO.LT_Company_BO>();
            list = _lists;
            try
            {
                List<BO.LT_Company_BO> wrd = new List<BO.LT_Company_BO>();
              

                if (text != null && text.Length > 0)
                {

                    foreach (BO.LT_Company_BO s in list)
                    {
                        if (s != null)
                        {
                            text = text.ToLower();
                            if (s._c_name.ToLower().Contains(text))
                            {
                                wrd.Add(s);
                            }
                        }
                    }
                    return wrd;
                }
            }
            catch { }
            return list;
        }

        async Task Populate_ListView()
        {
            try
            {
                // Company code "0" and the selected option go with the _uid set in FindViews.
                BO.LT_Company_BO _bo = new BO.LT_Company_BO();
                _bo._user_name = _me._uid;
                _bo._c_code = "0";
                _bo._option = _chk_option;
                Android.App.ProgressDialog _prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading Please wait...");
                try
                {
                    _prodialog.Show();
                    new Thread(new ThreadStart(async () =>
                    {
                        try
                        {
                            _lists = await new LT_WebService_Access().Get_LT_Company_Info_Select(_bo);
                            // The adapter and label are view objects, so they are updated through
                            // RunOnUiThread rather than on the worker thread.
                            this.RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (_lists != null)
                                    {
                                        // Both fields reference the same list until the next
                                        // search narrows _lists_current.
                                        _lists_current = _lists;
                                        adapter_listview = new LT_Adapter_Company(this, Resource.Layout.velvoria_company_lv, _lists, 1);
                                        lv_user.Adapter = adapter_listview;
                                    }
                                    tv_list.Text = "List of Company : " + _lists.Count.ToString();
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch (Exception ex) { }
                            });
                        }
                        catch (Exception ex) { }
                        // Runs after the UI update is posted, so the dialog may close just before
                        // the list is rebound.
                        _prodialog.Dismiss();
                    })).Start();
                }
                catch { }
            }
            catch (Exception ex) { }
        }
        
        #endregion
    }
}
