/*
 * Shows the current locations of users, filtered by department, location and user spinners, and
 * opens a single-user history or map screen when a row is tapped. OnCreate reads the "option"
 * extra, then FindViews binds the views and loads the signed-in user's record, HandleEvents
 * attaches the handlers, and Initial_View fills the spinners and runs the first fetch. The lists
 * list_department, list_location and list_user are indexed by spinner position, so each must stay
 * in the same order as the items its spinner shows. While IsInitial is true the spinner handlers
 * return at once. The fetched rows are kept in _ulist, which the row-click handler reads by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = (Android.Content.PM.ConfigChanges.ScreenSize |
                                          Android.Content.PM.ConfigChanges.Orientation))]
    public class LT_Current_Location_UI_Activity : Activity
    {
        /// <summary>
        /// Labelled "retry" in the layout; each tap refetches the list using the current spinner
        /// selections.
        /// </summary>
        Button btn_get_location;
        LT_User_Access_BO _me = new LT_User_Access_BO();
        LT_Adapter_Listview_CurrLoc adapter_listview;
        Spinner spinner_department;
        Spinner spinner_location;
        Spinner spinner_user;
        List<Master_BO> list_department;
        List<Master_BO> list_location;
        List<Master_BO> list_user;
        private ListView lv_curr_user;
        private List<LT_User_Location_Info_BO> _ulist = new List<LT_User_Location_Info_BO>();
        /// <summary>
        /// Set to false only at the end of Initial_View, after all three spinners have been filled.
        /// </summary>
        bool IsInitial = true;
        /// <summary>
        /// Defaults to 1 when the starting intent carries no "option" extra; it picks both the
        /// toolbar title and the screen a row tap opens.
        /// </summary>
        int _option = 1;
        private TextView tv_total_items;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.lt_current_location_activity);
            _option = Intent.GetIntExtra("option", (int)1);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            // _me supplies the user id and the _cc value sent with every location request.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.ToolbarTitle1).Text = "CURRENT LOCATION ON VIEW";
            // Only the Single_MapView option changes the title; every other option keeps "CURRENT
            // LOCATION ON VIEW".
            if (_option == (int)MyEnum.LT_User_Location_Point_Options.Single_MapView)
            {
                FindViewById<TextView>(Resource.Id.ToolbarTitle1).Text = "LOCATION HISTORY";
            }
            MyCommon_BLL _myCommon_bll = new MyCommon_BLL();
            _myCommon_bll.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.ivUserProfile));

            spinner_department = FindViewById<Spinner>(Resource.Id.spinner_department);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_user = FindViewById<Spinner>(Resource.Id.spinnerUser);
            btn_get_location = FindViewById<Button>(Resource.Id.btn_retry);
            lv_curr_user = FindViewById<ListView>(Resource.Id.lv_cur_user);
            tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
            // Stays hidden until a fetch returns a non-null list.
            tv_total_items.Visibility = ViewStates.Gone;
            FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_loction).RequestFocus();
            try
            {
                MyTheme _myTheme = new MyTheme();
                _myTheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ToolbarTitle));

                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                string myString = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.ToolbarTitle1).Text);
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
            btn_get_location.Click += btn_get_location_OnClick;
            spinner_department.ItemSelected += Spinner_Department_ItemSelected;
            spinner_location.ItemSelected += Spinner_Location_ItemSelected;
            lv_curr_user.ItemClick += Lv_curr_user_ItemClick;
        }

        /// <summary>
        /// Fills the spinners in dependency order (departments, then the locations of the selected
        /// department, then users) and then starts the first fetch. An exception at any step skips
        /// the remaining steps.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().LT_Load_Department_With_All(this, spinner_department);
                // The department list is read separately from the spinner load, so it must come
                // back in the same order for position lookups to match.
                list_department = new TempDatabase_Update().Get_Department_List_With_All();
                // Uses the spinner's current selection, which right after loading is normally its
                // first item.
                string dpt_id = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(dpt_id);
                // The list returned by Master_Object_With_All replaces the raw list, so the
                // positions used later match the items bound to the spinner.
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);
                // This first user list is not filtered by department or location. Load_User later
                // replaces it with a filtered one.
                list_user = new TempDatabase_Update().Get_Officer_List_With_All();
                new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                IsInitial = false;
                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// A department change reloads the locations for that department and then the users for the
        /// new department and location pair. It does not refetch the list; that only happens
        /// through the button.
        /// </summary>
        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial) return;
                string dept = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(dept);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);
                Load_User();
            }
            catch
            {
            }
        }

        /// <summary>
        /// A location change reloads only the user spinner.
        /// </summary>
        private void Spinner_Location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial) return;
                Load_User();
            }
            catch
            {
            }

        }
        /// <summary>
        /// Checks IsInitial itself, so it does nothing if called before setup finishes. It reads
        /// both the department and location selections, so list_location must already match the
        /// location spinner.
        /// </summary>
        private void Load_User()
        {
            try
            {
                if (!IsInitial)
                {
                    string dept = list_department[spinner_department.SelectedItemPosition]._Code;
                    string loc = list_location[spinner_location.SelectedItemPosition]._Code;
                    list_user = new MyCommon_BLL().LT_Get_User(dept, loc);
                    list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
                    new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Populate_ListView returns as soon as its worker thread starts, so this handler ends
        /// before the data arrives.
        /// </summary>
        private async void btn_get_location_OnClick(object sender, EventArgs eventArgs)
        {
            await Populate_ListView();
        }

        /// <summary>
        /// Copies the tapped row's user fields into an LT_User_BO and passes it as JSON under the
        /// "LT_User_BO" extra. Single_History opens the history list, Single_MapView opens the map,
        /// and any other option does nothing. e.Position matches _ulist because the adapter is
        /// built from that same list.
        /// </summary>
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                LT_User_Location_Info_BO bo = _ulist.Count == 0 ? _ulist[e.Position] : _ulist[e.Position];
                LT_User_BO ubo = new LT_User_BO();
                ubo._id = bo._user_id;
                ubo._nm = bo._full_name;
                ubo._dtn = bo._dept_name;
                ubo._dgn = bo._desig_name;
                ubo._ln = bo._loc_name;
                if (_option == (int)MyEnum.LT_User_Location_Point_Options.Single_History)
                {
                    Intent intent = new Intent(this, typeof(LT_Location_History_Single_UI_Activity));
                    intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(ubo));
                    this.StartActivity(intent);
                }
                else if (_option == (int)MyEnum.LT_User_Location_Point_Options.Single_MapView)
                {
                    Intent intent = new Intent(this, typeof(LT_Location_History_Map_Single_UI_Activity));
                    intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(ubo));
                    this.StartActivity(intent);
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Shows a progress dialog, then runs the request on a new thread. The request is built
        /// from the current spinner selections and the signed-in user. View updates are posted back
        /// with RunOnUiThread.
        /// </summary>
        async Task Populate_ListView()
        {
            try
            {
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                // Local worker started on its own thread; it closes over the dialog so it can
                // dismiss it when it finishes.
                async void waySimplified()
                {
                    try
                    {
                        LT_User_BO ubo = new LT_User_BO();
                        ubo._id = _me._uid.ToString();
                        // All three codes come from the lists at the spinners' selected positions,
                        // so the lists and spinners must still be in step.
                        ubo._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                        ubo._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                        ubo._eby = list_user[spinner_user.SelectedItemPosition]._Code;
                        ubo._cc = _me._cc;
                        ubo._op = (int)MyEnum.LT_User_Location_Info_Options.Single_Office_Dept_Loc_Wise;
                        // The new result replaces _ulist before the adapter is rebuilt, so later
                        // row clicks index the fresh list.
                        _ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(ubo);
                        // Adapter, text and toast changes must run on the UI thread, not on the
                        // worker thread.
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_ulist != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.LT_Adpter_Listview_Curr_Loc, _ulist, (int)MyEnum.LT_ListView_Types.Geo_Location_Point_Items);
                                    lv_curr_user.Adapter = adapter_listview;
                                    // Uses the ListView's item count from the new adapter; for
                                    // example, 12 rows gives "List of User, Total [12]".
                                    tv_total_items.Text = "List of User, Total [" + lv_curr_user.Count.ToString() + "]";
                                    tv_total_items.Visibility = ViewStates.Visible;
                                }
                                // An empty result still binds the empty adapter above and then
                                // shows a toast.
                                if (_ulist.Count == 0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }
                                lv_curr_user.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex)
                            {
                            }
                        });

                    }
                    catch (Exception ex)
                    {

                    }
                    prodialog.Dismiss();
                }
                try
                {
                    prodialog.Show();
                    // Running on a separate thread keeps the web call off the UI thread while the
                    // dialog is shown.
                    new System.Threading.Thread(waySimplified).Start();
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
