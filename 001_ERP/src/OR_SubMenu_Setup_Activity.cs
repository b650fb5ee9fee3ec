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
    public class OR_SubMenu_Setup_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private CardView cv_product, cv_product_type, cv_warehouse, cv_sales_location, cv_currency;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();

            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.or_submenu_setup);
            this.FindViews();
            this.HandleEvents();
        }

        private void FindViews()
        {
            this._me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));

            this.cv_product = FindViewById<CardView>(Resource.Id.cv_product);
            this.cv_product_type = FindViewById<CardView>(Resource.Id.cv_product_type);
            this.cv_warehouse = FindViewById<CardView>(Resource.Id.cv_warehouse);
            this.cv_sales_location = FindViewById<CardView>(Resource.Id.cv_sales_location);
            this.cv_currency = FindViewById<CardView>(Resource.Id.cv_currency);

            this.Customize_Theme_Apply();
        }

        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lyt_key_person));

                new MyTheme().Set_CardView_Menu_Color(this.cv_product);
                new MyTheme().Set_CardView_Menu_Color(this.cv_product_type);
                new MyTheme().Set_CardView_Menu_Color(this.cv_warehouse);
                new MyTheme().Set_CardView_Menu_Color(this.cv_sales_location);
                new MyTheme().Set_CardView_Menu_Color(this.cv_currency);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_product));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_product_type));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_warehouse));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_sales_location));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_currency));
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {
            this.cv_product.Click += cv_product_Click;
            this.cv_product_type.Click += cv_product_type_Click;
            this.cv_warehouse.Click += cv_warehouse_Click;
            this.cv_sales_location.Click += cv_sales_location_Click;
            this.cv_currency.Click += cv_currency_Click;
        }

        private void cv_product_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Product_Setup_Activity));
            this.StartActivity(intent);
        }

        private void cv_product_type_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_ProductType_Setup_Activity));
            this.StartActivity(intent);
        }

        private void cv_warehouse_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Warehouse_Setup_Activity));
            this.StartActivity(intent);
        }

        private void cv_sales_location_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Sales_Location_Setup_Activity));
            this.StartActivity(intent);
        }

        private void cv_currency_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Currency_Setup_Activity));
            this.StartActivity(intent);
        }
    }
}
