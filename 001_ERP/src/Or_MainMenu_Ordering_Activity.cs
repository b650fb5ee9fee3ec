/*
 * Runs the ordering module's main menu screen. OnCreate inflates the layout, loads the signed-in
 * user's stored record into _me, sets which admin and team controls are visible, applies theme
 * colours and then attaches click handlers. Most handlers just start another activity. The
 * dashboard handlers instead build an OR_Dashboard_All_BO from _me and pass it as a JSON string
 * extra. The sync icon runs a background thread that fetches master records from the web service
 * and replaces the local master table. FindViews must run before HandleEvents, because the
 * handlers subscribe to fields that FindViews assigns and later read _me.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading;
using AndroidX.CardView.Widget;
using Android.Content;
using Android.Content.PM;
using Newtonsoft.Json;
using BO;

namespace ERP
{
    /// <summary>
    /// With orientation and screen-size changes declared here, the activity is not recreated on
    /// rotation. OnCreate does not run again on rotation, so _me and the view fields stay as first
    /// loaded.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_MainMenu_Ordering_Activity : Activity
    {
        /// <summary>
        /// Of these cards, only the first nine in Customize_Theme_Apply get menu colours.
        /// cv_tracker, cv_new_order, cv_new_collection, cv_view_order and cv_product_info are found
        /// and wired but not themed.
        /// </summary>
        CardView cv_dashboard, cv_ordering, cv_sales_report, cv_ledger, cv_target, cv_collection, cv_tracker,
                 cv_new_order, cv_new_collection, cv_view_order, cv_product_info, cv_supplier, cv_purchase, cv_stock;
        LinearLayout lout_admin;
        TextView tv_title;
        ImageView img_user, img_sync, img_setup, img_self, img_team;
        LinearLayout lout_supplier_main;

        /// <summary>
        /// This empty instance is replaced in FindViews by the stored own-user record. After that,
        /// the handlers read its _uid, _cc, _login_date and _isadmin.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Used only by the sync thread in Cv_Help_Click to rebuild the local master table.
        /// </summary>
        DataBase db = new DataBase();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_MainMenu_Ordering_Xml);

            // Order matters. HandleEvents subscribes to the fields FindViews assigns. If a field
            // were still null, its subscription would throw and the catch there would skip every
            // later subscription.
            FindViews();
            HandleEvents();
        }

        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            // The user image is set by looking the view up directly, because the img_user field is
            // not assigned until further down.
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_user));

            cv_ordering = FindViewById<CardView>(Resource.Id.cv_ordering);
            cv_sales_report = FindViewById<CardView>(Resource.Id.cv_sales_report);
            cv_ledger = FindViewById<CardView>(Resource.Id.cv_ledger);
            cv_target = FindViewById<CardView>(Resource.Id.cv_target);
            cv_collection = FindViewById<CardView>(Resource.Id.cv_collection);
            cv_dashboard = FindViewById<CardView>(Resource.Id.cv_dashboard);
            cv_supplier = FindViewById<CardView>(Resource.Id.cv_supplier);
            cv_purchase = FindViewById<CardView>(Resource.Id.cv_purchase);
            cv_stock = FindViewById<CardView>(Resource.Id.cv_stock);

            cv_tracker = FindViewById<CardView>(Resource.Id.cv_tracker);
            cv_new_order = FindViewById<CardView>(Resource.Id.cv_new_order);
            cv_new_collection = FindViewById<CardView>(Resource.Id.cv_new_collection);
            cv_view_order = FindViewById<CardView>(Resource.Id.cv_view_order);
            cv_product_info = FindViewById<CardView>(Resource.Id.cv_product_info);

            tv_title = FindViewById<TextView>(Resource.Id.tv_title);
            img_user = FindViewById<ImageView>(Resource.Id.img_user);
            img_setup = FindViewById<ImageView>(Resource.Id.img_setup);
            img_sync = FindViewById<ImageView>(Resource.Id.img_sync);
            img_self = FindViewById<ImageView>(Resource.Id.img_self);
            img_team = FindViewById<ImageView>(Resource.Id.img_team);

            lout_supplier_main = FindViewById<LinearLayout>(Resource.Id.lout_supplier_main);

            tv_title.Text = "Ordering Module";
            tv_title.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);

            // Setup icon and supplier section start Invisible, so they keep their layout space.
            // They are shown only when the admin check below passes.
            img_setup.Visibility = Android.Views.ViewStates.Invisible;
            lout_supplier_main.Visibility = Android.Views.ViewStates.Invisible;

            if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
            {
                img_setup.Visibility = Android.Views.ViewStates.Visible;
                img_team.Visibility = Android.Views.ViewStates.Visible;
                lout_supplier_main.Visibility = Android.Views.ViewStates.Visible;
            }

            // Whatever the admin branch set, the team icon is reset to Gone here. Its final
            // visibility therefore depends only on the officer count below.
            img_team.Visibility = Android.Views.ViewStates.Gone;

            // The team icon appears only when the local officer list has more than one entry. A
            // count of 1 leaves it Gone; a count of 2 makes it Visible. Cv_Dashboard_Click uses
            // the same test.
            if (new TempDatabase_Update().Get_Officer_List().Count > 1)
            {
                img_team.Visibility = Android.Views.ViewStates.Visible;
            }

            Customize_Theme_Apply();
        }
        /// <summary>
        /// Styles the window, the main background, nine menu cards and their matching label
        /// TextViews. Any exception is swallowed, so a failure part-way leaves the remaining views
        /// unstyled without notice.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_main_front));

                new MyTheme().Set_CardView_Menu_Color(cv_ordering);
                new MyTheme().Set_CardView_Menu_Color(cv_sales_report);
                new MyTheme().Set_CardView_Menu_Color(cv_ledger);
                new MyTheme().Set_CardView_Menu_Color(cv_target);
                new MyTheme().Set_CardView_Menu_Color(cv_collection);
                new MyTheme().Set_CardView_Menu_Color(cv_dashboard);
                new MyTheme().Set_CardView_Menu_Color(cv_supplier);
                new MyTheme().Set_CardView_Menu_Color(cv_purchase);
                new MyTheme().Set_CardView_Menu_Color(cv_stock);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_ordering));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_sales_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_ledger));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_target));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_collection));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_dashboard));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_supplier));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_purchase));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_stock));
            }
            catch (Exception ex) { }
        }
        
        void HandleEvents()
        {
            try
            {
                cv_dashboard.Click += Cv_Dashboard_Click;
                cv_ordering.Click += cv_ordering_Click;
                cv_sales_report.Click += cv_sales_report_Click;
                cv_ledger.Click += cv_ledger_Click;
                cv_target.Click += cv_target_Click;
                cv_collection.Click += cv_collection_Click;
                cv_supplier.Click += cv_supplier_Click;
                cv_purchase.Click += cv_purchase_Click;
                cv_stock.Click += cv_stock_Click;

                cv_tracker.Click += Cv_Tracker_Click;
                cv_new_order.Click += Cv_new_order_Click;
                cv_new_collection.Click += cv_new_collection_Click;
                cv_view_order.Click += cv_view_order_Click;
                cv_product_info.Click += cv_product_info_Click;

                img_user.Click += Img_user_Click;
                img_setup.Click += img_setup_Click;
                // The sync icon is bound to Cv_Help_Click, which performs the master-data
                // synchronization.
                img_sync.Click += Cv_Help_Click;
                img_self.Click += Img_Self_Click;
                img_team.Click += Img_Team_Click;
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Shows a progress dialog on the UI thread and then does the network and database work on
        /// a new thread. Each exit path dismisses the dialog: no internet, success, or an exception
        /// in either try block. Messages to the user are posted back through RunOnUiThread.
        /// </summary>
        private void Cv_Help_Click(object sender, EventArgs e)
        {
            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading....Please wait");

            try
            {
                prodialog.Show();

                new Thread(async () =>
                {
                    try
                    {
                        // If the connectivity check itself throws, this inner catch swallows it
                        // and the sync below is still attempted.
                        try
                        {
                            if (!new MyCommon_BLL().isInternetAviable(this))
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, "No internet found. Please check your internet.");
                                });
                                prodialog.Dismiss();
                                return;
                            }
                        }
                        catch (Exception ex) { }

                        #region Master
                        try
                        {
                            // The request carries the user's company code and id from _me, with
                            // the numeric _op value passed to the service as given.
                            BO.Master_BO Master_BO = new BO.Master_BO();
                            Master_BO._c_code = _me._cc;
                            Master_BO._entry_by = _me._uid;
                            Master_BO._op = 3;

                            List<BO.Master_BO> _list_Pr = new List<BO.Master_BO>();
                            // The web call completes before any local change is made. If it
                            // throws, the catch below skips the table rebuild and the existing
                            // local master rows stay as they were.
                            _list_Pr = new LT_WebService_Access().Get_Master_All_New(Master_BO);

                            // Steps run in order: make sure the table exists, delete every row,
                            // then insert the fetched list, so the result is a full replacement.
                            // If the insert throws after the delete, the table is left empty. An
                            // empty fetched list also empties it and still reaches the success
                            // message.
                            db.Main_Master_BO_CreateTable();
                            db.Main_Master_BO_Delete_All();
                            db.Main_Master_BO_Insert(_list_Pr);

                            this.RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, "Records have been synchronized successfully.");
                            });
                            prodialog.Dismiss();
                        }
                        catch (Exception ex)
                        {
                            prodialog.Dismiss();
                        }
                        #endregion Master
                    }
                    catch (Exception ex)
                    {
                        prodialog.Dismiss();
                    }
                }).Start();

            }
            catch
            {
                
            }
        }
        void img_setup_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SubMenu_Setup_Activity));
            StartActivity(_myactivity);
        }

        private void Img_user_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(LT_User_Setup_Own_Activity));
            StartActivity(_myactivity);
        }
        /// <summary>
        /// Opens the single-user dashboard for the signed-in user. The from and to dates are both
        /// the login date, so the range covers one day. _suid is the user's own id here, whereas
        /// Img_Team_Click sends "0".
        /// </summary>
        private async void Img_Self_Click(object sender, EventArgs e)
        {
            try
            {
                BO.OR_Dashboard_All_BO OR_Dashboard_BO = new BO.OR_Dashboard_All_BO();
                OR_Dashboard_BO._frd = _me._login_date;
                OR_Dashboard_BO._tod = _me._login_date;
                OR_Dashboard_BO._dept = "0";
                OR_Dashboard_BO._loc = "0";
                OR_Dashboard_BO._suid = _me._uid.ToString();
                OR_Dashboard_BO._uid = _me._uid.ToString();
                OR_Dashboard_BO._cc = _me._cc.ToString();
                OR_Dashboard_BO._op = "1";

                Intent _myactivity = new Intent(this, typeof(OR_Dashboard_Single_Activity));
                // The request object goes as a Json.NET string under the key
                // "OR_Dashboard_All_BO". The receiving activity has to read that key and
                // deserialize the same type.
                _myactivity.PutExtra("OR_Dashboard_All_BO", JsonConvert.SerializeObject(OR_Dashboard_BO));
                StartActivity(_myactivity);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Same request as Img_Self_Click except _suid is "0", and it opens the all-officers
        /// dashboard activity instead.
        /// </summary>
        private void Img_Team_Click(object sender, EventArgs e)
        {
            try
            {
                BO.OR_Dashboard_All_BO OR_Dashboard_BO = new BO.OR_Dashboard_All_BO();
                OR_Dashboard_BO._frd = _me._login_date;
                OR_Dashboard_BO._tod = _me._login_date;
                OR_Dashboard_BO._dept = "0";
                OR_Dashboard_BO._loc = "0";
                OR_Dashboard_BO._suid = "0";
                OR_Dashboard_BO._uid = _me._uid.ToString();
                OR_Dashboard_BO._cc = _me._cc.ToString();
                OR_Dashboard_BO._op = "1";

                Intent _myactivity = new Intent(this, typeof(OR_Dashboard_All_Activity));
                _myactivity.PutExtra("OR_Dashboard_All_BO", JsonConvert.SerializeObject(OR_Dashboard_BO));
                StartActivity(_myactivity);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// With more than one officer in the local list, this opens the main dashboard with no
        /// extras. Otherwise it sends the same one-day, own-user request as Img_Self_Click to the
        /// single dashboard.
        /// </summary>
        private async void Cv_Dashboard_Click(object sender, EventArgs e)
        {
            try
            {
                if (new TempDatabase_Update().Get_Officer_List().Count > 1)
                {
                    Intent _myactivity = new Intent(this, typeof(OR_Dashboard_Main_Activity));
                    StartActivity(_myactivity);
                }
                else
                {
                    BO.OR_Dashboard_All_BO OR_Dashboard_BO = new BO.OR_Dashboard_All_BO();
                    OR_Dashboard_BO._frd = _me._login_date;
                    OR_Dashboard_BO._tod = _me._login_date;
                    OR_Dashboard_BO._dept = "0";
                    OR_Dashboard_BO._loc = "0";
                    OR_Dashboard_BO._suid = _me._uid.ToString();
                    OR_Dashboard_BO._uid = _me._uid.ToString();
                    OR_Dashboard_BO._cc = _me._cc.ToString();
                    OR_Dashboard_BO._op = "1";

                    Intent _myactivity = new Intent(this, typeof(OR_Dashboard_Single_Activity));
                    _myactivity.PutExtra("OR_Dashboard_All_BO", JsonConvert.SerializeObject(OR_Dashboard_BO));
                    StartActivity(_myactivity);
                }
            }
            catch (Exception ex) { }
        }

        void cv_setup_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SubMenu_Setup_Activity));
            StartActivity(_myactivity);
        }
        /// <summary>
        /// This and the plain handlers after it each start one target activity and pass nothing.
        /// The target screen has to get any context it needs on its own.
        /// </summary>
        void cv_collection_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SubMenu_Collection_Activity));
            StartActivity(_myactivity);
        }
        void cv_target_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SubMenu_SalesTarget_Activity));
            StartActivity(_myactivity);
        }
        void cv_ledger_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_Customer_Ledger_Activity));
            StartActivity(_myactivity);
        }
        void cv_sales_report_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_Sales_Report_Activity));
            StartActivity(_myactivity);
        }
        void cv_ordering_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SubMenu_Ordering_Activity));
            StartActivity(_myactivity);
        }
        void cv_supplier_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SubMenu_Supplier_Activity));
            StartActivity(_myactivity);
        }
        void cv_purchase_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SubMenu_Purchase_Activity));
            StartActivity(_myactivity);
        }
        void cv_stock_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SubMenu_Stock_Activity));
            StartActivity(_myactivity);
        }
        private void Cv_Tracker_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(LT_MainMenu_Tracker_Activity));
            StartActivity(_myactivity);
        }
        void cv_new_collection_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_CollectionEntry_Activity));
            StartActivity(_myactivity);
        }
        /// <summary>
        /// The option extra is the enum member's name as a string, so the receiving activity must
        /// read it with a string getter.
        /// </summary>
        private void Cv_new_order_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SalesOrder_Activity));
            _myactivity.PutExtra("option", MyEnum.Order.new_order.ToString());
            StartActivity(_myactivity);
        }
        void cv_product_info_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_ProductInfo_Activity));
            // Unlike the order handlers, this option is put as an int. The receiving activity must
            // read it as an int, not as a string.
            _myactivity.PutExtra("option", 4);
            StartActivity(_myactivity);
        }
        void cv_view_order_Click(object sender, EventArgs e)
        {
            Intent _myactivity = new Intent(this, typeof(OR_SalesOrderAll_Activity));
            // As in Cv_new_order_Click, the option is an enum name string. Here it selects the
            // all-orders view mode of the receiving activity.
            _myactivity.PutExtra("option", MyEnum.Order.all_order_view.ToString());
            StartActivity(_myactivity);
        }
    }
}
