/*
 * A single-field currency screen. On start it fetches the currency list from the web service and
 * puts the first entry's name into the name box. Send opens a yes/no prompt. Yes checks that the
 * trimmed name is not empty and posts it with code "0" and operation 1. Success shows the server
 * message and clears the fields by clicking Undo; failure or an empty name shows a message and
 * keeps the text.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using ERP;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "Product Type Setup", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Currency_Setup_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        List<BO.Master_BO> _list = new List<BO.Master_BO>();
        /// <summary>
        /// Set to true after a successful send; the shown code only writes it.
        /// </summary>
        bool _is_modified;

        TextView tv_unique_code;
        EditText et_name;
        Button btn_send;
        Button btn_undo;


        /// <summary>
        /// Initial_View starts the async fetch before HandleEvents attaches the button handlers.
        /// The fetch fills et_name later, when its result returns.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Currency_Setup);
            FindViews();
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                TextView tv_title = FindViewById<TextView>(Resource.Id.dashboardToolbarTitle);
                tv_title.Text = "Currency Setup";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.logo_img));

                // Cleared by Clear_View; nothing shown here fills it.
                tv_unique_code = FindViewById<TextView>(Resource.Id.input3);
                et_name = FindViewById<EditText>(Resource.Id.inputName);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_undo = FindViewById<Button>(Resource.Id.btnUndo2);

                var w = FindViewById<RelativeLayout>(Resource.Id.main_view);
                w.RequestFocus();
            }
            catch (Exception ex)
            {

            }
            try
            {
                MyTheme myTheme = new MyTheme();
                myTheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.aiaCommonToolbar));
                System.Globalization.TextInfo textInfo =
                    new System.Globalization.CultureInfo("en-US", false).TextInfo;
                textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.dashboardToolbarTitle).Text);
            }
            catch (Exception ex)
            {
            }
        }

        private void Initial_View()
        {
            try
            {

                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                
                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }


        private void HandleEvents()
        {

            btn_undo.Click += Btn_undo_Click;
            btn_send.Click += Btn_send_Click;
        }

        /// <summary>
        /// Resets both fields and keeps both buttons visible. Successful sends also reuse this
        /// handler.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();

                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;

            }
            catch
            {

            }
        }

        /// <summary>
        /// The click only opens the confirmation; the send itself happens in the Yes handler.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            Sales_Location_Set();
        }

        /// <summary>
        /// The whole validate-and-send sequence lives inside the Yes handler and runs only after
        /// the user confirms.
        /// </summary>
        private async Task Sales_Location_Set()
        {
            try
            {
                AlertDialog ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                //-----Save------------
                ad.FindViewById<Button>(Resource.Id.iaaPopUpRequestIDYesbtn).Click += delegate
                {
                    ad.Dismiss();

                    bool _is_check = true;

                    BO.Result_BO result_bo = new BO.Result_BO();
                    BO.Master_BO bo = new BO.Master_BO();
                    bo = Get_User_Object();

                    // Get_User_Object trims the text, so a name of only spaces also counts as
                    // empty and gets the toast instead of a request.
                    if (bo._Name == "")
                    {
                        result_bo._Message = "Please enter name.";
                        _is_check = false;
                    }

                    if (_is_check)
                    {
                        // The call runs synchronously inside the click handler and returns a
                        // result with _Result and _Message.
                        result_bo = new LT_WebService_Access().Set_Currency(bo);
                        if (result_bo._Result)
                        {
                            _is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, result_bo._Message);
                            // Clicking Undo programmatically clears the name and code after a
                            // successful save.
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, result_bo._Message);
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result_bo._Message);
                    }
                };
                //----Cancel ---
                ad.FindViewById<Button>(Resource.Id.iaaPopUpRequestIDNobtn).Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }

        }

        private void Clear_View()
        {
            et_name.Text = "";
            tv_unique_code.Text = "";
        }

        /// <summary>
        /// Builds the request: code "0", operation 1, trimmed name, and the signed-in user and
        /// company. If reading a view throws, the partly filled object is still returned.
        /// </summary>
        private BO.Master_BO Get_User_Object()
        {
            BO.Master_BO bo = new BO.Master_BO();
            try
            {

                bo._Code = "0";
                bo._Name = et_name.Text.Trim();
                bo._entry_by = _me._uid;
                bo._c_code = _me._cc;
                bo._op = 1;
            }
            catch (Exception ex)
            {
            }
            return bo;
        }

        /// <summary>
        /// Shows only the first currency's name. An empty or failed result is caught, and the name
        /// box stays as it was.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                _list = await new LT_WebService_Access().Get_Currency();
                et_name.Text = _list[0]._Name;

            }
            catch (Exception ex)
            {
            }
        }
       

    }

}
