/*
 * Shows one customer's position on a Google map, with a marker carrying the customer's name and
 * downloaded image. The customer arrives as JSON in the launching intent, and OnCreate adds a map
 * fragment and subscribes a drawing handler to MapReady. Each fragment asks for its map with
 * GetMapAsync(this), so OnMapReady stores the map in _myMap and raises MapReady, and the handler
 * then clears the map, adds the marker and moves the camera. The toggle button swaps in a new
 * fragment of the other map type, which goes through the same ready-and-redraw path.
 */
using System;
using System.Net;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Xamarin.Essentials;

namespace ERP
{
    /// <summary>
    /// Declaring orientation and screen-size changes as handled keeps Android from recreating the
    /// activity on rotation, so the fragment and the single MapReady subscription stay in place.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Location_OnMap_Activity : Activity, Android.Gms.Maps.IOnMapReadyCallback
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private Android.Gms.Maps.MapFragment mapFragment;
        private Android.Gms.Maps.GoogleMap _myMap;
        private Android.Gms.Maps.Model.LatLng _location;
        private BO.LT_Customer_BO _cust_bo = new BO.LT_Customer_BO();
        /// <summary>
        /// Raised by OnMapReady once _myMap is set; Map_Initialization attaches the handler that
        /// does all the drawing.
        /// </summary>
        public event EventHandler MapReady;

        private Button btn_full_screen;
        /// <summary>
        /// Current map type: 1 for normal, 2 for hybrid. It starts at 1 to match the normal-type
        /// fragment that CreateMapFragment adds.
        /// </summary>
        private int option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            //-- Remove Top Bar --
            this.ActionBar.Hide();

            // The customer must be passed under the "LT_Customer_BO" extra; its _lat, _lng, _cnm
            // and _ref fields drive the marker drawn later.
            _cust_bo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Customer_BO>(Intent.GetStringExtra("LT_Customer_BO"));

            //-- Show Page UI --
            SetContentView(Resource.Layout.lt_customer_location_onmap);

            //-- Find Controls --
            FindViews();

            //-- Handle Events ---
            HandleEvents();

            //-- Initial View
            Initial_View();

