/*
 * Shows one user's tracked locations, either as an address list or as a route of markers and a
 * polyline on a Google map. OnCreate reads the selected user from the intent as JSON and the
 * signed-in user from the local database. It then fills the header, creates the map fragment and
 * runs the last-location query at once. Each of the three queries builds a request object and
 * calls the web service on a new thread. The reply goes into the shared _ulist, and RunOnUiThread
 * then rebinds the list or redraws the map. Marker taps and list taps both read that same _ulist,
 * so they reflect whichever query finished last.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using BO;
using System.Collections.Generic;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Newtonsoft.Json;
using Android.Content;
using System.Globalization;
using Android.Content.PM;
using ERP;
using FFImageLoading.Views;
using Android.Util;
using Android.Views;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are declared as handled by the activity. Android
    /// therefore keeps this instance on rotation instead of recreating it, so the map fragment,
    /// _ulist and the chosen date are kept.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Location_History_Single_UI_Activity : Activity, IOnMapReadyCallback, DatePickerDialog.IOnDateSetListener

    {

        /// <summary>
        /// Rebuilt from _ulist after each list query; list positions map one-to-one onto _ulist
        /// indexes.
        /// </summary>
        private LT_Adapter_Listview_Address adapter_listview;
        private SpinnerAdapterCommon adapter;
        private ListView lv_curr_user;

        private TextView tv_name, tv_desig, tv_dept, tv_loc;

        /// <summary>
        /// Replaced in FindViews by the row from the local database; its _uid, _cc and _login_date
        /// feed every request and the default date.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private ImageViewAsync img_user;

        private TextView tv_date;
        private Button btn_last, btn_show, btn_view;

        private MapFragment mapFragment;

        GoogleMap _myMap;
        LatLng _location;

        /// <summary>
        /// Holds the result of the latest web-service call. Each query replaces it rather than
        /// appending, and it is assigned on a worker thread.
        /// </summary>
        List<LT_User_Location_Basic_BO> _ulist = new List<LT_User_Location_Basic_BO>();

        LinearLayout lout_map;
        Button btn_full_screen;


        /// <summary>
        /// Raised from OnMapReady after _myMap is set; Map_Initialization uses it to attach the
        /// marker click handler.
        /// </summary>
        public event EventHandler MapReady;

        /// <summary>
        /// Picks the map type the next full-screen button click applies; starts at 1 while the map
        /// is created in normal mode.
        /// </summary>
        private int option = 1;


        /// <summary>
        /// The user whose history is shown, deserialized from the "LT_User_BO" intent extra.
        /// </summary>
        BO.LT_User_BO _user = new BO.LT_User_BO();

        /// <summary>
        /// The call order matters. FindViews must bind the text views before the header is filled.
        /// HandleEvents must wire btn_last before Initial_View clicks it. CreateMapFragment must
        /// replace mapFragment before Map_Initialization calls GetMapAsync on it.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.lt_location_history_single_ui);
            FindViews();
            this._user = JsonConvert.DeserializeObject<BO.LT_User_BO>(this.Intent.GetStringExtra("LT_User_BO"));


            tv_name.Text = this._user._nm;
            tv_desig.Text = this._user._dgn;
            tv_dept.Text = this._user._dtn;
            tv_loc.Text = this._user._ln;


            HandleEvents();
            Initial_View();
            CreateMapFragment(1);


            Map_Initialization();
        }

        /// <summary>
        /// Loads the signed-in user and binds every view field. The outer catch swallows any
        /// failure, so a missing view leaves later fields null.
        /// </summary>
        private void FindViews()
        {
            try
            {

                _me = new DataBase().LT_User_Own_Info_Select();

                this.tv_name = FindViewById<TextView>(Resource.Id.tv_user_name);
                this.tv_desig = FindViewById<TextView>(Resource.Id.tv_user_designation);
                this.tv_dept = FindViewById<TextView>(Resource.Id.tv_user_department_name);
                this.tv_loc = FindViewById<TextView>(Resource.Id.tv_user_location_name);

                this.img_user = FindViewById<ImageViewAsync>(Resource.Id.img_user);

                this.btn_last = FindViewById<Button>(Resource.Id.btn_last);
                this.btn_show = FindViewById<Button>(Resource.Id.btn_show);
                this.btn_view = FindViewById<Button>(Resource.Id.btn_view);
                this.tv_date = FindViewById<TextView>(Resource.Id.tv_date);

                // This fragment reference is overwritten by the new instance that
                // CreateMapFragment creates.
                this.mapFragment = FragmentManager.FindFragmentById<MapFragment>(Resource.Id.googleMap);

                this.lout_map = FindViewById<LinearLayout>(Resource.Id.layout_map);
                this.lv_curr_user = FindViewById<ListView>(Resource.Id.listview_location_user);

                this.btn_full_screen = FindViewById<Button>(Resource.Id.btn_full_screen);
                this.btn_full_screen.SetBackgroundResource(Resource.Drawable.map_style_2_new);


                RelativeLayout layout_main = FindViewById<RelativeLayout>(Resource.Id.layout_main);
                layout_main.RequestFocus();

                try
                {

                    // Header styling sits in its own try so a theming failure is swallowed here
                    // rather than by the outer handler.
                    LinearLayout layout_header = FindViewById<LinearLayout>(Resource.Id.layout_header);
                    MyTheme mytheme = new MyTheme();
                    mytheme.Set_Actionbar_Background_Color(layout_header);

                    // Convert the text to title case
                    System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US", false);
                    TextView tv_title_menu = FindViewById<TextView>(Resource.Id.tv_title_menu);

                    string toTitle = tv_title_menu.Text;
                    cultureInfo.TextInfo.ToTitleCase(toTitle);

                }
                catch (Exception)
                { }

            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Subscribes each button to its loader and makes the date text open a picker. A failure
        /// part way leaves the remaining handlers unwired.
        /// </summary>
        private void HandleEvents()
        {
            try
            {
                this.btn_full_screen.Click += Btn_location_view_change_Click;

                this.btn_last.Click += btn_last_Click;
                this.btn_show.Click += Btn_show_Click;
                this.btn_view.Click += Btn_View_Click;
                this.lv_curr_user.ItemClick += Lv_curr_user_ItemClick;

                tv_date.Click += (a, c) =>
                {
                    ShowDatePickerDialog();
                };

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sets the default date and the user photo, then simulates a tap on btn_last, which starts
        /// the last-location query on startup.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                this.tv_date.Text = new MyCommon_BLL().Get_Valid_DateString(_me._login_date);

                // The image URL combines the selected user's id with the signed-in user's _cc.
                string image_url = new MyCommon_BLL().Get_User_Image_URL_UserId(this._user._id, this._me._cc);
                new ImageHelper().Load_Image(image_url, this.img_user);

                this.btn_last.PerformClick();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Tapping this button starts Populate_ListView_Last_Location.
        /// </summary>
        private void btn_last_Click(object sender, EventArgs e)
        {
            Populate_ListView_Last_Location();
        }

        /// <summary>
        /// Tapping this button starts Populate_ListView.
        /// </summary>
        private void Btn_View_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        /// <summary>
        /// Tapping this button starts Draw_Polylines.
        /// </summary>
        private void Btn_show_Click(object sender, EventArgs e)
        {
            Draw_Polylines();
        }

        /// <summary>
        /// Switches to the map and draws the chosen day's route. It requests _op 2, with the same
        /// date as both _fn and _ln.
        /// </summary>
        private void Draw_Polylines()
        {
            try
            {
                lout_map.Visibility = Android.Views.ViewStates.Visible;
                lv_curr_user.Visibility = Android.Views.ViewStates.Gone;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();

                    // The local async void has no awaits, so it runs start to finish on the thread
                    // started below. The blocking web call therefore stays off the UI thread.
                    async void taskA()
                    {
                        try
                        {
                            // The date text is used as the format string, so unless it holds
                            // braces the result is the trimmed text itself. The request therefore
                            // carries the picker's yyyy-MM-dd value unchanged.
                            string text = string.Format(this.tv_date.Text.Trim(), "yyyy-MM-dd");

                            LT_User_BO user_info = new LT_User_BO();
                            user_info._id = this._me._uid.ToString();
                            user_info._dept = "0";
                            user_info._loc = "0";
                            // _id carries the signed-in user and _eby the user being viewed.
                            user_info._eby = this._user._id;
                            user_info._fn = text;
                            user_info._ln = text;
                            user_info._cc = this._me._cc;
                            user_info._op = 2;

                            // Blocking service call; its result replaces the shared list before
                            // any UI work is posted.
                            this._ulist = new LT_WebService_Access().Get_Lt_User_Location_History_Single(user_info);

                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // Clearing first removes the previous route's markers and
                                    // polyline so routes from different days don't overlap.
                                    if (_myMap != null) _myMap.Clear();

                                    // An empty result only shows a message. Drawing still runs,
                                    // adds nothing, and the camera goes to the fallback coordinate
                                    // below.
                                    if (this._ulist.Count == 0)
                                    {
                                        new MyMessageForm().Information_Message(this, "No Record Found.");
                                    }

                                    // Fallback camera target, used only when no item replaces it
                                    // in the loop.
                                    LatLng _myLoc = new LatLng(23.861302, 90.398984);
                                    PolylineOptions opt = new PolylineOptions().InvokeWidth(10).InvokeColor(Android.Graphics.Color.OrangeRed.ToArgb()).Geodesic(true);

                                    int cnt = 1;
                                    int list_cnt = this._ulist.Count;
                                    foreach (LT_User_Location_Basic_BO item in this._ulist)
                                    {
                                        // Coordinates are parsed with InvariantCulture so a '.'
                                        // decimal works under any device locale. A malformed value
                                        // throws, the catch ends the drawing, and markers already
                                        // added stay without a polyline.
                                        _myLoc = new LatLng(double.Parse(item._lat, System.Globalization.CultureInfo.InvariantCulture), double.Parse(item._lng, System.Globalization.CultureInfo.InvariantCulture));

                                        opt.Add(_myLoc);

                                        MarkerOptions markerOpt1 = new MarkerOptions();
                                        markerOpt1.SetPosition(_myLoc);
                                        // The marker title is _time; _myMap_MarkerClick matches on
                                        // it to find the item.
                                        markerOpt1.SetTitle(item._time);
                                        markerOpt1.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_location_normal));

                                        // The first point gets a blue pin and the last a red one.
                                        // With a single point both conditions hold, and red wins
                                        // because it is set second.
                                        if (cnt == 1)
                                        {
                                            markerOpt1.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_pin_blue));
                                        }
                                        if (cnt == list_cnt)
                                        {
                                            markerOpt1.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_pin_red));
                                        }
                                        _myMap.AddMarker(markerOpt1);


                                        cnt += 1;
                                    }

                                    _myMap.AddPolyline(opt);


                                    // Centres on the last parsed point at zoom 14.
                                    CameraUpdate camUpdate = CameraUpdateFactory.NewLatLngZoom(_myLoc, 14);

                                    _myMap.MoveCamera(camUpdate);
                                    _myMap.AnimateCamera(camUpdate);

                                }
                                catch (Exception)
                                { }
                                return;
                            });

                        }
                        catch (Exception)
                        {

                        }

                        // Runs once RunOnUiThread has posted the UI work, not once that work has
                        // finished; it also runs after a failed service call.
                        prodialog.Dismiss();
                    }

                    // A plain thread per tap, so repeated taps can run queries concurrently; the
                    // last one to assign _ulist wins.
                    new System.Threading.Thread(new System.Threading.ThreadStart(taskA)).Start();
                }
                catch
                {

                }


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the picker on the current date when the text is empty. Otherwise it starts from
        /// the text parsed with Convert.ToDateTime under the current culture.
        /// </summary>
        private void ShowDatePickerDialog()
        {
            DatePickerFragment frag = null;
            if (tv_date.Text == "") frag = new DatePickerFragment(this, DateTime.Now, this);
            else frag = new DatePickerFragment(this, Convert.ToDateTime(tv_date.Text), this);
            frag.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android's month is zero-based, so monthOfYear 0 becomes January (1).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            // Written as yyyy-MM-dd, the form the loaders send and the picker parses back.
            tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// Opens a single-point view for the tapped row. Only the identity fields of the user are
        /// copied.
        /// </summary>
        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                LT_User_BO _userBO = new LT_User_BO();
                _userBO._id = this._user._id;
                _userBO._nm = this._user._nm;
                _userBO._dtn = this._user._dtn;
                _userBO._dgn = this._user._dgn;
                _userBO._ln = this._user._ln;

                Intent activity = new Intent(this, typeof(LT_Location_From_LatLng_Activity));
                activity.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_userBO));

                // e.Position indexes _ulist directly, which holds because the adapter was built
                // from that list.
                activity.PutExtra("lat", _ulist[e.Position]._lat);
                activity.PutExtra("lng", _ulist[e.Position]._lng);

                this.StartActivity(activity);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Creates a map fragment in the googleMap container: hybrid when option is 2, otherwise
        /// normal. GetMapAsync registers this activity to receive OnMapReady.
        /// </summary>
        private void CreateMapFragment(int option)
        {
            try
            {
                GoogleMapOptions mapOptions2 = new GoogleMapOptions()
                   .InvokeMapType(GoogleMap.MapTypeNormal)
                   .InvokeZoomControlsEnabled(true)
                   .InvokeCompassEnabled(true)
                   .InvokeMapToolbarEnabled(true);

                if (option == 2)
                {
                    mapOptions2 = new GoogleMapOptions()

                    .InvokeMapType(GoogleMap.MapTypeHybrid)
                    .InvokeZoomControlsEnabled(true)
                    .InvokeCompassEnabled(true)
                    .InvokeMapToolbarEnabled(true);
                }

                mapFragment = MapFragment.NewInstance(mapOptions2);
                mapFragment.GetMapAsync(this);

                FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                fragTx.Add(Resource.Id.googleMap, mapFragment, "map");
                fragTx.Commit();
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Opens a details dialog for the list item whose _time equals the marker title. Every
        /// matching item opens its own dialog, so duplicate times stack dialogs.
        /// </summary>
        private void _myMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {

            try
            {
                foreach (LT_User_Location_Basic_BO item in this._ulist)
                {
                    if (item._time == e.Marker.Title)
                    {
                        AlertDialog.Builder builder = new AlertDialog.Builder(this);

                        // Inflates with the application context and a null parent; the dialog
                        // itself is built on this activity.
                        LayoutInflater inflater = (LayoutInflater)Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService);
                        View view = inflater.Inflate(Resource.Layout.lt_user_location_tracking_list_item, null);

                        // The list-item layout is reused. Date and user fields are hidden so the
                        // dialog shows only the point's address, battery, speed and time.
                        view.FindViewById<TextView>(Resource.Id.tv_date).Visibility = Android.Views.ViewStates.Gone;
                        view.FindViewById<TextView>(Resource.Id.tv_user_name_day_date).Visibility = Android.Views.ViewStates.Gone;

                        view.FindViewById<TextView>(Resource.Id.tv_user_name).Visibility = Android.Views.ViewStates.Gone;
                        view.FindViewById<TextView>(Resource.Id.tv_user_designation).Visibility = Android.Views.ViewStates.Gone;
                        view.FindViewById<TextView>(Resource.Id.tv_user_department_name).Visibility = Android.Views.ViewStates.Gone;
                        view.FindViewById<TextView>(Resource.Id.tv_user_location_name).Visibility = Android.Views.ViewStates.Gone;

                        view.FindViewById<TextView>(Resource.Id.tv_address).Text = "Address : " + item._add;
                        view.FindViewById<TextView>(Resource.Id.tv_battery_percentage).Text = "Battery Level : " + item._bat + "%";
                        view.FindViewById<TextView>(Resource.Id.tv_speed).Text = "Speed : " + item._spd + " (Km)";
                        view.FindViewById<TextView>(Resource.Id.tv_track_time).Text = "Tracking Time : " + item._time;

                        view.FindViewById<ImageView>(Resource.Id.img_user).Visibility = Android.Views.ViewStates.Gone;

                        builder.SetView(view);
                        builder.Create().Show();
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Attaches the marker handler once the map is available. The catch reports the method name
        /// and error message to the user.
        /// </summary>
        private void Map_Initialization()
        {
            try
            {
                MapReady += (object sender, EventArgs args) =>
                {
                    // Removing before adding keeps exactly one subscription, since OnMapReady can
                    // fire once per GetMapAsync call.
                    _myMap.MarkerClick -= _myMap_MarkerClick;
                    _myMap.MarkerClick += _myMap_MarkerClick;
                };

                // Second request on the fragment created in CreateMapFragment. Its callback comes
                // after the MapReady handler above exists.
                mapFragment.GetMapAsync(this);

            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, System.Reflection.MethodBase.GetCurrentMethod().Name + "," + ex.Message);
            }
        }


        /// <summary>
        /// Map callback: stores the map, then notifies MapReady subscribers.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {


            _myMap = googleMap;

            MapReady?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Alternates the map type. With option 2 the map turns hybrid and option goes to 1;
        /// otherwise it turns normal and option goes to 2. Because option starts at 1, the first
        /// tap sets normal.
        /// </summary>
        private void Btn_location_view_change_Click(object sender, EventArgs e)
        {
            try
            {
                if (option == 2)
                {
                    _myMap.MapType = GoogleMap.MapTypeHybrid;
                    option = 1;
                }
                else
                {
                    _myMap.MapType = GoogleMap.MapTypeNormal;

                    option = 2;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Shows the chosen day's points as an address list, using _op 3 with the same date as both
        /// _fn and _ln.
        /// </summary>
        private void Populate_ListView()
        {
            try
            {
                lout_map.Visibility = Android.Views.ViewStates.Gone;
                lv_curr_user.Visibility = Android.Views.ViewStates.Visible;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();

                    async void taskA()
                    {
                        try
                        {
                            string text = string.Format(this.tv_date.Text.Trim(), "yyyy-MM-dd");

                            LT_User_BO user_info = new LT_User_BO();
                            user_info._id = this._me._uid.ToString();
                            user_info._dept = "0";
                            user_info._loc = "0";
                            user_info._eby = this._user._id;
                            user_info._fn = text;
                            user_info._ln = text;
                            user_info._cc = this._me._cc;
                            user_info._op = 3;

                            this._ulist = new LT_WebService_Access().Get_Lt_User_Location_History_Single(user_info);

                            RunOnUiThread(() =>
                            {
                                try
                                {

                                    if (this._ulist != null)
                                    {
                                        // The adapter is rebuilt on every reply instead of
                                        // updating the old one, so it always matches the new
                                        // _ulist.
                                        adapter_listview = new LT_Adapter_Listview_Address(this, Resource.Layout.lt_user_location_history_list_item, this._ulist, 2);
                                        this.lv_curr_user.Adapter = this.adapter_listview;

                                    }

                                    if (this._ulist.Count == 0)
                                    {
                                        // An empty result shows a toast instead of the dialog used
                                        // by the map view.
                                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                    }

                                    this.lv_curr_user.NestedScrollingEnabled = true;
                                }
                                catch (Exception)
                                { }
                                return;
                            });

                        }
                        catch (Exception)
                        {

                        }

                        prodialog.Dismiss();
                    }

                    new System.Threading.Thread(new System.Threading.ThreadStart(taskA)).Start();
                }
                catch
                {

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the last location with _op 1. If the intent's user has _op 2, it sends _op 2 with
        /// that user's _fn and _st instead.
        /// </summary>
        private void Populate_ListView_Last_Location()
        {
            try
            {

                lout_map.Visibility = Android.Views.ViewStates.Gone;
                lv_curr_user.Visibility = Android.Views.ViewStates.Visible;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

                try
                {
                    prodialog.Show();

                    async void taskA()
                    {
                        try
                        {

                            LT_User_BO user_info = new LT_User_BO();
                            user_info._id = this._me._uid.ToString();
                            user_info._dept = "0";
                            user_info._loc = "0";
                            user_info._eby = this._user._id;
                            user_info._op = 1;
                            user_info._cc = this._me._cc;

                            
                            if (_user._op == 2)
                            {
                                user_info._fn = _user._fn;
                                // The intent user's _st goes into the request's _ln.
                                user_info._ln = _user._st;
                                user_info._op = 2;
                            }

                            this._ulist = new LT_WebService_Access().Get_Lt_User_Location_History_Single(user_info);

                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (this._ulist != null)
                                    {
                                        adapter_listview = new LT_Adapter_Listview_Address(this, Resource.Layout.lt_user_location_history_list_item, this._ulist, 2);
                                        this.lv_curr_user.Adapter = this.adapter_listview;

                                    }

                                    if (this._ulist.Count == 0)
                                    {
                                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                    }

                                    this.lv_curr_user.NestedScrollingEnabled = true;

                                }
                                catch (Exception)
                                { }
                                return;
                            });

                        }
                        catch (Exception)
                        {

                        }

                        // Dismissed from the worker thread once the UI update has been posted.
                        prodialog.Dismiss();
                    }

                    new System.Threading.Thread(new System.Threading.ThreadStart(taskA)).Start();
                }
                catch
                {

                }

            }
            catch (Exception)
            {
            }
        }

    }
}
