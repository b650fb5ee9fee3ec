/*
 * Runs a theme setup screen: the user edits an app name, six colors and a logo, and sends them to
 * a web service, which also supplies the current values. Startup finds the views, loads the saved
 * theme from the server on a background thread, and then wires up the click and text-change
 * handlers. The loaded theme is written back into the form on the UI thread, and each edit box
 * updates its color swatch as its text changes. The color buttons and the logo button start other
 * activities with request codes 2 to 8, and OnActivityResult routes each result back to its field.
 * Sending checks every field, posts a Theme_BO with option "1", and on success replaces the single
 * locally stored theme row with what was sent.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text;
using Android.Views;
using Android.Widget;
using AlertDialog = Android.App.AlertDialog;
using Android.Views.InputMethods;
using Android.Provider;
using System.IO;
using BO;
using System.Threading;
using System.Net;
using Android.Util;
using FFImageLoading.Views;
using System.Globalization;

namespace ERP
{
    /// <summary>
    /// Rotation and screen-size changes are handled in place, so the activity is not recreated:
    /// OnCreate does not run again, the server load is not repeated, and typed but unsent values
    /// stay in the fields.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Theme_Activity : Android.App.Activity
    {
        /// <summary>
        /// Starts as an empty instance and is replaced in FindViews by the stored own-user record;
        /// its _cc company code and _uid user id go into every load and send request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        /// <summary>
        /// Each color box holds a color as text; sending accepts only seven-character values that
        /// Color.ParseColor can read, such as "#1A2B3C".
        /// </summary>
        EditText et_app_name;
        EditText et_top_color;
        EditText et_bottom_color;
        EditText et_menu_color;
        EditText et_menu_font_color;
        EditText et_background_color;
        EditText et_title_bar_color;

        /// <summary>
        /// Live preview of the app name, kept equal to the trimmed text of et_app_name by its
        /// TextChanged handler.
        /// </summary>
        TextView tv_app_name_show;

        Button btn_edit;
        Button btn_send;
        Button btn_delete;
        Button btn_undo;

        /// <summary>
        /// Swatches whose background color shows the value in the matching edit box; each is paired
        /// with the et_ field of the same name.
        /// </summary>
        ImageView img_top_color;
        ImageView img_bottom_color;
        ImageView img_menu_color;
        ImageView img_menu_font_color;
        ImageView img_background_color;
        ImageView img_title_color;


        /// <summary>
        /// Tracks whether the logo view holds an image. Picking a photo and loading from the server
        /// set it; clear_form and the clear button reset it.
        /// </summary>
        Boolean is_photo_found = false;

        /// <summary>
        /// FFImageLoading view for the company logo; Set_Theme_Information reads its drawable back
        /// as a bitmap to send.
        /// </summary>
        ImageViewAsync img_company_logo;

        Button btn_take_photo;
        Button btn_clear_photo;

        /// <summary>
        /// Each color button opens ColorPickerActivity under its own request code (3 top, 4 bottom,
        /// 5 menu, 6 menu font, 7 background, 8 title bar), so OnActivityResult can tell which
        /// field the chosen color belongs to.
        /// </summary>
        Button btn_top_color;
        Button btn_bottom_color;
        Button btn_menu_color;
        Button btn_menu_font_color;
        Button btn_bg_color;
        Button btn_title_bar_color;


        /// <summary>
        /// The order matters: the layout must be set before FindViews looks up views, and FindViews
        /// must assign every field before HandleEvents attaches handlers to them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The system action bar is hidden; the layout's own header, colored below in
            // FindViews, takes its place.
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.THEME_SETUP);

            FindViews();

            HandleEvents();

            Initial_View();
        }
        void FindViews()
        {
            // Reads the logged-in user's own record from the local database; later requests need
            // its company code, so this comes before Initialize_Button starts the server load.
            this._me = new DataBase().LT_User_Own_Info_Select();

            this.FindViewById<TextView>(Resource.Id.tv_common_card_view_header).Text = "THEME SETUP";


            // Shows the logged-in user's picture in the header.
            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.img_login_user));

            tv_app_name_show = this.FindViewById<TextView>(Resource.Id.tv_app_name);
            et_app_name = this.FindViewById<EditText>(Resource.Id.edt_theme_app_name);

            et_top_color = this.FindViewById<EditText>(Resource.Id.edt_theme_top_color);
            et_bottom_color = this.FindViewById<EditText>(Resource.Id.edt_theme_bottom_color);
            et_menu_color = this.FindViewById<EditText>(Resource.Id.edt_theme_menu_color);
            et_menu_font_color = this.FindViewById<EditText>(Resource.Id.edt_theme_menu_font_color);
            et_background_color = this.FindViewById<EditText>(Resource.Id.edt_theme_bg_color);
            et_title_bar_color = this.FindViewById<EditText>(Resource.Id.edt_theme_title_bar_color);

            img_top_color = this.FindViewById<ImageView>(Resource.Id.image_theme_top_color);
            img_bottom_color = this.FindViewById<ImageView>(Resource.Id.image_theme_bottom_color);
            img_menu_color = this.FindViewById<ImageView>(Resource.Id.image_theme_menu_color);
            img_menu_font_color = this.FindViewById<ImageView>(Resource.Id.image_theme_menu_font_color);
            img_background_color = this.FindViewById<ImageView>(Resource.Id.image_theme_bg_color);
            img_title_color = this.FindViewById<ImageView>(Resource.Id.image_theme_title_bar_color);


            btn_edit = this.FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = this.FindViewById<Button>(Resource.Id.btn_save_as_new);
            btn_delete = this.FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = this.FindViewById<Button>(Resource.Id.btn_undo);



            img_company_logo = this.FindViewById<ImageViewAsync>(Resource.Id.image_theme_logo);

            btn_take_photo = this.FindViewById<Button>(Resource.Id.btn_logo_attach);
            btn_clear_photo = this.FindViewById<Button>(Resource.Id.btn_logo_clear);

            btn_top_color = this.FindViewById<Button>(Resource.Id.btn_top_color);
            btn_bottom_color = this.FindViewById<Button>(Resource.Id.btn_bottom_color);
            btn_menu_color = this.FindViewById<Button>(Resource.Id.btn_menu_color);
            btn_menu_font_color = this.FindViewById<Button>(Resource.Id.btn_menu_font_color);
            btn_bg_color = this.FindViewById<Button>(Resource.Id.btn_bg_color);
            btn_title_bar_color = this.FindViewById<Button>(Resource.Id.btn_title_bar_color);

            

            // Must come after the four action buttons above are found, because it sets their
            // visibility. It also starts Populate_Theme_Info. The form is filled later, from a
            // posted UI-thread callback that runs after OnCreate returns, so by then HandleEvents
            // has attached the TextChanged handlers and the swatches follow the loaded values.
            Initialize_Button();

            // Moves focus onto the outer layout so no edit box holds it when the screen opens.
            RelativeLayout ll = this.FindViewById<RelativeLayout>(Resource.Id.Layout_Relative);
            ll.RequestFocus();



            try
            {
                // Colors the custom header with the current theme; any failure here is ignored and
                // the screen still opens.
                new MyTheme().Set_Actionbar_Background_Color(this.FindViewById<LinearLayout>(Resource.Id.Layout_Header));


                TextInfo provider = new CultureInfo("en-US", false).TextInfo;
                provider.ToTitleCase(this.FindViewById<TextView>(Resource.Id.tv_common_card_view_header).Text);
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Attaches every click and text-change handler; it relies on FindViews having already
        /// assigned each control.
        /// </summary>
        void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;


            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;

            btn_top_color.Click += btn_top_color_Click;
            btn_bottom_color.Click += btn_bottom_color_Click;
            btn_menu_color.Click += btn_menu_color_Click;
            btn_menu_font_color.Click += btn_menu_font_color_Click;
            btn_bg_color.Click += btn_bg_color_Click;
            btn_title_bar_color.Click += btn_title_bar_color_Click;


            // Typing in the name box updates the preview label at once.
            et_app_name.TextChanged += et_app_name_TextChanged;

            // Each color box repaints its swatch whenever its text changes, whether the user typed
            // it or the loader or color picker set it.
            et_top_color.TextChanged += et_top_color_TextChanged;
            et_bottom_color.TextChanged += et_bottom_color_TextChanged;
            et_menu_color.TextChanged += et_menu_color_TextChanged;
            et_menu_font_color.TextChanged += et_menu_font_color_TextChanged;
            et_background_color.TextChanged += et_background_color_TextChanged;
            et_title_bar_color.TextChanged += et_title_bar_color_TextChanged;

        }
        void Initial_View()
        {
            
        }

        #region "Action Event"

        /// <summary>
        /// Asks for confirmation in a yes/no popup; only Yes goes on to validate and send the form.
        /// </summary>
        void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                var _builder = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?");

                var _dialog = _builder.Create();

                _dialog.Show();


                // The Yes and No buttons are looked up on the dialog after Show, once its layout
                // is in place; their ids come from the layout the popup builder supplies.
                Button btn_yes = _dialog.FindViewById<Button>(Resource.Id.btn_popup_yes);

                btn_yes.Click += (a, c) =>
                {
                    // The popup is closed before sending, so any validation message from
                    // Set_Theme_Information appears on its own.
                    _dialog.Dismiss();

                    Set_Theme_Information(1);//For Insert
                };

                Button btn_no = _dialog.FindViewById<Button>(Resource.Id.btn_popup_no);
                btn_no.Click += (a, c) =>
                {
                    _dialog.Dismiss();
                };
            }
            catch (Exception)
            {

            }
        }
        void Btn_Delete_Click(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Resets the buttons and reloads the theme from the server, which overwrites any edits not
        /// yet sent.
        /// </summary>
        void Btn_edit_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }
        /// <summary>
        /// Does the same as Edit: all unsent edits are replaced by a fresh server load.
        /// </summary>
        void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }
        /// <summary>
        /// Opens a chooser for picking an image from the device's external media store; the pick
        /// comes back to OnActivityResult under request code 2.
        /// </summary>
        void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                var _intent = new Android.Content.Intent(Android.Content.Intent.ActionPick, Android.Provider.MediaStore.Images.Media.ExternalContentUri);


                StartActivityForResult(Android.Content.Intent.CreateChooser(_intent, "Select photo"), 2);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Shows the logo view with a white background, drops its drawing cache and resets the
        /// photo flag. Errors in the view calls are caught on their own, so the flag is still reset
        /// if they fail.
        /// </summary>
        void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    img_company_logo.Visibility = ViewStates.Visible;
                    img_company_logo.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ffffff"));
                    img_company_logo.DestroyDrawingCache();
                }
                catch (Exception)
                {
                    
                }
                is_photo_found = false;
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Opens the color picker for the top color; the result returns under request code 3.
        /// </summary>
        void btn_top_color_Click(object sender, EventArgs e)
        {
            try
            {
                var _intent = new Android.Content.Intent(this, typeof(ColorPickerActivity));

                StartActivityForResult(_intent, 3);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Color picker for the bottom color, request code 4.
        /// </summary>
        void btn_bottom_color_Click(object sender, EventArgs e)
        {
            try
            {
                var _intent = new Android.Content.Intent(this, typeof(ColorPickerActivity));

                StartActivityForResult(_intent, 4);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Color picker for the menu color, request code 5.
        /// </summary>
        void btn_menu_color_Click(object sender, EventArgs e)
        {
            try
            {
                var _intent = new Android.Content.Intent(this, typeof(ColorPickerActivity));

                StartActivityForResult(_intent, 5);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Color picker for the menu font color, request code 6.
        /// </summary>
        void btn_menu_font_color_Click(object sender, EventArgs e)
        {
            try
            {
                var _intent = new Android.Content.Intent(this, typeof(ColorPickerActivity));

                StartActivityForResult(_intent, 6);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Color picker for the background color, request code 7.
        /// </summary>
        void btn_bg_color_Click(object sender, EventArgs e)
        {
            try
            {
                var _intent = new Android.Content.Intent(this, typeof(ColorPickerActivity));

                StartActivityForResult(_intent, 7);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Color picker for the title bar color, request code 8.
        /// </summary>
        void btn_title_bar_color_Click(object sender, EventArgs e)
        {
            try
            {
                var _intent = new Android.Content.Intent(this, typeof(ColorPickerActivity));

                StartActivityForResult(_intent, 8);
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region "Control Events"

        /// <summary>
        /// Copies the trimmed name into the preview label; for example "  Acme ERP " shows as "Acme
        /// ERP".
        /// </summary>
        void et_app_name_TextChanged(object sender, EventArgs e)
        {
            try
            {
                tv_app_name_show.Text = et_app_name.Text.Trim();
            }
            catch (Exception)
            {
               
            }
        }
        /// <summary>
        /// Color.ParseColor throws on text it cannot read, such as a half-typed "#1A2"; the
        /// exception is swallowed, so the swatch keeps its last valid color until the text parses
        /// again.
        /// </summary>
        void et_top_color_TextChanged(object sender, EventArgs e)
        {
            try
            {
                img_top_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(et_top_color.Text.Trim()));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Same live preview for the bottom color swatch; unreadable text leaves the swatch
        /// unchanged.
        /// </summary>
        void et_bottom_color_TextChanged(object sender, EventArgs e)
        {
            try
            {
                img_bottom_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(et_bottom_color.Text.Trim()));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Same live preview for the menu color swatch.
        /// </summary>
        void et_menu_color_TextChanged(object sender, EventArgs e)
        {
            try
            {
                img_menu_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(et_menu_color.Text.Trim()));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Same live preview for the menu font color swatch.
        /// </summary>
        void et_menu_font_color_TextChanged(object sender, EventArgs e)
        {
            try
            {
                img_menu_font_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(et_menu_font_color.Text.Trim()));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Same live preview for the background color swatch.
        /// </summary>
        void et_background_color_TextChanged(object sender, EventArgs e)
        {
            try
            {
                img_background_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(et_background_color.Text.Trim()));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Same live preview for the title bar color swatch.
        /// </summary>
        void et_title_bar_color_TextChanged(object sender, EventArgs e)
        {
            try
            {
                img_title_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(et_title_bar_color.Text.Trim()));
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region "Method"

        /// <summary>
        /// Lets ImageHelper put a photo into the logo view and stores its boolean result in
        /// is_photo_found; if it throws, the flag keeps its previous value.
        /// </summary>
        async void TakePhoto()
        {
            try
            {
                is_photo_found = await new ImageHelper().TakePhoto(this, img_company_logo);
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Loads the company's theme from the web service with option "1" and the user's company
        /// code. The work runs on a new thread while a progress dialog shows. The first returned
        /// record, with its downloaded logo bytes if any, replaces the local theme table. The form
        /// is then filled on the UI thread.
        /// </summary>
        async void Populate_Theme_Info()
        {
            try
            {
                var _tbo = new List<BO.Theme_BO>();
                var _bo = new BO.Theme_BO();

                // The request carries only the company code from _me and the option; the remaining
                // Theme_BO fields are left at their defaults.
                _bo._c_code = this._me._cc;
                _bo._option = "1";



                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading Please wait...");
                prodialog.Show();


                // The async delegate runs on a plain thread with no UI synchronization context, so
                // code after each await does not resume on the UI thread; that is why every view
                // update below goes through RunOnUiThread.
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        // Returns a list of themes; the code reads only its first element.
                        _tbo = await new LT_WebService_Access().Get_Theme_Information(_bo);


                        #region "Store in Local DB"

                        try
                        {
                            try
                            {
                                using (WebClient webClient = new WebClient())
                                {
                                    // Downloads the logo bytes for the first record's company
                                    // code. If the list is empty, _tbo[0] throws and the catch
                                    // just below skips this step. A failed download is skipped the
                                    // same way, so no logo bytes are stored.
                                    var bytes = await webClient.DownloadDataTaskAsync(new Uri(new MyCommon_BLL().Get_logo_Image_URL(_tbo[0]._c_code)));

                                    if (bytes != null && bytes.Length > 0)
                                    {
                                        // Only non-empty data marks a photo as found and is
                                        // attached to the record before it is saved locally.
                                        is_photo_found = true;

                                        _tbo[0]._img_byte = bytes;
                                    }
                                }
                            }
                            catch
                            {

                            }

                            // Creating the table, deleting all rows and inserting one record keeps
                            // at most one theme row stored locally.
                            if (_tbo.Count > 0)
                            {
                                var _dbh = new DataBase();
                                _dbh.Theme_BO_CreateTable();
                                _dbh.Theme_BO_Delete_All();
                                _dbh.Theme_BO_Insert(_tbo[0]);
                            }
                        }
                        catch (Exception)
                        {

                        }

                        #endregion


                        // With an empty list nothing is shown and the fields keep what they held.
                        if (_tbo.Count > 0)
                        {
                            this.RunOnUiThread(() =>
                            {
                                tv_app_name_show.Text = _tbo[0]._app_name;
                                et_app_name.Text = _tbo[0]._app_name;

                                // Setting these texts fires the TextChanged handlers, which
                                // repaint the matching swatches.
                                et_top_color.Text = _tbo[0]._top_color;
                                et_bottom_color.Text = _tbo[0]._bottom_color;
                                et_menu_color.Text = _tbo[0]._menu_color;
                                et_menu_font_color.Text = _tbo[0]._menu_font_color;
                                et_background_color.Text = _tbo[0]._background_color;
                                et_title_bar_color.Text = _tbo[0]._actionbar_color;



                                // This logo URL is built from the user's own company code, not
                                // from the returned record. The flag is reset and set again only
                                // if the URL exists, so the stored bytes from above do not decide
                                // what is shown.
                                var _url = new MyCommon_BLL().Get_logo_Image_URL(this._me._cc);

                                is_photo_found = false;

                                if (new MyCommon_BLL().Is_URL_Exists(_url))
                                {
                                    is_photo_found = true;

                                    new ImageHelper().Set_Image_FromUrl_Async(_url, img_company_logo);
                                }
                            });
                        }
                    }
                    catch (Exception)
                    {
                        
                    }


                    // Runs once the request and local save have finished or thrown, because every
                    // failure above is caught first.
                    prodialog.Dismiss();



                })).Start();



            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Resets only the photo flag; the text fields and images are left as they are.
        /// </summary>
        void clear_form()
        {
            try
            {
                is_photo_found = false;
            }
            catch (Exception)
            {
                
            }


        }

        /// <summary>
        /// Checks every field in a fixed order and stops at the first failure with a message. It
        /// then builds a Theme_BO from the trimmed values and the logo bitmap, sends it on a
        /// background thread, and on success stores the same object as the only local theme row.
        /// Option is written into _option as text, so the insert call from Btn_send sends "1".
        /// </summary>
        async void Set_Theme_Information(int Option)
        {
            try
            {
                // The name must be at least four characters after trimming: "ERP" (3) is rejected,
                // "ERP1" (4) passes.
                if (et_app_name.Text.Trim() == "" || et_app_name.Text.Trim().Length < 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter appname that will be minimum 4 character.");
                    return;
                }

                // Each color must be exactly seven characters after trimming, like "#1A2B3C";
                // "#FFF" (4) or "#FF1A2B3C" (9) fails here before any parsing.
                if (et_top_color.Text.Trim() == "" || et_top_color.Text.Trim().Length != 7)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid top color.");
                    return;
                }

                if (et_bottom_color.Text.Trim() == "" || et_bottom_color.Text.Trim().Length != 7)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid bottom color.");
                    return;
                }

                if (et_menu_color.Text.Trim() == "" || et_menu_color.Text.Trim().Length != 7)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid menu color.");
                    return;
                }

                if (et_menu_font_color.Text.Trim() == "" || et_menu_font_color.Text.Trim().Length != 7)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid menu font color.");
                    return;
                }

                if (et_background_color.Text.Trim() == "" || et_background_color.Text.Trim().Length != 7)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid background color.");
                    return;
                }

                if (et_title_bar_color.Text.Trim() == "" || et_title_bar_color.Text.Trim().Length != 7)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid title bar color.");
                    return;
                }


                #region "Valid Color"

                // Second pass over the same six fields in the same order. The length checks above
                // have already passed, so each guard is true here and the step comes down to
                // whether Color.ParseColor accepts the text; the first one that throws shows its
                // message and stops the send.
                if (et_top_color.Text.Trim().Length == 7)
                {
                    try
                    {
                        var _c1 = Android.Graphics.Color.ParseColor(et_top_color.Text.Trim());
                    }
                    catch (Exception)
                    {
                        new MyMessageForm().Information_Message(this, "Please enter valid top color. character must be between [0-9, A-F]");
                        return;
                    }

                }

                if (et_bottom_color.Text.Trim().Length == 7)
                {
                    try
                    {
                        var _c1 = Android.Graphics.Color.ParseColor(et_bottom_color.Text.Trim());
                    }
                    catch (Exception)
                    {
                        new MyMessageForm().Information_Message(this, "Please enter valid bottom color. character must be between [0-9, A-F]");
                        return;
                    }
                }

                if (et_menu_color.Text.Trim().Length == 7)
                {
                    try
                    {
                        var _c1 = Android.Graphics.Color.ParseColor(et_menu_color.Text.Trim());
                    }
                    catch (Exception)
                    {
                        new MyMessageForm().Information_Message(this, "Please enter valid menu color. character must be between [0-9, A-F]");
                        return;
                    }
                }

                if (et_menu_font_color.Text.Trim().Length == 7)
                {
                    try
                    {
                        var _c1 = Android.Graphics.Color.ParseColor(et_menu_font_color.Text.Trim());
                    }
                    catch (Exception)
                    {
                        new MyMessageForm().Information_Message(this, "Please enter valid menu font color. character must be between [0-9, A-F]");
                        return;
                    }
                }

                if (et_background_color.Text.Trim().Length == 7)
                {
                    try
                    {
                        var _c1 = Android.Graphics.Color.ParseColor(et_background_color.Text.Trim());
                    }
                    catch (Exception)
                    {
                        new MyMessageForm().Information_Message(this, "Please enter valid background color. character must be between [0-9, A-F]");
                        return;
                    }
                }

                if (et_title_bar_color.Text.Trim().Length == 7)
                {
                    try
                    {
                        var _c1 = Android.Graphics.Color.ParseColor(et_title_bar_color.Text.Trim());
                    }
                    catch (Exception)
                    {
                        new MyMessageForm().Information_Message(this, "Please enter valid title bar color. character must be between [0-9, A-F]");
                        return;
                    }
                }
                #endregion


                // User id and company code come from _me; the colors are stored exactly as trimmed
                // text, for example "#1A2B3C".
                var bo = new BO.Theme_BO();
                bo._user_id = this._me._uid;
                bo._c_code = $"{this._me._cc}";
                bo._app_name = et_app_name.Text.Trim();
                bo._top_color = et_top_color.Text.Trim();
                bo._bottom_color = et_bottom_color.Text.Trim();
                bo._menu_color = et_menu_color.Text.Trim();
                bo._menu_font_color = et_menu_font_color.Text.Trim();
                bo._background_color = et_background_color.Text.Trim();
                bo._actionbar_color = et_title_bar_color.Text.Trim();
                bo._option = Option.ToString();

                try
                {
                    // Uses whatever bitmap the logo view currently displays. If the drawable is
                    // missing or is not a BitmapDrawable, the cast throws, the catch skips it and
                    // the theme is sent without image bytes.
                    Bitmap bitmap = ((BitmapDrawable)img_company_logo.Drawable).Bitmap;


                    MemoryStream stream = new MemoryStream();

                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);

                    Byte[] bitmapData = stream.ToArray();

                    // The bitmap is passed with 512 by 512 bounds, and the returned bytes become
                    // the logo payload.
                    var _img_byte = new MyCommon_BLL().ResizeImageAndroid(bitmap, 512f, 512f);

                    bo._img_byte = _img_byte;
                }
                catch (Exception)
                {

                }

                var rbo = new BO.Result_BO();



                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");

                prodialog.Show();
                // Same threading pattern as the load: the service call runs off the UI thread, and
                // results reach the views through RunOnUiThread.
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        rbo = await new LT_WebService_Access().Set_Theme_Information(bo);


                        // On success the local table is rebuilt with exactly the object that was
                        // sent, so the local copy matches the server without a reload.
                        if (rbo._Result) //When Result True it means done successfully
                        {
                            this.RunOnUiThread(() =>
                            {

                                #region "Store in Local DB"

                                try
                                {
                                    var _dbh = new DataBase();
                                    _dbh.Theme_BO_CreateTable();
                                    _dbh.Theme_BO_Delete_All();
                                    _dbh.Theme_BO_Insert(bo);
                                }
                                catch
                                {

                                }

                                #endregion

                                new MyMessageForm().Succesfull_Message(this, rbo._Message);
                            });
                        }

                        else
                        {
                            // A false result shows the service's own message, and the local theme
                            // row is left as it was.
                            this.RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, rbo._Message);
                            });
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
   
                    // Reached after success, failure or a caught exception, so the progress dialog
                    // is dismissed in each case.
                    prodialog.Dismiss();


                })).Start();

            }
            catch (Exception)
            {
               
            }
        }
        #endregion

        #region "Selecting Image"
        /// <summary>
        /// Routes results by request code: 2 is the picked logo image, and 3 to 8 are colors from
        /// ColorPickerActivity, returned as the string extra "my_color". Cancelled results are
        /// ignored, and any exception, such as a color string ParseColor cannot read, is swallowed.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);


                // The picked image's URI is loaded straight into the logo view.
                if (requestCode == 2 && resultCode == Result.Ok)
                {
                    img_company_logo.SetImageURI(data.Data);
                    is_photo_found = true;
                }



                // The swatch is painted first; setting the text then fires TextChanged, which
                // paints it again with the same color. Requests 4 to 8 follow the same steps for
                // their own field.
                if (requestCode == 3 && resultCode == Result.Ok)
                {
                    var _color = data.GetStringExtra("my_color");

                    img_top_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(_color));

                    et_top_color.Text = _color;
                }
                if (requestCode == 4 && resultCode == Result.Ok)
                {
                    var _color = data.GetStringExtra("my_color");

                    img_bottom_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(_color));

                    et_bottom_color.Text = _color;
                }
                if (requestCode == 5 && resultCode == Result.Ok)
                {
                    var _color = data.GetStringExtra("my_color");

                    img_menu_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(_color));

                    et_menu_color.Text = _color;
                }
                if (requestCode == 6 && resultCode == Result.Ok)
                {
                    var _color = data.GetStringExtra("my_color");

                    img_menu_font_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(_color));

                    et_menu_font_color.Text = _color;
                }
                if (requestCode == 7 && resultCode == Result.Ok)
                {
                    var _color = data.GetStringExtra("my_color");

                    img_background_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(_color));

                    et_background_color.Text = _color;
                }
                if (requestCode == 8 && resultCode == Result.Ok)
                {
                    var _color = data.GetStringExtra("my_color");

                    img_title_color.SetBackgroundColor(Android.Graphics.Color.ParseColor(_color));

                    et_title_bar_color.Text = _color;
                }
            }
            catch (Exception)
            {
                
            }



        }
        #endregion

        #region "Initializing"

        /// <summary>
        /// Hides all four action buttons and resets the photo flag; each mode method below calls
        /// this first and then shows its own buttons.
        /// </summary>
        void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;

            clear_form();
        }
        /// <summary>
        /// Default mode: shows Edit and Send and starts a fresh server load of the theme.
        /// </summary>
        void Initialize_Button()
        {
            Invisible_All_Button();

            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;


            clear_form();

            Populate_Theme_Info();
        }

        /// <summary>
        /// Mode with Undo and Send visible; it does not reload anything.
        /// </summary>
        void Initialize_For_Button_New()
        {
            Invisible_All_Button();

            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }
        /// <summary>
        /// Mode with all four action buttons visible; the photo flag is reset only through
        /// Invisible_All_Button.
        /// </summary>
        void Initialize_For_Edit()
        {
            Invisible_All_Button();

            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
        #endregion
    }
}
