/*
 * Lets a user create or edit a product record and send it to a web service. OnCreate finds the
 * views, fills four spinners from lookup lists and attaches the handlers. The edit button opens a
 * product picker, and its JSON result fills the form; an empty product id means the form holds a
 * new product. Saving builds an OR_Product_BO from the inputs, checks the image, name and rate,
 * then calls Set_Product. A successful save sets _is_modified, so the next back press reloads
 * cached static data on a worker thread before the screen can be left.
 */
using Android.App;
using Android.Content; 
using Android.Content.PM;
using Android.OS; 
using Android.Provider;
using Android.Runtime;
using Android.Views; 
using Android.Widget; 
using AndroidX.Core.App;
using BO;
 
using FFImageLoading.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
namespace ERP
{
    [Activity(Label = "Product Setup", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class OR_Product_Setup_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews with the logged-in user's row from the local database. Its _uid
        /// and _cc go into the saved product, and _cc also builds the product image URL.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Set after a successful save and cleared by the worker in OnBackPressed. While it is
        /// true, a back press refreshes cached data instead of closing the screen.
        /// </summary>
        bool _is_modified;
        Spinner spinner_status, spinner_prd_type, spinner_unit, spinner_discount_type;
     
        SpinnerAdapterCommon adapter;
        /// <summary>
        /// The order of each list must match its spinner's items, because Get_User_Object indexes
        /// these lists by spinner position and Populate_Product_Info selects spinner items by code
        /// through them.
        /// </summary>
        List<BO.Master_BO> list_status, list_prdtype, list_unit, list_discount_type;
        TextView tv_prd_id;
        EditText et_prd_name, et_cost_rate, et_sales_rate, et_discount, et_vat, et_reorder_level;
        Button btn_send, btn_undo, btn_edit;
        ImageViewAsync img_view;
        Button btn_take_photo, btn_clear_photo, btn_gallery, btn_rotate;
        /// <summary>
        /// i counts rotate taps and rotation holds 90 degrees per tap, so three taps give 270. The
        /// value is passed along when the image bytes are read for saving.
        /// </summary>
        int i = 0, rotation;

        /// <summary>
        /// Order matters: views must be found before Initial_View fills the spinners and before
        /// HandleEvents attaches handlers to the buttons.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
          
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.or_product_setup);
            this.FindViews();
            this.Initial_View();
            this.HandleEvents();
        }

