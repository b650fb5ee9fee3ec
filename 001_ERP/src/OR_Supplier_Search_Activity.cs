/*
 * Lets the user pick one supplier from a searchable list and hands it back to the activity that
 * opened this screen. The user record is read from the local database first, and its ids are used
 * to load suppliers from the web service on a background thread, with the adapter filled on the UI
 * thread. Typing in the search view narrows _list_current from _list_all. Tapping a row serializes
 * the matching supplier to JSON, returns it as the activity result and closes the screen.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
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
    /// The declared configuration changes keep the activity alive across rotation, so the loaded
    /// list and search state are not reloaded.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Supplier_Search_Activity : Activity
    {
        #region[Variable]
        LT_User_Access_BO _me = new LT_User_Access_BO();
        List<OR_Supplier_BO> _list_all = new List<OR_Supplier_BO>();
        /// <summary>
        /// The list the adapter is built from, so a tapped row's position indexes this list
        /// directly.
        /// </summary>
        List<OR_Supplier_BO> _list_current = new List<OR_Supplier_BO>();
        LT_User_BO _user = new LT_User_BO();
        private LT_Adapter_Listview_Supplier adapter_listview;
        int _option = 1;


        private ListView lv_visit;

        private TextView tv_total;
        private SearchView sv_customer;

        private int Option;
        #endregion

        #region[On Create]
        /// <summary>
        /// FindViews must run before Initial_View, because the load request reads _me._uid and
        /// _me._cc.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.oracle_ap_invoice_layout);

            FindViews();
            HandleEvents();
            Initial_View();
        }
        #endregion

        #region[Methods]
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
         
            TextView tv = FindViewById<TextView>(Resource.Id.textView_M); tv.Text = "Supplier Info"; 
            

            tv_total = FindViewById<TextView>(Resource.Id.tv_total);

            sv_customer = FindViewById<SearchView>(Resource.Id.sv_customer);

            lv_visit = FindViewById<ListView>(Resource.Id.lv_visit);

            // Gives the root layout initial focus instead of the search view.
            FindViewById<RelativeLayout>(Resource.Id.linearLayout1).RequestFocus();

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
            #endregion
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
            { }
        }
       
        /// <summary>
        /// e.Position is valid for _list_current because the adapter always shows that list, either
        /// as a filtered subset or as the same object as _list_all after a load.
        /// </summary>
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            OR_Supplier_BO _bo = new OR_Supplier_BO();
            _bo = _list_current[e.Position];
            Intent activity2 = new Intent(this, typeof(OR_Supplier_Entry_Activity));
            // The supplier travels as a JSON string under the key "OR_Supplier_BO", so the
            // receiver must deserialize it back into the same type.
            activity2.PutExtra("OR_Supplier_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_bo));
            // The intent is handed back to the caller as result data with Result.Ok, not started;
            // Finish then closes the picker.
            this.SetResult(Result.Ok, activity2);
            Finish();
        }
      
        /// <summary>
        /// A null filter result keeps the previous adapter; otherwise the list and total are
        /// rebuilt from the filtered list.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _list_current = FindInsideHadithsList(e.NewText);
                if (_list_current != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Supplier(this, Resource.Layout.erp_rel_supplier_listview_layout, _list_current, 1);

                }

                lv_visit.Adapter = adapter_listview;
                tv_total.Text = "Total Supplier : " + _list_current.Count.ToString();
                lv_visit.NestedScrollingEnabled = true;

            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Returns _list_all itself for empty text, else the entries whose lowercased "name id"
        /// contains the lowercased text; e.g. "ab" keeps _snm "Abc" with _sid "7".
        /// </summary>
        private List<OR_Supplier_BO> FindInsideHadithsList(string text)
        {
            List<OR_Supplier_BO> _list = new List<OR_Supplier_BO>();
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
        /// Same flow as the opening screen but calls Get_Supplier; _sid "0" and _op "1" are sent as
        /// given.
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
                        List<OR_Supplier_BO> _listresult = await new LT_WebService_Access().Get_Supplier(_bo_50);
                        _list_all = _listresult;
                        _list_current = _list_all;

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_all != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Supplier(this, Resource.Layout.erp_rel_supplier_listview_layout, _list_all, 1);
                                    lv_visit.Adapter = adapter_listview;
                                }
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
                    // Closes the loading dialog after the fetch, even when it threw.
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
