/*
 * Shows a list of customers, passed in as JSON, as markers on a Google map and lets the user
 * switch between normal and hybrid map views. OnCreate reads the list, binds the button, adds a
 * map fragment that requests its map asynchronously, and subscribes one handler to MapReady.
 * OnMapReady stores the map in _myMap and raises MapReady. That handler clears the map, adds one
 * marker per customer and centres the camera on the first customer. Each view switch creates a new
 * fragment that calls back into OnMapReady, so every switch redraws the markers on the new map.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Content.PM;

using Newtonsoft.Json;

using Android.App;
using System.Globalization;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using BO;
using System.Collections.Generic;
using Android.Runtime;

using Android.Locations;
using Plugin.Geolocator.Abstractions;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Location_Show_Nearby_Activity : Activity, IOnMapReadyCallback
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private List<BO.LT_Customer_View_BO>_list_customer = new List<BO.LT_Customer_View_BO>();
        /// <summary>
        /// Tracks the current map type for the toggle: 1 means normal and 2 means hybrid. The map
        /// starts as normal.
        /// </summary>
        private int option = 1;
        
        private MapFragment mapFragment;
        public event EventHandler MapReady;
        GoogleMap _myMap;
        private LatLng _location;

        Button btn_full_screen;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // Customers arrive as a JSON array in the "LT_Customer_View_BO" extra. Each item must
            // carry _lat and _lng as numeric strings.
            _list_customer = JsonConvert.DeserializeObject<List<BO.LT_Customer_View_BO>>(Intent.GetStringExtra("LT_Customer_View_BO"));

            SetContentView(Resource.Layout.LT_Customer_Location_Show_Nearby_Activity);
            FindViews();
            HandleEvents();
            Initial_View();

            // mapFragment
            CreateMapFragment();
            // This runs after CreateMapFragment. The map callback comes later, so the handler is
            // already subscribed when OnMapReady raises MapReady.
            Map_Initialization();
            // mapFragment
        }

        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();

                mapFragment = FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);
                btn_full_screen = FindViewById<Button>(Resource.Id.btn_full_screen);
                btn_full_screen.SetBackgroundResource(Resource.Drawable.btn_location_map_type);
                FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();

                // actionbar_title
                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar_lay));
                    TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                    myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.txt_page_title).Text);
                }
                catch (System.Exception )
                {
                }
                // actionbar_title
            }
            catch (System.Exception)
            {
            }
        }
        private void HandleEvents()
        {
            btn_full_screen.Click += Btn_location_view_change_Click;
        }

        private void Initial_View()
        {
        }
        /// <summary>
        /// Flips the map type by building a fresh fragment rather than changing the existing map.
        /// With option at 1, the first click takes the else branch, shows hybrid and sets option to
        /// 2. The next click shows normal and sets it back to 1.
        /// </summary>
        private void Btn_location_view_change_Click(object sender, EventArgs e)
        {
            try
            {
                if (option == 2)
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                     .InvokeMapType((int)Android.Gms.Maps.GoogleMap.MapTypeNormal)
                     .InvokeZoomControlsEnabled(true)
                     .InvokeCompassEnabled(true)
                     .InvokeMapToolbarEnabled(true);


                    mapFragment = MapFragment.NewInstance(mapOptions);
                    // The new fragment reports to OnMapReady, which swaps _myMap and reruns the
                    // MapReady handler, so the markers are drawn again on the new map.
                    mapFragment.GetMapAsync(this);

                    FragmentTransaction fragTx = this.FragmentManager.BeginTransaction();
                    // Replace reuses the same container and the "map" tag, so only one map
                    // fragment stays in the layout.
                    fragTx.Replace(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                    option = 1;
                }
                else
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                     .InvokeMapType((int)Android.Gms.Maps.GoogleMap.MapTypeHybrid)
                     .InvokeZoomControlsEnabled(true)
                     .InvokeCompassEnabled(true)
                     .InvokeMapToolbarEnabled(true);


                    mapFragment = MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);

                    FragmentTransaction fragTx = this.FragmentManager.BeginTransaction();
                    fragTx.Replace(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                    option = 2;
                }
            }
            catch (System.Exception)
            {
            }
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
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                    .InvokeMapType((int)Android.Gms.Maps.GoogleMap.MapTypeNormal)
                    .InvokeZoomControlsEnabled(true)
                    .InvokeCompassEnabled(true)
                    .InvokeMapToolbarEnabled(true);


                    mapFragment = MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);

                    var fragTx = this.FragmentManager.BeginTransaction();
                    // The first fragment is added to the empty container. Later switches replace
                    // it.
                    fragTx.Add(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                }
            }
            catch (System.Exception)
            {
            }
        }
        private void Map_Initialization()
        {
            try
            {
                MapReady += (object sender, EventArgs args) =>
                {
                    try
                    {
                        if (_myMap != null)
                        {
                            // Clearing first keeps markers from being added twice when the handler
                            // runs again after a view switch.
                            _myMap.Clear();

                            // These fallback coordinates are used as the camera centre only when
                            // the customer list is empty.
                            LatLng latLng_main = new LatLng(23.861302, 90.398984);
                            // A single MarkerOptions is reused. AddMarker takes its current
                            // position, title and icon each time, so each customer gets its own
                            // marker.
                            MarkerOptions markerOptions = new MarkerOptions();
                            if (_list_customer.Count > 0)
                            {
                                // The invariant culture makes "23.86" parse with a dot on any
                                // device locale. A bad or missing value throws, and the catch
                                // below swallows it, so markers added up to that point stay and
                                // the camera does not move.
                                latLng_main = new LatLng(double.Parse(_list_customer[0]._lat, System.Globalization.CultureInfo.InvariantCulture), double.Parse(_list_customer[0]._lng, System.Globalization.CultureInfo.InvariantCulture));
                            }

                            LatLng latLng = new LatLng(23.861302, 90.398984);
                            foreach (var _item in _list_customer)
                            {

                                latLng = new LatLng(double.Parse(_item._lat, System.Globalization.CultureInfo.InvariantCulture), double.Parse(_item._lng, System.Globalization.CultureInfo.InvariantCulture));
                                markerOptions.SetPosition(latLng);
                                markerOptions.SetTitle(_item._cnm);
                                markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.LT_M360_Client));
                                _myMap.AddMarker(markerOptions);
                            }

                            // Defining Camera/maps zoom level
                            CameraUpdate zoomUpdate = CameraUpdateFactory.NewLatLngZoom(latLng_main, 13);
                            _myMap.MoveCamera(zoomUpdate);
                            _myMap.AnimateCamera(zoomUpdate);
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                };
            }
            catch (System.Exception)
            {
            }
        }
        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;

            // The null check covers the case where MapReady has no subscriber yet.
            if (MapReady != null)
                MapReady(this, EventArgs.Empty);
        }
    }
}
