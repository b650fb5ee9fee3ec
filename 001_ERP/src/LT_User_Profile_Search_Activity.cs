/*
 * Shows a searchable list of users for the signed-in user's company and reveals it 25 rows at a
 * time as the list is scrolled to its end. Populate_ListView fetches _list_user on a background
 * thread, then on the UI thread resets paging and calls Load_ListView_MoreItems to fill
 * _list_user_current, which the adapter displays; KeepScrollingInfinitely appends later pages to
 * that same list. Typing in the search box builds a filtered _list_user_sv, restarts paging from
 * it and binds a new adapter. A tap on a row acts on the "option" extra: "1" opens a location
 * screen with the user's home coordinates, and "2" asks to clear them, sends the cleared record
 * and reloads. _is_searching picks the list the pager reads, so it has to be set before paging
 * restarts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using static Android.Provider.MediaStore;

namespace ERP
{

    [Activity(Label = "",ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize| Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_User_Profile_Search_Activity : Activity
    {
        /// <summary>
        /// Signed-in user's own record, loaded from the local database in FindViews; its _cc and
        /// _uid go into every web service request built here.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private Spinner spinner_user;
        private SearchView sv_user;
        private ListView lv_user;
        private Adapter_Listview_User_Profile adapter_listview;
        /// <summary>
        /// Full result of the last web service load; searches filter it and paging without a search
        /// copies from it.
        /// </summary>
        private List<LT_User_BO> _list_user = new List<LT_User_BO>();
        /// <summary>
        /// Rows the adapter currently shows; paging appends to it, and a search with 25 matches or
        /// fewer makes it the filtered list itself.
        /// </summary>
        private List<LT_User_BO> _list_user_current = new List<LT_User_BO>();
        /// <summary>
        /// Matches for the current search text, or all of _list_user when the text is empty.
        /// </summary>
        private List<LT_User_BO> _list_user_sv = new List<LT_User_BO>();
        private TextView tv_company;


        /// <summary>
        /// Taken from the "option" intent extra; "1" and "2" pick the row-tap behaviour and "1"
        /// also picks the location row layout.
        /// </summary>
        private string _option = "0";
        /// <summary>
        /// Keeps scroll callbacks from running the page check at the same time.
        /// </summary>
        private readonly object _scrollLockObject = new object();
        /// <summary>
        /// True only while the search text has non-space characters; it makes
        /// Load_ListView_MoreItems read from _list_user_sv instead of _list_user.
        /// </summary>
        private bool _is_searching ;
        /// <summary>
        /// Cleared once a page runs past the end of its source list, which stops further scroll
        /// loads until paging is reset.
        /// </summary>
        private bool _can_load_more_items { get; set; }
        /// <summary>
        /// Index in the source list where the next page starts; after each page it equals the
        /// number of rows shown.
        /// </summary>
        private int _current_page_value { get; set; }
        /// <summary>
        /// Page size used for the first load, for each scroll load and as the search cut-off.
        /// </summary>
        private int _items_per_page = 25;
        // Declare a bool busy and set it to false by default to keep track on the running status
        // This is to avoid stackoverflow exceptions that might happen when the method is called too many times simultaneously
        private bool _is_busy { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(ERP.Resource.Layout.lt_user_profile_main);

            FindViews();
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
            try
            {
                // The user record has to be loaded before Initial_View, because Populate_ListView
                // reads _me._cc and _me._uid.
                _me = new DataBase().LT_User_Own_Info_Select();
                // Can be null when the caller sets no extra, and then no tap branch below runs.
                _option = Intent.GetStringExtra("option");

                TextView tv_title = FindViewById<TextView>(ERP.Resource.Id.mainTitle);
                tv_title.Text = "User Profile View";

                MyCommon_BLL _myCommon_BLL = new MyCommon_BLL();
                _myCommon_BLL.Set_Login_User_Image(FindViewById<ImageView>(ERP.Resource.Id.imgHomePage));

                lv_user = FindViewById<ListView>(ERP.Resource.Id.lv_user);
                tv_company = FindViewById<TextView>(ERP.Resource.Id.tv_company);

                sv_user = FindViewById<SearchView>(ERP.Resource.Id.sv_user);
                sv_user.SetQueryHint("Search By User Name");

                RelativeLayout rel_header = FindViewById<RelativeLayout>(ERP.Resource.Id.relativeLayout_Header);
                // Gives focus to the header, which keeps the search view from taking it when the
                // screen opens.
                rel_header.RequestFocus();

            }
            catch (Exception ex)
            {
            }

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(ERP.Resource.Id.actionbarLayout));
                new CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(ERP.Resource.Id.mainTitle).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void Initial_View()
        {
           

            Populate_ListView();
        }

        private void HandleEvents()
        {
            try
            {
                sv_user.QueryTextChange += SearchView_QueryTextChange;
                lv_user.ItemClick += listView_ItemClick;
                // Every scroll event runs the end-of-list check, and only _can_load_more_items and
                // _is_busy keep it from loading again.
                lv_user.Scroll += KeepScrollingInfinitely;
            }
            catch (Exception ex)
            {
            }
        }

        private void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
          
                // A page loads only when the last row is visible, more rows remain and no load is
                // running; Load_ListView_MoreItems clears _is_busy again before returning.
                lock (_scrollLockObject)
                {
                    // when last item is visible
                    if ((args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount)
                        && _can_load_more_items
                        && !_is_busy)
                    {
                        _is_busy = true;
                        //load more items
                        Load_ListView_MoreItems(_items_per_page);
                        //notify adapter
                        adapter_listview.NotifyDataSetChanged();
                        // Redraws the visible rows so newly appended items show at once.
                        lv_user.InvalidateViews();

                    }
                }
            
        }

        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Permission_Department_Activity));

                // Row positions index into the displayed list; _list_user is used only while
                // nothing is shown.
                LT_User_BO bo = _list_user_current.Count==0 ? _list_user[e.Position] : _list_user_current[e.Position];

                // Both options need home coordinates, so a row with an empty latitude only gets a
                // message.
                if (bo._off_lat=="")
                {
                    new MyMessageForm().Information_Message(this, "No Home GPS address found for this officer.");
                    return;
                }
                // Option "1" passes the whole record as JSON plus the latitude and longitude as
                // separate extras.
                if (_option == "1")
                {
                    Intent i = new Intent(this, typeof(LT_Location_From_LatLng_Activity));
                    i.PutExtra("LT_User_BO", JsonConvert.SerializeObject(bo));
                    i.PutExtra("lat", bo._off_lat);
                    i.PutExtra("lng", bo._off_lng);
                    StartActivity(i);
                }
                else if(_option=="2") { 

                    // Option "2" asks for confirmation first; only the Yes button sends the
                    // clearing request.
                    try
                    {

                        // The button handlers are attached after Show because the Yes/No buttons
                        // are found in the shown dialog's view.
                        Android.App.AlertDialog.Builder builder = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to clear home GPS ?");
                        AlertDialog ad = builder.Create();
                        ad.Show();

                        Button btn_positive = ad.FindViewById<Button>(Resource.Id.btn_yes);
                        Button btn_negative = ad.FindViewById<Button>(Resource.Id.btn_no);

                        btn_positive.Click += delegate
                        {
                            ad.Dismiss();
                            Set_Officer_Information(bo);

                        };
                        btn_negative.Click += delegate
                        {

                            ad.Dismiss();
                        };
                    }
                    catch (Exception ex)
                    { }
                }
                    
            }
            catch (Exception ex)
            {
            }
        }

     

        private async void Set_Officer_Information(LT_User_BO bo)
        {
            Result_BO rbo = new Result_BO();

            // Blanks the coordinates on the tapped list item itself and sends it with operation 7
            // and the signed-in user's company code.
            bo._off_lat = "";
            bo._off_lng = "";
            bo._op = 7;
            bo._cc = _me._cc;

            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
            // The web service call runs on a new thread, and the dialog and list are updated
            // through RunOnUiThread.
            try { prodialog.Show(); new Thread(async () => {

                try
                {
                    rbo = new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(bo); //Call webservice
                    if (rbo._Result)
                    {
                        // On success the list is reloaded from the service, so the cleared
                        // coordinates come from fresh data.
                        RunOnUiThread(() => { Populate_ListView();new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully."); });
                    }
                    else
                    {

                        RunOnUiThread(() => { new MyMessageForm().Information_Message(this, rbo._Message); });
                    }

                }
                catch (Exception ex)
                {

                }

                // Reached whether the call succeeded, failed or threw, so the progress dialog
                // always closes.
                prodialog.Dismiss();
            }).Start(); } catch { }

        }



        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            
            try
            {
                // Whitespace-only text counts as no search, so paging then reads _list_user.
                _is_searching = false;
                if (e.NewText.Trim().Length>0)
                {
                    _is_searching = true;
                }
              

                // With empty text this returns _list_user itself, which makes the total equal the
                // full count.
                _list_user_sv = FindInsideHadithsList(e.NewText);
                // Each change of text restarts paging from the first match with an empty display
                // list.
                _current_page_value = 0;
                _list_user_current = new List<LT_User_BO>();

                // Example: 40 matches go through the pager, which shows rows 0 to 24 and leaves
                // more to load; 10 matches are shown all at once with scroll loading off.
                if (_list_user_sv.Count>_items_per_page)
                {
                    Load_ListView_MoreItems(_items_per_page);
                }
                else
                {
                    _can_load_more_items = false;
                    _list_user_current = _list_user_sv;
                }

                  // A new adapter is bound because _list_user_current now refers to a new list.
                  if (_option=="1")
                {
                  adapter_listview = new Adapter_Listview_User_Profile(this, Resource.Layout.lt_user_profile_location_list_item, _list_user_current, 1);
                }
                else
                {
                    adapter_listview = new Adapter_Listview_User_Profile(this, Resource.Layout.lt_user_profile_list_item, _list_user_current, 1);
                }

                lv_user.Adapter = adapter_listview;

                // The total counts every match, not only the rows shown so far.
                tv_company.Text = "Total Users : " + _list_user_sv.Count.ToString();
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }

        private List<LT_User_BO> FindInsideHadithsList(string text)
        {
            List<LT_User_BO> hadithsListFind = new List<LT_User_BO>();
            try
            {
                // Starts as the full list, so null or empty text, or an exception while matching,
                // returns _list_user unchanged.
                hadithsListFind = _list_user;
                List<LT_User_BO> temp_dgo = new List<LT_User_BO>();

                if (text != null && text.Length > 0)
                {
                    foreach (LT_User_BO dgo in hadithsListFind)
                    {
                        if (dgo != null)
                        {
                            // The match ignores case and looks for the text anywhere in the _fn
                            // and _id values joined by a space.
                            text = text.ToLower();
                            string FullCategoryName = (dgo._fn + " " + dgo._id).ToLower();
                            if (FullCategoryName.Contains(text))
                            {
                                temp_dgo.Add(dgo);
                            }
                        }
                    }
                    // Matches keep the order they have in _list_user.
                    return temp_dgo;
                }
            }
            catch
            { }

            return hadithsListFind;
        }

        private void Populate_ListView()
        {
            try
            {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                    try { prodialog.Show(); new Thread(() => {

                        try {
                            // Request for operation 5: the user's company code and id, with "0" as
                            // the department and location values.
                            LT_User_BO bo = new LT_User_BO();
                            bo._cc = _me._cc.ToString();
                            bo._dept = "0";
                              bo ._loc = "0";
                            bo._id = _me._uid;
                            bo._op = 5;

                            // Runs on the worker thread; the result is read on the UI thread
                            // inside the RunOnUiThread callback.
                            _list_user = new LT_WebService_Access().Get_Lt_User_Info(bo); //Call webservice

                            RunOnUiThread(() => {
                                try
                                {
                                    if (_list_user != null)
                                    {
                                        // Paging restarts from an empty list and without a search,
                                        // so only the first 25 users are shown.
                                        _list_user_current = new List<LT_User_BO>();
                                        _current_page_value = 0;
                                        _is_searching = false;
                                        Load_ListView_MoreItems(_items_per_page);
                                        if (_option == "1")
                                        {
                                            adapter_listview = new Adapter_Listview_User_Profile(this, Resource.Layout.lt_user_profile_location_list_item, _list_user_current, 1);
                                        }
                                        else
                                        {
                                            adapter_listview = new Adapter_Listview_User_Profile(this, Resource.Layout.lt_user_profile_list_item, _list_user_current, 1);
                                        }

                                        lv_user.Adapter = adapter_listview;
                                    }

                                    // Shows a toast when the first page is empty, including when
                                    // the service returned null.
                                    if (_list_user_current.Count == 0)
                                    {
                                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                    }
                                    tv_company.Text = "Total officers : " + _list_user.Count.ToString();
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch
                                {
                                }
                            });


                        }
                        catch
                        { }

                        prodialog.Dismiss();
                    }).Start(); } catch { }
            }

            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the next page, up to _item_per_page rows, from the active source into
        /// _list_user_current and updates the page state. Example with 60 users: calls add rows 0
        /// to 24, then 25 to 49, then 50 to 59, and the third call hits index 60, turns off loading
        /// and sets _current_page_value to 60.
        /// </summary>
        public void Load_ListView_MoreItems(int _item_per_page)
        {
            
                _is_busy = true;

                if (_is_searching == false)
                {
                    // Reads _list_user when no search is active.
                    for (int i = _current_page_value; i < _current_page_value + _item_per_page; i++)
                    {
                        if (i < _list_user.Count)
                        {
                            _list_user_current.Add(_list_user[i]);
                        }
                        else
                        {
                            _can_load_more_items = false;
                            // Running past the end ends paging; the next start index is set to the
                            // rows shown, and _is_busy is cleared before the early return.
                            _current_page_value = _list_user_current.Count;
                            _is_busy = false;
                            return;
                        }
                    }
                }
                else
                {
                    // Same paging over the filtered matches while a search is active.
                    for (int i = _current_page_value; i < _current_page_value + _item_per_page; i++)
                    {
                        if (i < _list_user_sv.Count)
                        {
                            _list_user_current.Add(_list_user_sv[i]);
                        }
                        else
                        {
                            _can_load_more_items = false;
                            _current_page_value = _list_user_current.Count;
                            _is_busy = false;
                            return;
                        }
                    }
                }

                
                
                // A full page was copied without reaching the end, so scrolling may load again;
                // when the source size is an exact multiple of the page size, the next call finds
                // no rows and ends paging.
                _can_load_more_items = true;
                _current_page_value = _list_user_current.Count;
                _is_busy = false;
          
        }

    }
}
