/*
 * Shows every customer visit from a JSON list on a Google map, one orange marker per visit titled
 * with the visit's _cid, and opens a detail dialog when a marker is tapped. OnCreate reads the
 * user and the visit list from the intent, wires the button, adds a map fragment and subscribes a
 * drawing handler to MapReady. Each time a fragment's map becomes ready, OnMapReady stores it in
 * _myMap and raises MapReady, so the handler clears and redraws all markers on that map. The
 * button swaps in a new fragment that alternates between normal and satellite map types, which
 * repeats the ready-and-draw cycle.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ERP
{
    /// <summary>
    /// Because the activity handles orientation and screen-size changes itself, rotation keeps this
    /// instance, its map fragment and the option value instead of recreating them.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_All_Location_View_Activity : Activity, IOnMapReadyCallback
    {
        #region Global_Variables
        /// <summary>
        /// Access record for the signed-in user, read from the local database; its _cc goes into
        /// the photo URL built in the marker dialog.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// The user whose visits are shown, deserialized from the intent; its fields fill the
        /// dialog header and select the photo.
        /// </summary>
        BO.LT_User_BO _user = new BO.LT_User_BO();
        /// <summary>
        /// Visits to plot; each needs _lat and _lng as invariant-culture number strings, and _cid
        /// to link its marker back in the click handler.
        /// </summary>
        List<BO.LT_Visit_BO> _list_customer_visit = new List<BO.LT_Visit_BO>();
        MapFragment mapFragment;
        GoogleMap _myMap;

        private LatLng _location;
        private Button btn_full_screen;
        /// <summary>
        /// Current map type: 1 means normal, 2 means satellite; the button click flips it after
        /// replacing the fragment.
        /// </summary>
        private int option = 1;
        #endregion Global_Variables

        /// <summary>
        /// Raised by OnMapReady after _myMap is set; the handler added in Map_Initialization does
        /// all the drawing.
        /// </summary>
        public event EventHandler MapReady;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            // Both extras must be JSON strings; the drawing and click handlers iterate the visit
            // list.
            _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            _list_customer_visit = JsonConvert.DeserializeObject<List<BO.LT_Visit_BO>>(Intent.GetStringExtra("LT_Visit_BO"));


            // Set to whole screen view
            SetContentView(Resource.Layout.LT_Auto_Visit_Path_Fullscreen_Map_Layout);
            // FindViews must run before HandleEvents, which attaches to the button FindViews looks
            // up; Map_Initialization only subscribes, so markers appear once the fragment from
            // CreateMapFragment reports its map.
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
                mapFragment = (MapFragment)FragmentManager.FindFragmentById(Resource.Id.map);
                btn_full_screen = FindViewById<Button>(Resource.Id.btn_fullscreen);
                btn_full_screen.SetBackgroundResource(Resource.Drawable.icon_full_screen_mode);
                FindViewById<RelativeLayout>(Resource.Id.LT_Page_Focuse_Layout_Button).RequestFocus();

                //============HEADER ASSIGN=======================================
                try
                {
                    // Only the action bar background colour is applied here; any exception in this
                    // header block is caught so the rest of FindViews is unaffected.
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
        /// Each click builds a new MapFragment with the other map type and replaces the old one
        /// under the same container and tag. Because GetMapAsync targets this activity, the new map
        /// triggers OnMapReady and the markers are redrawn on it. Example: starting at option 1, a
        /// click shows satellite and sets option 2; the next click shows normal and sets option 1.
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
        /// <summary>
        /// Shows a dialog for each visit whose _cid equals the tapped marker's title, so duplicate
        /// _cid values open several dialogs and an unmatched title opens none.
        /// </summary>
        private void _myMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            try
            {
                foreach (var item in _list_customer_visit)
                {
                    if (item._cid == e.Marker.Title)
                    {
                        Android.App.AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                        var inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                        View view = inflater.Inflate(Resource.Layout.LT_Customer_Location_View_Single_Marker_Menu, null);
                        TextView tv_point_name = view.FindViewById<TextView>(Resource.Id.LT_User_Location_Name);
                        TextView text_des = view.FindViewById<TextView>(Resource.Id.LT_User_Location_Designation);
                        TextView text_depart = view.FindViewById<TextView>(Resource.Id.LT_User_Location_Department);
                        TextView tv_time = view.FindViewById<TextView>(Resource.Id.LT_User_Location_Time);

                        TextView tv_cus_name = view.FindViewById<TextView>(Resource.Id.LT_Customer_Location_Name);
                        TextView tv_cus_add = view.FindViewById<TextView>(Resource.Id.LT_Customer_Location_Address);
                        TextView tv_visit_purpose = view.FindViewById<TextView>(Resource.Id.LT_Customer_Location_Purpose);
                        TextView tv_visit_feedback = view.FindViewById<TextView>(Resource.Id.LT_Customer_Location_Feedback);
                        TextView tv_visit_time = view.FindViewById<TextView>(Resource.Id.LT_Customer_Location_Visit_Time);

                        // The upper block describes the user and the lower block the visit; each
                        // visit field is shown behind a text label such as "Name : ".
                        tv_point_name.Text = _user._nm;
                        text_des.Text = _user._dgn;
                        text_depart.Text = _user._dtn;
                        tv_time.Text = _user._ln;

                        tv_cus_name.Text = "Name : " + item._cnm;
                        tv_cus_add.Text = "Address : " + item._add;
                        tv_visit_purpose.Text = "Purpose : " + item._desc;
                        tv_visit_feedback.Text = "Feedback : " + item._fed;
                        tv_visit_time.Text = "Visited Time : " + item._endt;

                        string _url = new MyCommon_BLL().Get_User_Image_URL_UserId(_user._id, _me._cc);
                        Android.Graphics.Bitmap imageBitmap = null;
                        // When no bitmap comes back, the dialog falls back to a gray placeholder
                        // icon.
                        imageBitmap = ImageHelper.GetImageBitmapFromUrl(_url);
                        if (imageBitmap != null)
                        {
                            view.FindViewById<ImageView>(Resource.Id.LT_Customer_Location_pic).SetImageBitmap(imageBitmap);
                        }
                        else
                        {
                            view.FindViewById<ImageView>(Resource.Id.LT_Customer_Location_pic).SetImageResource(Resource.Drawable.icon_user_gray_background);
                        }
                        dialog.SetView(view);
                        dialog.Create().Show();
                    }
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
        /// Called only from OnCreate, while _myMap is still null, so it adds the first normal-type
        /// fragment; later swaps go through Replace in the click handler.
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
        /// <summary>
        /// The handler is subscribed once but runs on every map-ready event, each time drawing on
        /// whichever map object OnMapReady last stored.
        /// </summary>
        private void Map_Initialization()
        {
            try
            {
                MapReady += (sender, args) => {
                    try
                    {
                        if (_myMap != null)
                        {
                            // Clearing first keeps a redraw from stacking a second set of markers
                            // on the same map.
                            _myMap.Clear();

                            // Fallback centre: when the visit list is empty the loop never runs
                            // and the camera moves to this fixed point.
                            var _lat = 23.861302;
                            var _lng = 90.398984;
                            LatLng _user_loc = new LatLng(_lat, _lng);
                            MarkerOptions markerCurrent = new MarkerOptions();

                            // One MarkerOptions is reused, with position, title and icon
                            // overwritten before each AddMarker. After the loop _user_loc holds
                            // the last visit's position, which the camera centres on. A coordinate
                            // that fails to parse throws, ending the loop and skipping the click
                            // wiring and the camera move.
                            foreach (var item in _list_customer_visit)
                            {
                                _user_loc = new LatLng(double.Parse(item._lat, CultureInfo.InvariantCulture), double.Parse(item._lng, CultureInfo.InvariantCulture));
                                markerCurrent.SetPosition(_user_loc);
                                markerCurrent.SetTitle(item._cid);
                                markerCurrent.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.icon_marker_orange));
                                _myMap.AddMarker(markerCurrent);
                            }


                            // Attached on each ready map, since every button click brings a new
                            // map object.
                            _myMap.MarkerClick += _myMap_MarkerClick;

                            // Zoom 13 around the last plotted visit; MoveCamera jumps there and
                            // AnimateCamera then runs the same update.
                            CameraUpdate _cam = CameraUpdateFactory.NewLatLngZoom(_user_loc, 13);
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
        /// Callback for GetMapAsync on every fragment created here; the map is stored before
        /// MapReady is raised so that the handler can use it.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;

            MapReady?.Invoke(this, EventArgs.Empty);
        }

    }
}
