/*
 * Lists product types from a web service and lets the user add a new one or edit an existing one,
 * saving through the web service after a yes/no confirmation. The buttons show one of two modes:
 * browsing, with only New visible, or editing, with Undo and Send visible. New, a list tap and
 * Undo move between the modes, and Clear_View empties the form. Get_User_Object turns the form
 * into a Master_BO whose _op is 1 when the code field is blank and 2 when it holds a loaded item's
 * code. A successful save sets _is_modified, and the next Back press then reloads static data on a
 * background thread instead of leaving the screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using System;
using System.Collections.Generic;
using ERP;
using System.Threading.Tasks;
using Android.Content.PM;
using Newtonsoft.Json;
using System.Globalization;
using Plugin.CurrentActivity;

namespace ERP
{
    [Android.App.Activity(Label = "Product Type Setup", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize))]
    public class OR_ProductType_Setup_Activity : Activity
    {
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Set after a successful save and reset by the reload started from OnBackPressed.
        /// </summary>
        bool _is_modified;
        /// <summary>
        /// The rows currently shown in the list. ItemClick positions index into it, and it is
        /// replaced whenever the list is reloaded.
        /// </summary>
        List<Master_BO> _list = new List<Master_BO>();
        OR_Adapter_Listview_ProductType adapter_listview;

        ListView lv_designation;
        Spinner spinner_status;
        SpinnerAdapterCommon adapter;
        /// <summary>
        /// Status rows, used to find the spinner position whose _Code matches a selected item's
        /// status.
        /// </summary>
        List<Master_BO> list_status;
        TextView tv_unique_code;
        EditText et_name;
        TextView tv_total_items;
        Button btn_new, btn_send, btn_undo;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.masters_activity_producttype_setup);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_toolbar_header).Text = "Product Type Setyp";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_toolbar_logo));
                tv_unique_code = FindViewById<TextView>(Resource.Id.tv_unique_code);
                et_name = FindViewById<EditText>(Resource.Id.et_name);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_item);
                lv_designation = FindViewById<ListView>(Resource.Id.listview_designation);
                btn_new = FindViewById<Button>(Resource.Id.btn_new);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
                FindViewById<RelativeLayout>(Resource.Id.layout_root).RequestFocus();
            }
            catch (System.Exception) { }

            #region Basic UI Control
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.linearLayout));
                CultureInfo cultureInfo = new CultureInfo("en-US");
                TextInfo textInfo = cultureInfo.TextInfo;
                string strTitleCase = textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_toolbar_header).Text);
            }
            catch (System.Exception) { }
            #endregion
        }
        private void Initial_View()
        {
            try
            {
                // The spinner and list_status are filled by separate calls, and both the item
                // click and Get_User_Object treat their positions as matching.
                new LT_Load_Spinner().Load_Status(this, spinner_status);
                list_status = new TempDatabase_Update().Get_Status_List();
                btn_new.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
                // Populate_ListView is async and not awaited, so the list fills in when the web
                // call completes.
                Populate_ListView();
            }
            catch (System.Exception) { }
        }
        private void HandleEvents()
        {
            btn_new.Click += Button_btn_new_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_send.Click += Btn_send_Click;
            lv_designation.ItemClick += Lv_designation_ItemClick;
        }
        private void Lv_designation_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // A blank code with New hidden means a new entry is in progress. Tapping a row
                // then would discard it, so the user must press Undo first. A row tap while an
                // existing item is being edited simply loads the tapped row.
                if (btn_new.Visibility == ViewStates.Gone && tv_unique_code.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
                    return;
                }
                Clear_View();
                Master_BO _User_Graphic_BO = new Master_BO();
                _User_Graphic_BO = _list[e.Position];
                et_name.Text = _User_Graphic_BO._Name;
                tv_unique_code.Text = _User_Graphic_BO._Code.ToString();
                et_name.Text = _User_Graphic_BO._Name;

                // Selects the status whose _Code equals the item's _Status_Desc. With no match,
                // the spinner keeps its previous selection.
                for (int i = 0; i < list_status.Count; i++)
                {
                    if (_User_Graphic_BO._Status_Desc.Equals(list_status[i]._Code))
                    {
                        spinner_status.SetSelection(i);
                        break;
                    }
                }

                btn_new.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch
            {

            }
        }
        /// <summary>
        /// Undo clears the form and returns to browsing mode. A successful save also triggers it
        /// through PerformClick.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                btn_new.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
            }
            catch
            {

            }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            ProductType_Set();
        }
        private void Button_btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                btn_new.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch
            {

            }
        }

        /// <summary>
        /// After a save, the first Back press does not leave the screen. It clears _is_modified,
        /// reloads static data on a worker thread under a progress dialog and stays, so a second
        /// press reaches base.OnBackPressed.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (_is_modified)
                {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    try
                    {
                        prodialog.Show();
                        new System.Threading.Thread(new System.Threading.ThreadStart(delegate
                        {
                            try
                            {
                                _is_modified = false;
                                // The argument is 2 when _has_access_mm is "1", and 1 otherwise.
                                if (_me._has_access_mm == "1")
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                }
                                else
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                                }
                            }
                            catch (Exception) { }
                            // Dismiss runs after the reload whether or not it threw, because the
                            // exception is caught just above.
                            prodialog.Dismiss();
                        })).Start();
                    }
                    catch { }
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (System.Exception)
            {
                base.OnBackPressed();
            }
        }
        /// <summary>
        /// Shows a confirmation dialog. The save itself runs in the click handler of the button
        /// held in button_no.
        /// </summary>
        async Task ProductType_Set()
        {
            AlertDialog ad;
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.dialog_yesno, null);
                // button_no holds the view with id btn_yes, and button_yes holds the one with id
                // btn_no. So the save is wired to the btn_yes view and dismissal to the btn_no
                // view.
                Button button_no = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button button_yes = view.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_header = view.FindViewById<TextView>(Resource.Id.tv_toolbar_header);
                TextView tv_message = view.FindViewById<TextView>(Resource.Id.tv_message);
                tv_header.Text = "Save Info";
                tv_message.Text = "Do you want to save ?";
                builder.SetView(view);
                ad = builder.Create();
                ad.Show();
                button_no.Click += (a, b) =>
                {
                    ad.Dismiss();
                    // f stays true unless the trimmed name is empty. Only then is the web service
                    // skipped and the message shown as a toast.
                    bool f = true;
                    Result_BO _Result_BO = new Result_BO();
                    Master_BO _Area_Info_BO = new Master_BO();
                    _Area_Info_BO = Get_User_Object();
                    if (_Area_Info_BO._Name == "")
                    {
                        _Result_BO._Message = "Please enter name.";
                        f = false;
                    }
                    if (f)
                    {
                        // On success, the flag is set, a message is shown, and the Undo click
                        // clears the form and returns to browsing mode. On failure, the form keeps
                        // its values for another try.
                        _Result_BO = new LT_WebService_Access().Set_Product_Type(_Area_Info_BO);
                        if (_Result_BO._Result)
                        {
                            _is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, _Result_BO._Message);
                    }
                    // The list is reloaded after every confirmed attempt, including one rejected
                    // for an empty name.
                    Populate_ListView();
                };
                button_yes.Click += (a, b) =>
                {
                    ad.Dismiss();
                };
            }
            catch (System.Exception) { }
        }
        private void Clear_View()
        {
            et_name.Text = "";
            tv_unique_code.Text = "";
        }

        /// <summary>
        /// Builds the save request from the form. The status comes from indexing a freshly fetched
        /// status list with the spinner position. If anything throws, the catch returns the object
        /// with the fields set so far, code and name included.
        /// </summary>
        private Master_BO Get_User_Object()
        {
            Master_BO _Area_Info_BO = new Master_BO();
            try
            {
                _Area_Info_BO._Code = tv_unique_code.Text.Trim();
                _Area_Info_BO._Name = et_name.Text.Trim();
                _Area_Info_BO._Status_Desc = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
                _Area_Info_BO._entry_by = _me._uid;
                _Area_Info_BO._c_code = _me._cc;
                // _op is 1 when the code is blank, as after New, and 2 when a row was loaded. For
                // example, a loaded row with code "7" is sent with _Code "7" and _op 2.
                _Area_Info_BO._op = tv_unique_code.Text.Trim() == "" ? 1 : 2;
            }
            catch (System.Exception) { }
            return _Area_Info_BO;
        }
        async Task Populate_ListView()
        {
            try
            {
                // A null result leaves the list view and the total text as they were.
                _list = await new LT_WebService_Access().Get_Product_Type();
                if (_list != null)
                {
                    adapter_listview = new OR_Adapter_Listview_ProductType(this, Resource.Layout.listview_producttype_setup, _list, 2);
                    lv_designation.Adapter = adapter_listview;
                    // For example, five rows give "List of Product Type, Total [5]".
                    tv_total_items.Text = "List of Product Type, Total [" + _list.Count.ToString() + "]";
                }
            }
            catch (System.Exception) { }
        }

    }
}
