/*
 * Runs an Android screen for maintaining locations: a name, a department and a status, with a list
 * of existing locations below the form. OnCreate finds the views, fills both spinners, loads the
 * list from the web service on a worker thread and then wires the button and row events. Tapping a
 * row copies that location into the form. Send and Delete each ask for yes/no confirmation, build
 * a request with Get_User_Object, call Set_Lt_Location_Ins_Upd_Del and reload the list. The shared
 * fields _list_loc, _is_modified and _me link the list, the save paths and the back-button
 * handling.
 */
namespace ERP
{
    #region using

    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading.Tasks;
    using static Android.Widget.AdapterView;

    #endregion

    /// <summary>
    /// Because orientation and screen-size changes are declared as handled, Android does not
    /// recreate the activity on rotation, so the form, the list and the modified flag stay in their
    /// fields.
    /// </summary>
    [Activity(Label = "Location Setup", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Location_Setup_Activity : Activity
    {
        #region "  Variable  "
        /// <summary>
        /// Becomes true only after a successful send or delete, and OnBackPressed reads it to
        /// decide whether static data must be reloaded before leaving.
        /// </summary>
        bool _is_modified;
        /// <summary>
        /// Replaced in FindViews by the locally stored logged-in user, whose _cc and _uid are then
        /// put into every list request and save request.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Holds the rows in the same order as the list view, because the adapter is built from
        /// this list, so an item click position indexes it directly.
        /// </summary>
        List<BO.LT_User_Location_BO> _list_loc = new List<BO.LT_User_Location_BO>();

        Adapter_Listview_Location adapter_listview;
        ListView lv_location;
        Spinner spinner_status, spinner_department;
        SpinnerAdapterCommon adapter;
        /// <summary>
        /// These lists are read separately from the spinner loaders, and their positions are
        /// assumed to match the spinner positions, so SelectedItemPosition and SetSelection index
        /// them directly.
        /// </summary>
        List<BO.Master_BO> list_status, list_department;

        TextView tv_unique_code;
        EditText et_name;
        TextView tv_total_items;
        Button btn_send, btn_undo, btn_delete;
        #endregion

        /// <summary>
        /// The order matters: Initial_View and HandleEvents use the view fields that FindViews
        /// assigns, and HandleEvents runs last so no handler fires before the spinners and list
        /// exist.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_lt_location_setup);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        #region "  View Events  "
        private void FindViews()
        {
            // Loaded before anything else because Populate_ListView, started from Initial_View,
            // reads _me._cc for its request.
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView tv_title = (TextView)FindViewById(Resource.Id.tv_title);
            tv_title.Text = "LOCATION SETUP";

            new MyCommon_BLL().Set_Login_User_Image((ImageView)FindViewById(Resource.Id.imageview_user_image_circular));

            tv_unique_code = (TextView)FindViewById(Resource.Id.tv_unique_code);
            et_name = FindViewById<EditText>(Resource.Id.et_name);

            spinner_department = (Spinner)FindViewById(Resource.Id.spinner_department_name);
            spinner_status = (Spinner)FindViewById(Resource.Id.spinner_status_name);

            tv_total_items = (TextView)FindViewById(Resource.Id.tv_total_items);
            lv_location = (ListView)FindViewById(Resource.Id.lv_location);

            btn_send = (Button)FindViewById(Resource.Id.btn_send);
            btn_undo = (Button)FindViewById(Resource.Id.btn_undo);
            btn_delete = (Button)FindViewById(Resource.Id.btn_delete);



            RelativeLayout rl_relative_list = (RelativeLayout)FindViewById(Resource.Id.rl_relative_list);
            // Giving focus to the list container means the name field does not start focused when
            // the screen opens.
            rl_relative_list.RequestFocus();
            try
            {
                new MyTheme().Set_Actionbar_Background_Color((LinearLayout)FindViewById(Resource.Id.linear_body));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(tv_title.Text);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Any exception here is swallowed, so if a spinner load fails, the remaining steps,
        /// including the first list load, are skipped without any message.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().Load_Status(this, spinner_status);
                list_status = new TempDatabase_Update().Get_Status_List();

                new LT_Load_Spinner().LT_Load_Department(this, spinner_department);
                list_department = new TempDatabase_Update().Get_Department_List();


                Clear_View();

                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                // Starts the first list fetch without awaiting it, so the progress dialog covers
                // the screen until the worker thread finishes.
                Populate_ListView(1);
            }
            catch (Exception) { }
        }
        private void HandleEvents()
        {
            try
            {
                btn_undo.Click += Btn_undo_Click;
                btn_delete.Click += Btn_delete_Click;
                btn_send.Click += Btn_send_Click;
                lv_location.ItemClick += Lv_location_ItemClick;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Puts the tapped location into the form for editing, which makes Get_User_Object produce
        /// an update (_op 2) instead of an insert.
        /// </summary>
        private void Lv_location_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // A typed name with no unique code means a new, unsaved entry is in progress. For
                // example, if "Store A" has been typed and no row chosen, tapping a row shows this
                // message and leaves the typed text in place.
                if (et_name.Text.Trim() != "" && tv_unique_code.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
                    return;
                }

                Clear_View();
                BO.LT_User_Location_BO bo = new BO.LT_User_Location_BO();
                bo = _list_loc[e.Position];
                et_name.Text= bo._name;
                tv_unique_code.Text = bo._uni_id.ToString();
                et_name.Text = bo._name;

                // Searches for the position whose code equals the row's department code. If none
                // matches, the spinner keeps its current selection.
                for (int intLoop = 0; intLoop < list_department.Count; intLoop++)
                {
                    if (string.Equals(bo._dept_uni_code, list_department[intLoop]._Code))
                    {
                        spinner_department.SetSelection(intLoop);
                        break;
                    }
                }

                // Unlike the department search, this calls Equals on the row's own value, so a
                // null status raises an exception that the empty catch absorbs, and the button
                // visibility lines below do not run.
                for (int intLoop = 0; intLoop < list_status.Count; intLoop++)
                {
                    if (bo._status.Equals(list_status[intLoop]._Code))
                    {
                        spinner_status.SetSelection(intLoop);
                        break;
                    }
                }

                btn_undo.Visibility = ViewStates.Visible;
                btn_delete.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }


        /// <summary>
        /// Returns the form to new-entry mode: the cleared unique code makes the next send an
        /// insert, and hiding Delete stops a delete from running against an empty selection.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                btn_undo.Visibility = ViewStates.Visible;
                btn_delete.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }

        /// <summary>
        /// Only shows Undo and Send, and only once a row has been loaded, which it checks through
        /// the unique code text.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                if (tv_unique_code.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please select designation from listview for edit.");
                    return;
                }
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }

        private void Spinner_Department_ItemSelected(object sender, Spinner.ItemSelectedEventArgs e)
        {
            try
            {
                Populate_ListView(1);
            }
            catch { }
        }
        /// <summary>
        /// The work runs inside the Yes handler, so nothing is validated or sent until the user
        /// confirms. No stops at dismissing the dialog.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                var ad = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, b) =>
                {
                    ad.Dismiss();
                    bool blnValid = true;
                    BO.Result_BO boResult = new BO.Result_BO();
                    BO.LT_User_Location_BO bo = new BO.LT_User_Location_BO();

                    // Reads all form values only after confirmation, so the request reflects the
                    // form as it stands at that moment.
                    bo = Get_User_Object();

                    if (bo._name == "")
                    {
                        boResult._Message = "Please enter location name.";
                        blnValid = false;
                    }

                    if (blnValid)
                    {
                        // The web service call runs on the UI thread inside the click handler, and
                        // its result decides which message is shown.
                        boResult = new LT_WebService_Access().Set_Lt_Location_Ins_Upd_Del(bo);
                        if (boResult._Result)
                        {
                            _is_modified = true;
                            Populate_ListView(2);
                            new MyMessageForm().Succesfull_Message(this, boResult._Message);
                            // Simulating Undo clears the form and hides Delete, so after a
                            // successful save the screen is ready for a new entry.
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, boResult._Message);
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, boResult._Message);
                    }
                };

                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, b) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }
        private void Btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                var ad = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (a, b) =>
                {
                    ad.Dismiss();
                    bool blnValid = true;
                    BO.Result_BO boResult = new BO.Result_BO();
                    BO.LT_User_Location_BO bo = new BO.LT_User_Location_BO();

                    bo = Get_User_Object();
                    // Overrides the insert/update code that Get_User_Object chose, marking this
                    // request as a delete. The unique code of the loaded row identifies the
                    // record.
                    bo._op = 3;
                    // A name is required here too, so a delete without a loaded or typed name
                    // stops with the toast before any call is made.
                    if (bo._name == "")
                    {
                        boResult._Message = "Please enter location name.";
                        blnValid = false;
                    }

                    if (blnValid)
                    {
                        boResult = new LT_WebService_Access().Set_Lt_Location_Ins_Upd_Del(bo);
                        if (boResult._Result)
                        {
                            _is_modified = true;
                            Populate_ListView(2);
                            new MyMessageForm().Succesfull_Message(this, boResult._Message);
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, boResult._Message);
                        }
                    }
                    else
                    {
                        new MyMessageForm().Information_Message_Toast(this, boResult._Message);
                    }
                };
                ad.FindViewById<Button>(Resource.Id.btn_no).Click += (a, b) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }
        private void Button_btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }
        /// <summary>
        /// When data was changed, this press does not close the screen: it clears the flag and
        /// reloads static data on a worker thread. A second press then finds the flag false and
        /// leaves.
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
                        new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                        {
                            try
                            {
                                _is_modified = false;
                                // The user's access value picks which reload option runs: "1" uses
                                // option 2, and any other value uses option 1.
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
            catch (Exception)
            {
                base.OnBackPressed();
            }
        }


        #endregion
        #region "  Functions  "
        /// <summary>
        /// Clearing the unique code is what switches the screen back to insert mode, because both
        /// Get_User_Object and the row-click guard test that field.
        /// </summary>
        private void Clear_View()
        {
            et_name.Text = "";
            tv_unique_code.Text = "";
        }

        /// <summary>
        /// Builds the save request from the form. If an exception occurs partway through, the
        /// object is returned with only the fields set before the failure, and any later fields
        /// keep their defaults.
        /// </summary>
        private BO.LT_User_Location_BO Get_User_Object()
        {
            BO.LT_User_Location_BO bo = new BO.LT_User_Location_BO();
            try
            {
                bo._uni_id = tv_unique_code.Text.Trim();
                bo._name = et_name.Text.Trim();

                // The status code is read from a freshly fetched status list, while the department
                // code uses the list cached in Initial_View, and both are indexed by the spinner
                // position.
                bo._status = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
                bo._dept_uni_code= list_department[spinner_department.SelectedItemPosition]._Code;
                bo._user_id = _me._uid;
                bo._c_code = _me._cc;
                // An empty unique code gives _op 1 (insert) and a non-empty one gives _op 2
                // (update), while the delete path then changes it to 3.
                bo._op = tv_unique_code.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception) { }
            return bo;
        }
        /// <summary>
        /// Callers do not await this method. It shows a progress dialog and starts its own thread,
        /// so it returns before the data arrives, and the dialog is dismissed on the UI thread
        /// whether the fetch succeeds or fails.
        /// </summary>
        private async Task Populate_ListView(int option)
        {
            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {
                    try
                    {
                        // Requests every location of the user's company, with "0" for both the
                        // department and the unique id and with _op set to 1.
                        BO.LT_User_Location_BO bo = new BO.LT_User_Location_BO();
                        bo._dept_uni_code = "0";
                        bo._uni_id = "0";
                        bo._c_code = _me._cc;
                        bo._op = 1;
                        var list = await new LT_WebService_Access().Get_Lt_Location_Info(bo);
                        // Assigned on the worker thread before the UI update is posted, so an item
                        // click made during that gap indexes the new list against the old adapter.
                        _list_loc = list;
                        var _type = option;
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // If the service returns null, the previous adapter and total text
                                // stay as they were, and only the progress dialog is dismissed.
                                if (_list_loc != null)
                                {
                                    adapter_listview = new Adapter_Listview_Location(this, Resource.Layout.item_template_lt_loc, _list_loc, 2);
                                    lv_location.Adapter = adapter_listview;
                                    tv_total_items.Text = "List of Location, Total [" + _list_loc.Count.ToString() + "]";
                                }
                                lv_location.NestedScrollingEnabled = true;
                            }catch(Exception) { }
                            prodialog.Dismiss();
                        });
                    }
                    catch (Exception)
                    {
                        RunOnUiThread(() => prodialog.Dismiss());
                    }
                })).Start();
            }
            catch { }
        }
        #endregion
    }
}
