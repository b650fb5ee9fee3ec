/*
 * Shows a setup menu of cards, each of which opens a separate setup screen. OnCreate loads the
 * layout, then FindViews reads the signed-in user's record from the local database, binds the card
 * views and applies the theme colours. After that, HandleEvents attaches a click handler to each
 * bound card, and each handler starts its target activity with a new Intent. The cards are held in
 * fields, so FindViews must run before HandleEvents.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using BO;
using System;
using static Android.Views.View;
using Android.Content;
using static ERP.MyEnum;

namespace ERP
{
    /// <summary>
    /// Because orientation and screen-size changes are declared as handled, rotating the device
    /// does not recreate the activity, so OnCreate does not run again and the bound cards keep
    /// their handlers.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Visit_Setup_Activity : Activity
    {
        /// <summary>
        /// These are filled in by FindViews; HandleEvents and Customize_Theme_Apply use them, so a
        /// card that is not found there stays null.
        /// </summary>
        CardView cv_cust_view, cv_sales_location, cv_image_setup, cv_find_nearby, cv_visit_image, cv_customer_type,cv_distance_setup;
        LinearLayout lout_setup;
        /// <summary>
        /// Starts as an empty record and is replaced in FindViews by the record read from the local
        /// database.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.lt_configuration);
            // This order matters: HandleEvents subscribes to the card fields, so it can only run
            // after FindViews has assigned them.
            FindViews();
            HandleEvents();

        }

        private void FindViews()
        {
            this._me = new DataBase().LT_User_Own_Info_Select();

            ImageView _img = (ImageView)FindViewById<ImageView>(Resource.Id.top_bar_iv_user);
            new MyCommon_BLL().Set_Login_User_Image(_img);

            cv_sales_location = (CardView)FindViewById<CardView>(Resource.Id.cv_sales_location);
            cv_cust_view = (CardView)FindViewById<CardView>(Resource.Id.cv_cust_view);
            cv_image_setup = (CardView)FindViewById<CardView>(Resource.Id.cv_image_setup);
            cv_visit_image = (CardView)FindViewById<CardView>(Resource.Id.cv_visit_image);
            cv_customer_type = (CardView)FindViewById<CardView>(Resource.Id.cv_customer_type);
            cv_distance_setup = (CardView)FindViewById<CardView>(Resource.Id.cv_distance_setup);

            // Runs last in FindViews because it colours the card fields that were just assigned.
            Customize_Theme_Apply();
        }
        public void Customize_Theme_Apply()
        {
            // Any exception here, such as a failed cast or a missing view, is swallowed so the
            // screen still opens. The calls after the failing one are then skipped, so some cards
            // may keep their default colours.
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_CardView_Menu_Color(cv_sales_location);
                new MyTheme().Set_CardView_Menu_Color(cv_cust_view);
                new MyTheme().Set_CardView_Menu_Color(cv_image_setup);
                new MyTheme().Set_CardView_Menu_Color(cv_customer_type);
                new MyTheme().Set_CardView_Menu_Color(cv_visit_image);
                new MyTheme().Set_CardView_Menu_Color(cv_distance_setup);

                new MyTheme().Set_Menu_Font_Color((TextView)FindViewById(Resource.Id.tv_sales_location));
                new MyTheme().Set_Menu_Font_Color((TextView)FindViewById(Resource.Id.tv_cust_view));
                new MyTheme().Set_Menu_Font_Color((TextView)FindViewById(Resource.Id.tv_image_setup));
                new MyTheme().Set_Menu_Font_Color((TextView)FindViewById(Resource.Id.tv_customer_type));
                new MyTheme().Set_Menu_Font_Color((TextView)FindViewById(Resource.Id.tv_visit_image));
                new MyTheme().Set_Menu_Font_Color((TextView)FindViewById(Resource.Id.tv_distance_setup));

                // The background layout is looked up directly here; the lout_setup field is not
                // used for it.
                new MyTheme().Set_Background_Color((LinearLayout)FindViewById(Resource.Id.lout_setup));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Six cards are wired. A click on any of them starts one activity, and this screen stays
        /// on the back stack.
        /// </summary>
        private void HandleEvents()
        {

            cv_sales_location.Click += cv_sales_location_Click;
            cv_cust_view.Click += cv_cust_view_Click;
            cv_image_setup.Click += cv_image_setup_Click;
            cv_visit_image.Click += cv_visit_image_Click;
            cv_customer_type.Click += cv_customer_type_Click;
            cv_distance_setup.Click += cv_distance_setup_Click;

        }

        private void cv_customer_entry_Click(object sender, EventArgs e)
        {

            Intent _intent = new Intent(this, typeof(LT_Customer_Entry_Activity));
            StartActivity(_intent);
        }

        private void cv_customer_lock_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Search_Activity));
            // The same search activity is started with "option" 3 here and with 2 in
            // cv_customer_view_Click, so this integer extra is the only thing that tells those two
            // launches apart.
            _intent.PutExtra("option", 3);
            StartActivity(_intent);
        }

        private void cv_customer_view_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Search_Activity));
            _intent.PutExtra("option", 2);
            StartActivity(_intent);
        }

        private void cv_visit_entry_Click(object sender, EventArgs e)
        {

            Intent _intent = new Intent(this, typeof(LT_Customer_Visit_Activity));
            StartActivity(_intent);
        }

        private void cv_non_visit_entry_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Non_Visit_Activity));
            StartActivity(_intent);
        }

        private void cv_visit_report_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Visit_Report_Activity));
            // Unlike the integer "option" extras elsewhere, this one is the enum member's name as
            // a string, so the receiver must read it as a string extra.
            _intent.PutExtra("option", LT_Activity_Options.visit_report.ToString());
            StartActivity(_intent);
        }
        private void cv_sales_location_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(OR_Sales_Location_Setup_Activity));
            StartActivity(_intent);
        }

        
        private void cv_cust_report_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Report_Activity));
            StartActivity(_intent);
        }
        
        private void cv_cust_view_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_View_Setup_Activity));
            StartActivity(_intent);
        }

        private void cv_visit_image_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Visit_Image_Need_Activity));
            StartActivity(_intent);
        }
        private void cv_visit_feedback_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Visit_OnDate_View_Activity));
            // Passes the integer 5 under the same "option" key that the search launches use.
            _intent.PutExtra("option", 5);
            StartActivity(_intent);
        }
        private void cv_image_setup_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Image_Need_Activity));
            StartActivity(_intent);
        }

        private void cv_find_nearby_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Search_Distance_View_Activity));
            StartActivity(_intent);
        }

        private void cv_customer_type_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_Type_Setup_Activity));
            StartActivity(_intent);
        }

        private void cv_distance_setup_Click(object sender, EventArgs e)
        {
            Intent _intent = new Intent(this, typeof(LT_Customer_VisitDistance_Setup_Activity));
            StartActivity(_intent);
        }
    }
}
