/*
 * Shows one user's position on a map. The latitude, longitude and a JSON user record come from the
 * launching intent. A map fragment is added at start. When the map is ready, the MapReady event
 * handler places a marker with the user's downloaded photo and zooms to it. The button switches
 * between normal and hybrid map types by replacing the fragment. Each new fragment calls
 * GetMapAsync again, so OnMapReady fires again and the marker is redrawn on the new map.
 */
using Android.App;
using Android.OS;
using System;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using System.Net;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Location_From_LatLng_Activity : Android.App.Activity, Android.Gms.Maps.IOnMapReadyCallback
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        BO.LT_User_BO _user = new BO.LT_User_BO();

        MapFragment mapFragment = null;
        GoogleMap _myMap;
        LatLng _location;
        public event EventHandler MapReady;

        Android.Widget.Button btn_full_screen;
        /// <summary>
        /// Current map type: 1 is normal and 2 is hybrid; the button handler reads it to pick the
        /// other type.
        /// </summary>
        int option = 1;
        string _lat = "";
        string _lng = "";
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // Both values stay as strings until the map is ready and are parsed there; a missing
            // extra makes that parse fail and no marker is drawn.
            _lat = Intent.GetStringExtra("lat");
            _lng = Intent.GetStringExtra("lng");
            _user = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            SetContentView(Resource.Layout.layout_lt_location_from_latlng);
            FindViews();
            HandleEvents();
            Initial_View();
            CreateMapFragment();
            // Subscribing after the fragment is created still works, because the fragment
            // transaction commits asynchronously and OnMapReady comes later.
            Map_Initialization();
        }
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                mapFragment = FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);
                btn_full_screen = FindViewById<Android.Widget.Button>(Resource.Id.btn_mp_lt_full_screen_active);
                btn_full_screen.SetBackgroundResource(Resource.Drawable.lt_map_is_satellite);
                Android.Widget.RelativeLayout lyt_rajpara = (Android.Widget.RelativeLayout)FindViewById(Resource.Id.l1);
                lyt_rajpara.RequestFocus();
            }
            catch (Exception ex)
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
        private void Btn_location_view_change_Click(object sender, EventArgs e)
        {
            try
            {
                // Each press builds a new fragment of the other type and puts it in place of the
                // current one, so the first press switches to hybrid and the next back to normal.
                if(option==2)
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions().InvokeMapType(GoogleMap.MapTypeNormal)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true).InvokeMapToolbarEnabled(true);
                    mapFragment = MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);
                    var fragTx = FragmentManager.BeginTransaction();
                    // Replace is used because a map fragment is already in the container from
                    // CreateMapFragment.
                    fragTx.Replace(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                    option = 1;
                }
                else
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions().InvokeMapType(GoogleMap.MapTypeHybrid)
                    .InvokeZoomControlsEnabled(true)
                    .InvokeCompassEnabled(true).InvokeMapToolbarEnabled(true);
                    mapFragment = MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);
                    var fragTx = FragmentManager.BeginTransaction();
                    fragTx.Replace(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                    option = 2;
                }
            }
            catch (Exception ex)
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
                // During OnCreate _myMap is still null, so a normal-type fragment is always added
                // on first creation.
                if (_myMap == null)
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions().InvokeMapType(GoogleMap.MapTypeNormal)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true).InvokeMapToolbarEnabled(true);
                    mapFragment = MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);
                    var fragTx = FragmentManager.BeginTransaction();
                    fragTx.Add(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void Map_Initialization()
        {
            try
            {
                // Runs on every OnMapReady, including after each type switch; Clear removes the
                // markers before the one marker is drawn again.
                MapReady += async (object sender, EventArgs args) =>
                {
                    try
                    {
                        if (_myMap != null)
                        {
                            _myMap.Clear();
                            // InvariantCulture makes a dot-decimal string such as "23.5" parse the
                            // same on any device locale.
                            LatLng latLng = new LatLng(Double.Parse(_lat, System.Globalization.CultureInfo.InvariantCulture), Double.Parse(_lng, System.Globalization.CultureInfo.InvariantCulture));
                            MarkerOptions markerOpt1 = new MarkerOptions();
                            markerOpt1.SetPosition(latLng);
                            markerOpt1.SetTitle(_user._nm);
                            string surl = new MyCommon_BLL().Get_User_Image_URL_UserId(_user._id, _me._cc);
                            Android.Graphics.Bitmap imgBitmap = null;
                            try
                            {
                                using (var webClient = new WebClient())
                                {
                                    byte[] imgBytes = await webClient.DownloadDataTaskAsync(new System.Uri(surl));
                                    // An empty download uses the default person drawable; if the
                                    // download throws, no icon is set and the marker keeps the
                                    // map's default pin.
                                    if (imgBytes != null && imgBytes.Length > 0)
                                    {
                                        imgBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imgBytes, 0, imgBytes.Length);
                                        markerOpt1.SetIcon(BitmapDescriptorFactory.FromBitmap(imgBitmap));
                                    }
                                    else
                                        markerOpt1.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.approval_person_image));
                                }
                            }
                            catch
                            { }
                            _myMap.AddMarker(markerOpt1);
                            // Zoom 15 centres closely on the point; MoveCamera places it at once
                            // and AnimateCamera then runs the same update.
                            CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, 15);
                            _myMap.MoveCamera(cameraUpdate);
                            _myMap.AnimateCamera(cameraUpdate);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Stores the map before raising MapReady, since the handler does nothing while _myMap is
        /// null.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;
            if (MapReady != null)
                MapReady(this, EventArgs.Empty);
        }
    }
}
