/*
 * Maintains the customer type master list. Populate_ListView fetches the list from the web service
 * on a background thread and binds it on the UI thread. Tapping a row loads it into the form for
 * editing, and undo clears the form back to new-entry mode. Save and delete both confirm with a
 * dialog and build a Master_BO from the form with Get_User_Object. An empty code means insert (op
 * 1) and a filled code means update (op 2); delete forces op 3. After a successful save or delete
 * the list is reloaded, a message is shown, and undo is clicked to clear the form.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

using Android.OS;
using Android.Views;
using Android.Widget;

using ERP;

using Newtonsoft.Json;
using System.Threading.Tasks;

using BO;

using Android.Views.InputMethods;

using System.Globalization;
using System.Threading;

namespace ERP
{
	[Activity(Label = "Designation Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
	public class LT_Customer_Type_Setup_Activity : Activity
	{
		/// <summary>
		/// Set to true after any successful save or delete.
		/// </summary>
		bool _is_modified = false;


		OR_Adapter_Listview_ProductType adapter_listview;
		private ListView lv_designation;
		private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
		/// <summary>
		/// The fetched list; row clicks index it by position, so it must stay the list bound to
		/// adapter_listview.
		/// </summary>
		private List<BO.Master_BO> _list = new List<BO.Master_BO>();


		Spinner spinner_status;
		SpinnerAdapterCommon adapter;
		/// <summary>
		/// Status entries from the temp database; their order is assumed to match the spinner
		/// filled by Load_Status, since positions are used across both.
		/// </summary>
		List<BO.Master_BO> list_status;

		/// <summary>
		/// tv_unique_code holds the code of the record being edited; empty means a new entry, which
		/// drives both the op chosen in Get_User_Object and the row-click guard.
		/// </summary>
		TextView tv_unique_code, tv_total_items;
		EditText et_name;

		Button btn_delete, btn_send, btn_undo;


		protected override void OnCreate(Bundle savedInstanceState)
		{

			ActionBar.Hide();
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.Setting_Customer_Type_Setup_Activity);

			FindViews();
			Initial_View();
			HandleEvents();
		}

		private void FindViews()
		{
			try
			{
				_me = new DataBase().LT_User_Own_Info_Select();

				FindViewById<TextView>(Resource.Id.toolbar_title).Text = "Customer Type Setup";
				new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.toolbar_userimage));

				tv_unique_code = FindViewById<TextView>(Resource.Id.tv_unique_code);
				et_name = FindViewById<EditText>(Resource.Id.et_name);

				spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);

				
				tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
				lv_designation = FindViewById<ListView>(Resource.Id.lv_entryuser);
				btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
				btn_send = FindViewById<Button>(Resource.Id.btn_send);
				btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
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
			catch (Exception ex)
			{
			}

		}
		private void Initial_View()
		{
			try
			{
				new LT_Load_Spinner().Load_Status(this, spinner_status);
				list_status = new TempDatabase_Update().Get_Status_List();

				// The screen starts in new-entry mode, so delete stays hidden until a row is
				// picked.
				btn_delete.Visibility = ViewStates.Gone;
				btn_undo.Visibility = ViewStates.Visible;
				btn_send.Visibility = ViewStates.Visible;

				Populate_ListView(1);
			}
			catch (Exception ex)
			{
				
			}
		}

		private void HandleEvents()
		{			
			btn_delete.Click += Button_btn_delete_Click;
			btn_undo.Click += Btn_undo_Click;
			btn_send.Click += Btn_send_Click;

			lv_designation.ItemClick += Lv_designation_ItemClick;
		}

		private void Lv_designation_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			try
			{
				// A typed name with no code means an unsaved new entry; the row click is refused
				// so the text is not overwritten.
				if (et_name.Text.Trim() != "" && tv_unique_code.Text.Trim() == "")
				{
					new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
					return;
				}

				Clear_View();
				BO.Master_BO _BO = new BO.Master_BO();
				_BO = _list[e.Position];
				et_name.Text = _BO._Name;
				tv_unique_code.Text = _BO._Code.ToString();
				et_name.Text = _BO._Name;

				// Finds the spinner position whose status code equals the record's _Status_Desc;
				// with no match the spinner keeps its previous selection.
				for (int i = 0; i < list_status.Count; i++)
				{
					if (_BO._Status_Desc.Equals(list_status[i]._Code))
					{
						spinner_status.SetSelection(i);
						break;
					}
				}


				// Edit mode shows delete alongside undo and send.
				btn_delete.Visibility = ViewStates.Visible;
				btn_undo.Visibility = ViewStates.Visible;
				btn_send.Visibility = ViewStates.Visible;
			}
			catch (Exception ex)
			{
				
			}
		}

		private void Btn_undo_Click(object sender, EventArgs e)
		{
			try
			{
				Clear_View();

				btn_delete.Visibility = ViewStates.Gone;
				btn_undo.Visibility = ViewStates.Visible;
				btn_send.Visibility = ViewStates.Visible;
			}
			catch (Exception ex)
			{
				
			}
		}

		private void Btn_send_Click(object sender, EventArgs e)
		{
			try
			{
				AlertDialog.Builder builder = new MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?");
				AlertDialog ad = builder.Create();
				ad.Show();
				ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (s, arg) =>
				{
					ad.Dismiss();

					bool _check = true;
					BO.Result_BO _result_BO = new BO.Result_BO();
					BO.Master_BO _BO = new BO.Master_BO();
					_BO = Get_User_Object();
					// A name that is blank after trimming stops the send and shows a toast instead
					// of calling the service.
					if (_BO._Name == "")
					{
						_result_BO._Message = "Please enter name.";
						_check = _check && false;
					}

					if (_check)
					{
						_result_BO = new LT_WebService_Access().Set_Lt_Customer_Type_Info(_BO);

						if (_result_BO._Result)
						{
							_is_modified = true;
							Populate_ListView(2);
							new MyMessageForm().Succesfull_Message(this, _result_BO._Message);
							// Clicking undo clears the form and hides delete, returning to
							// new-entry mode.
							btn_undo.PerformClick();
						}
						else
						{
							new MyMessageForm().Failure_Message(this, _result_BO._Message);
						}
					} 
					else
					{
						new MyMessageForm().Information_Message_Toast(this, _result_BO._Message);
					}
				};
				ad.FindViewById<Button>(Resource.Id.btn_no).Click += (s, arg) =>
				{
					ad.Dismiss();
				};
			}
			catch (Exception ex)
			{
				
			}
		}


		private void Button_btn_delete_Click(object sender, EventArgs e)
		{
			try
			{
				AlertDialog.Builder builder = new MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete ?");
				AlertDialog ad = builder.Create();
				ad.Show();
				ad.FindViewById<Button>(Resource.Id.btn_yes).Click += (s, arg) =>
				{
					ad.Dismiss();


					bool _check = true;
					BO.Result_BO _result_BO = new BO.Result_BO();
					BO.Master_BO _BO = new BO.Master_BO();
					_BO = Get_User_Object();
					// Overrides the op 1 or 2 that Get_User_Object chose, so the same form data is
					// sent as a delete.
					_BO._op = 3;
					// A record loaded from the list already has its name filled, so a delete from
					// edit mode passes this check.
					if (_BO._Name == "")
					{
						_result_BO._Message = "Please enter name.";
						_check = _check && false;
					}

					if (_check)
					{
						_result_BO = new LT_WebService_Access().Set_Lt_Customer_Type_Info(_BO);

						if (_result_BO._Result)
						{
							_is_modified = true;
							Populate_ListView(2);
							new MyMessageForm().Succesfull_Message(this, _result_BO._Message);
							btn_undo.PerformClick();
						}
						else
						{
							new MyMessageForm().Failure_Message(this, _result_BO._Message);
						}
					}
					else
					{
						new MyMessageForm().Information_Message_Toast(this, _result_BO._Message);
					}


				};
				ad.FindViewById<Button>(Resource.Id.btn_no).Click += (s, arg) =>
				{
					ad.Dismiss();
				};
			}
			catch (Exception ex)
			{
				
			}
		}

		private void Clear_View()
		{
			
		
			et_name.Text = "";
			tv_unique_code.Text = "";
		}

		/// <summary>
		/// Builds the request from the form. _op is 1 when the code is empty and 2 otherwise. If
		/// any step throws, the partly filled object is still returned.
		/// </summary>
		private BO.Master_BO Get_User_Object()
		{
			BO.Master_BO _BO = new BO.Master_BO();
			try
			{
				_BO._Code = tv_unique_code.Text.Trim();
				_BO._Name = et_name.Text.Trim();
				// The status list is read again and indexed by the spinner position, relying on
				// the same order as the spinner's items.
				_BO._Status_Desc = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
				_BO._entry_by = _me._uid;
				_BO._c_code = _me._cc;
				_BO._op = tv_unique_code.Text.Trim() == "" ? 1 : 2;
			}
			catch (Exception ex)
			{
				
			}
			return _BO;
		}


		/// <summary>
		/// Fetches all customer types for the user's company on a new thread with _op 2. It binds
		/// the result on the UI thread and dismisses the dialog there. If the fetch throws, the
		/// dialog is dismissed and the exception message is shown.
		/// </summary>
		private async Task Populate_ListView(int option)
		{
			ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
			try
			{
				prodialog.Show();
				new Thread(async delegate ()
				{
					try
					{
						BO.Master_BO _BO = new BO.Master_BO();
						_BO._c_code = "0";
						_BO._c_code = _me._cc;
						_BO._op = 2;
						_list = await new LT_WebService_Access().Get_Lt_Customer_Type_Info(_BO);

						this.RunOnUiThread(() =>
						{
							try
							{
								// A null result leaves the previous adapter and count in place.
								if (_list != null)
								{
									adapter_listview = new OR_Adapter_Listview_ProductType(this, Resource.Layout.Setting_EntryUser_List_Layout, _list, 2);
									lv_designation.Adapter = adapter_listview;
									// For example, 7 types show "List of customer Type, Total
									// [7]".
									tv_total_items.Text = "List of customer Type, Total [" + _list.Count.ToString() + "]";
								}
								lv_designation.NestedScrollingEnabled = true;
							}
							catch (Exception ex)
							{
								
							}
							prodialog.Dismiss();
						});
					}
					catch (Exception ex)
					{
						this.RunOnUiThread(() =>
						{
							prodialog.Dismiss();
							new MyMessageForm().Failure_Message(this, ex.Message);
						});
					}
				}).Start();
			}
			catch
			{
			}
		}
	}
}
