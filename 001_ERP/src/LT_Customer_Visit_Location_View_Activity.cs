/*
 * Shows one customer visit on a Google map: an orange marker at the customer coordinates, an
 * orange-red line to the visit coordinates, and a marker at the visit point that uses the user's
 * downloaded photo. OnCreate reads four coordinate strings and the user JSON from the intent, adds
 * a map fragment and subscribes an async drawing handler to MapReady. OnMapReady stores the map
 * and raises MapReady, so drawing starts whenever a fragment's map becomes ready. The button
 * replaces the fragment with one of the other map type, and everything is redrawn on the new map.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Net;

namespace ERP
{
    /// <summary>
    /// Handling orientation and screen-size changes here means rotation keeps this instance, its
    /// map and the option value.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_Location_View_Activity : Activity, IOnMapReadyCallback
    {
        #region Global_Variables
        /// <summary>
        /// Access record from the local database; its _cc is part of the photo URL.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        BO.LT_User_BO _user = new BO.LT_User_BO();
        MapFragment mapFragment;
        GoogleMap _myMap;


        private LatLng _location;
        private Button btn_full_screen;
        /// <summary>
        /// Current map type: 1 is normal, 2 is satellite.
        /// </summary>
        private int option = 1;

        /// <summary>
        /// Customer (c) and visit (v) coordinates as strings from the intent; they are parsed with
        /// the invariant culture, so they need a '.' decimal separator, as in "12.5".
        /// </summary>
        string _clat, _clng, _vlat, _vlng;

        #endregion Global_Variables

        public event EventHandler MapReady;

        protected override void OnCreate(Bundle bundle)
        {
            // Any exception during setup, including a missing or malformed user extra, is caught
            // here, and the steps after the failing one do not run.
            try
            {
                base.OnCreate(bundle);

                ActionBar.Hide();
                _clat = Intent.GetStringExtra("clat");
                _clng = Intent.GetStringExtra("clng");
                _vlat = Intent.GetStringExtra("vlat");
                _vlng = Intent.GetStringExtra("vlng");
                _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));

                // Set to whole screen view
                SetContentView(Resource.Layout.LT_Auto_Visit_Path_Fullscreen_Map_Layout);
                // FindViews must precede HandleEvents, which uses the button it finds;
                // Map_Initialization only subscribes, so drawing waits for the map from
                // CreateMapFragment.
                FindViews();
                HandleEvents();
                Initial_View();
                CreateMapFragment();
                Map_Initialization();
            }
            catch (Exception ex)
            {

            }

        }

        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                mapFragment = (MapFragment)FragmentManager.FindFragmentById(Resource.Id.map);
                btn_full_screen = FindViewById<Button>(Resource.Id.btn_fullscreen);
                btn_full_screen.SetBackgroundResource(Resource.Drawable.icon_full_screen_mode);
                FindViewById<RelativeLayout>(Resource.Id.LT_Page_Focuse_Layout_Button).RequestFocus();

                //============HEADER ASSIGN=======================================
                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.LT_Actionbar_Layout));
                    var _tv_name = FindViewById<TextView>(Resource.Id.LT_Actionbar_Title);
                    TextInfo textInfo_name = new CultureInfo("en-US", false).TextInfo;
                    var name_title = textInfo_name.ToTitleCase(_tv_name.Text);
                }
                catch (Exception ex)
                {

                }
                //============HEADER ASSIGN=======================================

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
        /// Each click swaps in a fresh fragment of the other map type; its GetMapAsync leads back
        /// to OnMapReady, and the customer marker, line and visit marker are redrawn. Example: from
        /// option 1 a click shows satellite and sets option 2.
        /// </summary>
        private void Btn_location_view_change_Click(object sender, EventArgs e)
        {
            try
            {
                if (option == 2)
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                    .InvokeMapType(GoogleMap.MapTypeNormal)
                    .InvokeZoomControlsEnabled(true)
                    .InvokeCompassEnabled(true)
                     .InvokeMapToolbarEnabled(true);

                    mapFragment = MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);
                    Android.App.FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                    fragTx.Replace(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                    option = 1;
                }
                else
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                    .InvokeMapType(GoogleMap.MapTypeSatellite)
                    .InvokeZoomControlsEnabled(true)
                    .InvokeCompassEnabled(true)
                     .InvokeMapToolbarEnabled(true);

                    mapFragment = MapFragment.NewInstance(mapOptions);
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
        /// Runs only from OnCreate, while _myMap is null, so it adds the first normal-type
        /// fragment; later swaps use Replace.
        /// </summary>
        private void CreateMapFragment()
        {
            try
            {
                if (_myMap == null)
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                    .InvokeMapType(GoogleMap.MapTypeNormal)
                    .InvokeZoomControlsEnabled(true)
                    .InvokeCompassEnabled(true)
                     .InvokeMapToolbarEnabled(true);
                    mapFragment = MapFragment.NewInstance(mapOptions);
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
        private void Map_Initialization()
        {
            try
            {
                // The handler is async, so raising the event does not wait for it; the visit
                // marker and the camera move happen only after the photo download has finished or
                // failed.
                MapReady += async (sender, args) => {
                    try
                    {
                        if (_myMap != null)
                        {
                            // Clearing first stops a redraw on the same map from duplicating
                            // markers and lines.
                            _myMap.Clear();


                            // Customer point; its marker is titled with the user's name.
                            LatLng _user_loc = new LatLng(double.Parse(_clat, CultureInfo.InvariantCulture), double.Parse(_clng, CultureInfo.InvariantCulture));
                            MarkerOptions markerUser = new MarkerOptions();
                            markerUser.SetPosition(_user_loc);
                            markerUser.SetTitle(this._user._nm);
                            markerUser.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.icon_marker_orange));
                            _myMap.AddMarker(markerUser);

                            // New options for the visit marker, so nothing carries over from the
                            // customer marker.
                            markerUser = new MarkerOptions();
                            //====PHOTO
                            string _url = new MyCommon_BLL().Get_User_Image_URL_UserId(_user._id, _me._cc);
                            Bitmap imageBitmap = null;

                            try
                            {
                                try
                                {
                                    // Geodesic line of width 10 from the customer point to the
                                    // visit point; a parse failure here is caught so that only the
                                    // line is skipped.
                                    var _line = new PolylineOptions().InvokeWidth(10).InvokeColor(Android.Graphics .Color.OrangeRed).Geodesic(true);
                                    _line.Add(_user_loc);
                                    // From here on _user_loc is the visit point, which the camera
                                    // later centres on; if this parse fails, _user_loc stays at
                                    // the customer point.
                                    _user_loc = new LatLng(double.Parse(_vlat, CultureInfo.InvariantCulture), double.Parse(_vlng, CultureInfo.InvariantCulture));
                                    _line.Add(_user_loc);
                                    _myMap.AddPolyline(_line);
                                }
                                catch (Exception ex)
                                {
                                    
                                }


                                _user_loc = new LatLng(double.Parse(_vlat, CultureInfo.InvariantCulture), double.Parse(_vlng, CultureInfo.InvariantCulture));
                                markerUser.SetPosition(_user_loc);

                                // Downloaded photo bytes become the marker icon, and an empty
                                // response uses the offline-user image. A bad URL or failed
                                // request is caught below, and the marker then keeps the map's
                                // default icon.
                                using (var webClient = new WebClient())
                                {
                                    byte[] imageBytes = await webClient.DownloadDataTaskAsync(new Uri(_url));
                                    if (imageBytes != null && imageBytes.Length > 0)
                                    {
                                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                                        markerUser.SetIcon(BitmapDescriptorFactory.FromBitmap(imageBitmap));
                                    }
                                    else
                                    {
                                        markerUser.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.img_offline_user_image));
                                    }
                                }
                            }
                            catch
                            {
                            }
                            //====PHOTO
                            _myMap.AddMarker(markerUser);

                            // Zoom 16, closer than the multi-visit view, centred on _user_loc.
                            CameraUpdate _cam = CameraUpdateFactory.NewLatLngZoom(_user_loc, 16);
                            _myMap.MoveCamera(_cam);
                            _myMap.AnimateCamera(_cam);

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
        /// Callback for every fragment created here; storing the map before raising MapReady lets
        /// the async handler draw on it.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;

            MapReady?.Invoke(this, EventArgs.Empty);
        }

    }
}
