/*
 * Plain classes that mirror a route-directions JSON document. Property names are in snake_case to
 * match its keys, so a deserializer that maps by name can fill them. RootObject holds the status
 * string, the geocoded waypoints and the routes. Each Route holds bounds, an overview polyline and
 * legs, and each Leg holds totals, endpoints and its Steps.
 */
namespace ERP
{
	using System.Collections.Generic;

	public class GeocodedWaypoint
	{
		public string geocoder_status { get; set; }
		public string place_id { get; set; }
		public List<string> types { get; set; }
	}

	public class Northeast
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Southwest
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Bounds
	{
		public Northeast northeast { get; set; }
		public Southwest southwest { get; set; }
	}

	public class Distance
	{
		public string text { get; set; }
		public int value { get; set; }
	}

	public class Duration
	{
		public string text { get; set; }
		public int value { get; set; }
	}

	public class EndLocation
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class StartLocation
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	/// <summary>
	/// Distance2, Duration2, EndLocation2 and StartLocation2 have the same members as the leg-level
	/// types. Step refers to these while Leg refers to the others, so the two levels are separate
	/// types even though their shapes match.
	/// </summary>
	public class Distance2
	{
		public string text { get; set; }
		public int value { get; set; }
	}

	public class Duration2
	{
		public string text { get; set; }
		public int value { get; set; }
	}

	public class EndLocation2
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Polyline
	{
		/// <summary>
		/// The points string is kept as received; nothing here turns it into coordinates.
		/// </summary>
		public string points { get; set; }
	}

	public class StartLocation2
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Step
	{
		public Distance2 distance { get; set; }
		public Duration2 duration { get; set; }
		public EndLocation2 end_location { get; set; }
		public string html_instructions { get; set; }
		public Polyline polyline { get; set; }
		public StartLocation2 start_location { get; set; }
		public string travel_mode { get; set; }
		public string maneuver { get; set; }
	}

	public class Leg
	{
		public Distance distance { get; set; }
		public Duration duration { get; set; }
		public string end_address { get; set; }
		public EndLocation end_location { get; set; }
		public string start_address { get; set; }
		public StartLocation start_location { get; set; }
		public List<Step> steps { get; set; }
		/// <summary>
		/// Elements are typed as object, so any structure inside these arrays is not modelled and
		/// stays untyped after deserialization.
		/// </summary>
		public List<object> traffic_speed_entry { get; set; }
		public List<object> via_waypoint { get; set; }
	}

	public class OverviewPolyline
	{
		public string points { get; set; }
	}

	public class Route
	{
		public Bounds bounds { get; set; }
		public string copyrights { get; set; }
		public List<Leg> legs { get; set; }
		public OverviewPolyline overview_polyline { get; set; }
		public string summary { get; set; }
		public List<object> warnings { get; set; }
		public List<object> waypoint_order { get; set; }
	}

	public class RootObject
	{
		public List<GeocodedWaypoint> geocoded_waypoints { get; set; }
		public List<Route> routes { get; set; }
		public string status { get; set; }
	}
}
