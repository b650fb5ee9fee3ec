// Stands in for Google Play services maps (Android.Gms.Maps): a map fragment whose GoogleMap keeps the
// markers, polylines and camera the app gives it; the screen print lists the markers of the top screen's maps.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using AndroidStandIn;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class GoogleMapOptions : Java.Lang.Object
    {
        public int MapType { get; private set; } = GoogleMap.MapTypeNormal;
        public GoogleMapOptions InvokeMapType(int mapType) { MapType = mapType; return this; }
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeMapToolbarEnabled(bool enabled) => this;
    }

    public class MapFragment : Fragment
    {
        GoogleMap _map;
        readonly GoogleMapOptions _options;
        public MapFragment() : this(new GoogleMapOptions()) { }
        MapFragment(GoogleMapOptions options) { _options = options; }
        public static MapFragment NewInstance(GoogleMapOptions options) => new MapFragment(options);
        public static MapFragment NewInstance() => new MapFragment();

        /// <summary>The map is ready on the UI thread, on the screen that asked for it.</summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            var owner = Activity ?? callback as Activity ?? Device.Top;
            Device.Ui.Post(() =>
            {
                if (_map == null)
                {
                    _map = new GoogleMap { MapType = _options.MapType };
                    lock (GoogleMap.Maps) GoogleMap.Maps.Add((owner, _map));
                }
                callback.OnMapReady(_map);
            });
        }
    }

    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1, MapTypeSatellite = 2, MapTypeTerrain = 3, MapTypeHybrid = 4;

        /// <summary>Every map the device made, with the screen it belongs to.</summary>
        public static readonly List<(Activity Owner, GoogleMap Map)> Maps = new List<(Activity, GoogleMap)>();

        public readonly List<Model.Marker> Markers = new List<Model.Marker>();
        public readonly List<Model.Polyline> Polylines = new List<Model.Polyline>();
        public int MapType { get; set; }
        public Model.LatLng CameraTarget { get; private set; }
        public float CameraZoom { get; private set; }
        public UiSettings UiSettings { get; } = new UiSettings();

        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<MapClickEventArgs> MapClick;

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Model.Marker marker) { Handled = handled; Marker = marker; }
            public bool Handled { get; set; }
            public Model.Marker Marker { get; }
        }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(Model.LatLng point) { Point = point; }
            public Model.LatLng Point { get; }
        }

        public Model.Marker AddMarker(Model.MarkerOptions options)
        {
            var marker = new Model.Marker(options);
            lock (Markers) Markers.Add(marker);
            return marker;
        }

        public Model.Polyline AddPolyline(Model.PolylineOptions options)
        {
            var line = new Model.Polyline(options.Points);
            lock (Polylines) Polylines.Add(line);
            return line;
        }

        public void Clear()
        {
            lock (Markers) Markers.Clear();
            lock (Polylines) Polylines.Clear();
        }

        public void MoveCamera(CameraUpdate update) { CameraTarget = update.Target; CameraZoom = update.Zoom; }
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

    }

    public class UiSettings : Java.Lang.Object
    {
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Model.LatLng target, float zoom) { Target = target; Zoom = zoom; }
        public Model.LatLng Target { get; }
        public float Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(Model.LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => "(" + Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
    }

    public class BitmapDescriptor : Java.Lang.Object { }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor();
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor();
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) => this;
    }

    public class Marker : Java.Lang.Object
    {
        internal Marker(MarkerOptions options) { Position = options.Position; Title = options.Title; Snippet = options.Snippet; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public void Remove() { }
    }

    public class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        public PolylineOptions Add(params LatLng[] points) { Points.AddRange(points); return this; }
        public PolylineOptions InvokeWidth(float width) => this;
        public PolylineOptions InvokeColor(int color) => this;
        public PolylineOptions Geodesic(bool geodesic) => this;
    }

    public class Polyline : Java.Lang.Object
    {
        internal Polyline(List<LatLng> points) { Points = points.ToArray(); }
        public IList<LatLng> Points { get; }
        public void Remove() { }
    }
}
