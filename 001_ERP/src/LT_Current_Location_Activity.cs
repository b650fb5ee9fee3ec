/*
 * Shows the current positions of other users on a Google map as markers, filtered by department,
 * location and user spinners that cascade into each other. OnCreate fills the spinners from local
 * lists, adds a map fragment and subscribes to MapReady; OnMapReady stores the map and raises
 * MapReady, whose handler loads the signed-in user's own position once. The button handler reads
 * every spinner into a request, fetches positions from the web service, places one marker per
 * result (with the user's picture as its icon where it can be downloaded) and moves the camera.
 * Tapping a marker opens a dialog with that user's details. The file also holds helpers for
 * Directions API routes, polyline decoding, device position and battery level.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using System.IO;
using System.Net;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using BO;
using Java.Util;
using System.Globalization;
using static Android.Gms.Maps.GoogleMap;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Because orientation, keyboard and screen-size changes are declared here, the activity is not
    /// recreated on rotation, so the spinner lists, loaded map and markers stay in place instead of
    /// OnCreate running again.
    /// </summary>
    [Activity(Label = "",ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class LT_Current_Location_Activity : Activity, IOnMapReadyCallback
    {
        Button btn_get_location;
        MapFragment mapFragment;
        /// <summary>
        /// Null until OnMapReady runs; UpdateMapView and UpdateMapView_For_Own do nothing while it
        /// is null.
        /// </summary>
        GoogleMap _myMap;
        LatLng _loc_default;
        /// <summary>
        /// Replaced in FindViews by the signed-in user's record; its _uid and _cc are sent with
        /// every location request and used to build image URLs.
        /// </summary>
        BO.LT_User_Access_BO _me =new BO.LT_User_Access_BO();

        Spinner spinner_department;
        Spinner spinner_location;
        Spinner spinner_user;
        Spinner spinner_map_type;

        /// <summary>
        /// Each list lines up index for index with the items of the spinner it fills, so
        /// SelectedItemPosition is used directly as an index into it.
        /// </summary>
        List<Master_BO> list_department;
        List<Master_BO> list_location;
        List<Master_BO> list_user;
        List<Master_BO> list_maptype;
        /// <summary>
        /// Stays true while Initial_View fills the spinners, so the ItemSelected handlers return
        /// early instead of reloading lists that are still being built.
        /// </summary>
        bool IsInitial = true;
        private LinearLayout lout_top;
        private Button btn_full_screen;
        private Button btn_hide;

        /// <summary>
        /// Tracked separately from lout_top's real visibility, which Btn_hide_Click also changes,
        /// so it only records what the full-screen button last did.
        /// </summary>
        bool IsVisible = true;
        /// <summary>
        /// Makes the MapReady handler load the user's own position only the first time, even though
        /// GetMapAsync is called again after every refresh.
        /// </summary>
        bool Isloading = true;

        /// <summary>
        /// Holds the last web-service result, so marker taps can be matched against the users now
        /// on the map.
        /// </summary>
        List<BO.LT_User_Location_Info_BO> _ulist = new List<BO.LT_User_Location_Info_BO>();
                
        /// <summary>
        /// The order matters: FindViews loads list_maptype, which CreateMapFragment reads at index
        /// 0, and the spinners must exist before Initial_View fills them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // Fixed fallback coordinates; Get_Current_Location copies them over the position it
            // gets from the device.
            _loc_default = new LatLng(23.861079, 90.399);
            SetContentView(Resource.Layout.lt_current_location_activity);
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
                // The signed-in user's record is read from the local database before any views, so
                // later requests can use its id and company code.
                _me = new DataBase().LT_User_Own_Info_Select();
                spinner_department = FindViewById<Spinner>(Resource.Id.spinner_department);
                spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
                spinner_user = FindViewById<Spinner>(Resource.Id.spinner_user);
                spinner_map_type = FindViewById<Spinner>(Resource.Id.spinner_map_type);
                btn_get_location = FindViewById<Button>(Resource.Id.btn_get_location);
                btn_full_screen = FindViewById<Button>(Resource.Id.btn_full_screen);
                lout_top = FindViewById<LinearLayout>(Resource.Id.lout_top);
                btn_hide = FindViewById<Button>(Resource.Id.btn_hide);
                // This reference is replaced in CreateMapFragment by a newly created fragment,
                // which is the one that later calls back.
                mapFragment = (MapFragment)FragmentManager.FindFragmentById(Resource.Id.map);
                list_maptype = new MyCommon_BLL().LT_Get_MapType();
                btn_full_screen.SetBackgroundResource(Resource.Drawable.ic_full_screen);
                // Moves focus to the root layout so that no spinner or button holds it when the
                // screen opens.
                FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).RequestFocus();
            }
            catch (Exception)
            {
            }
        }
        private void HandleEvents()
        {
            btn_hide.Click += Btn_hide_Click;
            btn_full_screen.Click += Btn_full_screen_Click;
            btn_get_location.Click += btn_get_location_OnClick;
            spinner_department.ItemSelected += Spinner_Department_ItemSelected;
            spinner_location.ItemSelected += Spinner_Location_ItemSelected;
        }
        private void Btn_hide_Click(object sender, EventArgs e)
        {
            // Toggles the filter panel and swaps the button image between its expand and collapse
            // drawables.
            if(lout_top.Visibility==ViewStates.Visible)
            {
                lout_top.Visibility = ViewStates.Gone;
                btn_hide.SetBackgroundResource(Resource.Drawable.ExpandButton);
            }
            else
            {
                lout_top.Visibility = ViewStates.Visible;
                btn_hide.SetBackgroundResource(Resource.Drawable.CollapseButton);
            }
        }

        private void Btn_full_screen_Click(object sender, EventArgs e)
        {
            // Hides or shows the same filter panel as the hide button, without changing any button
            // image.
            if (IsVisible==true)
            {
                IsVisible = false;
                lout_top.Visibility = ViewStates.Gone;
            }
            else
            {
                IsVisible = true;
                lout_top.Visibility = ViewStates.Visible;
            }
        }
        private void Initial_View()
        {
            try
            {
                // Departments are loaded first, because the location list depends on the
                // department the spinner shows after loading.
                list_department = new TempDatabase_Update().Get_Department_List_With_All();
                new LT_Load_Spinner().LT_Load_Department_With_All(this, spinner_department);

                // Reads whichever department the spinner shows after loading, normally the first
                // entry, and loads its locations with an "All" entry added.
                string _dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(_dept_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                list_user = new TempDatabase_Update().Get_Officer_List_With_All();
                new LT_Load_Spinner().LT_Load_User(this, spinner_user,list_user);

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_map_type,list_maptype);
                // If any earlier step throws, this line is skipped, the flag stays true and both
                // spinner handlers keep returning early.
                IsInitial = false;
            }
            catch (Exception)
            {
            }
        }
        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial == true)
                {
                    return;
                }
                // Changing the department reloads the location list for that code and then the
                // user list, keeping all three spinners consistent.
                string _dept_code = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(_dept_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);
                Load_User();
            }
            catch 
            {
            }
        }
        private void Spinner_Location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial == true)
                {
                    return;
                }
                // A location change only reloads users; departments are left as they are.
                Load_User();
            }
            catch 
            {
            }
        }
        private void Load_User()
        {
            try
            {
                if (IsInitial == false)
                {
                    string _dept = list_department[spinner_department.SelectedItemPosition]._Code;
                    string _loc = list_location[spinner_location.SelectedItemPosition]._Code;
                    // Users are queried by the selected department and location codes, and an
                    // "All" entry is added before the list is bound to the spinner.
                    list_user = new MyCommon_BLL().LT_Get_User(_dept, _loc);
                    list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
                    new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                }
            }
            catch
            {
            }
        }
        async void btn_get_location_OnClick(object sender, EventArgs eventArgs)
        {
            // The map type is applied before the refresh, so the new markers are drawn on the
            // chosen map style.
            MapTypeUpdate();
            await UpdateMapView();
        }
        private void MapTypeUpdate()
        {
            try
            {
                // The selected map-type code is turned into a GoogleMap map type; if the map is
                // still null, the exception is swallowed and nothing changes.
                _myMap.MapType = new MyCommon_BLL().Get_MapType(list_maptype[spinner_map_type.SelectedItemPosition]._Code);
                mapFragment.GetMapAsync(this);
            }
            catch (Exception)
            {
            }
        }
        private void CreateMapFragment()
        {
            try
            {
                if (_myMap == null)
                {
                    // Built only while no map exists; the first entry of list_maptype sets the
                    // starting map type, with zoom, compass and toolbar controls on.
                    GoogleMapOptions mapOptions = new GoogleMapOptions().InvokeMapType(new MyCommon_BLL().Get_MapType(list_maptype[0]._Code)).InvokeZoomControlsEnabled(true).InvokeCompassEnabled(true).InvokeMapToolbarEnabled(true);
                    mapFragment = MapFragment.NewInstance(mapOptions);
                    // The callback is requested before the fragment is added; OnMapReady later
                    // stores the map and raises MapReady.
                    mapFragment.GetMapAsync(this);
                    FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                    fragTx.Add(Resource.Id.map, mapFragment, "map");
                    fragTx.Commit();
                }
            }
            catch (Exception)
            {
            }
        }
        private void Map_Initialization()
        {
            try
            {
                // The handler runs on every OnMapReady. Removing MarkerClick before adding it
                // again keeps exactly one subscription even though GetMapAsync is called many
                // times.
                MapReady += (sender, args) =>
                {
                    _myMap.MarkerClick -= _myMap_MarkerClick;
                    _myMap.MarkerClick += _myMap_MarkerClick;
                    if(Isloading == true)
                    {
                        UpdateMapView_For_Own();
                        Isloading = false;
                    }
                };
                // Asked again after subscribing, so the handler also runs if the earlier callback
                // came before this subscription.
                mapFragment.GetMapAsync(this);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, System.Reflection.MethodBase.GetCurrentMethod().Name + "," + ex.Message);
            }

        }
        /// <summary>
        /// Raised by OnMapReady after _myMap is set; Map_Initialization is its only subscriber
        /// here.
        /// </summary>
        public event EventHandler MapReady;

        private async Task UpdateMapView()
        {
            try
            {
                if (_myMap != null)
                {
                    // Old markers are removed first, so the map only shows the result of this
                    // request.
                    _myMap.Clear();
                    BO.LT_User_BO _user_bo = new BO.LT_User_BO();
                    _user_bo._id = _me._uid.ToString();
                    // Every filter is read from its spinner by position; an empty list or a
                    // missing selection throws and is swallowed, leaving the map cleared.
                    _user_bo._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                    _user_bo._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                    // The selected user's code goes in _eby; _op is passed through as 1.
                    _user_bo._eby = list_user[spinner_user.SelectedItemPosition]._Code;
                    _user_bo._cc = _me._cc;
                    _user_bo._op = 1;
                    _ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(_user_bo);
                    // Fallback camera target used when the service returns no rows; otherwise it
                    // ends up as the last user's position.
                    LatLng _loc = new LatLng(23.861302, 90.398984);
                    // One MarkerOptions object is reused for every row; position, title and icon
                    // are overwritten before each AddMarker call.
                    MarkerOptions markerOptions = new MarkerOptions();
                    foreach (BO.LT_User_Location_Info_BO item in _ulist)
                    {
                        // Coordinates come as strings and are parsed with the invariant culture,
                        // so "23.86" reads the same on devices that use a comma as the decimal
                        // mark. A bad value throws to the outer catch and stops adding the
                        // remaining markers.
                        _loc = new LatLng(double.Parse(item._lat, CultureInfo.InvariantCulture), double.Parse(item._lng, CultureInfo.InvariantCulture));
                        markerOptions.SetPosition(_loc);
                        // The title carries the user id; _myMap_MarkerClick uses it to find the
                        // row for a tapped marker.
                        markerOptions.SetTitle(item._user_id);
                       
                        string _url_image = new MyCommon_BLL().Get_User_Image_URL_UserId(item._user_id, _me._cc);
                        Android.Graphics.Bitmap imageBitmap = null;



                        try
                        {
                            using (var webClient = new WebClient())
                            {
                                // The image is downloaded only when the URL is reported as
                                // existing; an empty download or a missing URL uses the img_a
                                // drawable instead.
                                if (new MyCommon_BLL().URLExists(_url_image))
                                {
                                    var imageBytes = await webClient.DownloadDataTaskAsync(new System.Uri(_url_image));
                                    if (imageBytes != null && imageBytes.Length > 0)
                                    {
                                        imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                                        markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(imageBitmap));
                                    }
                                    else
                                    {
                                        markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.img_a));
                                    }
                                }
                                else
                                {
                                    markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.img_a));
                                }
                            }

                        }
                        catch 
                        {
                        }
                        _myMap.AddMarker(markerOptions);

                    }
                    // With exactly one result the camera zooms in to 18; with zero or several it
                    // uses 15, centred on the last position set.
                    int _zoom = 15;
                    if (_ulist.Count == 1)
                    {
                        _zoom = 18;
                    }
                    CameraUpdate _cp = CameraUpdateFactory.NewLatLngZoom(_loc, _zoom);
                    _myMap.MoveCamera(_cp);
                    // MoveCamera jumps to the target at once; AnimateCamera with the same update
                    // then runs as an animation to that same target.
                    _myMap.AnimateCamera(_cp);
                    
                    mapFragment.GetMapAsync(this);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same drawing steps as UpdateMapView, but the request asks for the signed-in user only:
        /// department and location are "0" and _eby is the user's own id.
        /// </summary>
        private async Task UpdateMapView_For_Own()
        {
            try
            {
                if (_myMap != null)
                {
                    _myMap.Clear();
                    BO.LT_User_BO _user_bo = new BO.LT_User_BO();
                    _user_bo._id = _me._uid.ToString();
                    _user_bo._dept = "0";
                    _user_bo._loc = "0";
                    _user_bo._eby = _me._uid;
                    _user_bo._cc = _me._cc;
                    _user_bo._op = 1;
                    _ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(_user_bo);
                    LatLng _loc = new LatLng(23.861302, 90.398984);
                    MarkerOptions markerOptions = new MarkerOptions();
                    foreach (BO.LT_User_Location_Info_BO item in _ulist)
                    {
                        _loc = new LatLng(double.Parse(item._lat, CultureInfo.InvariantCulture), double.Parse(item._lng, CultureInfo.InvariantCulture));
                        markerOptions.SetPosition(_loc);
                        markerOptions.SetTitle(item._user_id);
                        
                        string _url_image = new MyCommon_BLL().Get_User_Image_URL_UserId(item._user_id, _me._cc);
                        Android.Graphics.Bitmap imageBitmap = null;

                        try
                        {
                            // There is no URL check here: a failed download goes to the catch,
                            // leaving the icon from the previous row or the default marker.
                            using (var webClient = new WebClient())
                            {
                                
                                    var imageBytes = await webClient.DownloadDataTaskAsync(new System.Uri(_url_image));
                                    if (imageBytes != null && imageBytes.Length > 0)
                                    {
                                        imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                                        markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(imageBitmap));
                                    }
                                    else
                                    {
                                        markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.img_a));
                                    }
                                   
                                
                            }

                        }
                        catch 
                        {
                        }
                        _myMap.AddMarker(markerOptions);

                    }
                    int _zoom = 15;
                    if (_ulist.Count == 1)
                    {
                        _zoom = 18;
                    }
                    // Same rule as UpdateMapView: zoom 18 for a single result, else 15, centred on
                    // the last parsed position or the fallback point.
                    CameraUpdate _cp = CameraUpdateFactory.NewLatLngZoom(_loc, _zoom);
                    _myMap.MoveCamera(_cp);
                    _myMap.AnimateCamera(_cp);

                    mapFragment.GetMapAsync(this);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Finds the rows in _ulist whose user id equals the tapped marker's title and opens a
        /// details dialog for each match.
        /// </summary>
        private void _myMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            try
            {
                foreach (BO.LT_User_Location_Info_BO item in _ulist)
                {
                    if (item._user_id == e.Marker.Title)
                    {
                        Android.App.AlertDialog.Builder builder = new AlertDialog.Builder(this);
                        // The dialog layout is inflated through the application context, then
                        // filled with the row's name, designation, department, location, address,
                        // battery, speed and time.
                        View _v = ((LayoutInflater)Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.lt_user_location_info_single_record, null);

                        _v.FindViewById<TextView>(Resource.Id.txt_user_name).Text = item._full_name;
                        _v.FindViewById<TextView>(Resource.Id.txt_designation_name).Text = item._desig_name;
                        _v.FindViewById<TextView>(Resource.Id.txt_dept_name).Text = item._dept_name;
                        _v.FindViewById<TextView>(Resource.Id.txt_location_name).Text = item._loc_name;
                        _v.FindViewById<TextView>(Resource.Id.txt_address).Text ="Address : " +  item._add;
                        _v.FindViewById<TextView>(Resource.Id.txt_battery).Text = "Battery Level : " + item._bat+"%";
                        _v.FindViewById<TextView>(Resource.Id.txt_speed).Text = "Speed : " + item._spd+" (Km)";
                        _v.FindViewById<TextView>(Resource.Id.txt_datetime).Text = "Tracking Time : " + item._time;

                        string _url_image = new MyCommon_BLL().Get_User_Image_URL_UserId(item._user_id, _me._cc);
                        Android.Graphics.Bitmap imageBitmap = null;
                        // The picture is fetched again through ImageHelper; a null bitmap shows
                        // the ic_not_found drawable instead.
                        imageBitmap = ImageHelper.GetImageBitmapFromUrl(_url_image);
                        if (imageBitmap != null)
                        {
                            _v.FindViewById<ImageView>(Resource.Id.image_person).SetImageBitmap(imageBitmap);
                        }
                        else
                        {
                            _v.FindViewById<ImageView>(Resource.Id.image_person).SetImageResource(Resource.Drawable.ic_not_found);
                        }
                        builder.SetView(_v);
                        builder.Create().Show();
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Builds a Directions API request URL from origin, destination and travel mode; the
        /// strings are inserted as given, without URL encoding.
        /// </summary>
        private string Get_API_URL(string _source_add,string _dest_add,string _mode)
        {
            string _url = string.Format("https://maps.googleapis.com/maps/api/directions/json?" +
                        "origin={0}&destination={1}&key={2}&mode={3}", _source_add, _dest_add,"YOUR_GOOGLE_MAPS_API_KEY",_mode);
            return _url;
        }
        private string Get_GoogleMap_API_Response_String(string _url)
        {
            return Get_HttpRequest_String(_url);
        }
        /// <summary>
        /// Requests a driving route between two fixed address strings and decodes the first route's
        /// overview polyline; any failure, including a "no routes" reply, gives an empty list.
        /// </summary>
        private List<LatLng> Get_List_of_LatLng()
        {
            List<LatLng> _waypoints = new List<LatLng>();
            try
            {
                string _source_add = "12 Sample Road, Example City";
                string _dest_add = "Example Model School, Example Town";
                string _url=Get_API_URL(_source_add, _dest_add, MyEnum.GoogleMap_Direction_Mode.driving.ToString());
                string _response_str=Get_GoogleMap_API_Response_String(_url);
                // If the request failed, the text is "Exception", deserialization throws, and the
                // catch below leads to the empty list.
                var _response = JsonConvert.DeserializeObject<RootObject>(_response_str);
                var _point = _response.routes[0].overview_polyline.points;

                if (!string.IsNullOrEmpty(_point))
                {
                    return Decode_PolylinePoints(_point);
                }
            }
            catch (Exception)
            {
            }
            return _waypoints;
        }
        /// <summary>
        /// Decodes an encoded polyline: each character minus 63 gives 5 data bits plus a
        /// continuation bit (0x20), and the chunks are put together lowest first into a value that
        /// is added to the previous point.
        /// </summary>
        private List<LatLng> Decode_PolylinePoints(string encodedPoints)
        {
            var poly = new List<LatLng>();
            try
            {
                var encoded = encodedPoints.ToCharArray();
                var index = 0;
                var lat = 0;
                var lng = 0;
                while (index < encoded.Length)
                {
                    int b, shift = 0, result = 0;
                    do
                    {
                        b = encoded[index++] - 63;
                        // Example: chunk values 33 then 1 give (33 & 31) = 1, then 1 << 5 = 32, so
                        // result = 33; the second chunk is below 32 and ends the value.
                        result |= (b & 0x1f) << shift;
                        shift += 5;
                    }
                    while (b >= 0x20 && index < encoded.Length);
                    // Stops when the string ends right after a latitude value, so a point is added
                    // only when a longitude value follows.
                    if (index >= encoded.Length)
                        break;

                    // The lowest bit marks the sign: result 4 gives +2, while result 3 gives ~(1)
                    // = -2. The running sum is the latitude in units of 1e-5 degrees.
                    lat += (result & 1) == 1 ? ~(result >> 1) : result >> 1;
                    result = 0;
                    shift = 0;
                    do
                    {
                        b = encoded[index++] - 63;
                        result |= (b & 0x1f) << shift;
                        shift += 5;
                    }
                    while (b >= 0x20 && index < encoded.Length);
                    if (index >= encoded.Length && b >= 0x20)
                        break;
                    lng += (result & 1) == 1 ? ~(result >> 1) : result >> 1;
                    // Both running sums are scaled by 1E5, so 2350000 becomes 23.5 degrees.
                    poly.Add(new LatLng(Convert.ToDouble(lat) / 1E5, Convert.ToDouble(lng) / 1E5));
                }
            }
            catch (Exception)
            {
            }
            return poly;
        }
        /// <summary>
        /// Downloads the URL synchronously as a string and returns the literal "Exception" on any
        /// failure; the WebClient is disposed in every case.
        /// </summary>
        private static string Get_HttpRequest_String(string strURL)
        {
            var wc = new System.Net.WebClient();
            try
            {
                return wc.DownloadString(strURL);
            }
            catch
            {
                return "Exception";
            }
            finally
            {
                wc.Dispose();
                wc = null;
            }
        }

        /// <summary>
        /// Adds another map fragment with the selected map type, asks the geolocator for a position
        /// with a 10-second timeout, sets its coordinates to _loc_default, and looks up the address
        /// for them.
        /// </summary>
        private async Task Get_Current_Location()
        {
            try
            {
                GoogleMapOptions mapOptions = new GoogleMapOptions().InvokeMapType(new MyCommon_BLL().Get_MapType(list_maptype[spinner_map_type.SelectedItemPosition]._Code)).InvokeZoomControlsEnabled(true).InvokeCompassEnabled(true).InvokeMapToolbarEnabled(true);
                mapFragment = MapFragment.NewInstance(mapOptions);
                mapFragment.GetMapAsync(this);
                FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                fragTx.Add(Resource.Id.map, mapFragment, "map");
                fragTx.Commit();
                IGeolocator locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 1;
                Position _position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(10000), null, false);
                // The default latitude and longitude are turned into strings and parsed back
                // before being written over the position from the geolocator.
                _position.Latitude = new MyCommon_BLL().Convert_Double_Value(_loc_default.Latitude.ToString());
                _position.Longitude = new MyCommon_BLL().Convert_Double_Value(_loc_default.Longitude.ToString());
                new BO.LT_Location_BO();

                await new GoogleMap_Utility().Get_Address_From_Location(_position.Latitude, _position.Longitude);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reads the sticky battery-changed broadcast by registering a null receiver and turns
        /// level and scale into a whole percentage: level 3 of scale 4 gives 75.
        /// </summary>
        private int Get_Battery_Percentage()
        {
            int _level = 0;
            try
            {
                IntentFilter _filter = new IntentFilter(Intent.ActionBatteryChanged);
                Intent _battery_status = RegisterReceiver(null, _filter);
                int _batteryLevel = _battery_status.GetIntExtra(BatteryManager.ExtraLevel, -1);
                int _batteryScale = _battery_status.GetIntExtra(BatteryManager.ExtraScale, -1);
                // The percentage is floored before conversion, so 45.9 becomes 45; any exception
                // leaves the result at 0.
                _level = new MyCommon_BLL().Convert_Integer_Value(Math.Floor(_batteryLevel * 100.0 / _batteryScale).ToString());
            }
            catch (Exception)
            {
            }
            return _level;
        }

        /// <summary>
        /// Called for every GetMapAsync request; it refreshes _myMap and then raises MapReady when
        /// a handler is subscribed.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;
            if (MapReady != null)
                MapReady(this, EventArgs.Empty);
        }
    }
}
