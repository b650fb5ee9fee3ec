/*
 * Shows the permission submenu with three cards for invoice, delivery and collection permissions,
 * each starting its own activity with no extras. FindViews binds the cards and then applies theme
 * colors to the window, background, cards and labels, so theming depends on the card fields
 * already being set. HandleEvents then attaches the click handlers.
 */
using BO;
using Android;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.CardView.Widget;
using System;
using static Android.Resource;
using Color = Android.Graphics.Color;

namespace ERP
{
    /// <summary>
    /// Because the activity handles orientation and screen size changes itself, it stays alive on
    /// rotation, and the one-time setup in OnCreate is not repeated.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]

    public class OR_SubMenu_Permission_Activity : Activity
    {
        CardView cv_invoice, cv_delivery, cv_collection;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.submenu_permission_activity_layout);
            FindViews();
            HandleEvents();
        }
        private void FindViews()
        {
            MyCommon_BLL obj = new MyCommon_BLL();
            obj.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.user_image));

            cv_invoice = FindViewById<CardView>(Resource.Id.cv_invoice);
            cv_delivery = FindViewById<CardView>(Resource.Id.cv_delivery);
            cv_collection = FindViewById<CardView>(Resource.Id.cv_collection);

            Customize_Theme_Apply();

        }
        public void Customize_Theme_Apply()
        {
            // Each MyTheme call runs in order inside one try, so an exception from one leaves
            // every later element with its layout color.
            try
            {
                MyTheme obj = new MyTheme();

                obj.Set_Top_Window_Color(this);
                obj.Set_Background_Color(FindViewById<LinearLayout>(Resource.Id.layout_main));
                obj.Set_CardView_Menu_Color(cv_invoice);
                obj.Set_CardView_Menu_Color(cv_delivery);
                obj.Set_CardView_Menu_Color(cv_collection);
                obj.Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_item_txt1));
                obj.Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_item_txt2));
                obj.Set_Menu_Font_Color(FindViewById<TextView>(Resource.Id.tv_item_txt3));

            }
            catch (Exception ex)
            {

            }


        }


        private void HandleEvents()
        {
            cv_invoice.Click += cv_invoice_Click;
            cv_delivery.Click += cv_delivery_Click;
            cv_collection.Click += cv_collection_Click;
        }

        private void cv_invoice_Click(object sender, EventArgs e)
        {
            Intent newActivity = new Intent(this, typeof(OR_Permission_Invoice_Activity));
            StartActivity(newActivity);

        }
        private void cv_delivery_Click(object sender, EventArgs e)
        {
            Intent newActivity = new Intent(this, typeof(OR_Permission_Delivery_Activity));
            StartActivity(newActivity);

        }
        private void cv_collection_Click(object sender, EventArgs e)
        {
            // No option extra is put on this intent, so the collection screen reads null and saves
            // with operation 1.
            Intent newActivity = new Intent(this, typeof(OR_Permission_Collection_Activity));
            StartActivity(newActivity);

        }

    }
}
