/*
 * Maintains the warehouse master list: it loads the warehouses from a web service, shows them in a
 * list, and lets the user add a warehouse or edit one's name and status. Which buttons are visible
 * records the screen's mode: when New is visible the screen is only browsing, and when Undo and
 * Send are visible a new or existing entry is being edited. An empty code field means the save
 * creates a record (_op 1), while a filled one means it updates that code (_op 2). A successful
 * save sets _is_modified, and the next Back press then reloads the shared static data on a
 * background thread instead of leaving the screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using BO;
using AlertDialog = Android.App.AlertDialog;

namespace ERP
{
    [Activity(Label = "Warehouse Setup", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Warehouse_Setup_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Set only after a successful save and cleared when OnBackPressed starts its reload.
        /// </summary>
        bool _is_modified;
        /// <summary>
        /// Replaced by each Populate_ListView result; its positions match the list view rows, so a
        /// row click indexes straight into it.
        /// </summary>
        List<BO.Master_BO> _list = new List<Master_BO>();
        OR_Adapter_Listview_ProductType adapter_listview;
        ListView lv_designation;
        Spinner spinner_status;
        SpinnerAdapterCommon adapter;
        /// <summary>
        /// An index into this list is used as a spinner position, so it must follow the same order
        /// as the items Load_Status puts in the spinner.
        /// </summary>
        List<Master_BO> list_status;
        TextView tv_unique_code;
        EditText et_name;
        TextView tv_total_items;
        Button btn_new, btn_send, btn_undo;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_012_Warehouse_Setup_Layout);
            
            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            try
            {
                this._me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.base_actionbar_TextView_actionbar_title).Text = "Warehouse Setup";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.base_actionbar_ImageView_photo));
                this.tv_unique_code = FindViewById<TextView>(Resource.Id.OR_012_textview_code);
                this.et_name = FindViewById<EditText>(Resource.Id.OR_012_editText_name);
                this.spinner_status = FindViewById<Spinner>(Resource.Id.OR_012_spinner_status);
                this.tv_total_items = FindViewById<TextView>(Resource.Id.OR_012_textview_total);
                this.lv_designation = FindViewById<ListView>(Resource.Id.OR_012_listview_data);
                this.btn_new = FindViewById<Button>(Resource.Id.base_button_new);
                this.btn_send = FindViewById<Button>(Resource.Id.base_button_send);
                this.btn_undo = FindViewById<Button>(Resource.Id.base_button_undo);
                FindViewById<Android.Widget.RelativeLayout>(Resource.Id.base_activity).RequestFocus();
            }
            catch (Exception ex)
            {
            }
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.base_actionbar_linear));
                TextInfo myInfo = new CultureInfo("en-US", false).TextInfo;
                string toTitleCase_string = myInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.base_actionbar_TextView_actionbar_title).Text);

            }
            catch (Exception ex)
            {
            }
        }
        private void Initial_View()
        {
            try
            {
                // The spinner is loaded before list_status is read so that both come from the same
                // status source.
                new LT_Load_Spinner().Load_Status(this, spinner_status);
                list_status = new TempDatabase_Update().Get_Status_List();
                // The screen starts in browse mode, with only New shown.
                btn_new.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
                Populate_ListView();

            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
            this.btn_new.Click += new EventHandler(Button_btn_new_Click);
            this.btn_undo.Click += new EventHandler(Btn_undo_Click);
            this.btn_send.Click += new EventHandler(Btn_send_Click);
            

            this.lv_designation.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(Lv_designation_ItemClick);
        }
        private void Lv_designation_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // New hidden and an empty code means a new entry is being typed; tapping a row is
                // refused so the typed values are not lost. While an existing record is being
                // edited, its code is filled, so tapping another row switches to that record.
                if (btn_new.Visibility == ViewStates.Gone && tv_unique_code.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
                    return;
                }
                Clear_View();
                Master_BO aBO = new Master_BO();
                aBO = _list[e.Position];
                et_name.Text = aBO._Name;
                tv_unique_code.Text = aBO._Code.ToString();
                et_name.Text = aBO._Name;
                // Selects the spinner item whose _Code equals the record's _Status_Desc; if the
                // record matches list_status[2], the spinner moves to position 2. When nothing
                // matches, the spinner keeps its previous selection.
                for (int i = 0; i < list_status.Count; i++)
                {
                    if (aBO._Status_Desc.Equals(list_status[i]._Code))
                    {
                        spinner_status.SetSelection(i);
                        break;
                    }
                }
                // Switches to edit mode so Send saves the shown record as an update under its
                // code.
                btn_new.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Also triggered by PerformClick after a successful save, which clears the fields and
        /// returns to browse mode.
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
        private void Btn_send_Click(object sender, System.EventArgs e)
        {
            Warehouse_Set();
        }
        private void Button_btn_new_Click(object sender, System.EventArgs e)
        {
            try
            {
                Clear_View();
                btn_new.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }

        /// <summary>
        /// When a save has happened, this press does not close the screen. A worker thread resets
        /// _is_modified and reloads the static data, passing 2 when _has_access_mm is "1" and 1
        /// otherwise, and then closes the progress dialog. A later Back press with nothing modified
        /// calls the base handler and leaves.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (_is_modified)
                {
                    var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    try
                    {
                        prodialog.Show();
                        new Thread(new ThreadStart(async delegate ()
                        {
                            try
                            {
                                _is_modified = false;
                                if(_me._has_access_mm == "1")
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                }
                                else
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                            prodialog.Dismiss();
                        })).Start();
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
            catch (Exception ex)
            {
                // If the check above throws, the screen falls back to the normal back behaviour.
                base.OnBackPressed();
            }
        }
        /// <summary>
        /// Shows a confirmation dialog and does the work in the OK handler: it reads the form,
        /// refuses an empty name, saves through Set_Warehouse, reports the outcome and reloads the
        /// list.
        /// </summary>
        private async Task Warehouse_Set()
        {
            AlertDialog ad;
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Information_Dialog, null);
                Button btn_ok = view.FindViewById<Button>(Resource.Id.information_dialog_okBtn);
                Button btn_cancel = view.FindViewById<Button>(Resource.Id.information_dialog_cancelBtn);
                TextView lbl_info = view.FindViewById<TextView>(Resource.Id.information_dialog_titleTv);
                TextView lbl_info_1 = view.FindViewById<TextView>(Resource.Id.information_dialog_descriptionTv);
                lbl_info.Text = "Save Info";
                lbl_info_1.Text = "Do you want to save ?";
                builder.SetView(view);
                ad = builder.Create();
                ad.Show();
                btn_ok.Click += (object a, EventArgs c) =>
                {
                    ad.Dismiss();
                    bool r = true;
                    Result_BO rslt = new Result_BO();
                    Master_BO aBO = new Master_BO();
                    aBO = Get_User_Object();
                    // The name is trimmed in Get_User_Object, so a name of only spaces also fails
                    // here and no service call is made.
                    if (aBO._Name == "")
                    {
                        rslt._Message = "Please enter name.";
                        r = false;
                    }
                    if (r)
                    {
                        LT_WebService_Access BLL = new LT_WebService_Access();
                        rslt = BLL.Set_Warehouse(aBO);
                        if (rslt._Result)
                        {
                            _is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                            // Returns the form to browse mode after saving; a failed save leaves
                            // the entered values in place for another try.
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, rslt._Message);
                    }

                    // Runs on every OK path, including a validation failure, so the list always
                    // reflects the server after the dialog.
                    Populate_ListView();
                };
                btn_cancel.Click += (object a, EventArgs c) =>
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
        /// Reads the form into a request: an empty code gives _op 1 (insert) and a filled code
        /// gives _op 2 (update). The status is looked up by spinner position in a freshly read
        /// status list. An exception stops filling but the object is still returned; a position of
        /// -1, for example, leaves the status, entry user, company code and _op at their defaults.
        /// </summary>
        private Master_BO Get_User_Object()
        {
            Master_BO aBO = new Master_BO();
            try
            {
                aBO._Code = tv_unique_code.Text.Trim();
                aBO._Name = et_name.Text.Trim();
                aBO._Status_Desc = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
                aBO._entry_by = _me._uid;
                aBO._c_code = _me._cc;
                aBO._op = tv_unique_code.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception ex)
            {
            }
            return aBO;
        }
        /// <summary>
        /// Awaits the warehouse list and, when it is not null, rebinds the list view and the count
        /// text; four warehouses display as "List of Warehouse, Total [4]". A null result leaves
        /// _list null and the previous rows on screen. Exceptions are swallowed, so a failed load
        /// changes nothing on screen.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                _list = await new LT_WebService_Access().Get_Warehouse();
                if (_list != null)
                {
                    this.adapter_listview = new OR_Adapter_Listview_ProductType(this, Resource.Layout.LT_Adminstration_Setting_Large_listview_layout, _list, 2);
                    this.lv_designation.Adapter = this.adapter_listview;
                    tv_total_items.Text = "List of Warehouse, Total [" + _list.Count.ToString() + "]";

                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
