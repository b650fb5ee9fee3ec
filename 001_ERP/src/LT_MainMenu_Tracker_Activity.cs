/*
 * Shows a main menu of card tiles in two panels, a tracking panel and an ordering panel, and
 * starts a separate activity for each tile. OnCreate loads the layout, then FindViews reads the
 * logged-in user's record from the local DataBase into _me, looks up the views and shows or hides
 * the admin, team, update and lower areas based on that record. HandleEvents then attaches click
 * handlers and ends by clicking the tracking tab in code, so the tracking panel is the one visible
 * at start. The _option field records which panel is showing (1 tracking, 2 ordering) and decides
 * whether the shared self, team and setup buttons open the tracking or the ordering screen.
 * Dashboard handlers copy user id, company code and login date from _me into a business object
 * serialized as JSON into the intent. Theme_Update, run from the sync button, refetches theme data
 * and images on a background thread, stores them locally, and reapplies colors on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using AndroidX.CardView.Widget;
using ERP;
using Plugin.CurrentActivity;
using Newtonsoft.Json;
using BO;
using ERP;
using System.Net;

namespace ERP
{
    /// <summary>
    /// ConfigurationChanges with ScreenSize and Orientation tells Android not to recreate the
    /// activity on rotation or resize, so OnCreate, FindViews and the initial tracking-tab click do
    /// not run again then, and _option keeps its current value.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_MainMenu_Tracker_Activity : Activity
    {

        /// <summary>
        /// Menu tiles, assigned in FindViews. Most get a click handler in HandleEvents and a card
        /// color in Customize_Theme_Apply.
        /// </summary>
        CardView cv_dashboard_tracking, cv_location, cv_customer_visit, cv_travelling, cv_bill, cv_vehicle, cv_attendance, cv_tour, cv_customer, cv_task, cv_leave, cv_profile, cv_customize, cv_dashboard_ordering, cv_ordering, cv_sales_report, cv_ledger, cv_target, cv_collection, cv_supplier, cv_purchase, cv_stock, cv_profit;
        CardView cv_update_menu;
        TextView tv_module_title;
        ImageView img_user, img_update;
        /// <summary>
        /// module_tracking and module_ordering are the two panels that the tab handlers switch
        /// between, so exactly one of them is visible after either tab is clicked.
        /// </summary>
        LinearLayout lout_sync, lout_self, lout_setup, lout_team, lout_notification, lout_contact,module_tracking,module_ordering;
        /// <summary>
        /// This starting instance is replaced in FindViews by the stored user record. After that
        /// every handler reads the user id, company code, login date and access flags from it.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        /// <summary>
        /// Panel selector: 1 while the tracking panel shows, 2 while the ordering panel shows. It
        /// starts at 1, and the tab handlers set it. img_setup_Click, Img_Self_Click and
        /// Img_Team_Click branch on it.
        /// </summary>
        int _option = 1;

        /// <summary>
        /// Tab cards that switch panels, wired to cv_ordering_menu_Click and
        /// cv_tracking_menu_Click.
        /// </summary>
        CardView cv_ordering_menu;
        CardView cv_tracking_menu;
        RelativeLayout lout_update;
        RelativeLayout lout_below;
        /// <summary>
        /// Database helper used by Theme_Update's background thread to rewrite the stored user
        /// record and theme row.
        /// </summary>
        DataBase db = new DataBase();

        /// <summary>
        /// The order matters: SetContentView must come first, because FindViewById only searches
        /// the loaded layout. FindViews must run before HandleEvents, because it assigns the fields
        /// that HandleEvents subscribes to.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.lt_mainmenu_tracker);
            FindViews();

            HandleEvents();
        }

        void FindViews()
        {
            // The user record is loaded before any view work, because the visibility checks below
            // read _isadmin, _has_access_mm and _app_version from it.
            _me = new DataBase().LT_User_Own_Info_Select();

            // The login user's picture is set directly on img_user before that field is assigned a
            // few lines below.
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_user));

            cv_dashboard_tracking = FindViewById<CardView>(Resource.Id.cv_dashboard_tracking);
            cv_location = FindViewById<CardView>(Resource.Id.cv_location);
            cv_customer_visit = FindViewById<CardView>(Resource.Id.cv_customer_visit);
            cv_customer = FindViewById<CardView>(Resource.Id.cv_customer);
            cv_travelling = FindViewById<CardView>(Resource.Id.cv_travelling);
            cv_bill = FindViewById<CardView>(Resource.Id.cv_bill);
            cv_vehicle = FindViewById<CardView>(Resource.Id.cv_vehicle);
            cv_attendance = FindViewById<CardView>(Resource.Id.cv_attendance);
            cv_tour = FindViewById<CardView>(Resource.Id.cv_tour);

            cv_ordering = FindViewById<CardView>(Resource.Id.cv_ordering);

            cv_task = FindViewById<CardView>(Resource.Id.cv_task);
            cv_leave = FindViewById<CardView>(Resource.Id.cv_leave);
            cv_profile = FindViewById<CardView>(Resource.Id.cv_profile);


            cv_ordering = FindViewById<CardView>(Resource.Id.cv_ordering);
            cv_sales_report = FindViewById<CardView>(Resource.Id.cv_sales_report);
            cv_ledger = FindViewById<CardView>(Resource.Id.cv_ledger);
            cv_target = FindViewById<CardView>(Resource.Id.cv_target);
            cv_collection = FindViewById<CardView>(Resource.Id.cv_collection);

            cv_dashboard_ordering = FindViewById<CardView>(Resource.Id.cv_dashboard_ordering);

            cv_supplier = FindViewById<CardView>(Resource.Id.cv_supplier);
            cv_purchase = FindViewById<CardView>(Resource.Id.cv_purchase);
            cv_stock = FindViewById<CardView>(Resource.Id.cv_stock);

            cv_profit = FindViewById<CardView>(Resource.Id.cv_profit);
            cv_customize = FindViewById<CardView>(Resource.Id.cv_customize);

            cv_update_menu = FindViewById<CardView>(Resource.Id.cv_update_menu);

            cv_ordering_menu = FindViewById<CardView>(Resource.Id.cv_menu_ordering);
            cv_tracking_menu = FindViewById<CardView>(Resource.Id.cv_menu_tracking);

            tv_module_title = FindViewById<TextView>(Resource.Id.tv_module_title);
            img_user = FindViewById<ImageView>(Resource.Id.img_user);
            img_update = FindViewById<ImageView>(Resource.Id.img_update);

            lout_sync = FindViewById<LinearLayout>(Resource.Id.module_sync_update);
            lout_self = FindViewById<LinearLayout>(Resource.Id.module_self);
            lout_setup = FindViewById<LinearLayout>(Resource.Id.module_setup);
            lout_team = FindViewById<LinearLayout>(Resource.Id.module_team);
            lout_notification = FindViewById<LinearLayout>(Resource.Id.module_notification);
            lout_contact = FindViewById<LinearLayout>(Resource.Id.module_contact);


            module_tracking = FindViewById<LinearLayout>(Resource.Id.module_tracking);
            module_ordering = FindViewById<LinearLayout>(Resource.Id.module_ordering);

            // Default hidden state. The checks below only switch items to Visible, so a non-admin
            // user with one officer and no ordering access keeps customize, profit, setup, team,
            // update and lout_below hidden.
            cv_customize.Visibility = ViewStates.Gone;
            cv_profit.Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.module_setup).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.module_team).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.module_update).Visibility = ViewStates.Gone;
            FindViewById<RelativeLayout>(Resource.Id.lout_below).Visibility = ViewStates.Gone;

            // The team module appears when the officer list has more than one entry. For example,
            // a count of 1 keeps it hidden and a count of 2 shows it. The admin branch below shows
            // it regardless.
            if (new TempDatabase_Update().Get_Officer_List().Count>1)
            {
                FindViewById<LinearLayout>(Resource.Id.module_team).Visibility = ViewStates.Visible;
            }

            // Admins get every hidden item back, including module_update, which no other check
            // reveals. lout_below is set twice here, with the same result.
            if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
            {
                cv_customize.Visibility = ViewStates.Visible;
                cv_profit.Visibility = ViewStates.Visible;
                FindViewById<LinearLayout>(Resource.Id.module_setup).Visibility = ViewStates.Visible;
                FindViewById<LinearLayout>(Resource.Id.module_team).Visibility = ViewStates.Visible;
                FindViewById<RelativeLayout>(Resource.Id.lout_below).Visibility = ViewStates.Visible;
                FindViewById<LinearLayout>(Resource.Id.module_update).Visibility = ViewStates.Visible;
                FindViewById<RelativeLayout>(Resource.Id.lout_below).Visibility = ViewStates.Visible;
            }

            // Ordering access is the string "1". cv_ordering_menu_Click uses the same test, so
            // lout_below becomes visible for exactly the users whose ordering tab will open, plus
            // admins.
            if (_me._has_access_mm=="1")
            {
                FindViewById<RelativeLayout>(Resource.Id.lout_below).Visibility = ViewStates.Visible;
            }


    // The update card is hidden first, so it stays hidden if the comparison throws. It becomes
    // visible only when the running app's version string differs from the _app_version stored on
    // the user record.
    try
            {
                cv_update_menu.Visibility = ViewStates.Gone;
                if (MyStatic_Class._app_version!=_me._app_version)
                {
                    cv_update_menu.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception)
            {
                    
            }

            // Theme colors are applied last, because Customize_Theme_Apply colors the card fields
            // assigned above.
            Customize_Theme_Apply();
        }

        /// <summary>
        /// All subscriptions share one try block. If any of them throws, every later subscription
        /// and the final PerformClick are skipped without notice, and those tiles do nothing when
        /// tapped.
        /// </summary>
        void HandleEvents()
        {
            try
            {
                cv_dashboard_tracking.Click += cv_dashboard_tracking_Click;
                cv_location.Click += Cv_location_Click;
                cv_customer_visit.Click += Cv_Customer_Visit_Click;
                cv_customer.Click += cv_customer_Click;
                cv_travelling.Click += Cv_travelling_Click;
                cv_bill.Click += Cv_Bill_Click;
                cv_vehicle.Click += cv_Vehicle_Click;
                cv_attendance.Click += Cv_attendance_Click;
                cv_tour.Click += Cv_Tour_Click;
                // The contact module is a LinearLayout, not a card. Its handler opens the officer
                // call list.
                lout_contact.Click += Cv_myphonebook_Click;
                cv_task.Click += Cv_task_Click;
                cv_leave.Click += cv_leave_Click;
                cv_profile.Click += Cv_profile_Click;
                cv_customize.Click += cv_customize_Click;

                cv_dashboard_ordering.Click += Cv_Dashboard_Ordering_Click;
                cv_ordering.Click += cv_ordering_Click;
                cv_sales_report.Click += cv_sales_report_Click;
                cv_ledger.Click += cv_ledger_Click;
                cv_target.Click += cv_target_Click;
                cv_collection.Click += cv_collection_Click;

                cv_supplier.Click += cv_supplier_Click;
                cv_purchase.Click += cv_purchase_Click;
                cv_stock.Click += cv_stock_Click;

                cv_profit.Click += cv_profit_Click;

                cv_ordering_menu.Click += cv_ordering_menu_Click;
                cv_tracking_menu.Click += cv_tracking_menu_Click;

                img_user.Click += Img_user_Click;
                // The setup and sync modules are layouts, and their handlers depend on _option or
                // run Theme_Update rather than simply opening a screen.
                lout_setup.Click += img_setup_Click;

                lout_sync.Click += Cv_Sync_Click;
                lout_self.Click += Img_Self_Click;
                lout_team.Click += Img_Team_Click;
                lout_notification.Click += cv_Notification_Click;
                img_update.Click += img_update_Click;

                // PerformClick runs cv_tracking_menu_Click synchronously, setting _option to 1 and
                // showing only the tracking panel. It must stay after the subscription on
                // cv_tracking_menu, or the click would have no handler.
                cv_tracking_menu.PerformClick();

            }
            catch (Exception)
            {
                    
            }
        }

        /// <summary>
        /// Without ordering access, the user gets an information message and returns early. In that
        /// case _option stays at its current value and neither panel changes.
        /// </summary>
        private void cv_ordering_menu_Click(object sender, EventArgs e)
        {

            try
            {
                if (_me._has_access_mm != "1")
                {
                    new MyMessageForm().Information_Message(this, "You have no access to this moduel. Please purchase first.");

                    return;
                }

                // The ordering panel is now active, so the self, team and setup buttons switch to
                // their ordering screens.
                _option = 2;
                module_tracking.Visibility = ViewStates.Gone;
                module_ordering.Visibility = ViewStates.Visible;
            }
            catch (Exception)
            {
                    
            }
        }

        /// <summary>
        /// The tracking tab has no access check. It resets _option to 1 and swaps the panels back.
        /// </summary>
        private void cv_tracking_menu_Click(object sender, EventArgs e)
        {
            try
            {
                _option = 1;
                module_tracking.Visibility = ViewStates.Visible;
                module_ordering.Visibility = ViewStates.Gone;
            }
            catch (Exception)
            {
                    
            }
        }

        /// <summary>
        /// Opens the link in MyStatic_Class._Apps_Link with an ActionView intent and the NewTask
        /// flag. If the link cannot be parsed or no app handles it, the exception is swallowed and
        /// nothing opens.
        /// </summary>
        private void img_update_Click(object sender, EventArgs e)
        {
            string url = MyStatic_Class._Apps_Link;

            try
            {
                var uri = Android.Net.Uri.Parse(url);
                var intent = new Intent(Intent.ActionView, uri);
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Picks the setup submenu by the active panel: _option 1 opens the tracking setup, and any
        /// other value opens the ordering setup. There is no try block, so a start failure
        /// propagates.
        /// </summary>
        private void img_setup_Click(object sender, EventArgs e)
        {
            Intent intent;

            if (_option==1)
            {
                intent = new Intent(this, typeof(LT_MainMenu_Sub_Setup_Activity));
                StartActivity(intent);
            }
            else
            {
                intent = new Intent(this, typeof(OR_SubMenu_Setup_Activity));
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Tapping the user picture opens the user's own setup screen.
        /// </summary>
        private void Img_user_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Setup_Own_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// Applies the stored theme to this screen. FindViews calls it during creation, and
        /// Theme_Update calls it again on the UI thread after saving a new theme. One try block
        /// covers every call, so an exception from any call skips all the calls after it.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {

                // Window color is set first, so it is applied even if a later card call throws.
                new MyTheme().Set_Top_Window_Color(this);

                new MyTheme().Set_CardView_Menu_Color(cv_dashboard_tracking);
                new MyTheme().Set_CardView_Menu_Color(cv_location);
                new MyTheme().Set_CardView_Menu_Color(cv_customer_visit);
                new MyTheme().Set_CardView_Menu_Color(cv_customer);
                new MyTheme().Set_CardView_Menu_Color(cv_travelling);
                new MyTheme().Set_CardView_Menu_Color(cv_bill);
                new MyTheme().Set_CardView_Menu_Color(cv_vehicle);
                new MyTheme().Set_CardView_Menu_Color(cv_attendance);
                new MyTheme().Set_CardView_Menu_Color(cv_tour);

                new MyTheme().Set_CardView_Menu_Color(cv_task);
                new MyTheme().Set_CardView_Menu_Color(cv_leave);
                new MyTheme().Set_CardView_Menu_Color(cv_profile);
                new MyTheme().Set_CardView_Menu_Color(cv_customize);

                new MyTheme().Set_CardView_Menu_Color(cv_ordering);
                new MyTheme().Set_CardView_Menu_Color(cv_sales_report);
                new MyTheme().Set_CardView_Menu_Color(cv_ledger);
                new MyTheme().Set_CardView_Menu_Color(cv_target);
                new MyTheme().Set_CardView_Menu_Color(cv_collection);

                new MyTheme().Set_CardView_Menu_Color(cv_dashboard_ordering);

                new MyTheme().Set_CardView_Menu_Color(cv_supplier);
                new MyTheme().Set_CardView_Menu_Color(cv_purchase);
                new MyTheme().Set_CardView_Menu_Color(cv_stock);
                new MyTheme().Set_CardView_Menu_Color(cv_ordering_menu);
                new MyTheme().Set_CardView_Menu_Color(cv_tracking_menu);

                // Text labels are looked up by id on every call rather than held in fields.
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_module_title));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_track));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_location));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_travelling));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_customer_visit));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_vehicle));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_customer));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_attendance));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_bill));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_tour));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_task));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_leave));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_profile));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_customize));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_ordering));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_dashboard_ordering));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_new_order));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_view_order));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_sales_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_ledger));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_target));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_collection));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_new_collection));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_product_info));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_supplier));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_purchase));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_stock));

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_profit));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_menu_ordering));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_menu_tracking));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_update_menu));


                // The ll_main background is colored last.
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_main));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// With more than one officer, this opens the main ordering dashboard with no extras.
        /// Otherwise it opens the single-user dashboard for the logged-in user alone.
        /// </summary>
        async void Cv_Dashboard_Ordering_Click(object sender, EventArgs e)
        {
            try
            {
                if (new TempDatabase_Update().Get_Officer_List().Count > 1)
                {
                    Intent intent = new Intent(this, typeof(OR_Dashboard_Main_Activity));
                    StartActivity(intent);
                }
                else
                {
                    // Builds a one-day request: _frd and _tod are both the login date, _dept and
                    // _loc are "0", and _suid and _uid are both the user's own id. This object has
                    // the same values as the ordering branch of Img_Self_Click.
                    BO.OR_Dashboard_All_BO _dashboard = new BO.OR_Dashboard_All_BO();
                    _dashboard._frd = _me._login_date;
                    _dashboard._tod = _me._login_date;
                    _dashboard._dept = "0";
                    _dashboard._loc = "0";
                    _dashboard._suid = _me._uid.ToString();

                    _dashboard._uid = _me._uid.ToString();
                    _dashboard._cc = _me._cc.ToString();
                    _dashboard._op = "1";

                    Intent intent = new Intent(this, typeof(OR_Dashboard_Single_Activity));
                    // The object travels as a Json.NET string under the extra key
                    // "OR_Dashboard_All_BO".
                    intent.PutExtra("OR_Dashboard_All_BO", JsonConvert.SerializeObject(_dashboard));
                    StartActivity(intent);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// In tracking mode, this fetches the user's current location details from the web service
        /// and opens the single tracking dashboard. In ordering mode, it opens the single ordering
        /// dashboard exactly as Cv_Dashboard_Ordering_Click does for one officer.
        /// </summary>
        private async void Img_Self_Click(object sender, EventArgs e)
        {
            try
            {
                if (_option==1)
                {
                    BO.LT_User_BO _user = new BO.LT_User_BO();
                    _user._id = _me._uid;
                    List<BO.LT_User_Location_Info_BO> _list = new List<BO.LT_User_Location_Info_BO>();

                    BO.LT_User_BO pbo = new BO.LT_User_BO();
                    pbo._id = _me._uid.ToString();
                    pbo._dept = "0";
                    pbo._loc = "0";
                    pbo._eby = _me._uid.ToString();
                    pbo._cc = _me._cc;
                    pbo._op = 1;
                    // The request carries the user's id as both _id and _eby, with _dept and _loc
                    // "0" and _op 1. It is awaited on the UI context, so the code after it can
                    // start an activity directly.
                    _list = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(pbo);

                    // Only the first row of the result is used. If the list is empty or the call
                    // failed, the exception reaches the outer catch and no dashboard opens.
                    // cv_dashboard_tracking_Click handles this case differently.
                    _user._id = _list[0]._user_id;
                    _user._nm = _list[0]._full_name;
                    _user._des = _list[0]._desig_name;
                    _user._dept = _list[0]._dept_name;
                    _user._loc = _list[0]._loc_name;

                    // The designation, department and location values are stored twice, under both
                    // their long and short field names.
                    _user._dgn = _list[0]._desig_name;
                    _user._dtn = _list[0]._dept_name;
                    _user._ln = _list[0]._loc_name;

                    Intent intent = new Intent(this, typeof(LT_Dashboard_Single_Activity));
                    intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user));
                    // Both date extras carry the login date, so the dashboard covers a single day.
                    // Note that option is passed as the string "1".
                    intent.PutExtra("fr_date", _me._login_date);
                    intent.PutExtra("to_date", _me._login_date);
                    intent.PutExtra("option", "1");
                    StartActivity(intent);
                }
                else
                {
                    BO.OR_Dashboard_All_BO _dashboard = new BO.OR_Dashboard_All_BO();
                    _dashboard._frd = _me._login_date;
                    _dashboard._tod = _me._login_date;
                    _dashboard._dept = "0";
                    _dashboard._loc = "0";
                    _dashboard._suid = _me._uid.ToString();

                    _dashboard._uid = _me._uid.ToString();
                    _dashboard._cc = _me._cc.ToString();
                    _dashboard._op = "1";

                    Intent intent = new Intent(this, typeof(OR_Dashboard_Single_Activity));
                    intent.PutExtra("OR_Dashboard_All_BO", JsonConvert.SerializeObject(_dashboard));
                    StartActivity(intent);
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Opens the all-users dashboard for the active panel. Unlike the self handlers, _suid is
        /// "0" rather than the user's id. The tracking branch sends an LT_Dashboard_Single_BO under
        /// its own key, and the ordering branch sends an OR_Dashboard_All_BO.
        /// </summary>
        private void Img_Team_Click(object sender, EventArgs e)
        {
            try
            {
                if (_option == 1)
                {
                    BO.LT_Dashboard_Single_BO _dashboard = new BO.LT_Dashboard_Single_BO();
                    _dashboard._frd = _me._login_date;
                    _dashboard._tod = _me._login_date;
                    _dashboard._dept = "0";
                    _dashboard._loc = "0";
                    _dashboard._suid = "0";

                    _dashboard._uid = _me._uid.ToString();
                    _dashboard._cc = _me._cc.ToString();
                    _dashboard._op = "1";
                    Intent intent = new Intent(this, typeof(LT_Dashboard_All_Activity));
                    intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dashboard));
                    StartActivity(intent);
                }
                else
                {
                    BO.OR_Dashboard_All_BO _dashboard = new BO.OR_Dashboard_All_BO();
                    _dashboard._frd = _me._login_date;
                    _dashboard._tod = _me._login_date;
                    _dashboard._dept = "0";
                    _dashboard._loc = "0";
                    _dashboard._suid = "0";

                    _dashboard._uid = _me._uid.ToString();
                    _dashboard._cc = _me._cc.ToString();
                    _dashboard._op = "1";
                    Intent intent = new Intent(this, typeof(OR_Dashboard_All_Activity));
                    intent.PutExtra("OR_Dashboard_All_BO", JsonConvert.SerializeObject(_dashboard));
                    StartActivity(intent);
                }

            }
            catch (Exception)
            {

            }
        }

        

        /// <summary>
        /// With more than one officer, this opens the main tracking dashboard with no extras.
        /// Otherwise it opens the single tracking dashboard for the logged-in user.
        /// </summary>
        private async void cv_dashboard_tracking_Click(object sender, EventArgs e)
        {
            try
            {
                if (new TempDatabase_Update().Get_Officer_List().Count > 1)
                {
                    Intent intent = new Intent(this, typeof(LT_Dashboard_Main_Activity));
                    StartActivity(intent);
                }
                else
                {
                    BO.LT_User_BO _user = new BO.LT_User_BO();
                    // Fallback identity. If the lookup below fails, _user carries only this id and
                    // no name or designation.
                    _user._id = _me._uid;
                    // This inner catch keeps a failed or empty web-service result from stopping
                    // navigation. For example, an empty list throws at _list[0], is caught here,
                    // and the dashboard still opens with the fallback user.
                    try
                    {
                        List<BO.LT_User_Location_Info_BO> _list = new List<BO.LT_User_Location_Info_BO>();

                        BO.LT_User_BO pbo = new BO.LT_User_BO();
                        pbo._id = _me._uid.ToString();
                        pbo._dept = "0";
                        pbo._loc = "0";
                        pbo._eby = _me._uid.ToString();
                        pbo._cc = _me._cc;
                        pbo._op = 1;
                        _list = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(pbo);

                        _user._id = _list[0]._user_id;
                        _user._nm = _list[0]._full_name;
                        _user._des = _list[0]._desig_name;
                        _user._dept = _list[0]._dept_name;
                        _user._loc = _list[0]._loc_name;

                        _user._dgn = _list[0]._desig_name;
                        _user._dtn = _list[0]._dept_name;
                        _user._ln = _list[0]._loc_name;
                    }
                    catch (Exception)
                    {

                    }

                    // This step is reached whether or not the lookup succeeded. It passes the
                    // login date as both range ends and option "1", the same as Img_Self_Click.
                    Intent intent = new Intent(this, typeof(LT_Dashboard_Single_Activity));
                    intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user));
                    intent.PutExtra("fr_date", _me._login_date);
                    intent.PutExtra("to_date", _me._login_date);
                    intent.PutExtra("option", "1");
                    StartActivity(intent);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The tracking tiles from here to cv_leave_Click each start one submenu or screen without
        /// extras.
        /// </summary>
        private void Cv_location_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Location_Activity));
            StartActivity(intent);
        }

        private void Cv_Customer_Visit_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Visit_Activity));
            StartActivity(intent);
        }

       

        private void Cv_travelling_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Travelling_Activity));
            StartActivity(intent);
        }

        private void Cv_Bill_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Bill_Activity));
            StartActivity(intent);
        }

        private void cv_Vehicle_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Vehicle_Activity));
            StartActivity(intent);
        }

        

        private void Cv_attendance_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Attendance_Activity));
            StartActivity(intent);
        }

        private void Cv_Tour_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Tour_Activity));
            StartActivity(intent);
        }

        private void Cv_other_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Other_Activity));
            StartActivity(intent);
        }

        private void cv_Notification_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Notification_Activity));
            StartActivity(intent);
        }



        /// <summary>
        /// The sync module refreshes the theme and images. Theme_Update returns once its worker
        /// thread is started, so this handler does not wait for the download and does not observe
        /// its result.
        /// </summary>
        private void Cv_Sync_Click(object sender, EventArgs e)
        {
            Theme_Update();
        }

        /// <summary>
        /// Opened by the contact module, which is a layout rather than a card.
        /// </summary>
        private void Cv_myphonebook_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Call_Officer_Activity));
            StartActivity(intent);
        }

        private void Cv_task_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_ToDo_Activity));
            StartActivity(intent);
        }

        private void cv_attendance_send_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Attendance_Activity));
            StartActivity(intent);
        }

        private void cv_customer_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Entry_Activity));
            StartActivity(intent);
        }

        private void cv_visit_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Visit_Activity));
            StartActivity(intent);
        }

        private void cv_bill_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Bill_Entry_Activity));
            StartActivity(intent);
        }

        private void cv_location_view_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Current_Location_UI_Activity));
            StartActivity(intent);
        }

        private void cv_leave_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Leave_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// The profile tile opens the profile submenu. It has no extras, like the other simple
        /// tracking tiles.
        /// </summary>
        private void Cv_profile_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Profile_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// Unlike the dashboard handlers, which pass a string, this option extra is passed as an
        /// int.
        /// </summary>
        private void cv_customer_Click(object sender, EventArgs e)
        {
            //for view option = 2;
            Intent intent = new Intent(this, typeof(LT_Customer_Search_Activity));
            intent.PutExtra("option", 2);
            StartActivity(intent);
        }

        /// <summary>
        /// This tile is visible only to admins, per FindViews, and opens the dedicated-app screen.
        /// </summary>
        private void cv_customize_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(Dedicated_App_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// Shows a progress dialog, then does all network and database work on a new thread. The
        /// lambda is async void, so the thread ends at the first incomplete await and the rest
        /// continues on a thread-pool thread. Each stage has its own catch, so a failure in one
        /// stage still lets the cache clear, the reapply and the dialog dismissal run.
        /// </summary>
        public async Task Theme_Update()
        {
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");

            try
            {
                prodialog.Show();

                var thread = new System.Threading.Thread(async () =>
                {
                    try
                    {
                        try
                        {
                            //Theme
                            BO.Theme_BO tbo = new BO.Theme_BO();
                            // Theme request for the user's company code, with _option "1".
                            tbo._c_code = _me._cc;
                            tbo._option = "1";

                            List<BO.Theme_BO> _tbo = new List<BO.Theme_BO>();

                            // Only the first returned row is used. If the list is empty, _tbo[0]
                            // throws, the catch at the end of this block skips both image
                            // downloads and every database write, and the old theme stays stored.
                            _tbo = await new LT_WebService_Access().Get_Theme_Information(tbo);

                            // The stored theme row is stamped with the user's login date.
                            _tbo[0]._date = _me._login_date;
                            
                            try
                            {
                                using (var client = new WebClient())
                                {
                                    // The company logo is fetched from a URL built from the
                                    // theme's company code. The bytes replace _img_byte only when
                                    // non-empty. On a failed or empty download, the theme is still
                                    // saved with whatever _img_byte the web service returned.
                                    var data = await client.DownloadDataTaskAsync(new System.Uri(new MyCommon_BLL().Get_logo_Image_URL(_tbo[0]._c_code)));
                                    if (data!=null && data.Length>0)
                                    {
                                        _tbo[0]._img_byte=data;
                                    }
                                }
                            }
                            catch
                            {

                            }


                            try
                            {
                                using (var client = new WebClient())
                                {
                                    // The user's picture is downloaded and stored on _me without a
                                    // length check. Then the user table is cleared and _me is
                                    // inserted again, so the new image is saved along with the
                                    // rest of the record. If the download throws, the user record
                                    // is left untouched.
                                    var data = await client.DownloadDataTaskAsync(new System.Uri(new MyCommon_BLL().Get_User_Image_URL(_me)));
                                    _me._user_image = data;

                                    db.LT_User_Access_BO_Delete_All();
                                    db.LT_User_Access_BO_Insert(_me);
                                }
                            }
                            catch
                            {

                            }


                            
                            // The table is created, cleared and then written, which leaves _tbo[0]
                            // as the stored theme row.
                            db.Theme_BO_CreateTable();
                            db.Theme_BO_Delete_All();
                            db.Theme_BO_Insert(_tbo[0]);
                        }
                        catch (Exception)
                        {

                        }
                        try
                        {
                            // Clearing all FFImageLoading caches lets image views load the new
                            // logo and user picture instead of cached copies. The returned task is
                            // not awaited.
                            FFImageLoading.ImageService.Instance.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.All);
                        }
                        catch (Exception)
                        {
                            
                        }
                        try
                        {
                            // Customize_Theme_Apply changes views, which Android allows only on
                            // the UI thread, so it is posted there from this worker.
                            RunOnUiThread(() => Customize_Theme_Apply());
                        }
                        catch (Exception)
                        {
                            
                        }
                    }
                    catch (Exception)
                    {
                            
                    }

                    // Dismiss runs after every stage, because each stage catches its own
                    // exceptions.
                    prodialog.Dismiss();
                });

                // Start returns at once. The method's task completes here, before any download has
                // finished.
                thread.Start();
            }
            catch
            {

            }
        }

        /// <summary>
        /// The ordering-panel tiles from here to cv_profit_Click each open one submenu or report
        /// without extras. The profit tile is shown only to admins, per FindViews.
        /// </summary>
        private void cv_collection_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SubMenu_Collection_Activity));
            StartActivity(intent);
        }

        private void cv_target_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SubMenu_SalesTarget_Activity));
            StartActivity(intent);
        }

        private void cv_ledger_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Customer_Ledger_Activity));
            StartActivity(intent);
        }

        private void cv_sales_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Sales_Report_Activity));
            StartActivity(intent);
        }

        private void cv_ordering_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SubMenu_Ordering_Activity));
            StartActivity(intent);
        }

        private void cv_supplier_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SubMenu_Supplier_Activity));
            StartActivity(intent);
        }

        private void cv_purchase_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SubMenu_Purchase_Activity));
            StartActivity(intent);
        }

        private void cv_stock_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SubMenu_Stock_Activity));
            StartActivity(intent);
        }

        private void cv_profit_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Profit_Report_Activity));
            StartActivity(intent);
        }

        private void cv_new_collection_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_CollectionEntry_Activity));
            StartActivity(intent);
        }

        private void Cv_new_order_Click(object sender, EventArgs e)
        {
            //option
            Intent intent = new Intent(this, typeof(OR_SalesOrder_Activity));
            intent.PutExtra("option", MyEnum.Order.new_order.ToString());
            StartActivity(intent);
        }

        private void cv_product_info_Click(object sender, EventArgs e)
        {
            //option
            Intent intent = new Intent(this, typeof(OR_ProductInfo_Activity));
            intent.PutExtra("option", 4);
            StartActivity(intent);
        }

        private void cv_view_order_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesOrderAll_Activity));
            intent.PutExtra("option", MyEnum.Order.all_order_view.ToString());
            StartActivity(intent);
        }

    }
}