        private void FindViews()
        {
            // Loads the current user first, so that saving and the image URL later have the user
            // id and _cc.
            this._me = new DataBase().LT_User_Own_Info_Select();
            this.FindViewById<TextView>(Resource.Id.txtmenutextnav).Text = "PRODUCT SETUP";

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));

            this.tv_prd_id = FindViewById<TextView>(Resource.Id.tv_prd_id);
            this.et_prd_name = FindViewById<EditText>(Resource.Id.et_prd_name);
            this.et_sales_rate = FindViewById<EditText>(Resource.Id.et_sales_rate);
            this.et_cost_rate = FindViewById<EditText>(Resource.Id.et_cost_rate);
            this.et_discount = FindViewById<EditText>(Resource.Id.et_discount);
            this.et_vat = FindViewById<EditText>(Resource.Id.et_vat);
            this.et_reorder_level = FindViewById<EditText>(Resource.Id.et_reorder_level);
            this.spinner_prd_type = FindViewById<Spinner>(Resource.Id.spinner_prd_type);
            this.spinner_unit = FindViewById<Spinner>(Resource.Id.spinner_unit);
            this.spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
            this.spinner_discount_type = FindViewById<Spinner>(Resource.Id.spinner_discount_type);

            this.btn_send = FindViewById<Button>(Resource.Id.btn_send);
            this.btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            this.btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            this.img_view = FindViewById<ImageViewAsync>(Resource.Id.img_view);
            this.btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            this.btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);
            this.btn_gallery = FindViewById<Button>(Resource.Id.btn_gallery);
            this.btn_rotate = FindViewById<Button>(Resource.Id.btn_rotate);

            this.FindViewById<RelativeLayout>(Resource.Id.relative_position).RequestFocus();

            // Theme and title casing sit in their own try, so a failure there still lets FindViews
            // finish.
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.upperpanelzero));
                var display = new CultureInfo("en-US",false).TextInfo.ToTitleCase(this.FindViewById<TextView>(Resource.Id.txtmenutextnav).Text);
            }
            catch (Exception)
            {
            }
        }

        private void Initial_View()
        {
            try
            {
                // The lists are kept in fields so that values can be converted between spinner
                // positions and codes. The discount spinner is filled from its own list; the other
                // three spinners are filled by dedicated loaders.
                this.list_status = new TempDatabase_Update().Get_Status_List();
                this.list_prdtype = new TempDatabase_Update().Get_ProductType_List();
                this.list_unit = new TempDatabase_Update().Get_Product_Unit_List();
                this.list_discount_type = new TempDatabase_Update().Get_Discount_Type_List();

                new LT_Load_Spinner().Load_Status(this, this.spinner_status);
                new LT_Load_Spinner().LT_Load_Product_Type(this, this.spinner_prd_type);
                new LT_Load_Spinner().LT_Load_Product_Unit(this, this.spinner_unit);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, this.spinner_discount_type, list_discount_type);

                // Start state: undo stays hidden until a product has been loaded for editing.
                this.btn_edit.Visibility = ViewStates.Visible;
                this.btn_undo.Visibility = ViewStates.Gone;
                this.btn_send.Visibility = ViewStates.Visible;
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {
            try
            {
                this.btn_undo.Click += this.Btn_undo_Click;
                this.btn_edit.Click += this.Btn_edit_Click;
                this.btn_send.Click += this.Btn_send_Click;
                this.btn_take_photo.Click += btn_Take_Photo_Click;
                this.btn_clear_photo.Click += this.Btn_Clear_Photo_Click;
                this.btn_gallery.Click += Btn_gallery_Click;
                this.btn_rotate.Click += btn_rotate_Click;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Discards the loaded product by clearing the inputs and the image and hiding undo.
        /// Because the id field is now empty, the next save creates a new product.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                this.Clear_View();
                this.btn_undo.Visibility = ViewStates.Gone;
                this.btn_send.Visibility = ViewStates.Visible;
                this.btn_edit.Visibility = ViewStates.Visible;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the product list with option 1 under request code 1; OnActivityResult handles the
        /// product that comes back.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(OR_ProductInfo_Activity));
                intent.PutExtra("option", 1);
                this.StartActivityForResult(intent, 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Request code 1 returns a product serialized as JSON in the OR_Product_BO extra, and
        /// request code 2 returns a gallery image URI. Other codes and results that are not Ok are
        /// ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    // Clears the form first so that fields the product leaves empty don't keep
                    // earlier values, then shows undo so the edit can be discarded.
                    this.Clear_View();
                    this.btn_edit.Visibility = ViewStates.Visible;
                    this.btn_undo.Visibility = ViewStates.Visible;
                    this.btn_send.Visibility = ViewStates.Visible;

                    BO.OR_Product_BO _emp_cbo = JsonConvert.DeserializeObject<BO.OR_Product_BO>(data.GetStringExtra("OR_Product_BO"));
                    this.Populate_Product_Info(_emp_cbo);
                }
                else if (requestCode == 2 && resultCode == Result.Ok)
                {
                    // ImageHelper shrinks the picked image to a byte array, with 720 and 1080 as
                    // size arguments, and the bytes are decoded back into a bitmap. The view
                    // therefore holds the resized picture rather than the full original.
                    var imgUri = data.Data;
                    var imgBitmap = MediaStore.Images.Media.GetBitmap(this.ContentResolver, imgUri);
                    var imgByte = new ImageHelper().ResizeImageAndroid(imgBitmap, 720, 1080);
                    var bitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imgByte, 0, imgByte.Length);
                    this.img_view.SetImageBitmap(bitmap);
                    this.img_view.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks for confirmation in a custom yes/no dialog. All validation and the upload happen
        /// inside the Yes handler; No only closes the dialog.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                var builder = new Android.App.AlertDialog.Builder(this);
                var view = this.LayoutInflater.Inflate(Resource.Layout.yes_no_dialog, null);
                var btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                var btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                var tv_header = view.FindViewById<TextView>(Resource.Id.txtmenutextnav);
                var tv_message = view.FindViewById<TextView>(Resource.Id.tv_message);
                tv_header.Text = "Save Info";
                tv_message.Text = "Do you want to save ?";
                builder.SetView(view);
                var dialog = builder.Create();
                dialog.Show();

                btn_yes.Click += (object s, EventArgs ee) =>
                {
                    dialog.Dismiss();
                    Boolean _pass = true;
                    BO.Result_BO result = new BO.Result_BO();
                    BO.OR_Product_BO _cbo = new BO.OR_Product_BO();
                    // Get_User_Object sets _op to 1 when the id field is empty and to 2 otherwise.
                    _cbo = this.Get_User_Object();

                    // For any _op other than 3, the displayed image is read as medium-size bytes
                    // with the current rotation passed in. A missing image stops the save before
                    // the name and rate checks run.
                    if (_cbo._op != 3)
                    {
                        _cbo._img_byte = new ImageHelper().Get_ImageByte_From_ImageView(this.img_view, Enum.GetName(typeof(MyEnum.ImageSize), MyEnum.ImageSize.Medium),this.rotation);
                        if (_cbo._img_byte == null)
                        {
                            new MyMessageForm().Information_Message(this, "No picture found. Please add product image.");
                            return;
                        }
                    }

                    // Both checks always run and each one overwrites the message. With an empty
                    // name and a rate of 0, the toast shows only the rate message.
                    if (_cbo._pnm == "")
                    {
                        result._Message = "Please enter product name.";
                        _pass = false;
                    }
                    if (_cbo._rate <= 0)
                    {
                        result._Message = "Please enter product rate.";
                        _pass = false;
                    }

                    if (_pass)
                    {
                        // On success, _is_modified is set and undo is clicked in code, which
                        // clears the form and resets the buttons for a new entry.
                        result = new LT_WebService_Access().Set_Product(_cbo);
                        if (result._Result)
                        {
                            this._is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, "Information has saved successfully.");
                            this.btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result._Message);
                    }
                };

                btn_no.Click += (object s, EventArgs ee) =>
                {
                    dialog.Dismiss();
                };
            }
            catch (Exception)
            {
            }
        }

        private void Button_btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                this.Clear_View();
                this.btn_undo.Visibility = ViewStates.Visible;
                this.btn_send.Visibility = ViewStates.Visible;
            }
            catch
            {
            }
        }

        /// <summary>
        /// After a save, a back press refreshes cached static data on a worker thread instead of
        /// leaving: it passes 2 when the user's _has_access_mm is "1", otherwise 1. This branch
        /// does not call base.OnBackPressed, so the screen stays open; the worker clears
        /// _is_modified, so a later back press leaves normally.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (this._is_modified)
                {
                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    try
                    {
                        prodialog.Show();
                        Thread thread = new Thread(() =>
                        {
                            try
                            {
                                this._is_modified = false;
                                if (this._me._has_access_mm == "1")
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                }
                                else
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                                }
                            }
                            catch (Exception)
                            {
                            }
                            prodialog.Dismiss();
                        });
                        thread.Start();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception)
            {
                // If anything above throws, the activity still goes back.
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Fills the form from a product: numbers are shown through ToString, and each spinner is
        /// set by finding the product's code in its lookup list.
        /// </summary>
        private void Populate_Product_Info(BO.OR_Product_BO _cbo)
        {
            try
            {
                this.tv_prd_id.Text = _cbo._pid;
                this.et_prd_name.Text = _cbo._pnm;
                this.et_sales_rate.Text = _cbo._rate.ToString();
                this.et_cost_rate.Text = _cbo._cost_rate.ToString();
                this.et_reorder_level.Text = _cbo._rlb;
                this.et_vat.Text = _cbo._vat.ToString();
                this.et_discount.Text = _cbo._dis.ToString();
                new LT_Load_Spinner().Set_Spinner(this.spinner_prd_type, this.list_prdtype, _cbo._tid);
                new LT_Load_Spinner().Set_Spinner(this.spinner_unit, this.list_unit, _cbo._uid);
                new LT_Load_Spinner().Set_Spinner(this.spinner_discount_type, this.list_discount_type, _cbo._discount_id);
                new LT_Load_Spinner().Set_Spinner(this.spinner_status, this.list_status, _cbo._st);
                // The image step has its own catch, so a failed URL lookup or image load leaves
                // the already filled fields in place.
                try
                {
                    string url = new MyCommon_BLL().Get_Product_Image_URL(this._me._cc, _cbo._pid);
                    // Clears the old picture before checking the URL, so a product without an
                    // image shows nothing rather than the previous product's image.
                    new ImageHelper().Clear_ImageView(this.img_view);
                    if (new MyCommon_BLL().Is_URL_Exists(url))
                    {
                        this.img_view.Visibility = ViewStates.Visible;
                        new ImageHelper().Set_Image_FromUrl_Async(url, this.img_view);
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Empties the text fields and the image. The spinner selections and the rotation counters
        /// are left as they are.
        /// </summary>
        private void Clear_View()
        {
            this.et_prd_name.Text = "";
            this.tv_prd_id.Text = "";
            this.et_reorder_level.Text = "";
            this.et_vat.Text = "";
            this.et_sales_rate.Text = "";
            this.et_cost_rate.Text = "";
            this.et_discount.Text = "";
            new ImageHelper().Clear_ImageView(this.img_view);
        }

        /// <summary>
        /// Builds the product object from the form. If an exception occurs part way, the fields not
        /// yet set keep their defaults and the object is still returned.
        /// </summary>
        private BO.OR_Product_BO Get_User_Object()
        {
            BO.OR_Product_BO _cbo = new BO.OR_Product_BO();
            try
            {
                _cbo._pid = this.tv_prd_id.Text.Trim();
                _cbo._pnm = this.et_prd_name.Text.Trim();
                _cbo._rate = new MyCommon_BLL().Convert_Decimal_Value(this.et_sales_rate.Text);
                _cbo._cost_rate = new MyCommon_BLL().Convert_Decimal_Value(this.et_cost_rate.Text);
                _cbo._dis = new MyCommon_BLL().Convert_Decimal_Value(this.et_discount.Text);
                _cbo._vat = new MyCommon_BLL().Convert_Decimal_Value(this.et_vat.Text);
                _cbo._rlb = Convert.ToString(this.et_reorder_level.Text.Trim());
                // Each spinner position indexes straight into its lookup list. The status code
                // comes from a freshly fetched status list.
                _cbo._st = new TempDatabase_Update().Get_Status_List()[this.spinner_status.SelectedItemPosition]._Code;
                _cbo._tid = this.list_prdtype[this.spinner_prd_type.SelectedItemPosition]._Code;
                _cbo._uid = this.list_unit[this.spinner_unit.SelectedItemPosition]._Code;
                _cbo._discount_id = this.list_discount_type[this.spinner_discount_type.SelectedItemPosition]._Code;
                _cbo._userid = this._me._uid;
                _cbo._cc = this._me._cc;
                // An empty product id means a new product (1); otherwise the save is an update
                // (2).
                _cbo._op=(this.tv_prd_id.Text.Trim()==""? 1:2);
            }
            catch (Exception)
            {
            }
            return _cbo;
        }

        #region Image Handal Code

        /// <summary>
        /// Opens a gallery chooser under request code 2; the chosen image arrives in
        /// OnActivityResult.
        /// </summary>
        private void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                Intent imageIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                StartActivityForResult(Intent.CreateChooser(imageIntent, "Select photo"), 2);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hands the activity and the image view to ImageHelper, which takes care of the camera
        /// capture.
        /// </summary>
        private async void  btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            { 
                new ImageHelper().Image_Take_From_Camera(this, this.img_view); 
            }
            catch (Exception)
            {

            }
        }

        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                new ImageHelper().Clear_ImageView(this.img_view);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each tap adds another 90 degrees to the view's rotation, so the first tap shows 90 and
        /// the fourth shows 360.
        /// </summary>
        private async void btn_rotate_Click(object sender, EventArgs e)
        {
            try
            {
                this.i = this.i + 1;
                this.rotation = 90 * this.i;
                this.img_view.Rotation = rotation;
            }
            catch (Exception)
            {

            }
        }
        #endregion Image Handal Code
    }
}
