/*
 * Shows the visit menu, a set of customer and visit cards plus a setup panel that appears only for
 * admins. FindViews first loads the logged-in user's record from the local database. It uses that
 * record and the officer list to decide which parts are visible, then binds and themes the cards.
 * HandleEvents wires each visible card and the setup panel to a handler that starts the matching
 * activity. Some targets are shared between cards and are told apart by an integer "option" extra.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using ERP;
using ERP;
using ERP;
using System;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Visit_Activity : Activity
    {
        /// <summary>
        /// The field starts as an empty record, but FindViews replaces it with the stored user's
        /// own info before anything reads it.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_customer_entry, cv_customer_view, cv_visit_entry, cv_non_visit_entry, cv_visit_report, cv_cust_report;
        CardView cv_find_nearby, cv_visit_feedback, cv_visit_view;
        LinearLayout lout_setup;



        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Visit);
            FindViews();
            HandleEvents();
        }


        #region "Essential"

        private void FindViews()
        {
            // The admin check below reads this record, so the assignment has to stay ahead of it.
            _me = new DataBase().LT_User_Own_Info_Select();


            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgv_user_icon));
            cv_customer_entry = FindViewById<CardView>(Resource.Id.cv_customer_entry);
            cv_customer_view = FindViewById<CardView>(Resource.Id.cv_customer_view);
            cv_visit_entry = FindViewById<CardView>(Resource.Id.cv_visit_entry);
            cv_non_visit_entry = FindViewById<CardView>(Resource.Id.cv_non_visit_entry);
            cv_visit_report = FindViewById<CardView>(Resource.Id.cv_visit_report);
            cv_cust_report = FindViewById<CardView>(Resource.Id.cv_cust_report);
            cv_find_nearby = FindViewById<CardView>(Resource.Id.cv_find_nearby);
            cv_visit_feedback = FindViewById<CardView>(Resource.Id.cv_visit_feedback);
            cv_visit_view = FindViewById<CardView>(Resource.Id.cv_visit_view);

            lout_setup = FindViewById<LinearLayout>(Resource.Id.lout_setup);
            // The setup panel is hidden first and shown only when the admin flag converts to true,
            // so a false or unconvertible flag keeps it hidden.
            lout_setup.Visibility = ViewStates.Gone;
            if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
            {
                lout_setup.Visibility = ViewStates.Visible;
            }
            // The feedback card is made visible only when the officer list has more than one
            // entry, for example two or more. With zero or one entry, its visibility stays
            // whatever the layout sets.
            if (new TempDatabase_Update().Get_Officer_List().Count > 1)
            {
                cv_visit_feedback.Visibility = ViewStates.Visible;
            }


            // The theme runs after every card field has been assigned, because it colors each of
            // them.
            Customize_Theme_Apply();
        }
        /// <summary>
        /// The nine card handlers and the setup handler depend on the fields that FindViews
        /// assigned.
        /// </summary>
        private void HandleEvents()
        {
            cv_customer_entry.Click += cv_customer_entry_Click;
            cv_customer_view.Click += cv_customer_view_Click;
            cv_visit_entry.Click += cv_visit_entry_Click;
            cv_non_visit_entry.Click += cv_non_visit_entry_Click;
            cv_visit_report.Click += cv_visit_report_Click;
            cv_cust_report.Click += cv_cust_report_Click;
            cv_find_nearby.Click += cv_find_nearby_Click;
            cv_visit_view.Click += cv_visit_view_Click;
            cv_visit_feedback.Click += cv_visit_feedback_Click;



            // The click is attached even when the panel is Gone; a hidden view simply cannot be
            // tapped.
            lout_setup.Click += lout_setup_Click;
        }

        #region "Appearence"

        public void Customize_Theme_Apply()
        {
            // Any theme exception is caught and ignored, so the menu still opens even if coloring
            // stops partway through.
            try
            {

                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_CardView_Menu_Color(cv_customer_entry);
                new MyTheme().Set_CardView_Menu_Color(cv_customer_view);
                new MyTheme().Set_CardView_Menu_Color(cv_visit_entry);
                new MyTheme().Set_CardView_Menu_Color(cv_non_visit_entry);
                new MyTheme().Set_CardView_Menu_Color(cv_visit_report);
                new MyTheme().Set_CardView_Menu_Color(cv_find_nearby);
                new MyTheme().Set_CardView_Menu_Color(cv_visit_view);
                new MyTheme().Set_CardView_Menu_Color(cv_visit_feedback);
                new MyTheme().Set_CardView_Menu_Color(cv_cust_report);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_cust_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_cust_view));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_visit_view));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_non_visit));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_visit_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_find_nearby));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_visit_feedback));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_visit_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.txt_cust_report));

                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.baclgr));


            }
            catch (Exception ex)
            {

            }
        }

        #endregion

        #endregion


        #region "Buttons Events"
        private void cv_customer_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Entry_Activity));
            StartActivity(intent);
        }
        /// <summary>
        /// The customer search activity is shared. The integer option (3 here, 2 in the view
        /// handler) is what it receives to choose its mode.
        /// </summary>
        private void cv_customer_lock_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Search_Activity));
            intent.PutExtra("option", 3);
            StartActivity(intent);
        }

        private void cv_customer_view_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Search_Activity));
            // An integer extra, so the search activity must read "option" as an int.
            intent.PutExtra("option", 2);
            StartActivity(intent);
        }

        private void cv_visit_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Visit_Activity));
            StartActivity(intent);
        }

        private void cv_non_visit_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Non_Visit_Activity));
            StartActivity(intent);
        }

        private void cv_visit_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Visit_Report_Activity));
            // Unlike the integer options in this class, the visit report gets the enum member's
            // name as a string.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.visit_report.ToString());
            StartActivity(intent);
        }

        private void cv_sales_location_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Sales_Location_Setup_Activity));
            StartActivity(intent);
        }

        private void cv_cust_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Report_Activity));
            StartActivity(intent);
        }

        private void cv_cust_view_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_View_Setup_Activity));
            StartActivity(intent);
        }
        private void cv_visit_view_Click(object sender, EventArgs e)
        {
            // The view card starts this activity with no extra, so the receiver sees its default
            // for "option".
            Intent intent = new Intent(this, typeof(LT_Customer_Visit_OnDate_View_Activity));
            StartActivity(intent);
        }
        private void cv_visit_feedback_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Visit_OnDate_View_Activity));
            // The same activity as the view card, told apart only by this integer option of 5.
            intent.PutExtra("option", 5);
            StartActivity(intent);
        }

        private void cv_image_setup_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Image_Need_Activity));
            StartActivity(intent);
        }

        private void cv_find_nearby_Click(object sender, EventArgs e)
        {
            Intent intemnt = new Intent(this, typeof(LT_Customer_Search_Distance_View_Activity));
            StartActivity(intemnt);
        }
        private void cv_customer_type_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Customer_Type_Setup_Activity));
            StartActivity(intent);
        }
        /// <summary>
        /// The setup screen is reachable only through the panel, which the admin check above makes
        /// visible.
        /// </summary>
        private void lout_setup_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Visit_Setup_Activity));
            StartActivity(intent);
        }
        #endregion
    }
}
