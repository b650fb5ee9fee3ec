/*
 * Shows one customer visit, handed over as JSON in the intent extra "LT_Visit_BO", and sends
 * feedback text for it. OnCreate loads the current user, finds the views and applies the stored
 * theme, then fills the labels from the deserialized visit. Send asks for confirmation, checks
 * that the feedback is not blank, and builds a new LT_Visit_BO from the displayed reference, the
 * user's _uid and _cc, option 1 and the trimmed text. That object is posted on a background
 * thread, and the server's reply message is shown on the UI thread.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using BO;
using System.Threading;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_Feedback_Send_Activity : Activity
    {
        /// <summary>
        /// Filled in FindViews from the local database, and its _uid and _cc go into the feedback
        /// request.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();

        public TextView tv_ref;
        public TextView tv_customer_name;
        public TextView tv_customer_address;
        public TextView tv_visit_date;
        public TextView tv_visit_desc;
        public TextView tv_visit_fed;
        public TextView tv_collection;
        public TextView tv_distance;
        public TextView tv_visit_type;
        public TextView tv_visit_by;

        public EditText et_feedback;

        private Button btn_send;

        /// <summary>
        /// Holds the visit deserialized in Initial_View. It is only used to fill the labels,
        /// because the send path builds its own request object.
        /// </summary>
        private LT_Visit_BO _vbo = new LT_Visit_BO();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.lt_visit_feedback_send_activity);
            FindViews();
            HandleEvents();
            // Initial_View comes after FindViews because it writes into the text views found
            // there.
            Initial_View();

        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.topbar_label).Text = "Feedback Send";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.login_user_imgv_profile));
            tv_ref = FindViewById<TextView>(Resource.Id.ref_textView);
            tv_customer_name = FindViewById<TextView>(Resource.Id.name_textView);
            tv_customer_address = FindViewById<TextView>(Resource.Id.address_textView);
            tv_visit_date = FindViewById<TextView>(Resource.Id.visit_date_textView);
            tv_visit_desc = FindViewById<TextView>(Resource.Id.visit_desc_textView);
            tv_visit_fed = FindViewById<TextView>(Resource.Id.visit_fed_textView);
            tv_collection = FindViewById<TextView>(Resource.Id.collection_textView);
            tv_distance = FindViewById<TextView>(Resource.Id.distance_textView);
            tv_visit_type = FindViewById<TextView>(Resource.Id.visit_type_textView);
            tv_visit_by = FindViewById<TextView>(Resource.Id.visit_by_textView);

            et_feedback = FindViewById<EditText>(Resource.Id.feedback_editText);

            btn_send = FindViewById<Button>(Resource.Id.btnSend);
            btn_send.Visibility = ViewStates.Visible;

            FindViewById<RelativeLayout>(Resource.Id.hr_main_layout).RequestFocus();
            Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }

        private void Initial_View()
        {
            try
            {
                // If the extra is missing or the JSON cannot be parsed, the exception is caught
                // below and every label keeps its layout text.
                _vbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Visit_BO>(Intent.GetStringExtra("LT_Visit_BO"));

                tv_ref.Text = _vbo._ref;
                tv_customer_name.Text = "Customer : " + _vbo._cnm;
                tv_customer_address.Text = "Address : " + _vbo._cad;
                tv_visit_date.Text = "Date : " + _vbo._endt;
                tv_visit_desc.Text = "Purpose : " + _vbo._desc;
                tv_visit_fed.Text = "Feedback : " + _vbo._fed;
                // _amt is converted to decimal and formatted with "N2", which gives two decimals
                // and group separators for the current culture, so 1234.5 shows as "1,234.50"
                // under en-US.
                tv_collection.Text = "Collection : " + new MyCommon_BLL().Convert_Decimal_Value(_vbo._amt).ToString("N2");
                tv_distance.Text = "Distance : " + _vbo._dist;
                tv_visit_type.Text = "Visit Type : " + _vbo._vtn;
                tv_visit_by.Text = "Visited By : " + _vbo._eby;
                // The box is prefilled with the visit's _sup_feedback_msg, and that text is sent
                // as it stands unless the user edits it.
                et_feedback.Text = _vbo._sup_feedback_msg;
            }
            catch (Exception ex)
            {
            }
        }

        public void Customize_Theme_Apply()
        {
            try
            {
                DataBase _db = new DataBase();
                Theme_BO _tbo = new Theme_BO();
                _tbo = _db.Theme_BO_Select();
                // Theming happens only when a stored theme exists with a non-empty _app_name. The
                // top bar then takes _bottom_color, and if ParseColor rejects that string the
                // exception is caught and the bar keeps its layout color.
                if (_tbo != null)
                {
                    if (_tbo._app_name != "")
                    {
                        new MyTheme().Set_Top_Window_Color(this);
                        FindViewById<LinearLayout>(Resource.Id.lnav_top_bar).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.yes_button).Click += (a, c) =>
                {
                    ad.Dismiss();
                    // Option 1 becomes the _op code of the feedback request.
                    int Option = 1;

                    Set_LT_Customer_Visit_Ins_Upd_Del(Option);
                };

                ad.FindViewById<Button>(Resource.Id.no_button).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }

        private async void Set_LT_Customer_Visit_Ins_Upd_Del(int Option)
        {
            try
            {  
                // Validation runs only after the user has confirmed, so blank or whitespace-only
                // text shows a message and returns without sending any request.
                if(et_feedback.Text.Trim().Length == 0 || et_feedback.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter feedback text.");
                    return;
                }

                LT_Visit_BO _bo = new LT_Visit_BO();

                // The reference is read back from tv_ref, which Initial_View set to _vbo._ref with
                // no prefix, so the request targets the visit shown.
                _bo._ref = tv_ref.Text.Trim();
                _bo._uid = _me._uid;
                _bo._cc = _me._cc.ToString();
                _bo._op = Option.ToString();
                _bo._fed = et_feedback.Text.Trim();


                Result_BO _rbo = new Result_BO();
                Android.App.ProgressDialog _prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                try
                {
                    _prodialog.Show();

                    // The request runs on a new thread, and both message dialogs are posted back
                    // through RunOnUiThread because views may only be touched on the UI thread.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                    {
                        try
                        {
                            _rbo = await new LT_WebService_Access().Set_LT_Customer_Visit_Feedback_Set(_bo);
                            if (_rbo._Result)
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, _rbo._Message);
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, _rbo._Message);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        // Dismiss is reached whether the call succeeded or threw, because the
                        // catch above absorbs any error first.
                        _prodialog.Dismiss();
                    })).Start();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
            }
        }

    }
}
