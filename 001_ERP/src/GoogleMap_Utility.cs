/*
 * Reads the device position through the Geolocator plugin and fills an LT_Location_BO with
 * coordinates, speed, local time and battery level. When the internet check passes, it adds
 * address parts from Android's Geocoder. Get_Current_Location also writes the fix time to the
 * local database and to MyStatic_Class._last_location. Other helpers turn a list of location
 * objects into one XML string, check whether device location is on (opening settings if not), and
 * compute great-circle distance. Most methods catch every exception and return a default or partly
 * filled result.
 */
namespace ERP
{

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System.Text;
	using System.Threading.Tasks;
	using BO;
	using Plugin.CurrentActivity;
	using Plugin.Geolocator;
	using Plugin.Geolocator.Abstractions;

	using Android.Content;
	using Android.Locations;
	using Android.OS;
	using Android.Provider;
	using Android.Text;



	public class GoogleMap_Utility
	{

		/// <summary>
		/// Returns only latitude and longitude; if locating fails, the exception is caught and the
		/// returned object has neither set.
		/// </summary>
		public async Task<LT_Location_BO> Get_Latitude_Longitude()
		{
			LT_Location_BO _bo = new LT_Location_BO();
			LT_Location_BO _bo_right = new LT_Location_BO();

			var locator = CrossGeolocator.Current;

			try
			{
				locator.DesiredAccuracy = 200;
				// These three checks always leave the listener freshly started: a stopped one is
				// started, stopped and started again, and a running one is stopped and restarted.
				if (!locator.IsListening)
				{
					await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false);
				}
				if (locator.IsListening)
				{
					await locator.StopListeningAsync();
				}
				if (!locator.IsListening)
				{
					await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false);
				}
				var cts = new System.Threading.CancellationTokenSource(3000);
				// Waits up to 10 seconds for a fix; any failure while getting or reading it sends
				// control to the catch below.
				var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10));

				_bo._latitude = position.Latitude.ToString();
				_bo._longitude = position.Longitude.ToString();
			}
			catch (Exception ex)
			{

			}

			return _bo;
		}
		/// <summary>
		/// Fills coordinates, speed, time and battery level, then address parts when online; a
		/// failure at any point returns _bo with only the fields set before it.
		/// </summary>
		public async Task<LT_Location_BO> Get_Current_Location()
		{
			var locator = CrossGeolocator.Current;

			LT_Location_BO _obj_add = new LT_Location_BO();

			LT_Location_BO _bo = new LT_Location_BO();

			try
			{

				locator.DesiredAccuracy = 200;
				if (!locator.IsListening)
				{
					await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false);
				}
				if (locator.IsListening)
				{
					await locator.StopListeningAsync();
				}
				if (!locator.IsListening)
				{
					await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false);
				}

				var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10));


				_bo._latitude = position.Latitude.ToString();
				_bo._longitude = position.Longitude.ToString();
				_bo._speed = position.Speed.ToString();
				// hh with tt gives a 12-hour clock plus an AM/PM marker, so 19:05:09 is written as
				// 07:05:09 PM after the date; the value stays a string in this format.
				_bo._loc_datetime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt");



				_bo._battery_per = Get_Battery_Percentage().ToString();



				if (_bo._latitude != null)
				{
					try
					{
						// The status text first carries coordinates; when the address lookup runs,
						// it is replaced below by the address form.
						MyStatic_Class._last_location = "Last Location Time : " + _bo._loc_datetime + ",Latitude : " + _bo._latitude + ", Longitude : " + _bo._longitude;
					}
					catch (Exception ex)
					{

					}

					try
					{
						// Each fix refreshes the stored update time; a database failure is caught
						// here so it does not stop the address lookup.
						Update_Last_Location_Time();

					}
					catch (Exception ex)
					{

					}

					MyCommon_BLL _myCommon = new MyCommon_BLL();

					// Without internet the address fields of _bo stay unset and only the
					// coordinate form of the status text remains.
					if (_myCommon.isInternetAviable())
					{
						_obj_add = await Get_Address_From_Location(position.Latitude, position.Longitude);

						_bo._country = _obj_add._country;
						_bo._division = _obj_add._division;
						_bo._district = _obj_add._district;
						_bo._thana = _obj_add._thana;
						_bo._area = _obj_add._area;
						_bo._sub_area = _obj_add._sub_area;
						_bo._postal_code = _obj_add._postal_code;
						_bo._remark = _obj_add._remark;

						try
						{
							MyStatic_Class._last_location = "Last Location Time : " + _bo._loc_datetime + ", Last Address : " + _bo._remark;
						}
						catch (Exception ex)
						{

						}


					}
				}
			}

			catch (Exception ex)
			{

				Location_Service_Started("Error : " + ex.Message);

			}

			return _bo;
		}



		public void Update_Last_Location_Time()
		{
			try
			{
				// CreateTable comes first so the delete and insert have a table to act on;
				// clearing before the insert leaves one row holding the newest time.
				DataBase _db = new DataBase();

				_db.Location_Update_BO_CreateTable();
				_db.Location_Update_BO_Delete_All();

				Location_Update_BO _bo = new Location_Update_BO();

				_bo._last_update_time = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt");

				_db.Location_Update_BO_Insert(_bo);


			}
			catch (Exception ex)
			{

			}

		}



		public void Location_Service_Started(string _str)
		{
		}


		private int Get_Battery_Percentage()
		{
			int _per = 0;
			try
			{
				Android.Content.IntentFilter ifilter = new Android.Content.IntentFilter(Android.Content.Intent.ActionBatteryChanged);
				// Passing a null receiver registers nothing and returns the last sticky battery
				// broadcast, which carries the current level and scale.
				Android.Content.Intent batteryStatus = Android.App.Application.Context.RegisterReceiver(null, ifilter);
				int level = batteryStatus.GetIntExtra(Android.OS.BatteryManager.ExtraLevel, -1);
				int scale = batteryStatus.GetIntExtra(Android.OS.BatteryManager.ExtraScale, -1);
				;
				// The level is scaled to a 0–100 figure and floored: level 37 with scale 50 gives
				// 3700 / 50 = 74.
				_per = new MyCommon_BLL().Convert_Integer_Value(Math.Floor((level * 100D) / scale).ToString());
			}
			catch (Exception ex)
			{

			}
			return _per;
		}

		/// <summary>
		/// Asks the geocoder for up to three English-language results near the point and merges
		/// them field by field; if the lookup itself throws, the empty object is returned.
		/// </summary>
		public async Task<LT_Location_BO> Get_Address_From_Location(double Latitude, double Longitude)
		{
			LT_Location_BO _bo = new LT_Location_BO();
			try
			{
				var addresslist = await new Geocoder(Android.App.Application.Context.ApplicationContext, Java.Util.Locale.English).GetFromLocationAsync(Latitude, Longitude, 3);

				Android.Locations.Address _address = addresslist.FirstOrDefault();

				String _country_name = "";
				String _division_name = "";
				String _district_name = "";
				String _thana_name = "";
				String _area_name = "";
				String _sub_area_name = "";
				String _post_code = "";

				try
				{
					// For each of the seven fields, the longest value across the results wins, as
					// long as it is over one character and does not contain the lowercase text
					// "unknown". For example, Locality values "Northside" and "Northside Town"
					// keep "Northside Town".
					for (int i = 0; i < addresslist.ToList().Count; i++)
					{
						Android.Locations.Address _Address_n = addresslist.ToList().ElementAt(i);

						try
						{
							if (_Address_n.CountryName != null && _Address_n.CountryName.ToString().Length > _country_name.Length && !_Address_n.CountryName.ToString().Contains("unknown") && _Address_n.CountryName.ToString().Length > 1)
							{
								_country_name = _Address_n.CountryName;
							}
						}
						catch (Exception ext)
						{

						}
						try
						{
							if (_Address_n.AdminArea != null && _Address_n.AdminArea.ToString().Length > _division_name.Length && !_Address_n.AdminArea.ToString().Contains("unknown") && _Address_n.AdminArea.ToString().Length > 1)
							{
								_division_name = _Address_n.AdminArea;
							}
						}
						catch (Exception ext)
						{

						}
						try
						{
							if (_Address_n.SubAdminArea != null && _Address_n.SubAdminArea.ToString().Length > _district_name.Length && !_Address_n.SubAdminArea.ToString().Contains("unknown") && _Address_n.SubAdminArea.ToString().Length > 1)
							{
								_district_name = _Address_n.SubAdminArea;
							}
						}
						catch (Exception ext)
						{

						}
						try
						{
							if (_Address_n.Locality != null && _Address_n.Locality.ToString().Length > _thana_name.Length && !_Address_n.Locality.ToString().Contains("unknown") && _Address_n.Locality.ToString().Length > 1)
							{
								_thana_name = _Address_n.Locality;
							}
						}
						catch (Exception ext)
						{

						}
						try
						{
							if (_Address_n.SubLocality != null && _Address_n.SubLocality.ToString().Length > _area_name.Length && !_Address_n.SubLocality.ToString().Contains("unknown") && _Address_n.SubLocality.ToString().Length > 1)
							{
								_area_name = _Address_n.SubLocality;
							}
						}
						catch (Exception ext)
						{

						}
						try
						{
							if (_Address_n.FeatureName != null && _Address_n.FeatureName.ToString().Length > _sub_area_name.Length && !_Address_n.FeatureName.ToString().Contains("unknown") && _Address_n.FeatureName.ToString().Length > 1)
							{
								_sub_area_name = _Address_n.FeatureName;
							}
						}
						catch (Exception ext)
						{

						}
						try
						{
							if (_Address_n.PostalCode != null && _Address_n.PostalCode.ToString().Length > _post_code.Length && !_Address_n.PostalCode.ToString().Contains("unknown") && _Address_n.PostalCode.ToString().Length > 1)
							{
								_post_code = _Address_n.PostalCode;
							}
						}
						catch (Exception ext)
						{

						}
					}
				}
				catch (Exception eRR)
				{

				}


				try
				{


					// Each empty field in the pairs area/sub-area and thana/district takes its
					// partner's value, so each pair ends up with both filled or both empty.
					if (_area_name == "")
					{
						_area_name = _sub_area_name;
					}
					if (_sub_area_name == "")
					{
						_sub_area_name = _area_name;
					}

					if (_thana_name == "")
					{
						_thana_name = _district_name;
					}
					if (_district_name == "")
					{
						_district_name = _thana_name;
					}



					_bo._country = _country_name;
					_bo._division = _division_name;
					_bo._district = _district_name;
					_bo._thana = _thana_name;
					_bo._area = _area_name;
					_bo._sub_area = _sub_area_name;
					_bo._postal_code = _post_code;
					// This joined string survives only when sub_area is empty; otherwise it is
					// replaced just below by sub_area, and each later part is appended with ", "
					// only if the text so far does not contain it.
					_bo._remark = (_sub_area_name == "" ? "" : _sub_area_name) + (_area_name == "" ? "" : ", " + _area_name) + (_thana_name == "" ? "" : ", " + _thana_name) + (_district_name == "" ? "" : ", " + _district_name) + (_division_name == "" ? "" : ", " + _division_name) + (_country_name == "" ? "" : ", " + _country_name);

					String _str = _sub_area_name == "" ? "" : _sub_area_name;
					if (_str != "")
					{
						_bo._remark = _str;
					}

					// The Contains test drops the copies made by the fallbacks: sub_area "Market
					// Road" with area copied as "Market Road", and thana and district both
					// "Central", give "Market Road, Central". It also drops any part that appears
					// inside earlier text.
					_str = _area_name == "" ? "" : _area_name;
					if (_str != "")
					{
						if (_bo._remark == "")
						{
							_bo._remark = _str;
						}
						else if (!_bo._remark.Contains(_str))
						{
							_bo._remark = _bo._remark + ", " + _str;
						}
					}


					_str = _thana_name == "" ? "" : _thana_name;
					if (_str != "")
					{
						if (_bo._remark == "")
						{
							_bo._remark = _str;
						}
						else if (!_bo._remark.Contains(_str))
						{
							_bo._remark = _bo._remark + ", " + _str;
						}
					}


					_str = _district_name == "" ? "" : _district_name;
					if (_str != "")
					{
						if (_bo._remark == "")
						{
							_bo._remark = _str;
						}
						else if (!_bo._remark.Contains(_str))
						{
							_bo._remark = _bo._remark + ", " + _str;
						}
					}

					_str = _division_name == "" ? "" : _division_name;
					if (_str != "")
					{
						if (_bo._remark == "")
						{
							_bo._remark = _str;
						}
						else if (!_bo._remark.Contains(_str))
						{
							_bo._remark = _bo._remark + ", " + _str;
						}
					}


					_str = _country_name == "" ? "" : _country_name;
					if (_str != "")
					{
						if (_bo._remark == "")
						{
							_bo._remark = _str;
						}
						else if (!_bo._remark.Contains(_str))
						{
							_bo._remark = _bo._remark + ", " + _str;
						}
					}

				}
				catch (Exception err)
				{

				}


				// When nothing usable was merged, the first result is used raw, with
				// SubThoroughfare as sub-area and its first address line as the remark. With no
				// results, _address is null and the outer catch returns _bo as it stands.
				if (_bo._remark == "" || _bo._remark == null)
				{
					_bo._country = _address.CountryName;
					_bo._division = _address.AdminArea;
					_bo._district = _address.SubAdminArea;
					_bo._thana = _address.Locality;
					_bo._area = _address.SubLocality;
					_bo._sub_area = _address.SubThoroughfare;
					_bo._remark = _address.GetAddressLine(0);
				}


			}
			catch (Exception eee)
			{

			}
			return _bo;
		}

		private string DisplayAddress(Address address)
		{
			var addressText = new StringBuilder();
			try
			{
				if (address != null)
				{
					for (int i = 0; i < address.MaxAddressLineIndex; i++)
					{
						addressText.AppendLine(address.GetAddressLine(i));
					}
				}
			}
			catch (Exception ert)
			{

			}
			return addressText.ToString();

		}

		/// <summary>
		/// Flattens each location into one DataTable row with short column names. Returns a new
		/// object whose only set field, _full_address, holds the XML from
		/// Get_XmlString_From_DataTable; an empty list gives a table with columns but no rows.
		/// </summary>
		public LT_Location_BO Get_Location_Object_For_WebService(List<LT_Location_BO> bo_upd_list)
		{
			DataTable _dt_wayBill_Object = new DataTable();

			_dt_wayBill_Object.Columns.Add(new DataColumn("la"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("ln"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("cn"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("dv"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("ds"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("th"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("ar"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("sar"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("pc"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("bl"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("sp"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("ld"));
			_dt_wayBill_Object.Columns.Add(new DataColumn("rm"));

			int k = 0;

			foreach (LT_Location_BO _bo in bo_upd_list)
			{
				// The row is added holding 1 in its first column, then every column is overwritten
				// through k, which tracks the row just added.
				_dt_wayBill_Object.Rows.Add(new object[] { 1 });

				_dt_wayBill_Object.Rows[k]["la"] = _bo._latitude;
				_dt_wayBill_Object.Rows[k]["ln"] = _bo._longitude;
				_dt_wayBill_Object.Rows[k]["cn"] = _bo._country;
				_dt_wayBill_Object.Rows[k]["dv"] = _bo._division;
				_dt_wayBill_Object.Rows[k]["ds"] = _bo._district;
				_dt_wayBill_Object.Rows[k]["th"] = _bo._thana;
				_dt_wayBill_Object.Rows[k]["ar"] = _bo._area;
				_dt_wayBill_Object.Rows[k]["sar"] = _bo._sub_area;
				_dt_wayBill_Object.Rows[k]["pc"] = _bo._postal_code;
				_dt_wayBill_Object.Rows[k]["bl"] = _bo._battery_per;
				_dt_wayBill_Object.Rows[k]["sp"] = _bo._speed;
				_dt_wayBill_Object.Rows[k]["ld"] = _bo._loc_datetime;
				_dt_wayBill_Object.Rows[k]["rm"] = _bo._remark;

				k++;

			}

			MyCommon_BLL _myCommon = new MyCommon_BLL();

			LT_Location_BO _bo_return = new LT_Location_BO();
			_bo_return._full_address = _myCommon.Get_XmlString_From_DataTable(_dt_wayBill_Object.Copy());

			return _bo_return;

		}

		/// <summary>
		/// Returns true only when isGpsEnabled does; otherwise it opens the location settings
		/// screen and returns false at once, so the caller has to check again after the user comes
		/// back.
		/// </summary>
		public bool Is_Location_Service_ON(Context _context)
		{
			try
			{
				if (isGpsEnabled(_context) == false)
				{
					try
					{
						var gpsOptionsIntent = new Android.Content.Intent(Android.Provider.Settings.ActionLocationSourceSettings);
						// NewTask lets the settings activity start from a context that is not an
						// Activity.
						gpsOptionsIntent.SetFlags(ActivityFlags.NewTask);
						_context.StartActivity(gpsOptionsIntent);
						return false;
					}
					catch (Exception eww)
					{

						return false;
					}
				}
			}
			catch (Exception ers)
			{
				return false;
			}
			return true;
		}
		public bool isGpsEnabled(Context context)
		{
			try
			{
				string str_location_provider = "";
				// Before API level 19, the allowed-providers list is searched for "gps"; from 19
				// on, the LocationMode setting is read instead.
				if ((int)Android.OS.Build.VERSION.SdkInt < 19)
				{
					str_location_provider = Settings.Secure.GetString(context.ContentResolver, Settings.Secure.LocationProvidersAllowed);

					if (!TextUtils.IsEmpty(str_location_provider))
					{
						return str_location_provider.Contains("gps");
					}
					else
					{
						return false;
					}


				}

				try
				{
					int mode = 0;
					mode = Android.Provider.Settings.Secure.GetInt(context.ContentResolver, Android.Provider.Settings.Secure.LocationMode);
					if (mode >= 1)
					{
						// Only mode values 1 and 3 count as enabled; 0, 2, any other value or a
						// missing setting returns false.
						if (mode == 1 || mode == 3) return true;
					}
					return false;

				}
				catch (Settings.SettingNotFoundException e)
				{
					return false;
				}

			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Great-circle distance by the spherical law of cosines, rounded to two decimals: statute
		/// miles unless unit is 'K' for kilometres or 'N' for nautical miles, and 0 on any
		/// exception. Example: (0, 0) to (0, 1) gives 1 degree, 1 × 60 × 1.1515 = 69.09 miles, or
		/// 111.19 with 'K'.
		/// </summary>
		public double distance(double lat1, double lon1, double lat2, double lon2, char unit)
		{
			double _dis = 0;
			try
			{
				// Identical points return 0 directly, since through Acos rounding could push the
				// cosine sum just above 1 and yield NaN.
				if ((lat1 == lat2) && (lon1 == lon2))
				{
					return 0;
				}
				else
				{
					double theta = lon1 - lon2;
					double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
					dist = Math.Acos(dist);
					dist = rad2deg(dist);
					// One degree of arc is 60 nautical miles, and 1.1515 converts that to statute
					// miles.
					dist = dist * 60 * 1.1515;
					if (unit == 'K')
					{
						dist = dist * 1.609344;
					}
					else if (unit == 'N')
					{
						dist = dist * 0.8684;
					}
					_dis = Math.Round(dist, 2);
				}
			}
			catch (Exception ert)
			{


			}
			return _dis;
		}

		private double deg2rad(double deg)
		{
			return (deg * Math.PI / 180.0);
		}

		private double rad2deg(double rad)
		{
			return (rad / Math.PI * 180.0);
		}
	}
}
