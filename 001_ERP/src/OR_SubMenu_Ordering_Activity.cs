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
    public class OR_SubMenu_Ordering_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private CardView cv_new_order, cv_view_order, cv_pending_invoice, cv_invoice_to_delivery, cv_order_print, cv_order_report, cv_product_info;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();

            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.or_submenu_ordering);
            this.FindViews();
            this.HandleEvents();
        }

        private void FindViews()
        {
            this._me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));

            this.cv_new_order = FindViewById<CardView>(Resource.Id.cv_new_order);
            this.cv_view_order = FindViewById<CardView>(Resource.Id.cv_view_order);
            this.cv_pending_invoice = FindViewById<CardView>(Resource.Id.cv_pending_invoice);
            this.cv_invoice_to_delivery = FindViewById<CardView>(Resource.Id.cv_invoice_to_delivery);
            this.cv_order_print = FindViewById<CardView>(Resource.Id.cv_order_print);
            this.cv_order_report = FindViewById<CardView>(Resource.Id.cv_order_report);
            this.cv_product_info = FindViewById<CardView>(Resource.Id.cv_product_info);

            this.Customize_Theme_Apply();
        }

        public void Customize_Theme_Apply()
        {
            try
            {
                new MyTheme().Set_Top_Window_Color(this);
                new MyTheme().Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.lyt_key_person));

                new MyTheme().Set_CardView_Menu_Color(this.cv_new_order);
                new MyTheme().Set_CardView_Menu_Color(this.cv_view_order);
                new MyTheme().Set_CardView_Menu_Color(this.cv_pending_invoice);
                new MyTheme().Set_CardView_Menu_Color(this.cv_invoice_to_delivery);
                new MyTheme().Set_CardView_Menu_Color(this.cv_order_print);
                new MyTheme().Set_CardView_Menu_Color(this.cv_order_report);
                new MyTheme().Set_CardView_Menu_Color(this.cv_product_info);

                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_new_order));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_view_order));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_pending_invoice));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_invoice_to_delivery));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_order_print));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_order_report));
                new MyTheme().Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_product_info));
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {
            this.cv_new_order.Click += cv_new_order_Click;
            this.cv_view_order.Click += cv_view_order_Click;
            this.cv_pending_invoice.Click += cv_pending_invoice_Click;
            this.cv_invoice_to_delivery.Click += cv_invoice_to_delivery_Click;
            this.cv_order_print.Click += cv_order_print_Click;
            this.cv_order_report.Click += cv_order_report_Click;
            this.cv_product_info.Click += cv_product_info_Click;
        }

        private void cv_new_order_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesOrder_Activity));
            intent.PutExtra("option", MyEnum.Order.new_order.ToString());
            this.StartActivity(intent);
        }

        private void cv_view_order_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesOrderAll_Activity));
            this.StartActivity(intent);
        }

        private void cv_pending_invoice_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesOrder_To_Invoice_Activity));
            this.StartActivity(intent);
        }

        private void cv_invoice_to_delivery_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesOrder_Inv_To_Delivery_Activity));
            this.StartActivity(intent);
        }

        private void cv_order_print_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesOrder_Print_Activity));
            this.StartActivity(intent);
        }

        private void cv_order_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesOrder_Report_Activity));
            this.StartActivity(intent);
        }

        private void cv_product_info_Click(object sender, EventArgs e)
        {
            //option 4: view only, a row opens the product's details
            Intent intent = new Intent(this, typeof(OR_ProductInfo_Activity));
            intent.PutExtra("option", 4);
            this.StartActivity(intent);
        }
    }
}