            //-- Create Map Fragment ---
            CreateMapFragment();
            // Subscribing after CreateMapFragment still catches the first map, because GetMapAsync
            // reports back on the main thread, which can't run OnMapReady until OnCreate has
            // returned.
            Map_Initialization();
        }

        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();

                mapFragment = FragmentManager.FindFragmentById<Android.Gms.Maps.MapFragment>(Resource.Id.map);
                btn_full_screen = this.FindViewById<Button>(Resource.Id.btn_full_screen);
                btn_full_screen.SetBackgroundResource(Resource.Drawable.satelite_special_dark);
                FindViewById<RelativeLayout>(Resource.Id.fixFocus).RequestFocus();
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

        /// <summary>
        /// Map type is fixed when the fragment is created through GoogleMapOptions, so the whole
        /// fragment in Resource.Id.map is replaced. Trace: option starts at 1, so the first tap
        /// builds a hybrid fragment and sets option to 2, and the next tap builds a normal one and
        /// sets it back to 1. The new fragment's OnMapReady raises MapReady again, so the marker is
        /// redrawn on the new map.
        /// </summary>
        private void Btn_location_view_change_Click(object sender, EventArgs e)
        {
            try
            {
                if (option == 2)
                {
                    //-- Setup MapFragment ---
                    Android.Gms.Maps.GoogleMapOptions mapOptions = new Android.Gms.Maps.GoogleMapOptions()
                        .InvokeMapType(Android.Gms.Maps.GoogleMap.MapTypeNormal)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                        .InvokeMapToolbarEnabled(true);

                    mapFragment = Android.Gms.Maps.MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);

                    Android.App.FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                    // Replace removes the current map fragment from the container, unlike the Add
                    // in CreateMapFragment, so only one map is shown.
                    fragTx.Replace(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();

                    option = 1;
                }
                else
                {
                    //-- Setup MapFragment ---
                    Android.Gms.Maps.GoogleMapOptions mapOptions = new Android.Gms.Maps.GoogleMapOptions()
                        .InvokeMapType(Android.Gms.Maps.GoogleMap.MapTypeHybrid)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                        .InvokeMapToolbarEnabled(true);

                    mapFragment = Android.Gms.Maps.MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);

                    Android.App.FragmentTransaction fragTx = FragmentManager.BeginTransaction();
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

        /// <summary>
        /// Builds the first fragment only while no map has been received, adding it to the
        /// container under the tag "map".
        /// </summary>
        private void CreateMapFragment()
        {
            try
            {
                if (_myMap == null)
                {
                    //-- Setup MapFragment ---
                    Android.Gms.Maps.GoogleMapOptions mapOptions = new Android.Gms.Maps.GoogleMapOptions()
                        .InvokeMapType(Android.Gms.Maps.GoogleMap.MapTypeNormal)
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                        .InvokeMapToolbarEnabled(true);

                    mapFragment = Android.Gms.Maps.MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);

                    Android.App.FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                    fragTx.Add(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Nothing is drawn until OnMapReady fires, and each later ready map (one per toggle) runs
        /// the same redraw.
        /// </summary>
        private void Map_Initialization()
        {
            try
            {
                //-- Initial MapFragment --
                MapReady += async (sender, args) =>
                {
                    try
                    {
                        if (_myMap != null)
                        {
                            //-- Clear Map --
                            _myMap.Clear();

                            //-- Set Customer Location --
                            Android.Gms.Maps.Model.LatLng _myLocation = new Android.Gms.Maps.Model.LatLng(Double.Parse(_cust_bo._lat, System.Globalization.CultureInfo.InvariantCulture), Double.Parse(_cust_bo._lng, System.Globalization.CultureInfo.InvariantCulture));

                            Android.Gms.Maps.Model.MarkerOptions markerOpt1 = new Android.Gms.Maps.Model.MarkerOptions();
                            markerOpt1.SetPosition(_myLocation);
                            markerOpt1.SetTitle(_cust_bo._cnm);

                            // The handler awaits this image before it adds the marker, so the
                            // marker appears only after the download finishes or fails.
                            string _image_url = new MyCommon_BLL().Get_Customer_Image_URL(_cust_bo._ref);
                            Bitmap img = null;

                            try
                            {
                                using (WebClient webClient = new WebClient())
                                {
                                    byte[] data = await webClient.DownloadDataTaskAsync(new Uri(_image_url));

                                    // An empty response falls back to the user drawable. If the
                                    // download or decode throws, the empty catch leaves the marker
                                    // with the default map pin.
                                    if (data != null && data.Length > 0)
                                    {
                                        img = BitmapFactory.DecodeByteArray(data, 0, data.Length);
                                        markerOpt1.SetIcon(Android.Gms.Maps.Model.BitmapDescriptorFactory.FromBitmap(img));
                                    }
                                    else
                                    {
                                        markerOpt1.SetIcon(Android.Gms.Maps.Model.BitmapDescriptorFactory.FromResource(Resource.Drawable.user));
                                    }
                                }
                            }
                            catch
                            {
                            }

                            //-- Add Customer MarkerOptions ---
                            _myMap.AddMarker(markerOpt1);

                            //-- Moving Camera to customer location --
                            Android.Gms.Maps.CameraUpdate cameraUpdate = Android.Gms.Maps.CameraUpdateFactory.NewLatLngZoom(_myLocation, 15f);
                            // Zoom 15 gives a street-level view centred on the customer; the
                            // camera jumps there, and the animate call then targets the same
                            // position.
                            _myMap.MoveCamera(cameraUpdate);

                            //-- Animate Camera --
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
        /// GetMapAsync callback; the map is stored before MapReady is raised so that the handler
        /// draws on the map of the fragment that just became ready.
        /// </summary>
        public void OnMapReady(Android.Gms.Maps.GoogleMap googleMap)
        {
            _myMap = googleMap;
            MapReady?.Invoke(this, EventArgs.Empty);
        }
    }
}
