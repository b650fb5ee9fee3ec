/*
 * Shows one coordinate, passed in as "lat" and "lng" text extras, as a titled marker on a Google
 * map, and hands a tapped point back to the caller. OnCreate reads the extras and the serialized
 * user, adds a map fragment whose GetMapAsync call leads to OnMapReady, and registers a MapReady
 * handler that clears the map and draws the marker. OnMapReady stores the map, raises MapReady and
 * attaches a tap handler that returns the tapped latitude and longitude with Result.Ok and closes
 * the screen. The full-screen button swaps the fragment between normal and hybrid map types, and
 * each swap goes through OnMapReady again, so the marker is redrawn on each new map.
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
using Android.Views;
using static Java.Util.Concurrent.Flow;
using Newtonsoft.Json;

namespace ERP
{
    [Android.App.Activity(Label = "", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize))]
    public class LT_Location_LatLng_On_Map_Activity : Android.App.Activity, IOnMapReadyCallback
    {
        LT_User_BO _user = new LT_User_BO();
        MapFragment mapFragment;
        GoogleMap _myMap;
        Android.Gms.Maps.Model.LatLng _location;
        Button btn_full_screen;
        /// <summary>
        /// Map type currently shown: 1 for normal, 2 for hybrid. The toggle handler flips it after
        /// each swap.
        /// </summary>
        int option = 1;
        /// <summary>
        /// Raised by OnMapReady once the map object is stored. Map_Initialization subscribes the
        /// marker drawing to it.
        /// </summary>
        public event EventHandler MapReady;
        /// <summary>
        /// The coordinates are kept as text and parsed only when the marker is drawn.
        /// </summary>
        string _lat;
        string _lng;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            _lat = Intent.GetStringExtra("lat");
            _lng = Intent.GetStringExtra("lng");
            // The user arrives as JSON, and only its _nm value is used, as the marker title.
            _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            SetContentView(Resource.Layout.location_activity_pin_history_view);
            FindViews();
            HandleEvents();
            Initial_View();
            // Map_Initialization has to subscribe before OnMapReady runs, because OnMapReady
            // invokes only the MapReady handlers present at that moment. A later subscription
            // would leave the first map without a marker.
            CreateMapFragment();
            Map_Initialization();
        }
        private void FindViews()
        {
            try
            {
                btn_full_screen = FindViewById<Button>(Resource.Id.btn_full_screen);
                btn_full_screen.SetBackgroundResource(Resource.Drawable.full_screen_enable);
                FindViewById<RelativeLayout>(Resource.Id.layout_root).RequestFocus();
                // The field set here is overwritten by CreateMapFragment when it builds the map
                // fragment.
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
                // Each press builds a new MapFragment with the other map type and replaces the one
                // in the map container. The new fragment's GetMapAsync leads to OnMapReady again,
                // so MapReady clears the new map and redraws the marker, and a fresh tap handler
                // is attached to it.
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
        private void MapTypeUpdate()
        {


        }

        private void CreateMapFragment()
        {
            try
            {
                // _myMap is still null at this point in OnCreate, so the first fragment is added
                // here. Later swaps use Replace in the toggle handler instead.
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
                // The handler runs for every map that becomes ready, both the first one and each
                // one created by the toggle.
                MapReady += new EventHandler((object sender, EventArgs args) =>
                {
                    try
                    {
                        if (_myMap != null)
                        {
                            _myMap.Clear();
                            // Parsing with the invariant culture means text such as "23.81" reads
                            // as 23.81 even where the device culture uses a comma as decimal
                            // separator. A missing or malformed value throws, and the catch leaves
                            // the map cleared and empty.
                            Android.Gms.Maps.Model.LatLng _location = new Android.Gms.Maps.Model.LatLng(double.Parse(_lat, CultureInfo.InvariantCulture), double.Parse(_lng, CultureInfo.InvariantCulture));
                            Android.Gms.Maps.Model.MarkerOptions opt = new MarkerOptions();
                            opt.SetPosition(_location);
                            opt.SetTitle(_user._nm);
                            opt.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.marker4));
                            _myMap.AddMarker(opt);
                            // The camera centres on the marker at zoom 15. MoveCamera jumps there,
                            // then AnimateCamera runs the same update.
                            var options = CameraUpdateFactory.NewLatLngZoom(_location, 15);
                            _myMap.MoveCamera(options);
                            _myMap.AnimateCamera(options);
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

            // The delegate is copied to a local before the null check, the usual way to raise an
            // event. With no subscribers, nothing is drawn.
            EventHandler handler = MapReady;
            if (handler != null)
                handler(this, EventArgs.Empty);

            // A tap anywhere on the map ends the screen. The tapped point's latitude and longitude
            // go back as "lat" and "lng" strings with Result.Ok, so the calling activity receives
            // the chosen position in its result.
            _myMap.MapClick += (s, e) =>
            {
                try
                {
                    var d = new Intent(this, typeof(LT_Customer_Entry_Activity));
                    d.PutExtra("lat", e.Point.Latitude.ToString());
                    d.PutExtra("lng", e.Point.Longitude.ToString());
                    this.SetResult(Result.Ok, d);
                    this.Finish();
                }
                catch (System.Exception) { }
            };
        }
    }
}
