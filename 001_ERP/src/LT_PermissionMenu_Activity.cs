/*
 * Shows the location tracker permission menu. FindViews sets the title and the user image and
 * looks up the buttons; HandleEvents then attaches click handlers to the department button and the
 * copy/move button. The department handler opens the user search screen and passes a string option
 * so that the shared search screen knows which permission flow to run.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using ERP;
using ERP;
using ERP;
using System;
using System.Globalization;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_PermissionMenu_Activity : Activity
    {
        /// <summary>
        /// Only btn_department and btn_copymove are looked up in FindViews; the other two fields
        /// stay null.
        /// </summary>
        Button btn_department, btn_location, btn_user, btn_copymove;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_PermissionMenu);
            FindViews();
            HandleEvents();
        }

        #region "Essential"
        private void FindViews()
        {
            // The title is set before the theming block, which reads it back for title casing.
            FindViewById<TextView>(Resource.Id.txt_actionbar).Text = "Location Tracker";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgv_user_icon));


            btn_department = FindViewById<Button>(Resource.Id.btn_department_setup);
            btn_copymove = FindViewById<Button>(Resource.Id.btn_copymove);

            // Errors from theming or casing are caught and ignored, so the buttons are still wired
            // afterwards.
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_root));
                TextInfo tibvalue = new CultureInfo("en-US", false).TextInfo;
                string tib = tibvalue.ToTitleCase(FindViewById<TextView>(Resource.Id.txt_actionbar).Text);
            }
            catch (Exception)
            {
            }
        }


        private void HandleEvents()
        {
            btn_department.Click += Btn_department_permission_Click;
            btn_copymove.Click += Btn_CopyMove_Click;
        }
        #endregion

        #region "Buttons Events"
        private void Btn_department_permission_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Search_Activity));
            // This option is the string "1", not an integer, so the user search activity must read
            // it as a string to tell it apart from "2".
            intent.PutExtra("option", "1");
            StartActivity(intent);

        }
        private void Btn_location_permission_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Search_Activity));
            // The same search activity as the department handler, selected by the string "2".
            intent.PutExtra("option", "2");
            StartActivity(intent);

        }
        private void Btn_user_permission_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Permission_User_Activity));
            StartActivity(intent);
        }
        private void Btn_CopyMove_Click(object sender, EventArgs e)
        {
            // Copy/move opens the user setup activity without any extra.
            Intent intent = new Intent(this, typeof(LT_User_Setup_Activity));
            StartActivity(intent);
        }
        #endregion

    }
}
