/*
 * Shows a settings submenu with two cards, setup and permission, and each card opens its own
 * activity. OnCreate inflates the layout. FindViews then binds the cards and tints the screen from
 * a theme record stored in the local database. HandleEvents attaches the click handlers, which
 * only works after FindViews has assigned the card fields.
 */
using BO;
using Android;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using System;
using Java.Lang;
using Exception = System.Exception;
using Object = Java.Lang.Object;
using String = System.String;

namespace ERP
{
    /// <summary>
    /// Because the activity declares that it handles orientation and screen size changes itself, it
    /// is not recreated on rotation, so the views and handlers set up once in OnCreate stay in
    /// place.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Settings_Activity : Activity
    {
        CardView cv_setup, cv_permission;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_SubSettings_layout);
            FindViews();
            HandleEvents();
        }
        private void FindViews()
        {
            MyCommon_BLL obj = new MyCommon_BLL();
            obj.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.user_image));

            cv_setup = FindViewById<CardView>(Resource.Id.cv_setup);
            cv_permission = FindViewById<CardView>(Resource.Id.cv_permission);

            Customize_Theme_Apply();

        }
        private void HandleEvents()
        {
            cv_setup.Click += cv_setup_Click;
            cv_permission.Click += cv_permission_Click;
        }
        public void Customize_Theme_Apply()
        {
            try
            {
                DataBase _db = new DataBase();
                Theme_BO _theme = new Theme_BO();
                _theme = _db.Theme_BO_Select();
                // Theming is applied only when a theme row exists and its app name is non-empty;
                // otherwise the layout's own colors stay.
                if (_theme!=null)
                {
                    if (_theme._app_name!="")
                    {
                        MyTheme obj = new MyTheme();

                        obj.Set_Top_Window_Color(this);

                        // Color.ParseColor throws on a malformed color string, and the catch below
                        // then skips the remaining steps, so a bad bottom color also leaves both
                        // menu rows uncolored.
                        FindViewById<RelativeLayout>(Resource.Id.laybot).SetBackgroundColor(Color.ParseColor(_theme._bottom_color));

                        FindViewById<LinearLayout>(Resource.Id.lout_menu_item_01).SetBackgroundColor(Color.ParseColor(_theme._menu_color));
                        FindViewById<LinearLayout>(Resource.Id.lout_menu_item_02).SetBackgroundColor(Color.ParseColor(_theme._menu_color));

                    }
                }               
            }
            catch (System.Exception ex)
            {
                
            }

        }
    

    private void cv_setup_Click(object sender, EventArgs e)
        {
            Intent newActivity = new Intent(this, typeof(LT_MainMenu_Sub_Setup_Activity));
            StartActivity(newActivity);

        }
        private void cv_permission_Click(object sender, EventArgs e)
        {
            Intent newActivity = new Intent(this, typeof(LT_MainMenu_Sub_Permission_Activity));
            StartActivity(newActivity);

        }

    }
}
