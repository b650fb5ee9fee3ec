/*
 * Shows a searchable list of users fetched from a web service and offers to open the dialer for
 * the tapped user. OnCreate inflates the layout and then runs three steps in order. FindViews
 * loads the local user record and the view references. Initial_View starts the fetch. HandleEvents
 * wires up search and item taps. list_user keeps the full fetched list, while list_user_current
 * holds what the list view shows. The search handler swaps list_user_current together with a new
 * adapter, and the tap handler indexes list_user_current by position, so the two must always
 * change together.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Collections.Generic;
using Plugin.Geolocator;
using Android.Locations;
using System.Linq;
using Xamarin.Essentials;
using Android.Net;
using Android.Provider;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation)]
    public class LT_Call_Officer_Activity : Activity
    {
        #region Global Variable
        /// <summary>
        /// Signed-in user read from the local database in FindViews; its _cc and _uid become the
        /// company and user filters of the fetch request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        List<BO.LT_User_Basic_BO> list_user = new List<BO.LT_User_Basic_BO>();
        List<BO.LT_User_Basic_BO> list_user_current = new List<BO.LT_User_Basic_BO>();
        Spinner spinner_user;
        SearchView sv_user;
        ListView lv_user;
        LT_Adapter_User_For_Call adapter_listview;
        /// <summary>
        /// Filled from the "option" intent extra in FindViews, so it is null when the starting
        /// intent carries no such extra.
        /// </summary>
        string _view_call_option = "0";
        #endregion
        #region ON Create ***********************
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Call_User_Activity);
            FindViews();
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
            // Exceptions are swallowed, so a failure part way leaves the later view fields null.
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.textViewHeader_Title).Text = "USER INFORMATION";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageViewLogin));
                lv_user = FindViewById<ListView>(Resource.Id.listView5);
                sv_user = FindViewById<SearchView>(Resource.Id.searchView1);
                sv_user.SetQueryHint("Search By User Name");
                _view_call_option = Intent.GetStringExtra("option");
                // Moves initial focus onto the layout rather than the search field.
                FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).RequestFocus();
                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.linearLayout1));
                    new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.textViewHeader_Title).Text);
                }
                catch (Exception ex1) { }
            }
            catch (Exception ex) { }
        }


        private void Initial_View()
        {
            // The returned task is not awaited, so OnCreate goes on to HandleEvents while the
            // request is still in flight.
            Populate_ListView();
        }

        private void HandleEvents()
        {
            try
            {
                sv_user.QueryTextChange += SearchView_QueryTextChange;
                lv_user.ItemClick += listView_ItemClick;
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region User Define Function
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The Yes and No buttons are looked up after Show, once the dialog's views exist.
                AlertDialog mAlert = new MyMessageForm().PopUp_YesNo(this, "Info", "Do you want to make a call?").Create();
                mAlert.Show();
                mAlert.FindViewById<Button>(Resource.Id.btn_yes).Click += delegate
                {
                    mAlert.Dismiss();
                    // Position indexes list_user_current, the list bound to the current adapter;
                    // after filtering down to three users, position 1 is the second filtered user,
                    // not the second of the full list.
                    var tele = list_user_current[e.Position]._lc;
                    // ActionDial opens the dialer with the number filled in and leaves placing the
                    // call to the user.
                    var intent = new Android.Content.Intent(Android.Content.Intent.ActionDial);
                    intent.SetData(Android.Net.Uri.Parse("tel:" + tele));
                    StartActivity(intent);
                };
                mAlert.FindViewById<Button>(Resource.Id.btn_no).Click += delegate
                {
                    mAlert.Dismiss();
                };

            }
            catch (Exception ex)
            {
            }

        }
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Every keystroke builds a fresh adapter over the filtered result.
                list_user_current = FindInsideHadithsList(e.NewText);
                adapter_listview = new LT_Adapter_User_For_Call(this, Resource.Layout.velvoria_user_list_lv, list_user_current, 1);
                lv_user.Adapter = adapter_listview;
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Case-insensitive substring match of _nm against the full list_user; for example "ab"
        /// matches "Abc" and "Xab". Null or empty text returns list_user itself, the same
        /// reference, not a copy.
        /// </summary>
        private List<BO.LT_User_Basic_BO> FindInsideHadithsList(string text)
        {
            List<BO.LT_User_Basic_BO> list = new List<BO.LT_User_Basic_BO>();
            try
            {
                List<BO.LT_User_Basic_BO> wrd = new List<BO.LT_User_Basic_BO>();
                list = list_user;

                if (text != null && text.Length > 0)
                {

                    foreach (BO.LT_User_Basic_BO s in list)
                    {
                        if (s != null)
                        {
                            text = text.ToLower();
                            if (s._nm.ToLower().Contains(text))
                            {
                                wrd.Add(s);
                            }
                        }
                    }
                    // A filtered result is returned even when empty; an exception such as a null
                    // _nm falls through to the catch and returns the full list.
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
                // The request filters by the user's company code and id, with the other two codes
                // fixed at "0" and _op at 2.
                BO.LT_User_Location_BO _fd = new BO.LT_User_Location_BO();
                _fd._c_code = _me._cc;
                _fd._dept_uni_code = "0";
                _fd._uni_id = "0";
                _fd._user_id = _me._uid;
                _fd._op = 2;
                list_user = await new LT_WebService_Access().Get_LT_User_Info_List_BasedOnAccess(_fd);
                if (list_user != null)
                {
                    // Both fields now reference the same list, so the unfiltered view and the tap
                    // lookup agree.
                    list_user_current = list_user;
                    adapter_listview = new LT_Adapter_User_For_Call(this, Resource.Layout.velvoria_user_list_lv, list_user, 1);
                    lv_user.Adapter = adapter_listview;
                }
                // A null response leaves the adapter unset and the list empty.
                lv_user.TextFilterEnabled = true;
            }
            catch (Exception ex) { }
        }
        #endregion
    }
}
