/*
 * Shows the supplier submenu of seven cards, each opening a supplier screen. FindViews loads the
 * current user, finds the cards and applies the theme, and HandleEvents then binds the clicks. Two
 * target screens are each shared by two cards: OR_Supplier_Report_Activity serves the supplier
 * report and the opening report, and OR_Supplier_Ledger_Activity serves the supplier payment and
 * ledger cards. Each pair is told apart by the string extra option, "1" or "2".
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.CardView.Widget;
using BO;
 
using FFImageLoading.Views;
using System;
namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class OR_SubMenu_Supplier_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews with the logged-in user's record; no card visibility here depends
        /// on it.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Each card is one menu entry, and all seven stay visible for every user.
        /// </summary>
        private CardView cv_supp_entry, cv_supp_report, cv_opening, cv_opening_report, cv_payment_entry,cv_supplier_payment,cv_supplier_ledger;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
          
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.or_submenu_supplier);
            this.FindViews();
            this.HandleEvents();
        }

        private void FindViews()
        {
            this._me = new DataBase().LT_User_Own_Info_Select();

          
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));

            this.cv_supp_entry = FindViewById<CardView>(Resource.Id.cv_supp_entry);
            this.cv_supp_report = FindViewById<CardView>(Resource.Id.cv_supp_report);
            this.cv_opening = FindViewById<CardView>(Resource.Id.cv_opening);
            this.cv_opening_report = FindViewById<CardView>(Resource.Id.cv_opening_report);
            this.cv_payment_entry = FindViewById<CardView>(Resource.Id.cv_payment_entry);
            this.cv_supplier_payment = FindViewById<CardView>(Resource.Id.cv_supplier_payment);
            this.cv_supplier_ledger = FindViewById<CardView>(Resource.Id.cv_supplier_ledger);

            // Runs after the cards are assigned, because it colors them.
            this.Customize_Theme_Apply();
        }

        /// <summary>
        /// Everything sits in one try, so an exception stops the remaining color calls without
        /// closing the screen.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lyt_key_person));

                new MyTheme().Set_CardView_Menu_Color(this.cv_supp_entry);
                new MyTheme().Set_CardView_Menu_Color(this.cv_supp_report);
                new MyTheme().Set_CardView_Menu_Color(this.cv_opening);
                new MyTheme().Set_CardView_Menu_Color(this.cv_opening_report);
                new MyTheme().Set_CardView_Menu_Color(this.cv_payment_entry);
                new MyTheme().Set_CardView_Menu_Color(this.cv_supplier_payment);
                new MyTheme().Set_CardView_Menu_Color(this.cv_supplier_ledger);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_supplier_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_supplier_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_payment_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_payment_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_opening));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_opening_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_supplier_payment));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Relies on FindViews having assigned all seven cards; an unassigned card would fail here,
        /// outside any try.
        /// </summary>
        private void HandleEvents()
        {
            this.cv_supp_entry.Click += cv_supp_entry_Click;
            this.cv_supp_report.Click += cv_supp_report_Click;
            this.cv_opening.Click += cv_opening_Click;
            this.cv_opening_report.Click += cv_opening_report_Click;
            this.cv_payment_entry.Click += cv_payment_entry_Click;
            this.cv_supplier_payment.Click += cv_supplier_payment_Click;
            this.cv_supplier_ledger.Click += cv_supplier_ledger_Click;
        }
 
        /// <summary>
        /// Supplier entry, opening and payment entry open their screens with no extras.
        /// </summary>
        private void cv_supp_entry_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(OR_Supplier_Entry_Activity));
            this.StartActivity(i); 
        }

        /// <summary>
        /// Option "1" makes the shared report screen show the supplier report, while
        /// cv_opening_report_Click passes "2". The value is put as a string, so the receiving
        /// screen has to read it as a string extra.
        /// </summary>
        private void cv_supp_report_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(OR_Supplier_Report_Activity));
            i.PutExtra("option", "1");
            this.StartActivity(i);
        }

        private void cv_opening_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(OR_Supplier_Opening_Activity));
            this.StartActivity(i);
        }

        private void cv_opening_report_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(OR_Supplier_Report_Activity));
            i.PutExtra("option", "2");
            this.StartActivity(i);
        }

        private void cv_payment_entry_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(OR_Supplier_Payment_Entry_Activity));
            this.StartActivity(i);
        }

        /// <summary>
        /// Option "1" here and "2" in cv_supplier_ledger_Click pick which view the shared ledger
        /// screen shows. Like the report options, they are passed as strings.
        /// </summary>
        private void cv_supplier_payment_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(OR_Supplier_Ledger_Activity));
            i.PutExtra("option", "1");
            this.StartActivity(i);
        }

        private void cv_supplier_ledger_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(OR_Supplier_Ledger_Activity));
            i.PutExtra("option", "2");
            this.StartActivity(i);
        }
    }
}
