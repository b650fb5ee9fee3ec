using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Globalization;

namespace ERP
{
    /* Picks a colour for LT_Theme_Activity, which starts it for a result and reads the
       chosen colour back as the string extra "my_color" ("#RRGGBB"). */
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ColorPickerActivity : Android.App.Activity, IOnColorChangedListener
    {
        EditText et_color;
        ImageView img_color;
        Button btn_ok;

        Button btn_color_black, btn_color_white, btn_color_red, btn_color_green, btn_color_blue, btn_color_orange, btn_color_purple, btn_color_gray;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.ActionBar.Hide();
            SetContentView(Resource.Layout.COLOR_PICKER);

            FindViews();

            HandleEvents();
        }

        void FindViews()
        {
            this.FindViewById<TextView>(Resource.Id.tv_common_card_view_header).Text = "COLOR PICKER";

            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.img_login_user));

            et_color = this.FindViewById<EditText>(Resource.Id.edt_color);
            img_color = this.FindViewById<ImageView>(Resource.Id.image_color);
            btn_ok = this.FindViewById<Button>(Resource.Id.btn_ok);

            btn_color_black = this.FindViewById<Button>(Resource.Id.btn_color_black);
            btn_color_white = this.FindViewById<Button>(Resource.Id.btn_color_white);
            btn_color_red = this.FindViewById<Button>(Resource.Id.btn_color_red);
            btn_color_green = this.FindViewById<Button>(Resource.Id.btn_color_green);
            btn_color_blue = this.FindViewById<Button>(Resource.Id.btn_color_blue);
            btn_color_orange = this.FindViewById<Button>(Resource.Id.btn_color_orange);
            btn_color_purple = this.FindViewById<Button>(Resource.Id.btn_color_purple);
            btn_color_gray = this.FindViewById<Button>(Resource.Id.btn_color_gray);

            try
            {
                btn_color_black.SetBackgroundColor(Color.ParseColor("#000000"));
                btn_color_white.SetBackgroundColor(Color.ParseColor("#FFFFFF"));
                btn_color_red.SetBackgroundColor(Color.ParseColor("#F44336"));
                btn_color_green.SetBackgroundColor(Color.ParseColor("#4CAF50"));
                btn_color_blue.SetBackgroundColor(Color.ParseColor("#2196F3"));
                btn_color_orange.SetBackgroundColor(Color.ParseColor("#FF9800"));
                btn_color_purple.SetBackgroundColor(Color.ParseColor("#9C27B0"));
                btn_color_gray.SetBackgroundColor(Color.ParseColor("#9E9E9E"));
            }
            catch (Exception)
            {

            }

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(this.FindViewById<LinearLayout>(Resource.Id.Layout_Header));

                TextInfo provider = new CultureInfo("en-US", false).TextInfo;
                provider.ToTitleCase(this.FindViewById<TextView>(Resource.Id.tv_common_card_view_header).Text);
            }
            catch (Exception)
            {

            }
        }

        void HandleEvents()
        {
            btn_ok.Click += Btn_ok_Click;

            et_color.TextChanged += et_color_TextChanged;

            btn_color_black.Click += (a, c) => { OnColorChanged(Color.ParseColor("#000000")); };
            btn_color_white.Click += (a, c) => { OnColorChanged(Color.ParseColor("#FFFFFF")); };
            btn_color_red.Click += (a, c) => { OnColorChanged(Color.ParseColor("#F44336")); };
            btn_color_green.Click += (a, c) => { OnColorChanged(Color.ParseColor("#4CAF50")); };
            btn_color_blue.Click += (a, c) => { OnColorChanged(Color.ParseColor("#2196F3")); };
            btn_color_orange.Click += (a, c) => { OnColorChanged(Color.ParseColor("#FF9800")); };
            btn_color_purple.Click += (a, c) => { OnColorChanged(Color.ParseColor("#9C27B0")); };
            btn_color_gray.Click += (a, c) => { OnColorChanged(Color.ParseColor("#9E9E9E")); };
        }

        #region "IOnColorChangedListener"

        public void OnColorChanged(Color newColor)
        {
            try
            {
                et_color.Text = "#" + newColor.R.ToString("X2") + newColor.G.ToString("X2") + newColor.B.ToString("X2");
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region "Control Events"

        void et_color_TextChanged(object sender, EventArgs e)
        {
            try
            {
                img_color.SetBackgroundColor(Color.ParseColor(et_color.Text.Trim()));
            }
            catch (Exception)
            {

            }
        }

        void Btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
                var _color = et_color.Text.Trim();

                if (_color == "" || _color.Length != 7)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid color.");
                    return;
                }

                try
                {
                    var _c1 = Color.ParseColor(_color);
                }
                catch (Exception)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid color. character must be between [0-9, A-F]");
                    return;
                }

                var _intent = new Intent();
                _intent.PutExtra("my_color", _color.ToUpper());

                SetResult(Result.Ok, _intent);
                Finish();
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
