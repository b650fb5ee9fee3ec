/*
 * Lets a user look up, enter, send and delete one officer's monthly sales targets for a chosen
 * year. OnCreate binds the views, wires the four buttons, loads the officer and year lists into
 * spinners and then blanks the form. Search asks the web service for the saved row for the
 * selected officer and year and fills the twelve month boxes. Send and Delete each confirm through
 * a custom dialog, build a Sales_Target_BO with Get_SalesTarget_Object, check it and pass it to
 * Set_Sales_Target; Delete differs only by setting _op to 3.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
namespace ERP
{
    /// <summary>
    /// Declaring Orientation and ScreenSize as handled changes stops Android from recreating the
    /// activity on rotation, so typed month values and the loaded lists survive a turn of the
    /// device.
    /// </summary>
    [Activity(Label = "Collection Entry",ConfigurationChanges =Android.Content.PM.ConfigChanges.Orientation|Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SalesTarget_Entry_Activity : Activity
    {
        Button btn_search, btn_undo, btn_delete;
        Button btn_send;
        Spinner spinner_year, spinner_officer;
        EditText et_january, et_february, et_march, et_april, et_may, et_june, et_july, et_august, et_september, et_october, et_november, et_december;

        /// <summary>
        /// Starts as an empty object but is replaced in FindViews with the logged-in user's stored
        /// record, whose _cc and _uid go into every request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Spinner positions are used as indexes into these lists, so each list must hold its items
        /// in the same order as the matching spinner.
        /// </summary>
        List<BO.Master_BO> list_year,list_officer;
        /// <summary>
        /// The call order matters: the user record and views must exist before handlers are
        /// attached, and the lists must be loaded before the spinners that rely on them are filled.
        /// Clear_View runs last to set the starting button layout and empty fields.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            this.SetContentView(Resource.Layout.sales_target_entry_layout);
            FindViews();
            HandleEvents();
            Initial_View();
            Clear_View();

        }

        /// <summary>
        /// Besides finding views, this loads _me from the local database, which the later requests
        /// depend on.
        /// </summary>
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            this.FindViewById<TextView>(Resource.Id.textView_lt_type).Text = "Sales Target Entry";
            spinner_year = this.FindViewById<Spinner>(Resource.Id.spinner_year);
            spinner_officer = this.FindViewById<Spinner>(Resource.Id.spinner_officer);

            btn_search = this.FindViewById<Button>(Resource.Id.btn_search);
            btn_undo = this.FindViewById<Button>(Resource.Id.btn_undo);
            btn_delete = this.FindViewById<Button>(Resource.Id.btn_delete);
            btn_send = this.FindViewById<Button>(Resource.Id.btn_send);

            et_january = this.FindViewById<EditText>(Resource.Id.et_january);
            et_february = this.FindViewById<EditText>(Resource.Id.et_february);
            et_march = this.FindViewById<EditText>(Resource.Id.et_march);
            et_april = this.FindViewById<EditText>(Resource.Id.et_april);
            et_may = this.FindViewById<EditText>(Resource.Id.et_may);
            et_june = this.FindViewById<EditText>(Resource.Id.et_june);
            et_july = this.FindViewById<EditText>(Resource.Id.et_july);
            et_august = this.FindViewById<EditText>(Resource.Id.et_august);
            et_september = this.FindViewById<EditText>(Resource.Id.et_september);
            et_october = this.FindViewById<EditText>(Resource.Id.et_october);
            et_november = this.FindViewById<EditText>(Resource.Id.et_november);
            et_december = this.FindViewById<EditText>(Resource.Id.et_december);

            // Focusing the outer layout keeps any month box from taking focus when the screen
            // opens.
            this.FindViewById<RelativeLayout>(Resource.Id.relative_main).RequestFocus();
            // Any failure while applying the theme colour is swallowed, so a styling problem never
            // blocks the screen from opening.
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(this.FindViewById<LinearLayout>(Resource.Id.linear_actionbar));
                new CultureInfo("en-US").TextInfo.ToTitleCase(this.FindViewById<TextView>(Resource.Id.textView_lt_type).Text);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Initial_List must run first, because the officer spinner is filled from list_officer.
        /// </summary>
        private void Initial_View()
        {
            Initial_List();
            // The year spinner is filled without list_year, yet list_year is later read at the
            // spinner's selected position, so both must come in the same order.
            new LT_Load_Spinner().LT_Load_Year(this,spinner_year);
            new LT_Load_Spinner().LT_Load_User(this,spinner_officer,list_officer);
        }

        private void Initial_List()
        {
            list_officer = new TempDatabase_Update().Get_Officer_List();
            list_year = new TempDatabase_Update().Get_Load_Year_List();
        }


        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
            btn_search.Click += Btn_search_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
        }

        /// <summary>
        /// A new dialog is built on every tap, and its confirm and cancel handlers are attached
        /// after Show; nothing is sent until confirm is tapped.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(this);
            Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.dialog_custom, null);
            var btn_confirm = view.FindViewById<Button>(Resource.Id.btn_okay);
            var btn_cancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
            var txt_title = view.FindViewById<TextView>(Resource.Id.textView_lt_type);
            var txt_message = view.FindViewById<TextView>(Resource.Id.txt_message);
            txt_title.Text = "Send Info";
            txt_message.Text = "Do you want to send ?";
            dialog.SetView(view);
            AlertDialog ad = dialog.Create();
            ad.Show();
            btn_confirm.Click += delegate {
                ad.Dismiss();

                // When both checks fail, the target message overwrites the officer message, so
                // only "Please enter sales target." is shown.
                bool flag = true;
                BO.Result_BO result_bo = new BO.Result_BO();
                BO.Sales_Target_BO stbo = new BO.Sales_Target_BO();
                stbo = Get_SalesTarget_Object();
                if (stbo._user_id == "")
                {
                    result_bo._Message = "Please select officers.";
                    flag = false;
                }
                // Adds the twelve months as converted by Convert_Decimal_Value and rejects a total
                // of zero or less. For example, January 100 and February -100 with every other
                // month blank add up to 0 if blanks convert to 0, and the send is refused.
                if ((0 + new MyCommon_BLL().Convert_Decimal_Value(stbo._january) + new MyCommon_BLL().Convert_Decimal_Value(stbo._february) + new MyCommon_BLL().Convert_Decimal_Value(stbo._march) + new MyCommon_BLL().Convert_Decimal_Value(stbo._april) + new MyCommon_BLL().Convert_Decimal_Value(stbo._may) + new MyCommon_BLL().Convert_Decimal_Value(stbo._june) + new MyCommon_BLL().Convert_Decimal_Value(stbo._july) + new MyCommon_BLL().Convert_Decimal_Value(stbo._august) + new MyCommon_BLL().Convert_Decimal_Value(stbo._september) + new MyCommon_BLL().Convert_Decimal_Value(stbo._october) + new MyCommon_BLL().Convert_Decimal_Value(stbo._november) + new MyCommon_BLL().Convert_Decimal_Value(stbo._december)) <= 0)
                {
                    result_bo._Message = "Please enter sales target.";
                    flag = false;
                }

                if (flag)
                {
                    // The returned Result_BO replaces the local one, so its _Result and _Message
                    // decide between the success and failure popups.
                    result_bo = new LT_WebService_Access().Set_Sales_Target(stbo);
                    if (result_bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, result_bo._Message);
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
            btn_cancel.Click += delegate {
                ad.Dismiss();
            };
        }

        /// <summary>
        /// Search only loads data; it does not change the spinners or clear fields that the service
        /// does not return.
        /// </summary>
        private void Btn_search_Click(object sender, EventArgs e)
        {
            Populate_Collection_Info();
        }
        private void Btn_undo_Click(object sender, EventArgs e)
        {
           Clear_View();
        }
        /// <summary>
        /// Built the same way as the send dialog, but after confirmation it skips the month-total
        /// check, so a record can be deleted with every month box empty.
        /// </summary>
        private void Btn_delete_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(this);
            Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.dialog_custom, null);
            var btn_confirm = view.FindViewById<Button>(Resource.Id.btn_okay);
            var btn_cancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
            var txt_title = view.FindViewById<TextView>(Resource.Id.textView_lt_type);
            var txt_message = view.FindViewById<TextView>(Resource.Id.txt_message);
            txt_title.Text = "Delete Info";
            txt_message.Text = "Do you want to delete ?";
            dialog.SetView(view);
            AlertDialog ad = dialog.Create();
            ad.Show();
            btn_confirm.Click += delegate {
                ad.Dismiss();

                bool flag = true;
                BO.Result_BO result_bo = new BO.Result_BO();
                BO.Sales_Target_BO stbo = new BO.Sales_Target_BO();
                stbo = Get_SalesTarget_Object();
                // The same Set_Sales_Target call serves both send and delete; only this _op value,
                // changed from the 1 set by Get_SalesTarget_Object, tells them apart.
                stbo._op = 3;
                if (stbo._user_id == "")
                {
                    result_bo._Message = "Please select officers.";
                    flag = false;
                }

                if (flag)
                {
                    result_bo = new LT_WebService_Access().Set_Sales_Target(stbo);
                    if (result_bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, result_bo._Message);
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
            btn_cancel.Click += delegate {
                ad.Dismiss();
            };
        }

        /// <summary>
        /// Builds a lookup request from the logged-in user and the selected officer and year, then
        /// fills the month boxes from the service's reply. Any exception, such as an empty list, is
        /// swallowed and the form stays as it was.
        /// </summary>
        private void Populate_Collection_Info()
        {
            try
            {
                BO.Sales_Target_BO stbo = new BO.Sales_Target_BO();
                stbo._c_code = _me._cc;
                stbo._entry_by = _me._uid;
                stbo._user_id = list_officer[spinner_officer.SelectedItemPosition]._Code;
                stbo._year = list_year[spinner_year.SelectedItemPosition]._Code;
                stbo._op = 1;
                BO.Sales_Target_BO stbo_data = new BO.Sales_Target_BO();
                stbo_data = new LT_WebService_Access().Get_Sales_Target_Single(stbo);
                // An empty _user_id in the reply counts as no saved record, so Delete stays hidden
                // and the month boxes keep whatever they held.
                if (stbo_data._user_id == "")
                {
                    btn_delete.Visibility = ViewStates.Gone;
                    new MyMessageForm().Information_Message(this, "No record found.");
                }
                else
                {
                    // Delete is offered only after a saved record has been found for this officer
                    // and year.
                    btn_delete.Visibility = ViewStates.Visible;
                    et_january.Text = stbo_data._january; 
                    et_february.Text = stbo_data._february;
                    et_march.Text = stbo_data._march;
                    et_april.Text = stbo_data._april;
                    et_may.Text = stbo_data._may;
                    et_june.Text = stbo_data._june;
                    et_july.Text = stbo_data._july;
                    et_august.Text = stbo_data._august;
                    et_september.Text = stbo_data._september;
                    et_october.Text = stbo_data._october;
                    et_november.Text = stbo_data._november;
                    et_december.Text = stbo_data._december;
                }
                
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Puts the form back to its starting state: Search and Send shown, Undo and Delete hidden,
        /// and all twelve month boxes emptied. The spinner selections are left alone.
        /// </summary>
        private void Clear_View()
        {
            try
            {
                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_search.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;

                et_january.Text = "";
                et_february.Text = "";
                et_march.Text = "";
                et_april.Text = "";
                et_may.Text = "";
                et_june.Text = "";
                et_july.Text = "";
                et_august.Text = "";
                et_september.Text = "";
                et_october.Text = "";
                et_november.Text = "";
                et_december.Text = "";

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reads the selected officer and year through their list indexes and takes each month
        /// box's trimmed text. If any step throws, the exception is swallowed and the object is
        /// returned with only the fields set before the failure. Callers still check _user_id
        /// before sending.
        /// </summary>
        private BO.Sales_Target_BO Get_SalesTarget_Object()
        {
            BO.Sales_Target_BO stbo = new BO.Sales_Target_BO();
            try
            {
                stbo._c_code = _me._cc;
                stbo._user_id = list_officer[spinner_officer.SelectedItemPosition]._Code;
                stbo._year = list_year[spinner_year.SelectedItemPosition]._Code;
                stbo._january = et_january.Text.Trim();
                stbo._february = et_february.Text.Trim();
                stbo._march = et_march.Text.Trim();
                stbo._april = et_april.Text.Trim();
                stbo._may = et_may.Text.Trim();
                stbo._june = et_june.Text.Trim();
                stbo._july = et_july.Text.Trim();
                stbo._august = et_august.Text.Trim();
                stbo._september = et_september.Text.Trim();
                stbo._october = et_october.Text.Trim();
                stbo._november = et_november.Text.Trim();
                stbo._december = et_december.Text.Trim();
                stbo._entry_by = _me._uid;
                // Send and Search use 1; Delete overwrites this with 3 after the call returns.
                stbo._op = 1;
            }
            catch (Exception) { }
            return stbo;
        }
    }
}
