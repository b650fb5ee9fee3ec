/*
 * Draws one user's location history on a Google map as a polyline, with a marker for each recorded
 * point. OnCreate reads the viewed user from a JSON extra, FindViews loads the signed-in user's
 * own record from the local database, and a map fragment is added whose GetMapAsync call leads to
 * OnMapReady. OnMapReady stores the map and raises MapReady, whose handler calls Draw_Polylines to
 * fetch the history from the web service and draw it. The full-screen button swaps the fragment
 * between normal and hybrid map types. Each new fragment goes through OnMapReady again, so the
 * history is fetched and drawn anew on every swap.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using ERP;
using BO;
using System.Globalization;
using System.Drawing;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using ERP;
using System.Collections.Generic;
using Android.Views;
using static Java.Util.Concurrent.Flow;
using Newtonsoft.Json;

namespace ERP
{
    [Android.App.Activity(Label = "", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize))]
    public class LT_Location_PinHistory_On_Map_Activity : Android.App.Activity, IOnMapReadyCallback
    {
        /// <summary>
        /// The signed-in user's own record. Its id and company code go into the history request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// The user whose history is shown, passed in as JSON under "LT_User_BO".
        /// </summary>
        LT_User_BO _user = new LT_User_BO();
        MapFragment mapFragment;
        GoogleMap _myMap;
        Android.Gms.Maps.Model.LatLng _location;
        Button btn_full_screen;
        /// <summary>
        /// 1 while the normal map is shown, 2 while the hybrid map is shown.
        /// </summary>
        int option = 1;
        public event EventHandler MapReady;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            SetContentView(Resource.Layout.location_activity_pin_history_view);
            FindViews();
            HandleEvents();
            Initial_View();
            CreateMapFragment();
            // OnMapReady invokes only the MapReady handlers present when it runs, so this
            // subscription must be in place before the map becomes ready.
            Map_Initialization();
        }
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                btn_full_screen = FindViewById<Button>(Resource.Id.btn_full_screen);
                btn_full_screen.SetBackgroundResource(Resource.Drawable.full_screen_enable);
                FindViewById<RelativeLayout>(Resource.Id.layout_root).RequestFocus();
                mapFragment = FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);
            }
            catch (System.Exception) { }
        }
        private void HandleEvents()
        {
            btn_full_screen.Click += Btn_location_view_change_Click;
        }
        private void Initial_View()
        {

        }
        private void Btn_location_view_change_Click(object sender, EventArgs e)
        {
            try
            {
                // Each press replaces the fragment in the map container with a new one of the
                // other map type. Its GetMapAsync call leads back to OnMapReady, which triggers a
                // fresh history request and redraw.
                if (option == 2)
                {
                    GoogleMapOptions myoption = new GoogleMapOptions()
                        .InvokeMapType(GoogleMap.MapTypeNormal)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                        .InvokeMapToolbarEnabled(true);
                    mapFragment = MapFragment.NewInstance(myoption);
                    mapFragment.GetMapAsync(this);
                    FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                    fragTx.Replace(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                    option = 1;
                }
                else
                {
                    GoogleMapOptions myoption = new GoogleMapOptions()
                        .InvokeMapType(GoogleMap.MapTypeHybrid)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                        .InvokeMapToolbarEnabled(true);
                    mapFragment = MapFragment.NewInstance(myoption);
                    mapFragment.GetMapAsync(this);
                    FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                    fragTx.Replace(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                    option = 2;
                }
            }
            catch (System.Exception) { }
        }
        /// <summary>
        /// Called from the MapReady handler after that handler has checked the map. With a null
        /// map, the first AddMarker or AddPolyline would throw into the catch and nothing would be
        /// drawn.
        /// </summary>
        private void Draw_Polylines()
        {
            try
            {
                if (_myMap != null)
                {
                    _myMap.Clear();
                }
                // In the request, _id carries the signed-in user's id, _eby carries the viewed
                // user's id, and _op is set to 2.
                LT_User_BO _LT_User_BO = new LT_User_BO();
                _LT_User_BO._id = _me._uid.ToString();
                _LT_User_BO._dept = "0";
                _LT_User_BO._loc = "0";
                _LT_User_BO._eby = _user._id;
                _LT_User_BO._fn = _user._fn;
                _LT_User_BO._ln = _user._fn;
                _LT_User_BO._cc = _me._cc;
                _LT_User_BO._op = 2;
                List<LT_User_Location_Basic_BO> _List = new List<LT_User_Location_Basic_BO>();
                // A null result throws at Count, and the catch leaves the map cleared. An empty
                // list shows "No Record Found." and still adds an empty polyline and moves the
                // camera to the starting coordinate below.
                _List = new LT_WebService_Access().Get_Lt_User_Location_History_Single(_LT_User_BO);
                if (_List.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "No Record Found.");
                }

                Android.Gms.Maps.Model.MarkerOptions opt;
                // This starting camera target is kept only when the list is empty. Otherwise the
                // loop overwrites it with each point in turn, ending on the last one.
                Android.Gms.Maps.Model.LatLng _location = new Android.Gms.Maps.Model.LatLng(23.861302, 90.398984); ;
                PolylineOptions polyOption = new PolylineOptions()
                    .InvokeWidth(10)
                    .InvokeColor(Android.Graphics.Color.OrangeRed.ToArgb())
                    .Geodesic(true);
                // count is 1-based so it can be compared with MaxCount to spot the last point.
                int count = 1;
                int MaxCount = _List.Count;
                foreach (LT_User_Location_Basic_BO item in _List)
                {
                    // Points are parsed with the invariant culture, so "23.81" reads as 23.81
                    // whatever the device culture. A malformed point throws and stops the loop, so
                    // later points, the polyline and the camera move are not drawn.
                    _location = new Android.Gms.Maps.Model.LatLng(double.Parse(item._lat, CultureInfo.InvariantCulture), double.Parse(item._lng, CultureInfo.InvariantCulture));
                    polyOption.Add(_location);
                    opt = new MarkerOptions();
                    opt.SetPosition(_location);
                    opt.SetTitle(item._time + ", Address : " + item._add);
                    // Icons are chosen by position: green for the first point, blue for the last
                    // and pink for the rest. With three points they come out green, pink, blue.
                    // With a single point the green icon is replaced by blue, because count equals
                    // both 1 and MaxCount.
                    opt.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_dot_pink));
                    if (count == 1)
                    {
                        opt.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_dot_green));
                    }
                    if (count == MaxCount)
                    {
                        opt.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_dot_blue));
                    }
                    _myMap.AddMarker(opt);
                    count = count + 1;
                }
                // The polyline is added after the loop, so it joins every point in list order.
                _myMap.AddPolyline(polyOption);
                //chang the camera
                var cameraOption = CameraUpdateFactory.NewLatLngZoom(_location, 14);
                // The camera centres on the last point drawn at zoom 14. MoveCamera jumps there,
                // then AnimateCamera runs the same update.
                _myMap.MoveCamera(cameraOption);
                _myMap.AnimateCamera(cameraOption);
            }
            catch (System.Exception) { }
        }
        private void MapTypeUpdate()
        {


        }
        private void CreateMapFragment()
        {
            try
            {
                if (_myMap == null)
                {
                    GoogleMapOptions myoption = new GoogleMapOptions()
                        .InvokeMapType(GoogleMap.MapTypeNormal)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                        .InvokeMapToolbarEnabled(true);

                    mapFragment = MapFragment.NewInstance(myoption);
                    mapFragment.GetMapAsync(this);
                    FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                    fragTx.Add(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                }
            }
            catch (System.Exception) { }
        }
        private void Map_Initialization()
        {
            try
            {
                // Runs on every map that becomes ready, both the first and each one the toggle
                // creates, so every swap repeats the web request.
                MapReady += new EventHandler((object sender, EventArgs args) =>
                {
                    try
                    {
                        if (_myMap != null)
                        {
                            _myMap.Clear();
                            Draw_Polylines();
                        }
                    }
                    catch (System.Exception) { }
                });
            }
            catch (System.Exception) { }
        }
        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;

            // With no subscribers, nothing is drawn.
            EventHandler handler = MapReady;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
