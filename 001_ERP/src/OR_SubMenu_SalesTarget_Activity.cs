/*
 * Shows the sales target submenu: three cards, each opening a target screen, with the entry card
 * offered only to administrators. OnCreate calls FindViews, which loads the current user from the
 * local database, sets the entry card's visibility and applies the theme. HandleEvents then
 * attaches the card click handlers.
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
    public class OR_SubMenu_SalesTarget_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews by the logged-in user's record; its _isadmin flag decides whether
        /// target entry is offered.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private CardView cv_target_entry, cv_target_report, cv_target_vs_sales;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
          
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.or_submenu_sales_target);
            this.FindViews();
            this.HandleEvents();
        }

        private void FindViews()
        {
            this._me = new DataBase().LT_User_Own_Info_Select();

          
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));

            this.cv_target_entry = FindViewById<CardView>(Resource.Id.cv_target_entry); 
            this.cv_target_report = FindViewById<CardView>(Resource.Id.cv_target_report);
            this.cv_target_vs_sales = FindViewById<CardView>(Resource.Id.cv_target_vs_sales);

            // For non-admin users the entry card is set to Gone, so it takes no space and can't be
            // tapped, although its click handler is still attached.
            if (new MyCommon_BLL().Convert_Bool_Value(this._me._isadmin))
            {
                this.cv_target_entry.Visibility = ViewStates.Visible;
            }
            else
            {
                this.cv_target_entry.Visibility = ViewStates.Gone;
            }

            this.Customize_Theme_Apply();
        }

        /// <summary>
        /// All theme calls share one try, so an exception skips the remaining calls but the menu
        /// still opens.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this); 
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lyt_key_person));

                new MyTheme().Set_CardView_Menu_Color(this.cv_target_entry);
                new MyTheme().Set_CardView_Menu_Color(this.cv_target_report);
                new MyTheme().Set_CardView_Menu_Color(this.cv_target_vs_sales);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_target_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_target_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_target_vs_sales));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Must run after FindViews, which assigns the three cards.
        /// </summary>
        private void HandleEvents()
        {
            this.cv_target_entry.Click += cv_target_entry_Click;
            this.cv_target_report.Click += cv_target_report_Click;
            this.cv_target_vs_sales.Click += cv_target_vs_sales_Click;
        }

        /// <summary>
        /// Opens target entry without passing any extras; the other two cards work the same way
        /// with their report screens.
        /// </summary>
        private void cv_target_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesTarget_Entry_Activity));
            this.StartActivity(intent); 
        }

        private void cv_target_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesTarget_Report_Activity));
            this.StartActivity(intent);
        }

        private void cv_target_vs_sales_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesTarget_VS_Sales_Report_Activity));
            this.StartActivity(intent);
        }
    }
}
