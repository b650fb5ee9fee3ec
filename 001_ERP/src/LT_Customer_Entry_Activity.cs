/*
 * Runs a screen where a customer record is typed in, tagged with GPS coordinates and an optional
 * photo, and sent to a web service with a numeric operation code. OnCreate looks up views and the
 * user's own info from the local database, wires the click handlers and loads the spinner lists,
 * in that order. A record is loaded either from the launching intent or from a search screen, then
 * refreshed from the server by Populate_Customer_Info. Network and location work runs on
 * background threads that post UI changes through RunOnUiThread. The visible buttons act as the
 * screen's mode: idle, new or edit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using Java.Util;

namespace ERP
{
	/// <summary>
	/// Customer master
	/// </summary>

	[Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class LT_Customer_Entry_Activity : Activity
	{
		/// <summary>
		/// Holds the customer id of the loaded record; an empty value is what marks a send as a new
		/// record rather than a change.
		/// </summary>
		private TextView tv_cid;
		private EditText et_customer_name;
		private EditText et_customer_address;
		private EditText et_customer_email;
		private EditText et_customer_mobile;

		// CONTACT PERSON INFORMATION
		private EditText et_contact_person_name;
		private EditText et_contact_person_desig;
		private EditText et_contact_person_email;
		private EditText et_contact_person_mobile;

		private EditText et_remark;

		// GPS INFO
		private EditText et_gps_latitude;
		private EditText et_gps_longitude;
		private Button btn_loc;
		private Button btn_loc_delete;
		private Spinner spinner_customer_location;
		private Spinner spinner_officer;
		private Spinner spinner_cust_type;
		private Spinner spinner_status;

		// FOR BUTTONS
		private Button btn_new;
		private Button btn_edit;
		private Button btn_send;
		private Button btn_delete;
		private Button btn_undo;
		private Button btn_approve;

		/// <summary>
		/// The logged-in user's own record, replaced in FindViews from the local database; its
		/// company code, user id, admin flag and photo rule are read throughout.
		/// </summary>
		private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO ();
		/// <summary>
		/// The record currently shown; Populate_Customer_Info sends it as the lookup key and then
		/// replaces it with the first row the server returns, and Btn_Lock_Click reads its _st
		/// status.
		/// </summary>
		private BO.LT_Customer_BO _cbo = new BO.LT_Customer_BO (); // FOR POPULATING UPDATE FORM

		/// <summary>
		/// These four lists are indexed by spinner position when saving and passed to Set_Spinner
		/// when loading, so each must stay in the same order as its spinner's items.
		/// </summary>
		private List<BO.Master_BO> list_cust_loc;
		private List<BO.Master_BO> list_officer;
		private List<BO.Master_BO> list_cust_type;
		private List<BO.Master_BO> list_status;
		private List<BO.LT_Customer_BO> _list_customer = new List<BO.LT_Customer_BO>();

		/// <summary>
		/// Read from the launching intent (2 means a customer is passed in) and later from the
		/// search screen's result.
		/// </summary>
		private int _option = 0;

		// IMAGE INFO
		private ImageViewAsync img_view;
		private Button btn_take_photo;
		private Button btn_clear_photo;

		// ADDRESS
		private BO.LT_Location_BO _current_location = new BO.LT_Location_BO ();

		// FOR ROTATING IMAGE
		private Button btn_rotate;
		/// <summary>
		/// Counts rotate taps; rotation is always i times 90 and is passed along when the photo
		/// bytes are read for sending.
		/// </summary>
		private int i = 0;
		private int rotation = 0;

		protected override void OnCreate(Bundle bundle)
		{
			// FindViews must run before HandleEvents, or the handlers attach to null buttons and
			// the swallowed exception leaves them unwired; Initial_View must fill the lists before
			// Populate_Customer_Info uses them in Set_Spinner.
			base.OnCreate(bundle);

			ActionBar.Hide();//Hides the action bar here

			SetContentView(Resource.Layout.LT_Dist_Customer_Entry_Layout);

			FindViews();
			HandleEvents();

			Initial_View();

			// BELOW CODE WILL AUTO POPULATE THE ALTERED CUSTOMER
			try {
				// With option 2 the caller passes a customer as JSON; Populate_Customer_Info then
				// fetches the full record from the server using it as the key.
				_option = Intent.GetIntExtra ("option", 0);
				if (_option == 2) {
					_cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Customer_BO> (Intent.GetStringExtra ("LT_Customer_BO"));

					// NOW POPULATE DATA
					Populate_Customer_Info ();

					// Initialize_Button has already shown New and Edit, so after this line New,
					// Edit, Undo, Delete and Send are all visible.
					btn_edit.Visibility = ViewStates.Visible;
					btn_undo.Visibility = ViewStates.Visible;
					btn_delete.Visibility = ViewStates.Visible;
					btn_send.Visibility = ViewStates.Visible;
				}
			} catch (Exception ex) {
			}
		}

		private void FindViews()
		{
			try {
				// Loaded first because the photo rule and admin flag below depend on it.
				_me = new DataBase ().LT_User_Own_Info_Select ();

				// THIS BLOCK WILL HIDE THE IMAGE CONTAINER IF THE IMAGE IS NOT NECESSARY TO ADD CUSTOMER

				if (_me._customer_image == "0") {
					// A _customer_image value of "0" means no photo is used, so the whole photo
					// section is removed from the layout.
					FindViewById<LinearLayout> (Resource.Id.linear_photo).Visibility = ViewStates.Gone;
				}

				FindViewById<TextView> (Resource.Id.toolbar_title).Text = "CUSTOMER ENTRY";

				// USER ICON
				new MyCommon_BLL ().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.emp_icon));

				// INITIALIZE
				tv_cid = FindViewById<TextView>(Resource.Id.cid);
				et_customer_name = FindViewById<EditText>(Resource.Id.et_customer_name);
				et_customer_address = FindViewById<EditText>(Resource.Id.et_customer_address);
				et_customer_email = FindViewById<EditText>(Resource.Id.et_customer_email);
				et_customer_mobile = FindViewById<EditText>(Resource.Id.et_customer_mobile);

				et_contact_person_name = FindViewById<EditText>(Resource.Id.et_contact_person_name);
				et_contact_person_desig = FindViewById<EditText>(Resource.Id.et_contact_person_desig);
				et_contact_person_email = FindViewById<EditText>(Resource.Id.et_contact_person_email);
				et_contact_person_mobile = FindViewById<EditText>(Resource.Id.et_contact_person_mobile);

				et_remark = FindViewById<EditText>(Resource.Id.et_remark);
				et_gps_latitude = FindViewById<EditText>(Resource.Id.et_gps_latitude);
				et_gps_longitude = FindViewById<EditText>(Resource.Id.et_gps_longitude);
				btn_loc = FindViewById<Button>(Resource.Id.customer_location);
				btn_loc_delete = FindViewById<Button>(Resource.Id.btn_loc_delete);
				btn_rotate = FindViewById<Button>(Resource.Id.btn_rotate);

                spinner_customer_location = FindViewById<Spinner>(Resource.Id.spinner_customer_location);
				spinner_officer = FindViewById<Spinner>(Resource.Id.Spinner_Officer);
				spinner_cust_type = FindViewById<Spinner>(Resource.Id.spinner_cust_type);
				spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);

				btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
				btn_send = FindViewById<Button>(Resource.Id.btn_send);
				btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
				btn_new = FindViewById<Button>(Resource.Id.btn_new);
				btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
				btn_approve = FindViewById<Button>(Resource.Id.btn_approve);

				// IMAGE PART
				img_view = FindViewById<ImageViewAsync>(Resource.Id.img_view);
				btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
				btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);

				// for deleting position
				if (new MyCommon_BLL ().Convert_Bool_Value (_me._isadmin)) {
					btn_loc_delete.Visibility = ViewStates.Visible;
				}

				// Set Initialize Button
				Initialize_Button ();

				FindViewById<RelativeLayout> (Resource.Id.rl_secondary).RequestFocus ();


				try {
					new MyTheme ().Set_Actionbar_Background_Color (FindViewById<LinearLayout> (Resource.Id.linearLayout1));

					TextInfo myTI = new CultureInfo ("en-US", false).TextInfo;
					string _title_case_string = myTI.ToTitleCase (FindViewById<TextView> (Resource.Id.toolbar_title).Text);
				} catch (Exception ex) {
				}
			} catch (Exception ex) {
			}
		}

		private void HandleEvents()
		{
			try {
				// Hook up each button to its corresponding event
				btn_new.Click += Btn_new_Click;
				btn_edit.Click += Btn_edit_Click;
				btn_send.Click += Btn_send_Click;
				btn_delete.Click += Btn_Delete_Click;
				btn_undo.Click += Btn_Undo_Click;
				btn_loc.Click += Btn_Loc_Click;
				btn_loc_delete.Click+=btn_loc_delete_Click;
				btn_approve.Click += Btn_Lock_Click;
				btn_rotate.Click += btn_rotate_Click;

				// For Img View
				btn_take_photo.Click += btn_Take_Photo_Click;
				btn_clear_photo.Click += Btn_Clear_Photo_Click;
			} catch (Exception ex) {
			}
		}

		private void Initial_View()
		{
			try {
				///*************** INITIALIZE SPINNER FOR CUSTOMER LOCATION ******************************/

				list_status = new TempDatabase_Update ().Get_Status_List ();
				list_cust_loc = new TempDatabase_Update ().Get_SalesLocation_List ();
				list_cust_type = new TempDatabase_Update ().Get_Customer_Type_List ();
				list_officer = new TempDatabase_Update ().Get_Officer_List ();

				new LT_Load_Spinner ().Load_Status (this, spinner_status);
				new LT_Load_Spinner ().LT_Load_Sales_Location (this, spinner_customer_location);
				new LT_Load_Spinner ().LT_Load_User (this, spinner_officer, list_officer);
				new LT_Load_Spinner ().LT_Load_Common_Spinner (this, spinner_cust_type, list_cust_type);
			} catch (Exception ex) {
			}
		}

		private async Task Update_Address(string _lat, string _lng)
		{
			try {
				BO.LT_Location_BO bo = new BO.LT_Location_BO ();
				// Coordinates are parsed with the invariant culture, so a dot decimal such as
				// "23.81" parses on any device locale; a bad string or lookup failure leaves the
				// address field unchanged.
				bo = await new GoogleMap_Utility ().Get_Address_From_Location (double.Parse (_lat, CultureInfo.InvariantCulture), double.Parse (_lng, CultureInfo.InvariantCulture));

				// The reverse-geocoded address text comes back in _remark and overwrites whatever
				// address was typed.
				et_customer_address.Text = bo._remark;
			} catch (Exception ex) {
			}
		}

		private void Btn_Lock_Click(object sender, EventArgs e)
		{
			try {
				AlertDialog.Builder alert = new AlertDialog.Builder (this);
				View view = LayoutInflater.Inflate (Resource.Layout.Message, null);

				Button btn_yes = view.FindViewById<Button> (Resource.Id.btn_yes);
				Button btn_no = view.FindViewById<Button> (Resource.Id.btn_no);

				TextView tvTitle = view.FindViewById<TextView> (Resource.Id.tv_title);
				TextView tvMessageText = view.FindViewById<TextView> (Resource.Id.message_text_view);

				tvTitle.Text = "Info";
				// The question is built from the current status: a record whose status is LOCK
				// (any case) is offered "unlock", any other status "lock".
				tvMessageText.Text = "Do you want to " + (_cbo._st.ToUpper () == "LOCK" ? "unlock" : "lock") + " ?";

				alert.SetView (view);
				var ad = alert.Create ();

				ad.Show ();

				btn_yes.Click += (a, c) => {
					// Disabled before dismissing so a second tap cannot send the request twice.
					btn_yes.Enabled = false;
					ad.Dismiss ();

					// Sends operation 5 when the record's status is LOCK and 4 otherwise, through
					// the same validation and send path as save and delete.
					Set_LT_Customer_Ins_Upd_Del (_cbo._st.ToUpper () == "LOCK" ? 5 : 4);
				};

				btn_no.Click += (a, c) => { ad.Dismiss (); };
			} catch (Exception ex) {
			}
		}

		// for deleting position location
		private void btn_loc_delete_Click (object sender, EventArgs e)
		{
			try {
				et_gps_longitude.Text = "";
				et_gps_latitude.Text = "";
			} catch (Exception ex) {
			}
		}

		private void Btn_send_Click(object sender, EventArgs e)
		{
			try {
				// location is compulsory for customer entry
				if (!new MyCommon_BLL ().Convert_Bool_Value (_me._isadmin) && et_gps_latitude.Text.Trim () == "") {
					new MyMessageForm ().Information_Message (this, "Please add GPS location for customer from GPS button.");
					return;
				}
				AlertDialog ad = new MyMessageForm ().PopUp_YesNo (this, "Save Info", "Do you want to send?").Create ();
				ad.Show ();

				ad.FindViewById<Button> (Resource.Id.btn_yes).Click += (a, c) => {
					ad.Dismiss ();
					// An empty customer id means no record was loaded, so operation 1 is sent; a
					// loaded record sends 2.
					Set_LT_Customer_Ins_Upd_Del (tv_cid.Text == "" ? 1 : 2);
				};

				ad.FindViewById<Button> (Resource.Id.btn_no).Click += (a, c) => { ad.Dismiss (); };
			} catch (Exception ex) {
			}
		}

		private void Btn_Delete_Click(object sender, EventArgs e)
		{
			try {
				AlertDialog ad = new MyMessageForm ().PopUp_YesNo (this, "Delete Info", "Do you want to delete ?").Create ();
				ad.Show ();

				ad.FindViewById<Button> (Resource.Id.btn_yes).Click += (a, c) => {
					ad.Dismiss ();

					// Operation 3 also skips the photo check in Set_LT_Customer_Ins_Upd_Del.
					Set_LT_Customer_Ins_Upd_Del (3);
				};

				ad.FindViewById<Button> (Resource.Id.btn_no).Click += (a, c) => { ad.Dismiss (); };
			} catch (Exception ex) {
			}
		}

		private void Btn_edit_Click(object sender, EventArgs e)
		{
			try {
				Intent intent = new Intent(this, typeof(LT_Customer_Search_Activity));
				// The search screen's pick comes back in OnActivityResult under request code 1.
				intent.PutExtra ("option", 1);
				StartActivityForResult (intent, 1);
			} catch (Exception ex) {
			}
		}

		/// <summary>
		/// Iif Click for load CurrentGPS
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void Btn_Loc_Click(object sender, EventArgs e)
		{
			try {
				// With location services off, the user is told and sent to the system location
				// settings; nothing else happens on this tap.
				if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
				{
					new MyMessageForm ().Information_Message (this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");

					try {
						Intent _intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
						_intent.SetFlags (ActivityFlags.NewTask);
						StartActivity(_intent);

						return;
					} catch (Exception ex) {
					}

					return;
				}

				// An empty latitude means no coordinates yet, so a one-time fix is fetched first
				// and the map opens only if it succeeds.
				if (et_gps_latitude.Text.Trim () == "") {
					// GPS IS OFF
					ProgressDialog prodialog = new MyCommon_BLL ().Get_ProgressDialog (this, "Loading GPS location...");

					try {
						prodialog.Show ();

						new Thread (new ThreadStart (async delegate {
							try {
								BO.LT_Location_BO _loc_bo = new BO.LT_Location_BO();

								_loc_bo = await new GoogleMap_Utility().Get_Latitude_Longitude();  // NON CONTINUOUS

								// A null result or a longitude of "0" is treated as no fix: the
								// map is not opened and only the progress dialog closes.
								if (_loc_bo != null && _loc_bo._longitude != "0") {
									RunOnUiThread (() => {
										// VISUALIZE THE LOCATION ON MAP
										BO.LT_User_BO _ubo = new BO.LT_User_BO ();
										_ubo._nm = et_customer_name.Text;

										Intent _intent = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
										_intent.PutExtra ("LT_User_BO",Newtonsoft.Json.JsonConvert.SerializeObject(_ubo));
										// The fields are checked again here because they may have
										// been filled while the fix was being fetched; typed
										// values win over the fetched ones.
										_intent.PutExtra ("lat",et_gps_latitude.Text.Trim() == ""? _loc_bo._latitude : et_gps_latitude.Text.Trim());
										_intent.PutExtra ("lng",et_gps_longitude.Text.Trim() == ""? _loc_bo._longitude : et_gps_longitude.Text.Trim());

										// The map screen returns the chosen point under request
										// code 2.
										StartActivityForResult (_intent, 2);
									});
								}
							} catch (Exception ex) {
							}

							prodialog.Dismiss ();
						})).Start ();
					} catch {
					}
				} else {
					// GPS IS ON AND LAT LONG ENTERED
						BO.LT_User_BO _ubo = new BO.LT_User_BO ();
						_ubo._nm = et_customer_name.Text;

						Intent _intent = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
						_intent.PutExtra ("LT_User_BO",Newtonsoft.Json.JsonConvert.SerializeObject(_ubo));
						_intent.PutExtra ("lat",et_gps_latitude.Text.Trim());
						_intent.PutExtra ("lng",et_gps_longitude.Text.Trim());

						StartActivityForResult (_intent, 2);
				}
			} catch (Exception ex) {
			}
		}

		private void Btn_Undo_Click(object sender, EventArgs e)
		{
			// Undo simply returns the screen to idle mode, discarding everything on the form.
			Initialize_Button ();
		}

		private async void Btn_new_Click(object sender, EventArgs e)
		{
			try {
				if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
				{
					new MyMessageForm ().Information_Message (this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");

					try {
						Intent _intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
						_intent.SetFlags (ActivityFlags.NewTask);
						StartActivity(_intent);

						return;
					} catch (Exception ex) {
					}

					return;
				}

				// This clears the form, so the latitude check below normally finds it empty and a
				// fresh location is fetched for the new record.
				Initialize_For_Button_New ();

				// LOCATION IS COMPULSORY FOR CUSTOMER
				// set current gps location
				if (et_gps_latitude.Text.Trim () == "") {
					// GPS IS OFF
					ProgressDialog prodialog = new MyCommon_BLL ().Get_ProgressDialog (this, "Loading GPS location...");

					try {
						prodialog.Show ();

						new Thread (new ThreadStart (async delegate {
							try {
								// Kept in _current_location because Set_LT_Customer_Ins_Upd_Del
								// later uses it to build the full address sent with the record.
								_current_location = await new GoogleMap_Utility().Get_Current_Location();

								if (_current_location != null && _current_location._longitude != "0") {
									RunOnUiThread (() => {
										// SET GPS TO LATITUDE AND LONGITUDE
										Load_GPS_Info (_current_location);
									});
								}
							} catch (Exception ex) {
							}

							prodialog.Dismiss ();
						})).Start ();
					} catch {
					}
				}
			} catch (Exception ex) {
			}
		}

		/// <summary>
		/// Raises the activity result event and return values form Address and LatLng activty
		/// </summary>
		/// <param name="requestCode">Request code.</param>
		/// <param name="resultCode">Result code.</param>
		/// <param name="data">Data.</param>
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			try {
				base.OnActivityResult (requestCode, resultCode, data);

				// Request code 1 is the search screen: the form switches to edit mode and the
				// chosen customer is fetched and shown.
				if (requestCode == 1 && resultCode == Result.Ok) {
					Initialize_For_Edit ();

					_option = data.GetIntExtra ("option", 0);
					_cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Customer_BO> (data.GetStringExtra ("LT_Customer_BO"));

					Populate_Customer_Info ();
				}

				// location
				if (requestCode == 2 && resultCode == Result.Ok) {
					et_gps_latitude.Text = data.GetStringExtra ("lat");
					et_gps_longitude.Text = data.GetStringExtra ("lng");

					// Not awaited, so the address field fills in whenever the lookup finishes.
					Update_Address(et_gps_latitude.Text, et_gps_longitude.Text);
				}
			} catch (Exception ex) {
			}
		}

		private async void btn_Take_Photo_Click(object sender, EventArgs e)
		{
			try {
				new ImageHelper ().Image_Take_From_Camera (this, img_view);
			} catch (Exception ex) {
			}
		}

		private void Btn_Clear_Photo_Click(object sender, EventArgs e)
		{
			try {
				new ImageHelper ().Clear_ImageView (img_view);
			} catch (Exception ex) {
			}
		}

		private void Populate_Customer_Info()
		{
			try {
				// Clearing first means a failed or empty lookup leaves a blank form rather than a
				// previous customer's data.
				clear_form ();

				ProgressDialog prodialog = new MyCommon_BLL ().Get_ProgressDialog (this, "Loading...");

				try {
					prodialog.Show ();

					new Thread (new ThreadStart (async delegate {
						try {
							new BO.LT_Customer_BO();

							// The shown record is reused as the request, stamped with operation
							// "1" plus the user's company code and user id.
							_cbo._op = 1.ToString();
							_cbo._cc = _me._cc;
							_cbo._uid = _me._uid;

							_list_customer = await new LT_WebService_Access().Get_Lt_Customer_Info_New(_cbo);

							RunOnUiThread (() => {
								try {
									// Only the first returned row is used; with no rows a toast is
									// shown and the form stays blank.
									if (_list_customer.Count == 0) {
										new MyMessageForm().Information_Message_Toast(this, "No record found.");
									} else {
										_cbo = _list_customer [0];

										tv_cid.Text = _cbo._cid;
										et_customer_name.Text = _cbo._cnm;
										et_customer_address.Text = _cbo._cad;
										et_customer_email.Text = _cbo._cem;
										et_customer_mobile.Text = _cbo._cmo;

										et_contact_person_name.Text = _cbo._pnm;
										et_contact_person_desig.Text = _cbo._pdg;
										et_contact_person_email.Text = _cbo._pem;
										et_contact_person_mobile.Text = _cbo._pmo;

										et_remark.Text = _cbo._rem;
										et_gps_latitude.Text = _cbo._lat;
										et_gps_longitude.Text = _cbo._lng;

										// lock/unlock button
										//if current user is admin

										if(new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
										{
											btn_approve.Visibility =  ViewStates.Visible;

											if (_cbo._st.ToUpper () == "LOCK") {
													btn_approve.Text = "Lock";
												}
												else{
													btn_approve.Text = "Unlock";
												}
										}

										// Each spinner is moved to the item whose code matches the
										// record's stored code.
										new LT_Load_Spinner ().Set_Spinner (spinner_customer_location, list_cust_loc, _cbo._lid);
										new LT_Load_Spinner ().Set_Spinner (spinner_officer, list_officer, _cbo._oid);
										new LT_Load_Spinner ().Set_Spinner (spinner_status, list_status, _cbo._st_a);
										new LT_Load_Spinner ().Set_Spinner (spinner_cust_type, list_cust_type, _cbo._ctype);

										// GET IMAGE FROM SERVER

										try {
											// The image view stays hidden unless a photo exists at
											// the customer's image URL, which is built from _ref.
											string _url = new MyCommon_BLL().Get_Customer_Image_URL(_cbo._ref);
											img_view.Visibility = ViewStates.Gone;
											if (new MyCommon_BLL().Is_URL_Exists(_url))
											{
												img_view.Visibility = ViewStates.Visible;
												new ImageHelper().Set_Image_FromUrl_Async(_url, img_view);
											}

										} catch (Exception ex) {
										}
									}
								} catch (Exception ex) {
								}
							});
						} catch (Exception ex) {
						}

						prodialog.Dismiss ();
					})).Start ();
				} catch {
				}
			} catch (Exception ex) {
			}
		}

		private void clear_form()
		{
			try {
				tv_cid.Text = "";

				et_customer_name.Text = "";
				et_customer_address.Text = "";
				et_customer_email.Text = "";
				et_customer_mobile.Text = "";

				et_contact_person_name.Text = "";
				et_contact_person_desig.Text = "";
				et_contact_person_email.Text = "";
				et_contact_person_mobile.Text = "";

				et_remark.Text = "";
				et_gps_latitude.Text = "";
				et_gps_longitude.Text = "";

				// Resets the stored location too, so a later send does not reuse a previous
				// record's fix.
				_current_location = new BO.LT_Location_BO ();

				new ImageHelper ().Clear_ImageView (img_view);
			} catch (Exception ex) {
			}
		}

		private async void btn_rotate_Click(object sender, EventArgs e)
		{
			try {
				i = i + 1;
				// Each tap adds a quarter turn: the first gives 90, the third 270, the fourth 360;
				// the value is not wrapped back to 0.
				rotation = i * 90;
				img_view.Rotation = rotation;
			} catch (Exception ex) {
			}
		}

		private async void Set_LT_Customer_Ins_Upd_Del(int Option)
		{
			try {
				// The only required text field; the remaining checks happen in the spinner lookups
				// and the photo rule below.
				if (et_customer_name.Text == "") {
					new MyMessageForm ().Information_Message (this, "Please eneter customer name.");
					return;
				}

				// A fresh local object built from the form; the _cbo field is not changed by this
				// method.
				BO.LT_Customer_BO _cbo = new BO.LT_Customer_BO ();
				_cbo._cid = tv_cid.Text.Trim ();
				_cbo._cc = _me._cc.ToString ();

				_cbo._cnm = et_customer_name.Text.Trim ();
				_cbo._cad = et_customer_address.Text.Trim ();
				_cbo._cem = et_customer_email.Text.Trim ();
				_cbo._cmo = et_customer_mobile.Text.Trim ();

				_cbo._pnm = et_contact_person_name.Text.Trim ();
				_cbo._pdg = et_contact_person_desig.Text.Trim ();
				_cbo._pem = et_contact_person_email.Text.Trim ();
				_cbo._pmo = et_contact_person_mobile.Text.Trim ();

				_cbo._rem = et_remark.Text.Trim ();

				_cbo._lat = et_gps_latitude.Text.Trim();
				_cbo._lng = et_gps_longitude.Text.Trim();

				_cbo._uid = _me._uid;

				_cbo._op = Option.ToString ();

				try {
					// If no item is selected, SelectedItemPosition is -1 and the index throws; the
					// catch turns that into the prompt and stops the send. The same pattern
					// repeats for the three spinners below.
					_cbo._lid = list_cust_loc [spinner_customer_location.SelectedItemPosition]._Code;
				} catch (Exception ex) {
					new MyMessageForm ().Information_Message (this, "Please select customer location.");
					return;
				}

				try {
					_cbo._oid = list_officer [spinner_officer.SelectedItemPosition]._Code;
				} catch (Exception ex) {
					new MyMessageForm ().Information_Message (this, "Please select officer.");
					return;
				}

				try {
					_cbo._st = list_status [spinner_status.SelectedItemPosition]._Code;
				} catch (Exception ex) {
					new MyMessageForm ().Information_Message (this, "Please select customer status.");
					return;
				}

				try {
					_cbo._ctype = list_cust_type [spinner_cust_type.SelectedItemPosition]._Code;
				} catch (Exception ex) {
					new MyMessageForm ().Information_Message (this, "Please select customer type.");
					return;
				}

				// Delete (3) sends no photo; every other operation reads the photo at the current
				// rotation.
				if (Option != 3) {

					_cbo._img_byte = new ImageHelper ().Get_ImageByte_From_ImageView (img_view, MyEnum.ImageSize.Medium.ToString (), rotation);

					// When the user's rule is "1", a photo is required and the send stops if the
					// view holds none.
					if (_cbo._img_byte == null && _me._customer_image == "1") {
						new MyMessageForm ().Information_Message (this, "No picture found. Please add picture to register customer.");
						return;
					}
				}

				ProgressDialog prodialog = new MyCommon_BLL ().Get_ProgressDialog (this, "Sending...");

				try {
					prodialog.Show();

					new Thread (new ThreadStart (async delegate {
						try {
							BO.Result_BO _rbo = new BO.Result_BO ();

							// USE LOCATION INFO TO TIE UP ADDRESS
							try {
								BO.LT_Location_BO _re_bo = new BO.LT_Location_BO();
								BO.LT_Location_BO _lbo = new BO.LT_Location_BO();

								// The stored location is wrapped in a one-item list and handed to
								// Get_Location_Object_For_WebService, whose full address is copied
								// onto the record with data mode "1".
								_lbo =	_current_location;
								_lbo._Proc_Option = 1;
								_lbo._user_id = _me._uid;

								List<BO.LT_Location_BO> _list_loc = new List<BO.LT_Location_BO>();
								_list_loc.Add(_lbo);

								_lbo = new BO.LT_Location_BO();
								_lbo = new GoogleMap_Utility().Get_Location_Object_For_WebService(_list_loc);

								_lbo._user_id = _me._uid;
								_lbo._Proc_Option = 1;
								_lbo._data_mode = "1";

								_cbo._full_address = _lbo._full_address;
								_cbo._data_mode = "1";

							} catch (Exception ex) {
							}

							_rbo = new BO.Result_BO ();
							_rbo = await new LT_WebService_Access().Set_LT_Customer_Ins_Upd_Del(_cbo);

							// On success the server message is shown and the screen returns to
							// idle mode, clearing the form; on failure only the server message is
							// shown and the form is kept.
							if (_rbo._Result) {
								RunOnUiThread (() => {
									new MyMessageForm ().Succesfull_Message (this, _rbo._Message);

									// Set Initialize Button
									Initialize_Button ();
								});
							} else {
								RunOnUiThread (() => {
									new MyMessageForm ().Information_Message (this, _rbo._Message);
								});
							}
						} catch (Exception ex) {
							RunOnUiThread (() => {
								// Reached when the web call itself throws, as opposed to the
								// server returning a failed result.
								new MyMessageForm ().Information_Message (this, "Customer information could not be sent. Please try again.");
							});
						}

						prodialog.Dismiss ();
					})).Start ();
				} catch {
				}
			} catch (Exception ex) {
			}
		}

		private void Load_GPS_Info(BO.LT_Location_BO bo)
		{
			// The address field is overwritten with the location's _remark text.
			et_gps_latitude.Text = bo._latitude;
			et_gps_longitude.Text = bo._longitude;
			et_customer_address.Text = bo._remark;
		}

		private void Invisible_All_Button()
		{
			btn_new.Visibility = ViewStates.Gone;
			btn_undo.Visibility = ViewStates.Gone;
			btn_delete.Visibility = ViewStates.Gone;
			btn_send.Visibility = ViewStates.Gone;
			btn_edit.Visibility = ViewStates.Gone;
			btn_approve.Visibility = ViewStates.Gone;

			// Every mode change clears the form as part of hiding the buttons.
			clear_form ();
		}

		private void Initialize_Button()
		{
			// Idle mode shows only New and Edit; clear_form runs a second time here after
			// Invisible_All_Button.
			Invisible_All_Button ();

			btn_new.Visibility = ViewStates.Visible;
			btn_edit.Visibility = ViewStates.Visible;

			clear_form ();
		}

		private void Initialize_For_Button_New()
		{
			// New mode shows only Undo and Send.
			Invisible_All_Button ();

			btn_undo.Visibility = ViewStates.Visible;
			btn_send.Visibility = ViewStates.Visible;
		}

		private void Initialize_For_Edit()
		{
			// Edit mode shows Undo, Edit, Delete and Send; the lock button appears later only if
			// Populate_Customer_Info finds an admin user.
			Invisible_All_Button ();

			btn_undo.Visibility = ViewStates.Visible;
			btn_edit.Visibility = ViewStates.Visible;
			btn_delete.Visibility = ViewStates.Visible;
			btn_send.Visibility = ViewStates.Visible;
		}
	}
}
