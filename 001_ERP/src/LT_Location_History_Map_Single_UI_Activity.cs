/*
 * Shows one tracked user's location history for a chosen date, either as markers joined by a
 * polyline on a Google map or as an address list. The user arrives as JSON in the "LT_User_BO"
 * intent extra, and OnCreate deserializes it first because Initial_View fills the header from it.
 * CreateMapFragment adds a map fragment and Map_Initialization waits for OnMapReady, which stores
 * the GoogleMap and raises MapReady to hook marker clicks. The show button requests data with _op
 * 2 and draws the map; the view button requests with _op 3 and fills the list. Both requests
 * overwrite _ulist, which marker clicks and list clicks then read.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using System.Collections.Generic;
using System;
using System.IO;
using FFImageLoading.Views;
using FFImageLoading;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;

using View = Android.Views.View;
using Android.Runtime;
using Android.Content;
using System.Globalization;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Location_History_Map_Single_UI_Activity : Activity,IOnMapReadyCallback,DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Signed-in user's record, loaded in FindViews. It gives the requester id, _cc and the
        /// starting date.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Tracked user from the intent. Its _id goes into _eby of each request, and its _nm, _dgn,
        /// _dtn and _ln fill the header.
        /// </summary>
        private BO.LT_User_BO _user = new BO.LT_User_BO();
        private LT_Adapter_Listview_Address adapter_listview;
        MapFragment mapFragment;
        /// <summary>
        /// Null until OnMapReady runs; drawing and the marker hook both need it set.
        /// </summary>
        GoogleMap _myMap;
        LatLng _location;
        TextView tv_name, tv_desig, tv_dept, tv_loc, tv_date;
        private int Option = 1;
        Button btn_show, btn_view;
        /// <summary>
        /// Rows from the latest request. Drawing, marker clicks and list clicks all read this same
        /// list.
        /// </summary>
        private List<BO.LT_User_Location_Basic_BO> _ulist = new List<BO.LT_User_Location_Basic_BO>();
        ListView lv_curr_user;
        ImageViewAsync img_user;
        LinearLayout lout_map;

        /// <summary>
        /// Raised from OnMapReady once the map has been stored.
        /// </summary>
        public event EventHandler MapReady;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // Runs before the views are filled, since Initial_View and later requests read _user.
            _user = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            SetContentView(Resource.Layout.lt_location_loc_history_map_single);
            FindViews();
            HandleEvents();
            Initial_View();
            CreateMapFragment();
            Map_Initialization();
        }

        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();

                tv_name = FindViewById<TextView>(Resource.Id.tv_user_name);
                tv_desig = FindViewById<TextView>(Resource.Id.tv_desig);
                tv_dept = FindViewById<TextView>(Resource.Id.tv_dept);
                tv_loc = FindViewById<TextView>(Resource.Id.tv_loc);
                img_user = FindViewById<ImageViewAsync>(Resource.Id.imagev_user);
                tv_date = FindViewById<TextView>(Resource.Id.tv_date);
                btn_show = FindViewById<Button>(Resource.Id.btn_show);
                btn_view = FindViewById<Button>(Resource.Id.btn_view);

                // CreateMapFragment later replaces this lookup with the fragment it builds,
                // because _myMap is still null at that point.
                mapFragment = FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);

                lv_curr_user = FindViewById<ListView>(Resource.Id.lv_curr_user);
                // The list starts hidden; the map and the list take turns being visible.
                lv_curr_user.Visibility = ViewStates.Gone;

                lout_map = FindViewById<LinearLayout>(Resource.Id.lout_map);

                FindViewById<RelativeLayout>(Resource.Id.rlout_main).RequestFocus();

                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.action_bar)); 
                    TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                    string text = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.textView_title).Text);
                }
                catch (Exception ex)
                {
                }


            }
            catch (Exception ex){}            
        }

        private void HandleEvents()
        {
            try {
                tv_date.Click += (sender, e) => { ShowDatePickerDialog(); };

                btn_show.Click += Btn_show_Click;
                btn_view.Click += Btn_View_Click;

                lv_curr_user.ItemClick += Lv_curr_user_ItemClick;

            }
            catch (Exception ex){}
        }

        private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try {

                BO.LT_User_BO bo = new BO.LT_User_BO();
                // Only these five fields of the tracked user are copied into the object sent to
                // the next screen.
                bo._id = _user._id;
                bo._nm = _user._nm;
                bo._dtn = _user._dtn;
                bo._dgn = _user._dgn;
                bo._ln = _user._ln;

                Intent intent = new Intent(this, typeof(LT_Location_From_LatLng_Activity));
                intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(bo));
                // e.Position indexes _ulist directly, which lines up because Populate_ListView
                // built the adapter from that same list.
                intent.PutExtra("lat", _ulist[e.Position]._lat); 
                intent.PutExtra("lng", _ulist[e.Position]._lng); 
                StartActivity(intent);
            }
            catch (Exception ex){}
        }

        private void Initial_View()
        {
            try {

                tv_name.Text = _user._nm;
                tv_desig.Text = _user._dgn;
                tv_dept.Text = _user._dtn;
                tv_loc.Text = _user._ln;

                // Photo URL is built from the tracked user's id and the signed-in user's _cc.
                string img_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_user._id,_me._cc);
                new ImageHelper().Load_Image(img_url,img_user);

                tv_date.Text = _me._login_date;
            } catch (Exception ex){}            
        }

        private void Btn_View_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            Draw_Polylines();
        }

        private void ShowDatePickerDialog()
        {
            DatePickerFragment dialog;

            if (tv_date.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                // The text is parsed in the current culture, which matches the short date format
                // OnDateSet writes.
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_date.Text), this);
            }
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // monthOfYear is zero-based, so 11 becomes month 12 (December).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            // "d" is the current culture's short date pattern.
            tv_date.Text = selectedDate.ToString("d");
        }

        private void Draw_Polylines()
        {
            try { 

                lout_map.Visibility = ViewStates.Visible;
                lv_curr_user.Visibility = ViewStates.Gone;

                // Both bounds come from the same date text, so the request covers one day.
                DateTime fr_dt = new DateTime();
                DateTime to_dt = new DateTime();
                fr_dt = Convert.ToDateTime(string.Format(tv_date.Text.Trim(), "yyyy-MM-dd")) ;
                to_dt = Convert.ToDateTime(string.Format(tv_date.Text.Trim(), "yyyy-MM-dd")) ;

                if (fr_dt.Subtract(to_dt).TotalMinutes > 0)
                {
                    new MyMessageForm().Information_Message(this, "To Time cannot less than From time. Please enter valid time."); 
                    return;
                }
                
                try
                {
                    // Clearing removes the markers and line from a previous draw before new ones
                    // are added.
                    if (_myMap != null) { _myMap.Clear(); }

                    BO.LT_User_BO bo = new BO.LT_User_BO();
                    bo._id = _me._uid.ToString();
                    // "0" is sent for department and location; _eby names the tracked user.
                    bo._dept = "0";
                    bo._loc = "0";
                    bo._eby = _user._id;
                    // hh:mm tt is 12-hour time with AM/PM, so a date parsed without a time prints
                    // as 12:00 AM.
                    bo._fn = fr_dt.ToString("yyyy-MM-dd hh:mm tt ");
                    bo._ln = to_dt.ToString("yyyy-MM-dd hh:mm tt");
                    bo._cc = _me._cc;
                    // The same service call is used with _op 2 here and _op 3 in
                    // Populate_ListView.
                    bo._op = 2;
                    _ulist = new LT_WebService_Access().Get_Lt_User_Location_History_Single(bo);

                    // An empty result shows a message but execution continues: no markers are
                    // added, and the camera moves to the starting coordinate below.
                    if (_ulist.Count == 0) { new MyMessageForm().Information_Message(this, "No Record Found."); }



                    MarkerOptions markerOptions;
                    // Starting camera target, which is kept only when _ulist is empty.
                    LatLng latlng = new LatLng(23.861302, 90.398984); 

                    var builder = new PolylineOptions().InvokeWidth(10).InvokeColor(Color.OrangeRed).Geodesic(true);
                    int val = 1, rowCount = _ulist.Count;
                    foreach (BO.LT_User_Location_Basic_BO lbo in _ulist) {
                        // InvariantCulture makes "1.5" parse with a dot separator whatever the
                        // device locale.
                        latlng = new LatLng(double.Parse(lbo._lat,System.Globalization.CultureInfo.InvariantCulture), double.Parse(lbo._lng, System.Globalization.CultureInfo.InvariantCulture));
                        builder.Add(latlng);

                        markerOptions = new MarkerOptions();
                        markerOptions.SetPosition(latlng);
                        markerOptions.SetTitle(lbo._time);
                        markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_marker));
                        // The first point is red, the last is purple and the rest use the default
                        // icon. With a single point both checks pass, and purple wins because it
                        // is set last.
                        if (val == 1) { markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_icon_red)); }
                        if (val == rowCount) { markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_icon_purple)); }
                        // Needs _myMap from OnMapReady; while it is still null this call throws
                        // and the inner catch ends the drawing.
                        _myMap.AddMarker(markerOptions);

                        val += 1;
                    }
                    // The polyline joins the points in the order the service returned them.
                    _myMap.AddPolyline(builder);

                    // The camera targets the last point at zoom 14; MoveCamera jumps there, then
                    // AnimateCamera runs the same update.
                    var cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latlng, 14);
                    _myMap.MoveCamera(cameraUpdate);
                    _myMap.AnimateCamera(cameraUpdate);
                }
                catch (Exception ex) { }
                
            }
            catch (Exception ex) { }
            
        }
        void MapTypeUpdate()
        {
        }

        /// <summary>
        /// Builds a map fragment with the normal map type, zoom controls, compass and toolbar, adds
        /// it to the map container and requests the map. It is skipped once a map is held.
        /// </summary>
        private void CreateMapFragment()
        {         
            try {
                if (_myMap == null)
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                        .InvokeMapType(GoogleMap.MapTypeNormal)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                    .InvokeMapToolbarEnabled(true);

                    mapFragment = MapFragment.NewInstance(mapOptions);
                    // The map callback goes to this activity's OnMapReady.
                    mapFragment.GetMapAsync(this);

                    FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                    fragTx.Add(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                }
            }catch(Exception ex){}
        }
        /// <summary>
        /// Matches rows whose _time equals the marker title, which Draw_Polylines set from _time,
        /// and shows a dialog for each match. Rows sharing one time therefore open several dialogs.
        /// </summary>
        private void _myMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            try {
                foreach (BO.LT_User_Location_Basic_BO lbo in _ulist) { 
                    if (lbo._time == e.Marker.Title) {
                        AlertDialog.Builder builder = new AlertDialog.Builder(this);

                        // Reuses the alert_user_info layout: the user fields and photo are hidden,
                        // and four text views are relabelled with this row's address, battery,
                        // speed and time.
                        View viewInflated = (Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.alert_user_info, null);

                        viewInflated.FindViewById<TextView>(Resource.Id.tv_user_no).Visibility = ViewStates.Gone;
                        viewInflated.FindViewById<TextView>(Resource.Id.tv_user_id).Visibility = ViewStates.Gone;

                        viewInflated.FindViewById<TextView>(Resource.Id.tv_user_name).Visibility = ViewStates.Gone;
                        viewInflated.FindViewById<TextView>(Resource.Id.tv_desig).Visibility = ViewStates.Gone;
                        viewInflated.FindViewById<TextView>(Resource.Id.tv_dept).Visibility = ViewStates.Gone;
                        viewInflated.FindViewById<TextView>(Resource.Id.tv_loc).Visibility = ViewStates.Gone;

                        viewInflated.FindViewById<TextView>(Resource.Id.tv_cat).Text = "Address : " + lbo._add;
                        viewInflated.FindViewById<TextView>(Resource.Id.tv_batt).Text = "Battery Level : " + lbo._bat + "%";
                        viewInflated.FindViewById<TextView>(Resource.Id.tv_skybee_id).Text = "Speed : " + lbo._spd  + " (Km)";
                        viewInflated.FindViewById<TextView>(Resource.Id.tv_nid_no).Text = "Tracking Time : " + lbo._time;

                        viewInflated.FindViewById<ImageView>(Resource.Id.imagev_user).Visibility = ViewStates.Gone;

                        builder.SetView(viewInflated);
                        builder.Create().Show();
                    }
                }
            }
            catch (Exception ex){}            
        }

        /// <summary>
        /// Subscribes the MapReady handler before requesting the map, so the ready callback finds
        /// it.
        /// </summary>
        private void Map_Initialization()
        {
            try {
                MapReady += (sender, args) => {
                    // Removing before adding keeps a single handler when OnMapReady runs more than
                    // once, since GetMapAsync is called both here and in CreateMapFragment.
                    _myMap.MarkerClick -= _myMap_MarkerClick;
                    _myMap.MarkerClick += _myMap_MarkerClick;                    
                };

                mapFragment.GetMapAsync(this);
            }catch(Exception ex) {
                // A failure here is shown to the user with the method name and exception message.
                new MyMessageForm().Information_Message(this, System.Reflection.MethodBase.GetCurrentMethod().Name + "," + ex.Message);
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;
            // The event is raised only when a handler is subscribed.
            if ((MapReady != null)){ MapReady(this, EventArgs.Empty);}
        }

        /// <summary>
        /// Sends the same request as Draw_Polylines with _op 3 and shows the rows as a list instead
        /// of on the map.
        /// </summary>
        private void Populate_ListView()
        {
            try {

                lout_map.Visibility = ViewStates.Gone;
                lv_curr_user.Visibility = ViewStates.Visible;

                DateTime fr_dt = new DateTime();
                DateTime to_dt = new DateTime();
                fr_dt = Convert.ToDateTime(string.Format(tv_date.Text.Trim(), "yyyy-MM-dd"));
                to_dt = Convert.ToDateTime(string.Format(tv_date.Text.Trim(), "yyyy-MM-dd"));

                if (fr_dt.Subtract(to_dt).TotalMinutes > 0)
                {
                    new MyMessageForm().Information_Message(this, "To Time cannot less than From time. Please enter valid time.");
                    return;
                }

                BO.LT_User_BO bo = new BO.LT_User_BO();
                bo._id = _me._uid.ToString();
                bo._dept = "0";
                bo._loc = "0";
                bo._eby = _user._id;
                bo._fn = fr_dt.ToString("yyyy-MM-dd hh:mm tt ");
                bo._ln = to_dt.ToString("yyyy-MM-dd hh:mm tt");
                bo._cc = _me._cc;
                bo._op = 3;
                _ulist = new LT_WebService_Access().Get_Lt_User_Location_History_Single(bo);

                // A null result shows a message; an empty list still gets an adapter and simply
                // shows no rows.
                if (_ulist != null) {
                    adapter_listview = new LT_Adapter_Listview_Address(this, Resource.Layout.lt_location_loc_history_map_single_cell, _ulist,2);
                    lv_curr_user.Adapter = adapter_listview;
                }
                else {
                    new MyMessageForm().Information_Message(this, "No Record Found.");
                }
                lv_curr_user.NestedScrollingEnabled = true;
            } catch (Exception ex){}            
        }
    }
}
