/*
 * Maintains sales locations through a form with a name, a read-only code and a status spinner,
 * shown above a list of existing locations fetched from the web service. Tapping a row loads it
 * into the form. Send inserts when the code is blank and updates otherwise, while Delete sends the
 * loaded record with a delete operation. Both Send and Delete build their request through
 * Get_User_Object, clear the form through the Undo button on success, and reload the list
 * afterwards. A successful change sets _is_modified, and the back key then reloads the app's
 * cached static data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "Product Type Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Sales_Location_Setup_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Set after any successful send or delete; OnBackPressed reads it to decide whether cached
        /// data must be reloaded.
        /// </summary>
        bool _is_modified;
        /// <summary>
        /// Locations currently shown. List view positions index straight into it, so it must be the
        /// list the adapter was built from.
        /// </summary>
        List<BO.Master_BO> _list = new List<BO.Master_BO>();
        OR_Adapter_Listview_ProductType adapter_listview;

        ListView lv_designation;

        Spinner spinner_status;
        SpinnerAdapterCommon adapter;
        /// <summary>
        /// Status entries used to map a record's status code to a spinner position; their order
        /// must match the spinner's items.
        /// </summary>
        List<BO.Master_BO> list_status;

        TextView tv_unique_code;
        EditText et_name;
        TextView tv_total_items;
        Button btn_delete;
        Button btn_send;
        Button btn_undo;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.OR_Sales_Location_Setup);
            FindViews();
            Initial_View();
            HandleEvents();
        }

        #region Main Design
        private void FindViews()
        {
            try
            {

                _me = new DataBase().LT_User_Own_Info_Select();

                TextView tv_title = FindViewById<TextView>(Resource.Id.activity_title);
                tv_title.Text = "Location Setup";

                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.signature));

                tv_unique_code = FindViewById<TextView>(Resource.Id.tv_unique_code);
                et_name = FindViewById<EditText>(Resource.Id.et_name);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
                lv_designation = FindViewById<ListView>(Resource.Id.lv_designation);
                btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_undo = FindViewById<Button>(Resource.Id.btn_undo);

                FindViewById<RelativeLayout>(Resource.Id.root_layout).RequestFocus();
            }
            catch (Exception) { }
            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar_background));
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US", false);
                System.Globalization.TextInfo ti = ci.TextInfo;
                ti.ToTitleCase(FindViewById<TextView>(Resource.Id.activity_title).Text.ToString());
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Starts in new-entry mode: Delete is hidden until an existing record is loaded, while
        /// Undo and Send stay visible.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().Load_Status(this, spinner_status);
                list_status = new TempDatabase_Update().Get_Status_List();
                btn_delete.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;

                Populate_ListView();
            }
            catch (Exception) { }
        }

        private void HandleEvents()
        {
            btn_delete.Click += Button_btn_delete_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_send.Click += Btn_send_Click;
            lv_designation.ItemClick += Lv_designation_ItemClick;
        }

        /// <summary>
        /// Loads the tapped location into the form. A name with no code means an unsaved new entry
        /// is being typed, so the tap is refused rather than overwriting it, and the user must
        /// press Undo first.
        /// </summary>
        private void Lv_designation_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (et_name.Text.Trim() != "" && tv_unique_code.Text.Trim() == "") //New entry with entered data, but dont click on save yet
                {
                    new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
                    return;
                }

                Clear_View();

                var obj = new BO.Master_BO();

                obj = _list[e.Position];

                et_name.Text = obj._Name;
                tv_unique_code.Text = obj._Code.ToString();
                et_name.Text = obj._Name;

                // Selects the first status whose _Code equals the record's _Status_Desc; with no
                // match the spinner keeps its previous position.
                for (int i = 0; i < list_status.Count; i++)
                {
                    if (obj._Status_Desc.Equals(list_status[i]._Code))
                    {
                        spinner_status.SetSelection(i);
                        break;
                    }
                }

                // An existing record is now loaded, so Delete becomes available.
                btn_delete.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }

            catch { }

        }

        /// <summary>
        /// Clears the form and returns to new-entry mode. It is also triggered through PerformClick
        /// after a successful send or delete.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {

            try
            {
                Clear_View();

                btn_delete.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch
            {

            }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            Sales_Location_Set();
        }

        /// <summary>
        /// After Yes, the form is read into a request whose operation is forced to Delete. The name
        /// must be non-empty, so a form cleared by Undo is rejected with a toast and nothing is
        /// sent.
        /// </summary>
        private void Button_btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                var ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete ?").Create();
                ad.Show();

                (ad.FindViewById(Resource.Id.btn_yes) as Button).Click += (a, c) =>
                {
                    ad.Dismiss();
                    var is_saved = true;
                    var result_BO = new BO.Result_BO();
                    var obj = new BO.Master_BO();


                    obj = Get_User_Object();
                    obj._op = (int)MyEnum.Operation_Type.Delete;

                    if (obj._Name == "")
                    {
                        result_BO._Message = "Please enter name.";
                        is_saved = false;
                    }

                    if (is_saved)
                    {
                        // The call is synchronous here: its result is read at once to choose the
                        // message.
                        result_BO = new LT_WebService_Access().Set_Sales_Location(obj);

                        if (result_BO._Result)
                        {
                            _is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, result_BO._Message);
                            // Clicking Undo clears the form and hides Delete, leaving the screen
                            // ready for a new entry.
                            btn_undo.PerformClick();
                        }

                        else
                        {
                            new MyMessageForm().Failure_Message(this, result_BO._Message);
                        }
                    }

                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result_BO._Message);
                    }

                    // Reloads the list whatever the outcome, including after a failed name check.
                    Populate_ListView();

                };

                (ad.FindViewById(Resource.Id.btn_no) as Button).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }

            catch (Exception)
            { }
        }

        /// <summary>
        /// With no change pending, the activity closes normally. After a change, this press instead
        /// reloads the cached static data on a background thread, choosing the loader's argument
        /// from _has_access_mm, and the activity stays open. The flag is cleared first, so the next
        /// back press closes it. If anything throws, the normal back action runs.
        /// </summary>
        public override void OnBackPressed()
        {

            try
            {
                if (_is_modified == true)
                {
                    var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");

                    try
                    {
                        prodialog.Show();
                        var my_thread = new System.Threading.Thread(async () =>
                        {

                            try
                            {
                                _is_modified = false;
                                if (_me._has_access_mm == "1")
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                else
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                            }
                            catch (Exception ex)
                            {

                            }

                            prodialog.Dismiss();
                        });

                        my_thread.Start();

                    }
                    catch
                    {

                    }
                }
                else
                    base.OnBackPressed();


            }
            catch (Exception ex)
            {
                base.OnBackPressed();
            }
        }
        #endregion
        /// <summary>
        /// Follows the same confirm, check and send flow as delete, except that the operation stays
        /// whatever Get_User_Object chose: Insert for a blank code, Update otherwise.
        /// </summary>
        private async System.Threading.Tasks.Task Sales_Location_Set()
        {
            try
            {
                var ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();

                (ad.FindViewById(Resource.Id.btn_yes) as Button).Click += (a, c) =>
                {
                    ad.Dismiss();
                    var is_saved = true;
                    var result_BO = new BO.Result_BO();
                    var obj = new BO.Master_BO();


                    obj = Get_User_Object();

                    if (obj._Name == "")
                    {
                        result_BO._Message = "Please enter name.";
                        is_saved = false;
                    }

                    if (is_saved)
                    {
                        result_BO = new LT_WebService_Access().Set_Sales_Location(obj);

                        if (result_BO._Result)
                        {
                            _is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, result_BO._Message);
                            btn_undo.PerformClick();
                        }

                        else
                        {
                            new MyMessageForm().Failure_Message(this, result_BO._Message);
                        }
                    }

                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, result_BO._Message);
                    }

                    Populate_ListView();


                };

                (ad.FindViewById(Resource.Id.btn_no) as Button).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }

            catch (Exception)
            { }
        }
        /// <summary>
        /// Only name and code are cleared; the spinner keeps its selection.
        /// </summary>
        private void Clear_View()
        {
            et_name.Text = "";
            tv_unique_code.Text = "";
        }
        /// <summary>
        /// Reads the form into a request. The status comes from indexing a freshly fetched status
        /// list with the spinner position. An empty code, as after Undo, gives Insert, and a code
        /// such as 5 from a loaded row gives Update. On an exception the partly filled object is
        /// returned.
        /// </summary>
        private BO.Master_BO Get_User_Object()
        {
            var obj = new BO.Master_BO();


            try
            {
                obj._Code = tv_unique_code.Text.Trim();
                obj._Name = et_name.Text.Trim();
                obj._Status_Desc = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;


                obj._entry_by = _me._uid;
                obj._c_code = _me._cc;

                obj._op = tv_unique_code.Text.Trim() == "" ? (int)MyEnum.Operation_Type.Insert : (int)MyEnum.Operation_Type.Update;

            }
            catch (Exception)
            {

            }

            return obj;
        }

        /// <summary>
        /// Fetches all locations, rebinds the list and shows the count, e.g. "List of Location,
        /// Total [3]" for three rows. When the service returns null, the adapter and count label
        /// are left as they were.
        /// </summary>
        private async System.Threading.Tasks.Task Populate_ListView()
        {
            try
            {
                _list = await new LT_WebService_Access().Get_Sales_Location();

                if (_list != null)
                {
                    adapter_listview = new OR_Adapter_Listview_ProductType(this, Resource.Layout.OR_List_Item__ProductType, _list, 2);
                    lv_designation.Adapter = adapter_listview;


                    tv_total_items.Text = "List of Location, Total [" + _list.Count.ToString() + "]";
                }

            }

            catch (Exception)
            { }
        }

    }
}
