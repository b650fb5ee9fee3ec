/*
 * Shows the purchase submenu, a screen of three themed cards that each open a purchase screen.
 * OnCreate hides the action bar and inflates the layout. FindViews then binds the cards and
 * applies the theme, and HandleEvents attaches the click handlers, so the card fields must be set
 * before either step runs. Each click starts its target activity with an "option" string extra:
 * entry and report pass "1", and verification passes "2".
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BO;
using AndroidX.CardView.Widget;
using Newtonsoft.Json;
using System;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = (ConfigChanges)(ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class OR_SubMenu_Purchase_Activity : Activity
    {
        /// <summary>
        /// These card fields are assigned in FindViews and read by both Customize_Theme_Apply and
        /// HandleEvents.
        /// </summary>
        private CardView cv_purchase_entry;
        private CardView cv_purchase_verify;
        private CardView cv_purchase_report;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The action bar is hidden before base.OnCreate, and the layout supplies its own
            // header with the user image.
            ActionBar.Hide();

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Submenu_Purchase);

            FindViews();
            HandleEvents();
        }
        private void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_menu_logo));
            cv_purchase_entry = FindViewById<CardView>(Resource.Id.cv_purchase_entry);
            cv_purchase_verify = FindViewById<CardView>(Resource.Id.cv_purchase_verification);
            cv_purchase_report = FindViewById<CardView>(Resource.Id.cv_purchase_report);
            Customize_Theme_Apply();
        }
        /// <summary>
        /// Styles the window, background, cards and labels in turn. The empty catch means an
        /// exception from any MyTheme call skips the remaining styling without stopping OnCreate.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.submenu_linear));

                new MyTheme().Set_CardView_Menu_Color(cv_purchase_entry);
                new MyTheme().Set_CardView_Menu_Color(cv_purchase_verify);
                new MyTheme().Set_CardView_Menu_Color(cv_purchase_report);
                

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_purchase_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_purchase_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_purchase_verify));
            }
            catch (System.Exception)
            {
            }
        }
        private void HandleEvents()
        {
            // Handlers are added with +=, so each card gets exactly one handler only because
            // HandleEvents runs once per OnCreate.
            cv_purchase_entry.Click += new System.EventHandler(cv_purchase_entry_Click);
            cv_purchase_verify.Click += new System.EventHandler(cv_purchase_verify_Click);
            cv_purchase_report.Click += new System.EventHandler(cv_purchase_report_Click);
        }

        private void cv_purchase_entry_Click(object sender, System.EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Supplier_Purchase_Entry_Activity));
            // The extra is a string, not an int, so the receiving screen has to read it as a
            // string.
            intent.PutExtra("option", "1");
            StartActivity(intent);
        }

        private void cv_purchase_verify_Click(object sender, System.EventArgs e)
        {
            // Verification opens the supplier purchase search activity and is told apart from
            // other callers by option "2".
            Intent intent = new Intent(this, typeof(OR_Supplier_Purchase_Search_Activity));
            intent.PutExtra("option", "2");
            StartActivity(intent);
        }

        private void cv_purchase_report_Click(object sender, System.EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Supplier_Purchase_Report_Activity));
            intent.PutExtra("option","1" );
            StartActivity(intent);
        }
    }
}
