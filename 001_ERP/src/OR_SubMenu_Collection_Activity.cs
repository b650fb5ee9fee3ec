using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using BO;
using System;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class OR_SubMenu_Collection_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private CardView cv_collection_entry, cv_collection_status, cv_forecast_entry, cv_forecast_report, cv_forecast_vs_collection, cv_collection_report;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();

            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.or_submenu_collection);
            this.FindViews();
            this.HandleEvents();
        }

        private void FindViews()
        {
            this._me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));

            this.cv_collection_entry = FindViewById<CardView>(Resource.Id.cv_collection_entry);
            this.cv_collection_status = FindViewById<CardView>(Resource.Id.cv_collection_status);
            this.cv_forecast_entry = FindViewById<CardView>(Resource.Id.cv_forecast_entry);
            this.cv_forecast_report = FindViewById<CardView>(Resource.Id.cv_forecast_report);
            this.cv_forecast_vs_collection = FindViewById<CardView>(Resource.Id.cv_forecast_vs_collection);
            this.cv_collection_report = FindViewById<CardView>(Resource.Id.cv_collection_report);

            //the forecast is set by the admin, as the sales target entry is
            if (new MyCommon_BLL().Convert_Bool_Value(this._me._isadmin))
            {
                this.cv_forecast_entry.Visibility = ViewStates.Visible;
            }
            else
            {
                this.cv_forecast_entry.Visibility = ViewStates.Gone;
            }

            this.Customize_Theme_Apply();
        }

        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lyt_key_person));

                new MyTheme().Set_CardView_Menu_Color(this.cv_collection_entry);
                new MyTheme().Set_CardView_Menu_Color(this.cv_collection_status);
                new MyTheme().Set_CardView_Menu_Color(this.cv_forecast_entry);
                new MyTheme().Set_CardView_Menu_Color(this.cv_forecast_report);
                new MyTheme().Set_CardView_Menu_Color(this.cv_forecast_vs_collection);
                new MyTheme().Set_CardView_Menu_Color(this.cv_collection_report);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_collection_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_collection_status));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_forecast_entry));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_forecast_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_forecast_vs_collection));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_collection_report));
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {
            this.cv_collection_entry.Click += cv_collection_entry_Click;
            this.cv_collection_status.Click += cv_collection_status_Click;
            this.cv_forecast_entry.Click += cv_forecast_entry_Click;
            this.cv_forecast_report.Click += cv_forecast_report_Click;
            this.cv_forecast_vs_collection.Click += cv_forecast_vs_collection_Click;
            this.cv_collection_report.Click += cv_collection_report_Click;
        }

        private void cv_collection_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_CollectionEntry_Activity));
            this.StartActivity(intent);
        }

        private void cv_collection_status_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_CollectionStatus_Activity));
            this.StartActivity(intent);
        }

        private void cv_forecast_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Collection_Forecast_Entry_Activity));
            this.StartActivity(intent);
        }

        private void cv_forecast_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Collection_Forecast_Report_Activity));
            this.StartActivity(intent);
        }

        private void cv_forecast_vs_collection_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Collection_Forecast_VS_Collection_Report_Activity));
            this.StartActivity(intent);
        }

        private void cv_collection_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Collection_Report_Activity));
            this.StartActivity(intent);
        }
    }
}
