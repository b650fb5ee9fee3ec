/*
 * Shows one customer's details and location, taking the customer as JSON in the "LT_Customer_BO"
 * intent extra. Labels are filled from the deserialized object, then a map fragment is created and
 * requested. OnMapReady stores the map and raises MapReady, whose handler draws the customer
 * marker only the first time. A button hides or shows the top bar.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Detail_Activity : Activity, IOnMapReadyCallback
    {
        MapFragment mapFragment;
        GoogleMap _myMap;
        LatLng _loc_mamun;
        bool IsInitial = true;
        LinearLayout layout_top;
        Button btn_full_screen;
        /// <summary>
        /// Tracks whether the top bar is shown; the full-screen button flips it.
        /// </summary>
        bool IsVisible = true;
        BO.LT_Customer_BO _cbo;
        private TextView tv_customer_name, tv_customer_address, tv_customer_email, tv_customer_Mobile;
        private TextView tv_person_name, tv_designation, tv_person_email, tv_person_mobile;

        #region Event Area

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Customer_Detail_Layout);
            // The whole screen reads from this object: the labels take its text fields and the map
            // takes its coordinates.
            _cbo = JsonConvert.DeserializeObject<BO.LT_Customer_BO>(Intent.GetStringExtra("LT_Customer_BO"));
            FindViews();
            HandleEvents();
            // Labels are filled before the map exists. Map_Initialization comes after
            // CreateMapFragment, so its GetMapAsync targets the fragment in use.
            Initial_View();
            CreateMapFragment();
            Map_Initialization();
        }

        #endregion

        #region Methods Area
        private void FindViews()
        {
            try
            {
                tv_customer_name = FindViewById<TextView>(Resource.Id.tv_customer_name);
                tv_customer_address = FindViewById<TextView>(Resource.Id.tv_customer_address);
                tv_customer_email = FindViewById<TextView>(Resource.Id.tv_customer_email);
                tv_customer_Mobile = FindViewById<TextView>(Resource.Id.tv_customer_Mobile);

                tv_person_name = FindViewById<TextView>(Resource.Id.tv_person_name);
                tv_designation = FindViewById<TextView>(Resource.Id.tv_designation);
                tv_person_email = FindViewById<TextView>(Resource.Id.tv_person_email);
                tv_person_mobile = FindViewById<TextView>(Resource.Id.tv_person_mobile);

                layout_top = FindViewById<LinearLayout>(Resource.Id.layout_top);
                // This layout fragment is replaced by the one CreateMapFragment creates when no
                // map has been received yet.
                mapFragment = (MapFragment)FragmentManager.FindFragmentById(Resource.Id.map);
                btn_full_screen = FindViewById<Button>(Resource.Id.button21);
                btn_full_screen.SetBackgroundResource(Resource.Drawable.Expended);
                FindViewById<RelativeLayout>(Resource.Id.rl_set_focus).RequestFocus();
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
            btn_full_screen.Click += Btn_full_screen_Click;
        }

        private void Initial_View()
        {
            try
            {
                Populate_Customer_Info();
                IsInitial = false;
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_full_screen_Click(object sender, EventArgs e)
        {
            if (IsVisible == true)
            {
                IsVisible = false;
                layout_top.Visibility = ViewStates.Gone;
            }
            else
            {
                IsVisible = true;
                layout_top.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// Each label is its caption followed by the raw field, for example "Name : " plus _cnm; a
        /// null field shows as just the caption.
        /// </summary>
        private void Populate_Customer_Info()
        {
            tv_customer_name.Text = "Name : " + _cbo._cnm;
            tv_customer_address.Text = "Address : " + _cbo._cad;
            tv_customer_email.Text = "Email : " + _cbo._cem;
            tv_customer_Mobile.Text = "Mobile : " + _cbo._cmo;

            tv_person_name.Text = "Contact Person : " + _cbo._pnm;
            tv_designation.Text = "Designation : " + _cbo._pdg;
            tv_person_email.Text = "Person Email : " + _cbo._pem;
            tv_person_mobile.Text = "Person Mobile : " + _cbo._pmo;
        }

        #endregion

        #region Google Map

        /// <summary>
        /// Switches the map to hybrid imagery and requests the map again. That raises MapReady, and
        /// Isloading keeps it from redrawing the marker. A null map throws into the catch.
        /// </summary>
        private void MapTypeUpdate()
        {
            try
            {
                _myMap.MapType = GoogleMap.MapTypeHybrid;
                mapFragment.GetMapAsync(this);
            }
            catch (Exception ex)
            {
            }
        }

        private void CreateMapFragment()
        {
            try
            {
                // _myMap is set only in OnMapReady, so a new fragment with zoom controls, compass
                // and toolbar is created only before the first map callback.
                if (_myMap == null)
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                                  .InvokeMapType(GoogleMap.MapTypeNormal)
                                  .InvokeZoomControlsEnabled(true)
                                  .InvokeCompassEnabled(true)
                                  .InvokeMapToolbarEnabled(true);

                    mapFragment = MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);
                    var fragment = FragmentManager.BeginTransaction();
                    // The fragment is added into the container with id map under the tag "map".
                    fragment.Add(Resource.Id.map, mapFragment, "map");
                    fragment.Commit();
                }
            }
            catch (Exception ex)
            {
            }
        }
        public event EventHandler MapReady;

        /// <summary>
        /// Guards the MapReady handler so the marker and camera are set up once, even though
        /// GetMapAsync is called several times, including from UpdateMapView itself.
        /// </summary>
        bool Isloading = true;

        private void Map_Initialization()
        {
            try
            {
                // The handler is subscribed before the map is requested, so the MapReady raised in
                // OnMapReady has a listener.
                MapReady += (object sender, EventArgs args) =>
                {
                    if (Isloading == true)
                    {
                        UpdateMapView();
                        Isloading = false;
                    }
                };
                mapFragment.GetMapAsync(this);
            }
            catch (Exception ex)
            {
            }
        }
        private async Task UpdateMapView()
        {
            try
            {
                // Coordinates are stored as text and parsed with the invariant culture, so
                // "23.8103" reads with a dot on any device locale. An unparsable value throws into
                // the catch and nothing is drawn.
                LatLng nextLocation = new LatLng(double.Parse(_cbo._lat, CultureInfo.InvariantCulture), double.Parse(_cbo._lng, CultureInfo.InvariantCulture));

                if (_myMap != null)
                {
                    // Clearing first leaves a single marker on screen.
                    _myMap.Clear();
                    MarkerOptions options0 = new MarkerOptions();
                    options0.SetPosition(nextLocation);
                    options0.SetTitle(_cbo._cnm);
                    options0.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.current_Location));
                    _myMap.AddMarker(options0);
                }

                int zoom = 14;

                var cameraUpdate = CameraUpdateFactory.NewLatLngZoom(nextLocation, zoom);
                // The camera jumps to the target at once and is then animated to the same target.
                // A null map throws here and is caught.
                _myMap.MoveCamera(cameraUpdate);
                _myMap.AnimateCamera(cameraUpdate);

                mapFragment.GetMapAsync(this);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The map fragment calls this once the GoogleMap is available, possibly after each
        /// GetMapAsync request, so _myMap is refreshed and MapReady is raised each time.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            try
            {
                _myMap = googleMap;
                MapReady?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

    }
}
