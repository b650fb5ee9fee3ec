/*
 * Lets a user enter, send, edit and delete a bill made of date, route, distance, fare and other
 * charge fields plus one optional photo. OnCreate runs FindViews, HandleEvents and Initial_View in
 * that order, so every widget exists before handlers attach and before a bill is shown. A bill
 * reaches the form either as JSON in the starting Intent (option 10, view only) or as JSON
 * returned from LT_Bill_Search_Activity on request code 3; both paths end in Populate_Bill_Info.
 * Send and delete ask for confirmation, then share Set_LT_Bill_Ins_Upd_Del, which posts the form
 * on a background thread and reports back on the UI thread. The rotation counters i and rotation
 * are shared by the rotate button, clear_form and the upload.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using FFImageLoading;
using FFImageLoading.Views;

namespace ERP
{
    /// <summary>
    /// Listing orientation and keyboard changes tells Android the activity handles them itself, so
    /// it is not recreated and typed values and rotation state survive a turn of the device.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
    public class LT_Bill_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {   

        /// <summary>
        /// Logged-in user record, replaced in FindViews from the local database; supplies _uid, _cc
        /// and _login_date, which is the default bill date and is sent with each bill.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        string _ref_no = "";

        /// <summary>
        /// Which date field opened the picker; set by ShowDatePickerDialog and read by
        /// UpdateDisplay.
        /// </summary>
        int Option;
        /// <summary>
        /// Mode passed by the caller in the Intent extra "option"; 10 means show a given bill with
        /// the action buttons hidden.
        /// </summary>
        int _option;

        DatePickerFragment dialog;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Bill_Entry_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        EditText et_distance_from, et_distance_to, et_distance, et_fare1, et_fare2, et_daynight, et_postage, et_print, et_others, et_description;
        private void FindViews()
        {
            // The user must be loaded before Initialize_Button below, because clear_form writes
            // _me._login_date into the date field.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.textView_heading).Text = "BILL ENTRY";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.uimg));

            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);

            et_description = FindViewById<EditText>(Resource.Id.et_description);
            et_distance_from = FindViewById<EditText>(Resource.Id.et_distance_from);
            et_distance_to = FindViewById<EditText>(Resource.Id.et_distance_to);
            et_distance = FindViewById<EditText>(Resource.Id.et_distance);
            et_fare1 = FindViewById<EditText>(Resource.Id.et_fare_1);
            et_fare2 = FindViewById<EditText>(Resource.Id.et_fare_2);
            et_daynight = FindViewById<EditText>(Resource.Id.et_daynight);
            et_postage = FindViewById<EditText>(Resource.Id.et_postage);
            et_print = FindViewById<EditText>(Resource.Id.et_print);
            et_others = FindViewById<EditText>(Resource.Id.et_others);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            img_view = FindViewById<ImageViewAsync>(Resource.Id.imageView1);
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);
            btn_gallery = FindViewById<Button>(Resource.Id.btn_gallary);
            btn_rotate = FindViewById<Button>(Resource.Id.btn_rotate);

            // Runs only after every view above is found, since it hides and shows buttons and
            // clear_form writes to each field and the image view; it leaves edit and send visible.
            Initialize_Button();

            RelativeLayout rLayout = FindViewById<RelativeLayout>(Resource.Id.RelativeLayout1);
            rLayout.RequestFocus();

            //Customize Theme and Color
            Customize_Theme_Apply();
        }

        Button btn_edit, btn_send, btn_delete, btn_undo;
        ImageViewAsync img_view;
        Button btn_take_photo, btn_clear_photo, btn_gallery, btn_rotate;
        private void HandleEvents()
        {
            // Tapping the date text opens the picker with option 1.
            tv_date.Click += delegate {
                ShowDatePickerDialog(tv_date, 1);
            };


            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;
            btn_gallery.Click += Btn_gallery_Click;
            btn_rotate.Click += btn_rotate_Click;

      

        }


        TextView tv_ref_no, tv_date;
        private void Initial_View()
        {
            try
            {

                // Default date is the user's login date; FindViews has already cleared the form to
                // the same value.
                tv_date.Text = _me._login_date;

                _option = Intent.GetIntExtra("option", 0);

                // Option 10 opens a bill passed in the Intent as JSON under "LT_Bill_BO", for
                // viewing.
                if (_option == 10)
                {

                    LT_Bill_BO _cbo = new LT_Bill_BO();
                    _cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Bill_BO>(Intent.GetStringExtra("LT_Bill_BO"));

                    // All four action buttons are hidden so the bill cannot be sent, edited,
                    // deleted or undone; the photo buttons stay visible.
                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;              
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;

                    Populate_Bill_Info(_cbo);


                }




            }
            catch (Exception E)
            {
            }
        }

        public void Customize_Theme_Apply()
        {
            try
            {
                DataBase _db = new DataBase();
                BO.Theme_BO _obj_theme = new BO.Theme_BO();
                _obj_theme = _db.Theme_BO_Select();

                // The theme is applied only when a theme record exists with a non-empty app name;
                // a bad _bottom_color string makes ParseColor throw, which the catch swallows,
                // leaving the default color.
                if ((_obj_theme != null) && (_obj_theme._app_name != ""))
                {
                    new MyTheme().Set_Top_Window_Color(this);
                    FindViewById<LinearLayout>(Resource.Id.BottomLinearLayout).SetBackgroundColor(Android.Graphics.Color.ParseColor(_obj_theme._bottom_color));
                   
                }

            }
            catch (Exception E)
            {

            }
        }

        private void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                //Open Gallery
                Intent i = new Intent(
                Intent.ActionPick,
                Android.Provider.MediaStore.Images.Media.ExternalContentUri);
                // Request code 2 matches the branch in OnActivityResult that loads the picked
                // image.
                this.StartActivityForResult(
                Intent.CreateChooser(i, "Select photo"),
                2);

            }
            catch (Exception E)
            {
                
            }
            
        }
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {

                // An empty date field starts the picker at today; otherwise the current text is
                // parsed, and text Convert.ToDateTime cannot read throws into the catch, so no
                // picker appears.
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }

                this.Option = local_option;
                dialog.Show(this.FragmentManager, null);


            }
            catch (Exception E)
            {
            }
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based, so monthOfYear 0 becomes month 1 (January).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {


            // Both branches write the chosen date as yyyy-MM-dd, for example 2 March gives
            // "...-03-02", into tv_date.
            if (Option == 1)
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }


        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send?").Create();
                ad.Show();
                // btncross acts as the yes button of the confirmation dialog.
                ad.FindViewById<Button>(Resource.Id.btncross).Click += (a, b) =>
                {
                    ad.Dismiss();
                    int _op = 1;
                    // A non-blank reference means the form holds a bill loaded from search, so op
                    // 2 (update) is sent; a blank one keeps op 1 (insert). Delete uses op 3.
                    if(tv_ref_no.Text.Trim() != "")
                    {
                        _op = 2;
                    }                 


                    Set_LT_Bill_Ins_Upd_Del(_op);

                };
                ad.FindViewById<Button>(Resource.Id.btnno).Click += (a, b) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception E)
            {
            }

        }

        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btncross).Click += (a, b) =>
                {
                    ad.Dismiss();
                    // Delete sends the whole current form with op 3, so it relies on tv_ref_no
                    // holding the loaded bill's reference.
                    Set_LT_Bill_Ins_Upd_Del(3);
                };
                ad.FindViewById<Button>(Resource.Id.btnno).Click += (a, b) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception E)
            {
            }
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {


                BO.LT_User_BO _cbo = new LT_User_BO();
                // The search screen gets the user id and uses the login date as both ends of the
                // date range; a bill picked there comes back on request code 3.
                _cbo._id = _me._uid;

                Intent _intent = new Intent(this, typeof(LT_Bill_Search_Activity));
                _intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_cbo));
                _intent.PutExtra("option", 3);
                _intent.PutExtra("fr_date", _me._login_date);
                _intent.PutExtra("to_date", _me._login_date);
                StartActivityForResult(_intent, 3);



            }
            catch (Exception E)
            {
            }
        }
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Undo returns to the default edit and send buttons and clears the form, dropping any
            // loaded bill.
            Initialize_Button();
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Request 3 is a bill chosen in search: the form is cleared first, then filled,
                // and undo and delete are shown beside edit and send so the bill can be changed or
                // removed.
                if ((requestCode == 3) && (resultCode == Result.Ok))
                {
                    Initialize_Button();

                    BO.LT_Bill_BO _cbo = new LT_Bill_BO();
                    _cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Bill_BO>(data.GetStringExtra("LT_Bill_BO"));


                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;

                    Populate_Bill_Info(_cbo);

                }

                else if ((requestCode == 2) && (resultCode == Result.Ok))
                {
                    Android.Net.Uri imageUri = data.Data;
                    // Request 2 is a gallery pick: the image is read through the content resolver,
                    // resized by ImageHelper against 720 by 1080, decoded back to a bitmap and
                    // shown.
                    Bitmap photo = MediaStore.Images.Media.GetBitmap(this.ContentResolver, imageUri);
                    byte[] resize_byte = new ImageHelper().ResizeImageAndroid(photo, 720, 1080);
                    Bitmap resizedBitmap = BitmapFactory.DecodeByteArray(resize_byte, 0, resize_byte.Length);
                    img_view.SetImageBitmap(resizedBitmap);
                    img_view.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception E)
            {
            }

        }

        private async void btn_Take_Photo_Click(object sender, EventArgs e)
        {
           
            try
            {
                // Camera capture is left to ImageHelper, which receives this activity and the
                // image view to fill.
                new ImageHelper().Image_Take_From_Camera(this, img_view);

            }
            catch (Exception E)
            {

            }

            
        }
        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                new ImageHelper().Clear_ImageView(img_view);
            }
            catch (Exception E)
            {
            }
        }


        private void Populate_Bill_Info(BO.LT_Bill_BO _cbo)
        {
            try
            {

                // Each bill field goes to its widget; the reference in tv_ref_no later decides
                // between insert and update on send.
                tv_ref_no.Text = _cbo._ref;
                tv_date.Text = _cbo._bdt;
                et_distance_from.Text = _cbo._distance_from;
                et_distance_to.Text = _cbo._distance_to;
                et_distance.Text = _cbo._distance;
                et_fare1.Text = _cbo._fare1;
                et_fare2.Text = _cbo._fare2;
                et_daynight.Text = _cbo._daynight;
                et_postage.Text = _cbo._postage;
                et_print.Text = _cbo._print;
                et_others.Text = _cbo._others;
                et_description.Text = _cbo._bdesc;
         

                string url_center = new MyCommon_BLL().Get_Bill_Image_URL(_cbo._ref);

                // The image is hidden first and shown only when a bill image URL built from the
                // reference exists, so a bill without a photo shows none.
                img_view.Visibility = ViewStates.Gone;
  
                if (new MyCommon_BLL().Is_URL_Exists(url_center) == true)
                {
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(url_center, img_view);
                }
               

            }
            catch(Exception E)
            {
            }

        }
        private void clear_form()
        {
            try
            {
       
                tv_date.Text = _me._login_date;               
                tv_ref_no.Text = "";
                et_distance_from.Text = "";
                et_distance_to.Text = "";
                et_distance.Text = "";
                et_fare1.Text = "";
                et_fare2.Text = "";
                et_daynight.Text = "";
                et_postage.Text = "";
                et_print.Text = "";
                et_others.Text = "";
                et_description.Text = "";
                // Rotation counters return to zero so the next photo starts upright and is
                // uploaded unrotated.
                i = 0;
                rotation = 0;
                img_view.Rotation = 0;
   
                new ImageHelper().Clear_ImageView(img_view);


            }
            catch (Exception E)
            {

            }
        }


        //--------------------------------Function Calling
        private async void Set_LT_Bill_Ins_Upd_Del(int Option)
        {
            try
            {
                // The date is the only field checked; an empty one stops with a message and
                // nothing is sent.
                if (tv_date.Text == "")
                {            
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }

                BO.LT_Bill_BO _cbo = new LT_Bill_BO();
                _cbo._ref = tv_ref_no.Text.Trim();
                // The date text is taken as entered in the picker's yyyy-MM-dd form.
                _cbo._bdt = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                _cbo._bdesc = et_description.Text.Trim();
                _cbo._distance_from = et_distance_from.Text.Trim();
                _cbo._distance_to = et_distance_to.Text.Trim();
                _cbo._distance = et_distance.Text.Trim();
                _cbo._fare1 = et_fare1.Text.Trim();
                _cbo._fare2 = et_fare2.Text.Trim();
                _cbo._daynight = et_daynight.Text.Trim();
                _cbo._postage = et_postage.Text.Trim();
                _cbo._print = et_print.Text.Trim();
                _cbo._others = et_others.Text.Trim();
                _cbo._uid = _me._uid;
                _cbo._eby = _me._uid;
                _cbo._cc = _me._cc.ToString();
                // The op code tells the service what to do: 1 insert, 2 update, 3 delete, as
                // chosen by the callers above.
                _cbo._op = Option.ToString();


                // The image bytes are taken from the image view at high size with the current
                // rotation, for example two rotate taps give 180.
                _cbo._img_byte = new ImageHelper().Get_ImageByte_From_ImageView(img_view, MyEnum.ImageSize.High.ToString(), rotation);


                
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");

               

                    BO.Result_BO _res = new BO.Result_BO();

                try
                {
                    prodialog.Show();
                    // The web call runs on a new thread so the UI does not block; every widget
                    // change inside is sent back through RunOnUiThread.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate {

                        try
                        {

                            _res = await new LT_WebService_Access().Set_LT_Bill_Ins_Upd_Del(_cbo);

                            if (_res._Result == true)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, _res._Message);
                                    // After a successful save the form is cleared and the default
                                    // buttons return.
                                    Initialize_Button();
                                }
                                );
                            }
                            else
                            {

                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, _res._Message);

                                }
                                );

                            }


                        }
                        catch (Exception E)
                        {

                        }

                        // Reached after success, failure or a caught exception, so the progress
                        // dialog closes in every case.
                        prodialog.Dismiss();

                    })).Start();

                }
                catch
                {
                     
                }

             


            }
            catch (Exception E)
            {
            }
        }
        int i;
        int rotation;
        private async void btn_rotate_Click(object sender, EventArgs e)
        {
            try
            {
                // Each tap adds 90 degrees: taps give 90, 180, 270, 360, 450 and so on, as i keeps
                // counting until clear_form resets it.
                i = i + 1;
                rotation = i * 90;
                img_view.Rotation = rotation;
            }
            catch (Exception E)
            {
            }
        }


        /// <summary>
        /// Hides the four action buttons and clears the form; the Initialize methods below call it
        /// first and then show their own set.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
           
            clear_form();
        }
        /// <summary>
        /// Default state: edit and send visible, form empty.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
          
         
            clear_form();
        }
        /// <summary>
        /// New-entry state: undo and send visible, form empty.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
          
            clear_form();
        }
        /// <summary>
        /// Edit state shows all four action buttons; Invisible_All_Button has cleared the form, so
        /// a caller must fill it afterwards.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
    
      
    }

      
}
