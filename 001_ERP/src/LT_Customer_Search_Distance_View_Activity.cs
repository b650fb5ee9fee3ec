/*
 * Searches customers within a chosen radius of the device and shows them either as a paged list or
 * on a map screen. Four spinners supply filter codes, and the seek bar sets the radius in
 * kilometres. The view and map buttons both start a background thread that checks the location
 * service and stores the device coordinates in _curr_lat and _curr_lng. The same thread then sends
 * one customer query. Results land in _list_customer, which the list view copies into
 * _list_customer_current 25 rows at a time as the user scrolls. The map path serialises the whole
 * result to JSON for LT_Customer_Location_Show_Nearby_Activity. Tapping a list row opens
 * LT_Customer_Visit_Location_View_Activity with the customer's coordinates and the device's.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Provider;
using Android;
using Android.Views;
using Android.Widget;
using Android.OS;
using ERP;
using Newtonsoft.Json;
using BO;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Essentials;
using Android.Content.PM;
using Uri = Android.Net.Uri;
using System.Linq;
using Android.Views.InputMethods;
using System.Globalization;
using System.Threading;
using Android.Media;
using Android.Graphics;

namespace ERP
{
	[Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
	public class LT_Customer_Search_Distance_View_Activity : Activity
	{
		LT_Adapter_Listview_Customer_Short_Distance adapter_listview;
		private ListView lv_customer;
		private TextView tv_total;
		/// <summary>
		/// Read from the starting intent's "option" extra, defaulting to 1.
		/// </summary>
		int _option = 0;
		/// <summary>
		/// When true, Load_ListView_MoreItems pages from _list_customer_sv instead of
		/// _list_customer.
		/// </summary>
		bool _is_searching = false;

		Spinner spinner_location, spinner_type, spinner_officer, spinner_status;
		Button btn_view, btn_map;

		SeekBar seekbar_distance;
		TextView tv_radius;

		/// <summary>
		/// Radius in kilometres taken from the seek bar; it stays 0 until the bar is moved, and it
		/// is sent as the query's _dist string.
		/// </summary>
		float distance = 0;

		BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
		/// <summary>
		/// The full server result; _list_customer_current below is the growing page subset that the
		/// adapter shows.
		/// </summary>
		private List<BO.LT_Customer_View_BO> _list_customer = new List<BO.LT_Customer_View_BO>();
		private List<BO.LT_Customer_View_BO> _list_customer_current = new List<BO.LT_Customer_View_BO>();
		private List<BO.LT_Customer_View_BO> _list_customer_sv = new List<BO.LT_Customer_View_BO>();
		/// <summary>
		/// These four lists are indexed by each spinner's SelectedItemPosition, so each must hold
		/// the same items in the same order as its spinner.
		/// </summary>
		private List<BO.Master_BO> _location = new List<BO.Master_BO>();
		private List<BO.Master_BO> _cust_type = new List<BO.Master_BO>();
		private List<BO.Master_BO> _officer = new List<BO.Master_BO>();
		private List<BO.Master_BO> _status = new List<BO.Master_BO>();
		/// <summary>
		/// Guards the scroll handler so that a page load cannot start while another is under way.
		/// </summary>
		private readonly object _scrollLockObject = new object();
		int _items_per_page = 25;


		bool _can_load_more_items { get; set; }
		/// <summary>
		/// Index in the source list where the next page starts; it always equals
		/// _list_customer_current.Count after a load.
		/// </summary>
		int _current_page_value { get; set; }
		/// <summary>
		/// Set true while a page is copied and back to false on each exit from
		/// Load_ListView_MoreItems.
		/// </summary>
		bool _is_busy { get; set; }
		/// <summary>
		/// Empty until the first successful location fix, then reused by later queries and by the
		/// row-click intent.
		/// </summary>
		string _curr_lat = "", _curr_lng = "";


		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			ActionBar.Hide();
			SetContentView(Resource.Layout.LT_Customer_View_Near_ByLayout);
			FindViews();
			_option = Intent.GetIntExtra("option", 1);
			HandleEvents();
			Initial_View();
		}

		private void FindViews()
		{
			_me = new DataBase().LT_User_Own_Info_Select();

			FindViewById<TextView>(Resource.Id.toolbar_title).Text = "CUSTOMER VIEW";
			lv_customer = FindViewById<ListView>(Resource.Id.lv_customer);
			tv_total = FindViewById<TextView>(Resource.Id.tv_total);

			spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
			spinner_type = FindViewById<Spinner>(Resource.Id.spinner_type);
			spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
			spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
			btn_view = FindViewById<Button>(Resource.Id.btn_view);
			btn_map = FindViewById<Button>(Resource.Id.btn_map);
			tv_radius = FindViewById<TextView>(Resource.Id.tv_radius);
			seekbar_distance = FindViewById<SeekBar>(Resource.Id.seekbar_distance);



			FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();

			try
			{
				new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.linearLayout_toolbar));
				var cultureInfo = new CultureInfo("en-US", false);
				cultureInfo.TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.toolbar_title).Text);
			}
			catch (Exception ex)
			{

			}
		}

		private void HandleEvents()
		{
			btn_view.Click += btn_view_Click;
			btn_map.Click += btn_map_Click;
			lv_customer.ItemClick += Lv_curr_user_ItemClick;
			lv_customer.Scroll += KeepScrollingInfinitely;

			seekbar_distance.ProgressChanged += Seekbar_distance_ProgressChanged;
		}

		private void Seekbar_distance_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
		{
			// For example, progress 15 shows "Distance : 15 KM" and sets distance to 15.
			tv_radius.Text = "Distance : " + e.Progress.ToString() + " KM";
			distance = e.Progress;
		}

		private void Initial_View()
		{
			_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
			_officer = new TempDatabase_Update().Get_Officer_List_With_All();
			_status = new TempDatabase_Update().Get_Status_List_With_All();
			_cust_type = new TempDatabase_Update().Get_Customer_Type_List_With_All();

			new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
			new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, _officer);
			new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_status, _status);
			new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_type, _cust_type);
		}

		private void btn_view_Click(object sender, EventArgs e)
		{
			Populate_ListView();
		}

		private void btn_map_Click(object sender, EventArgs e)
		{
			Populate_ON_MAP();
		}

		private void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
		{
			lock (_scrollLockObject)
			{
				// Fires when the last row is visible. For example, first visible 20 plus 5 visible
				// is at least a total of 25, so the next page loads, but only if more remain and
				// no load is running.
				if ((args.FirstVisibleItem + args.VisibleItemCount >= (args.TotalItemCount)) && (_can_load_more_items) && (_is_busy == false))
				{
					_is_busy = true;
					Load_ListView_MoreItems(_items_per_page);
					// adapter_listview is created in Populate_ListView over
					// _list_customer_current, so notifying it shows the rows just added to that
					// list.
					adapter_listview.NotifyDataSetChanged();
					lv_customer.InvalidateViews();
				}
			}
		}

		private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			try
			{
				BO.LT_Customer_View_BO _BO = new BO.LT_Customer_View_BO();
				// e.Position indexes _list_customer_current because that is the list the adapter
				// was built on.
				_BO = _list_customer_current[e.Position];


				try
				{
					Intent intentnew = new Intent(this, typeof(LT_Customer_Visit_Location_View_Activity));

					// clat and clng carry the customer's position; vlat and vlng carry the device
					// position from the last search.
					intentnew.PutExtra("clat", _BO._lat);
					intentnew.PutExtra("clng", _BO._lng);
					intentnew.PutExtra("vlat", _curr_lat);
					intentnew.PutExtra("vlng", _curr_lng);



					BO.LT_User_BO user = new BO.LT_User_BO();
					user._nm = _me._name;
					user._id = _me._uid;
					// Only the user's name and id are sent, as JSON under "LT_User_BO".
					intentnew.PutExtra("LT_User_BO", JsonConvert.SerializeObject(user));

					StartActivity(intentnew);
				}
				catch (Exception ex)
				{
				}
			}
			catch (Exception ex)
			{

			}
		}


		/// <summary>
		/// Shares its location and query steps with Populate_ListView, but opens the map screen
		/// instead of filling the list. The work runs on a new thread, and screen updates are
		/// posted with RunOnUiThread.
		/// </summary>
		private async void Populate_ON_MAP()
		{
			ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
			try
			{
				prodialog.Show();
				new Thread(async delegate ()
				{

					try
					{
						BO.LT_Location_BO _BO = new BO.LT_Location_BO();

						// With location services off, the user is told so, the system location
						// settings open, and no query is sent.
						if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
						{
							this.RunOnUiThread(() =>
							{
								new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
							});

							try
							{
								Intent intent1 = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
								// NewTask lets the settings screen start from this background
								// thread's StartActivity call.
								intent1.SetFlags(ActivityFlags.NewTask);
								this.StartActivity(intent1);
							}
							catch (Exception ex)
							{

							}

							prodialog.Dismiss();
							return;
						}

						_BO = await new GoogleMap_Utility().Get_Latitude_Longitude();
						// A null result or a longitude of "0" counts as no fix.
						if (_BO == null || _BO._longitude == "0")
						{
							this.RunOnUiThread(() =>
							{
								new MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
							});

							prodialog.Dismiss();
							return;
						}

						_curr_lat = _BO._latitude;
						_curr_lng = _BO._longitude;


					}
					catch (Exception ex)
					{

					}

					try
					{
						BO.LT_Customer_BO _BO = new BO.LT_Customer_BO();
						// _op "6" and _cid "0" are sent as they stand; Populate_ListView sends the
						// same values.
						_BO._op = "6";
						_BO._cc = _me._cc;
						_BO._uid = _me._uid;
						// Each filter code is taken from the master list entry at the spinner's
						// current position.
						_BO._oid = _officer[spinner_officer.SelectedItemPosition]._Code;
						_BO._cid = "0";
						_BO._lid = _location[spinner_location.SelectedItemPosition]._Code;
						_BO._ctype = _cust_type[spinner_type.SelectedItemPosition]._Code;
						_BO._st = _status[spinner_status.SelectedItemPosition]._Code;
						_BO._lat = _curr_lat;
						_BO._lng = _curr_lng;
						_BO._dist = distance.ToString();

						// This overwrites the result that list-view paging also reads from.
						_list_customer = await new LT_WebService_Access().Get_Lt_Customer_Short_Info(_BO);

						this.RunOnUiThread(() =>
						{

						try
						{
								// An empty result shows a toast and a total of 0 and does not open
								// the map.
								if (_list_customer.Count == 0)
								{
									new MyMessageForm().Information_Message_Toast(this, "No record found.");
									tv_total.Text = "Total Customer : " + _list_customer.Count.ToString();

									return;
								}

								Intent intent = new Intent(this, typeof(LT_Customer_Location_Show_Nearby_Activity));
								// The whole result list is passed to the map screen as one JSON
								// string.
								intent.PutExtra("LT_Customer_View_BO", JsonConvert.SerializeObject(_list_customer));
								this.StartActivity(intent);
						}
						catch (Exception ex)
						{
							}
					});
					}
					catch (Exception ex)
					{
				}


					// Reached after the query finishes or fails; the early returns above dismiss
					// the dialog themselves.
					prodialog.Dismiss();
				}).
								Start();

			}
			catch
			{
			}
		}

		private async void Populate_ListView()
		{
			ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
			try
			{
				prodialog.Show();
				new Thread(async delegate ()
				{

					try
					{
						BO.LT_Location_BO _BO = new BO.LT_Location_BO();

						if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
						{
							this.RunOnUiThread(() =>
							{
								new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
							});

							try
							{
								Intent intent1 = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
								intent1.SetFlags(ActivityFlags.NewTask);
								this.StartActivity(intent1);
							}
							catch (Exception ex)
							{

							}

							prodialog.Dismiss();
							return;
						}

						_BO = await new GoogleMap_Utility().Get_Latitude_Longitude();
						if (_BO == null || _BO._longitude == "0")
						{
							this.RunOnUiThread(() =>
							{
								new MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
							});

							prodialog.Dismiss();
							return;
						}

						_curr_lat = _BO._latitude;
						_curr_lng = _BO._longitude;


					}
					catch (Exception ex)
					{

					}

					try
					{
						BO.LT_Customer_BO _BO = new BO.LT_Customer_BO();
						_BO._op = "6";
						_BO._cc = _me._cc;
						_BO._uid = _me._uid;
						_BO._oid = _officer[spinner_officer.SelectedItemPosition]._Code;
						_BO._cid = "0";
						_BO._lid = _location[spinner_location.SelectedItemPosition]._Code;
						_BO._ctype = _cust_type[spinner_type.SelectedItemPosition]._Code;
						_BO._st = _status[spinner_status.SelectedItemPosition]._Code;
						_BO._lat = _curr_lat;
						_BO._lng = _curr_lng;
						_BO._dist = distance.ToString();


						_list_customer = await new LT_WebService_Access().Get_Lt_Customer_Short_Info(_BO);
						// Clearing the shown rows and resetting the page index makes each new
						// search start at its first row.
						try
						{
							_list_customer_current.Clear();
							_current_page_value = 0;
						}
						catch (Exception ex)
						{
						}

						this.RunOnUiThread(() =>
						{
						try
						{
								// A new adapter is built over _list_customer_current after the
								// first page is copied into it.
								if (_list_customer != null)
								{
									Load_ListView_MoreItems(_items_per_page);
									adapter_listview = new LT_Adapter_Listview_Customer_Short_Distance(this, Resource.Layout.LT_Customer_View_Near_ByItemsLayout, _list_customer_current);
									lv_customer.Adapter = adapter_listview;
								}

								if (_list_customer.Count == 0)
								{
									new MyMessageForm().Information_Message_Toast(this, "No record found.");
								}
								// The total counts the full result and not the rows shown, so 60
								// results show 60 while 25 rows are listed.
								tv_total.Text = "Total Customer : " + _list_customer.Count.ToString();
								lv_customer.NestedScrollingEnabled = true;
						}
						catch (Exception ex)
						{
							}
					});
					}
					catch (Exception ex)
					{
				}


					prodialog.Dismiss();
				}).
								Start();

			}
			catch
			{
			}
		}

		/// <summary>
		/// Copies up to _item_per_page rows from the active source, starting at
		/// _current_page_value. With 60 results and 25 per page, calls add rows 0–24, then 25–49,
		/// then 50–59; on that third call i reaches 60 and _can_load_more_items becomes false. With
		/// exactly 50 results the second call ends the loop normally, so one more call adds nothing
		/// before clearing the flag.
		/// </summary>
		public void Load_ListView_MoreItems(int _item_per_page)
		{
			_is_busy = true;
			if (_is_searching == false)
			{
				for (int i = _current_page_value; i < (_current_page_value + _item_per_page); i++)
				{
					if (i < _list_customer.Count)
					{
						_list_customer_current.Add(_list_customer[i]);
					}
					else
					{
						_can_load_more_items = false;
						// The next start index is set to the number of rows already shown, so a
						// later call continues after the last one added.
						_current_page_value = _list_customer_current.Count;
						this._is_busy = false;
						return;
					}
				}
			}
			else
			{
				for (int i = _current_page_value; i < (_current_page_value + _item_per_page); i++)
				{
					if (i < _list_customer_sv.Count)
					{
						_list_customer_current.Add(_list_customer_sv[i]);
					}
					else
					{
						_can_load_more_items = false;
						_current_page_value = _list_customer_current.Count;
						this._is_busy = false;
						return;
					}
				}
			}

			_can_load_more_items = true;
			_current_page_value = _list_customer_current.Count;
			this._is_busy = false;
		}



	}
}
