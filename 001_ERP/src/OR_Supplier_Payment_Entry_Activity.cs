/*
 * Android screen for entering, viewing and deleting a single supplier payment. OnCreate looks up
 * the views, wires the handlers, fills the supplier and pay-mode spinners, and resets to a blank
 * entry; with option "2" it also loads one existing record with every action button hidden.
 * Get_Collection_Object reads the form into a Payment_BO, and Set_Supplier_Payment on
 * LT_WebService_Access stores it, with _op meaning 1 for new, 2 for an existing reference and 3
 * for delete. Spinner positions are turned into codes through list_supplier and
 * list_collection_mode, so each list must line up item for item with its spinner. The search
 * screen returns a reference number that reloads the form.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "Supplier Payment", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Supplier_Payment_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
		/// <summary>
		/// Set by ShowDatePickerDialog and read by UpdateDisplay once the picker reports a date.
		/// </summary>
		int Option;
		BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

		/// <summary>
		/// Holds the "option" intent extra; "2" means view-only: Populate_Collection_Info hides all
		/// action buttons and OnBackPressed skips its confirmation.
		/// </summary>
		string _from_option = "";
		/// <summary>
		/// Holds the "refno" intent extra, which is loaded only in view-only mode.
		/// </summary>
		string _sales_id = "0";
		string _cid = "";
		TextView tv_ref_no, tv_date;
		DateTime date;
		DatePickerFragment dialog;
		Button btn_search, btn_undo, btn_delete, btn_send;
		Spinner spinner_supplier, spinner_paymode;
		SpinnerAdapterCommon adapter;
		EditText et_amount, et_remark;
		bool IsInitial = true;
		int option = 0;
		List<Master_BO> list_supplier = new List<Master_BO>();
		List<Master_BO> list_collection_mode = new List<Master_BO>();
		DataBase db = new DataBase();
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Supplier_Payment_Entry_Screen_Layout);
            // GetStringExtra gives null when the extra is absent, which simply fails the "2"
            // comparisons later.
            _sales_id = Intent.GetStringExtra("refno");
            _from_option = Intent.GetStringExtra("option");
            FindViews();
            HandleEvents();

            // Must follow FindViews, because it writes to tv_date and the spinners that FindViews
            // assigns.
            Initial_View();
            // Hides undo and delete and clears the reference, so the screen starts as a new entry.
            Clear_View();

			if (_from_option == "2")
			{
                Populate_Collection_Info(_sales_id);
            }
        }
        private void FindViews()
        {
			// The locally stored user record supplies the login date, _cc and _uid used by the
			// default date and by every service request.
			_me = new DataBase().LT_User_Own_Info_Select();
			((TextView)FindViewById(Resource.Id.tv_common_app_master_form_name)).Text = "Supplier Payment";
			tv_date = (TextView)FindViewById(Resource.Id.tv_supplier_payment_entry_screen_date);
			tv_ref_no= (TextView)FindViewById(Resource.Id.tv_supplier_payment_entry_screen_ref);
			spinner_supplier = (Spinner)FindViewById(Resource.Id.spinner_OR_supplier_payment_entry_screen_customer);
			spinner_paymode = (Spinner)FindViewById(Resource.Id.spinner_OR_supplier_payment_entry_screen_pay_mode);
			btn_search = (Button)FindViewById(Resource.Id.btn_supplier_payment_entry_search);
			btn_undo = (Button)FindViewById(Resource.Id.btn_supplier_payment_entry_undo);
			btn_delete = (Button)FindViewById(Resource.Id.btn_supplier_payment_entry_delete);
			btn_send = (Button)FindViewById(Resource.Id.btn_supplier_payment_entry_send);
			et_amount = (EditText)FindViewById(Resource.Id.et_supplier_payment_entry_amount);
			et_remark = (EditText)FindViewById(Resource.Id.et_supplier_payment_entry_remark);
			FindViewById<RelativeLayout>(Resource.Id.rl_parent).RequestFocus();
			try
			{
				new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_common_app_master_form_top_area));
				new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(((TextView)FindViewById(Resource.Id.tv_common_app_master_form_name)).Text);
			}
			catch (Exception) { }
		}
		private void Initial_View()
		{
			Initial_List();
			// The date defaults to the user's login date, not to the device clock.
			tv_date.Text = _me._login_date;
			// The adapters are loaded separately from Initial_List, yet Get_Collection_Object
			// indexes those lists by spinner position, so both must come in the same order.
			new LT_Load_Spinner().LT_Load_Supplier(this, spinner_supplier);
			new LT_Load_Spinner().LT_Load_Collection_Mode(this, spinner_paymode);
		}
		private void Initial_List()
		{
			list_supplier = new TempDatabase_Update().Get_Supplier_List();
			list_collection_mode = new TempDatabase_Update().Get_CollectionMode_List();
		}
		private void HandleEvents()
		{
			tv_date.Click += (s, e) =>
			{
				ShowDatePickerDialog(tv_date, 1);
			};
			btn_send.Click += Btn_send_Click;
			btn_search.Click += Btn_search_Click;
			btn_undo.Click += Btn_undo_Click;
			btn_delete.Click += Btn_delete_Click;
			et_amount.TextChanged += Et_amount_TextChanged;
		}

        private void Et_amount_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
			// Setting et_amount.Text below raises TextChanged again, so the handler is detached
			// first to avoid re-entering itself.
			et_amount.TextChanged -= Et_amount_TextChanged;
			try
			{
				int pxc = new MyCommon_BLL().Convert_Integer_Value(et_amount.Text);
				// Reformats the whole-number amount with grouping and drops the decimals; under
				// en-US, 1234 gives "1,234.00", which is cut to "1,234".
				et_amount.Text = pxc.ToString("N2").Split('.')[0];
				// Replacing the text moves the cursor, so it is put back at the end for continued
				// typing.
				et_amount.SetSelection(et_amount.Text.Length);
			}
			catch (Exception)
			{
				
			}
			
			
			// Reattached after the catch, so the handler stays subscribed even when conversion
			// throws.
			et_amount.TextChanged += Et_amount_TextChanged;
		}

		void ShowDatePickerDialog(TextView tv_control, int local_option)
		{
			// The picker opens on the date already shown, or on today when the field is empty;
			// Convert.ToDateTime throws if the text is not a date.
			if (tv_control.Text == "")
				dialog = new DatePickerFragment(this, DateTime.Now, this);
			else
				dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
			Option = local_option;
			dialog.Show(FragmentManager, null);
		}
		public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
		{
			// Android reports months from 0, so 0 becomes January.
			DateTime chosenDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
			UpdateDisplay(chosenDate);
		}
		void UpdateDisplay(DateTime selectedDate)
		{
			if (Option == 1)
				tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
			else
				tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
		}

		/// <summary>
		/// Validation and the service call run only after the user taps yes in the confirmation
		/// dialog.
		/// </summary>
		private void Btn_send_Click(object sender, EventArgs e)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(this);
			View view = LayoutInflater.Inflate(Resource.Layout.Normal_Yes_Or_No_Dialog_Box_Layout, null);
			Button btn_yes = (Button)view.FindViewById(Resource.Id.btn_normal_yes_no_dialog_yes);
			Button btn_no = (Button)view.FindViewById(Resource.Id.btn_normal_yes_no_dialog_no);
			TextView v1 = (TextView)view.FindViewById(Resource.Id.tv_common_app_master_form_name);
			TextView v2 = (TextView)view.FindViewById(Resource.Id.tv_normal_yes_no_form_message);
			v1.Text = "Send Info";
			v2.Text = "Do you want to send ?";
			builder.SetView(view);

			AlertDialog ad = builder.Create();
			ad.Show();

			btn_yes.Click += (s, ev) =>
			{
				ad.Dismiss();
				bool IsOk = true;
				Result_BO ro = new Result_BO();
				Payment_BO pdo = new Payment_BO();
				pdo = Get_Collection_Object();
				// The checks run in sequence and each overwrites _Message, so if the amount,
				// supplier and mode all fail, only "please select mode." is shown.
				if (pdo._amt == "0")
				{
					ro._Message = "Please enter amount.";
					IsOk = false;
				}
				if (pdo._sid == "" || pdo._sid == "0")
				{
					ro._Message = "please select supplier.";
					IsOk = false;
				}
				if (pdo._mod_id == "" || pdo._mod_id == "0")
				{
					ro._Message = "please select mode.";
					IsOk = false;
				}
				if (IsOk)
				{

					// Inserts or updates depending on the _op set by Get_Collection_Object.
					ro = new LT_WebService_Access().Set_Supplier_Payment(pdo);

					if (ro._Result)
					{
						new MyMessageForm().Succesfull_Message(this, ro._Message);
						// Clears only the reference, the remark and the button state; date, amount
						// and spinner choices stay for the next entry.
						Clear_View();
						try
						{
							// Opens the SMS app addressed to _General_No with _Message1 prefilled;
							// any failure here is swallowed, so the already saved payment is
							// unaffected.
							Android.Net.Uri uri = Android.Net.Uri.Parse("smsto:" + ro._General_No);
							Intent smsIntent = new Intent(Intent.ActionSendto, uri);
							smsIntent.PutExtra("sms_body", ro._Message1);
							StartActivity(smsIntent);
							Toast.MakeText(Android.App.Application.Context, "Please send message.", ToastLength.Long).Show();
						}
						catch (Exception)
						{
							
						}
						

					}
					else
					{
						new MyMessageForm().Failure_Message(this, ro._Message);
						return;
					}
				}
				else
					new MyMessageForm().Information_Message_Toast(this, ro._Message);
			};

			btn_no.Click += (s, ev) =>
			{
				ad.Dismiss();
			};
		}
		private void Btn_search_Click(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(OR_Supplier_Payment_Search_Activity));
			// Request code 3 is the one OnActivityResult checks before reading "ref_no".
			StartActivityForResult(intent, 3);
		}
		private void Btn_undo_Click(object sender, EventArgs e)
		{
			Clear_View();

		}
		private void Btn_delete_Click(object sender, EventArgs e)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(this);
			View view = LayoutInflater.Inflate(Resource.Layout.Normal_Yes_Or_No_Dialog_Box_Layout, null);
			Button btn_yes = (Button)view.FindViewById(Resource.Id.btn_normal_yes_no_dialog_yes);
			Button btn_no = (Button)view.FindViewById(Resource.Id.btn_normal_yes_no_dialog_no);
			TextView v1 = (TextView)view.FindViewById(Resource.Id.tv_common_app_master_form_name);
			TextView v2 = (TextView)view.FindViewById(Resource.Id.tv_normal_yes_no_form_message);
			v1.Text = "Delete Info";
			v2.Text = "Do you want to delete ?";
			builder.SetView(view);

			AlertDialog ad = builder.Create();
			ad.Show();

			btn_yes.Click += (s, ev) =>
			{
				ad.Dismiss();
				int IsOk = 1;
				Result_BO ro = new Result_BO();
				Payment_BO pdo = new Payment_BO();
				pdo = Get_Collection_Object();
				// Delete reuses the current form values and only changes the operation to 3.
				pdo._op = 3;
				if (IsOk != 0)
				{
					ro = new LT_WebService_Access().Set_Supplier_Payment(pdo);
					if (ro._Result)
					{
						new MyMessageForm().Succesfull_Message(this, ro._Message);
						Clear_View();
					}
					else
					{
						new MyMessageForm().Failure_Message(this, ro._Message);

						return;
					}
				}
				else
					new MyMessageForm().Information_Message_Toast(this, ro._Message);
			};

			btn_no.Click += (s, ev) =>
			{
				ad.Dismiss();


			};
		}	

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Other request codes and cancelled searches leave the form untouched.
            if (requestCode == 3 && resultCode == Result.Ok)
            {

                string _ref_no = data.GetStringExtra("ref_no");
                Populate_Collection_Info(_ref_no);
            }
        }


        public override void OnBackPressed()
        {
            // In normal mode, leaving asks for confirmation; in view-only mode the screen closes
            // at once.
            if (_from_option != "2")
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Normal_Yes_Or_No_Dialog_Box_Layout, null);
                Button btn_yes = (Button)view.FindViewById(Resource.Id.btn_normal_yes_no_dialog_yes);
                Button btn_no = (Button)view.FindViewById(Resource.Id.btn_normal_yes_no_dialog_no);
                TextView v1 = (TextView)view.FindViewById(Resource.Id.tv_common_app_master_form_name);
                TextView v2 = (TextView)view.FindViewById(Resource.Id.tv_normal_yes_no_form_message);
                v1.Text = "Back Info";
                v2.Text = "Do you want to back?";
                builder.SetView(view);

                AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += (s, ev) =>
                {
                    ad.Dismiss();
                    // Runs the Activity's default back handling only after the user confirms.
                    base.OnBackPressed();
                };

                btn_no.Click += (s, ev) =>
                {
                    ad.Dismiss();
                };
            }
            else
                base.OnBackPressed();
                
        }


        /// <summary>
        /// Loads one payment by reference number from the web service and fills the form; any
        /// exception, including one from the await, is swallowed because the method is async void.
        /// </summary>
        private async void Populate_Collection_Info(string ref_no)
		{
			try
			{
				Payment_BO pdo = new Payment_BO();
				pdo._cc = _me._cc;
				pdo._entry_by = _me._uid;
				pdo._ref_no = ref_no;
				pdo._fr_date = "";
				pdo._to_date = "";
				pdo._sid = "";
				// _op 1 with blank date range and supplier asks the service for a lookup by
				// reference number.
				pdo._op = 1;
				// The reference is shown before the fetch, so it remains on screen even when no
				// record comes back.
				tv_ref_no.Text = pdo._ref_no.ToString();


				List<Payment_BO> plo = new List<Payment_BO>();
				Payment_BO po = new Payment_BO();
				plo = await new LT_WebService_Access().Get_Supplier_Payment(pdo);
				if (plo.Count == 0)
				{
					new MyMessageForm().Information_Message(this, "No record found.");
					return;
				}
				// Only the first returned record is shown.
				po = plo[0];
				try
				{
					// Selects the spinner row whose code matches the record; if none matches, the
					// spinner keeps its current selection.
					for (int i = 0; i < list_supplier.Count; i++)
					{
						if (po._sid.Equals(list_supplier[i]._Code))
						{
							spinner_supplier.SetSelection(i);
							break;
						}
					}
				}
				catch
				{
				}
				try
				{
					for (int i = 0; i < list_collection_mode.Count; i++)
					{
						if (po._mod_id.Equals(list_collection_mode[i]._Code))
						{
							spinner_paymode.SetSelection(i);
							break;
						}
					}
				}
				catch
				{
				}

				et_remark.Text = po._rmk;

				tv_date.Text = po._date;
				// Assigning the amount triggers Et_amount_TextChanged, which reformats it.
				et_amount.Text = po._amt.ToString();
				// A loaded record can be reset or deleted, so those buttons appear; view-only mode
				// then hides them all.
				btn_undo.Visibility = ViewStates.Visible;
				btn_delete.Visibility = ViewStates.Visible;
				if (_from_option == "2")
				{
					btn_search.Visibility = ViewStates.Gone;
					btn_send.Visibility = ViewStates.Gone;
					btn_delete.Visibility = ViewStates.Gone;
					btn_undo.Visibility = ViewStates.Gone;
				}
			}
			catch (Exception)
			{ }
		}
		/// <summary>
		/// Returns the buttons to new-entry state; emptying tv_ref_no makes the next send use _op
		/// 1.
		/// </summary>
		void Clear_View()
		{
			try
			{
				btn_undo.Visibility = ViewStates.Gone;
				btn_delete.Visibility = ViewStates.Gone;
				btn_search.Visibility = ViewStates.Visible;
				btn_send.Visibility = ViewStates.Visible;
				tv_ref_no.Text = "";
				et_remark.Text = "";
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the request from the form. DateTime.Parse throws when tv_date holds no valid
		/// date, and the list lookups throw when a spinner has no selection (position -1) or more
		/// items than its list.
		/// </summary>
		Payment_BO Get_Collection_Object()
		{
			return new Payment_BO
			{


				_ref_no = tv_ref_no.Text,
				_date = DateTime.Parse(tv_date.Text).ToString("yyyy-MM-dd"),
				_sid = list_supplier[spinner_supplier.SelectedItemPosition]._Code,
				_mod_id = list_collection_mode[spinner_paymode.SelectedItemPosition]._Code,
				_amt= new MyCommon_BLL().Convert_Decimal_Value(et_amount.Text).ToString(),
				_rmk = et_remark.Text.Trim(),
				_cc = _me._cc,
				_uid = _me._uid,
				_op = tv_ref_no.Text == "" ? 1 : 2
			};
		}
		private void Load_Customer(string branch_id)
		{
			try
			{
				list_supplier = new MyCommon_BLL().Get_Customer_Under_Location_Active(branch_id);
				new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_supplier, list_supplier);

				if (_cid != "")
				{
					try
					{
						for (int i = 0; i < list_supplier.Count; i++)
						{
							if (_cid.Equals(list_supplier[i]._Code))
							{
								spinner_supplier.SetSelection(i);
								break;
							}
						}
					}
					catch
					{
					}
				}
			}
			catch (Exception)
			{

			}
		}
	}
}
