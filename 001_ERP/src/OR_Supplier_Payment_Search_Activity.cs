/*
 * Lets the user pick a date range and a supplier, fetches supplier payments from a web service on
 * a background thread, and lists them with a search box that filters by supplier name or reference
 * number. OnCreate finds the views, wires the events, sets both dates to the user's login date,
 * loads the supplier spinner and then runs a first fetch. The full result is kept in
 * _list_collection, and the rows on screen are kept in _list_collection_current. Tapping a row
 * sends its reference number back to the calling activity through SetResult and closes this
 * screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Timers;
using BO;


namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class OR_Supplier_Payment_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the stored user record; its company code, user id and login
        /// date feed the query and the initial dates.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        Android.Widget.TextView tv_fr_date;
        Android.Widget.TextView tv_to_date;
        DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Tells the shared OnDateSet callback which field to write: 1 for the from date, 2 for the
        /// to date. ShowDatePickerDialog sets it before the picker opens.
        /// </summary>
        int Option;

        Android.Widget.Button btn_search;
        Android.Widget.Spinner spinner_dealer;



        List<BO.Master_BO> list_dealer;

        SpinnerAdapterCommon adapter;

        /// <summary>
        /// _list_collection holds the full service result, and _list_collection_current holds the
        /// rows the adapter shows. Filtering always starts from the full list, so clearing the
        /// query brings every row back.
        /// </summary>
        List<BO.Payment_BO> _list_collection = new List<BO.Payment_BO>();
        List<BO.Payment_BO> _list_collection_current = new List<BO.Payment_BO>();

        ListView lv_sales_order;
        SearchView sv_search_list;
        OR_Adapter_Supplier_Payment adapter_listview;
        bool IsInitial = true;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.author_supplier_payment_report);
            FindViews();
            HandleEvents();
            Initial_View();
            // Runs after Initial_View because it parses both date fields and indexes list_dealer,
            // which Initial_View fills in.
            Populate_ListView();

        }
        private void FindViews()
        {
            // Loaded here because Initial_View later reads the login date from this record.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_lt_tv_actionbar_page_name).Text = "Payment View";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_au_rpt_au_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_au_rpt_au_to_date);
            spinner_dealer = FindViewById<Spinner>(Resource.Id.spinner_dealer);

            btn_search = FindViewById<Button>(Resource.Id.btn_rpt_au_submit);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);



            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);
            RelativeLayout rl = FindViewById<RelativeLayout>(Resource.Id.rl);
            // Stays hidden until a fetch returns at least one row.
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By supplier name or reference number");
            rl.RequestFocus();
            try
            {
                MyTheme myTheme = new MyTheme();
                myTheme.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ActionBar_color));
                CultureInfo culture = new CultureInfo("en-US", false);
                TextInfo textInfo = culture.TextInfo;
                textInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_lt_tv_actionbar_page_name).Text);
            }
            catch (Exception ex)
            {

            }
        }
        private void Initial_View()
        {
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;
            Initial_List();
            LT_Load_Spinner LT_Load_Spinner = new LT_Load_Spinner();
           LT_Load_Spinner.LT_Load_Common_Spinner(this, spinner_dealer, list_dealer);
        }
        void Initial_List()
        {
            try
            {
                // If loading fails, the exception is swallowed and list_dealer stays null.
                // Populate_ListView checks for that and stops with a message.
                list_dealer = new TempDatabase_Update().Get_Supplier_List_With_All();
                adapter = new SpinnerAdapterCommon(this, list_dealer);
                spinner_dealer.Adapter = adapter;
            }
            catch (Exception ex) { }
        }
        private void HandleEvents()
        {
            try
            {
                // Each field passes its own option number, so the one OnDateSet callback can
                // update the right field.
                tv_fr_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };
                tv_to_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_to_date, 2);
                };

                btn_search.Click += Btn_show_Click;
                sv_search_list.QueryTextChange += SearchView_prdSearch_QueryTextChange;
                lv_sales_order.ItemClick += listView_item_ItemClick;
                lv_sales_order.TextFilterEnabled = true;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {

            // An empty field opens the picker at today's date. Otherwise the field's text is
            // parsed, so it must be text Convert.ToDateTime accepts, such as the yyyy-MM-dd that
            // UpdateDisplay writes.
            if (tv_control.Text == "")
            { dialog = new DatePickerFragment(this, System.DateTime.Now, this); }
            else { dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this); }
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based: picking March gives monthOfYear 2, which becomes
            // month 3 here.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        /// <summary>
        /// Any Option other than 1 or 2 writes the date to both fields.
        /// </summary>
        void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes the list the adapter was last built from, which is
                // _list_collection_current after a search and the same result object after a load.
                BO.Payment_BO _bo = _list_collection_current[e.Position];
                Intent newActivity = new Intent(this, typeof(OR_Supplier_Payment_Entry_Activity));
                newActivity.PutExtra("ref_no", _bo._ref_no);
                newActivity.PutExtra("option",Get_Options());
                // The reference number and option travel back in the result Intent to whichever
                // activity started this one for a result. The entry activity type only labels the
                // Intent.
                SetResult(Result.Ok, newActivity);
                Finish();
            }
            catch (Exception ex)
            {
            }
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok result for request code 102 triggers a reload.
            if (resultCode == Result.Ok && requestCode == 102)
            {
                Populate_ListView();
            }
        }
        void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Each keystroke rebuilds the adapter from the filtered rows, passing 1 as the
                // last argument where the full load passes 2.
                _list_collection_current = Find_From_List(e.NewText, _list_collection); ;
                adapter_listview = new OR_Adapter_Supplier_Payment(this, Resource.Layout.author_supplier_payment_report_list_row, _list_collection_current,1);
                lv_sales_order.Adapter = adapter_listview;
            }
            catch
            {
            }
        }
        async void Populate_ListView()
        {


            Payment_BO bo = new Payment_BO();
            bo._cc = _me._cc;
            bo._uid = _me._uid;
            // Both dates are sent as yyyy-MM-dd, whatever format the fields hold, as long as
            // DateTime.Parse can read them.
            bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
            bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

            // The date range is checked before the supplier list, and either failure shows a
            // message and returns before the progress dialog appears.
            if(new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text))==false)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                return;
            }
            if (list_dealer == null)
            {
                new MyMessageForm().Information_Message(this, "Supplier list could not be loaded.");
                return;
            }
            // The spinner position lines up with list_dealer because the spinner adapter was built
            // from that same list.
            bo._sid = list_dealer[spinner_dealer.SelectedItemPosition]._Code;
            bo._op = 2;
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {

                prodialog.Show();

                // The web call runs on a new thread, and every view change is posted back through
                // RunOnUiThread. Both list fields are set to the same result object, so a later
                // search filters the complete set.
                new Thread(async () =>
                {
                    try
                    {
                        List<BO.Payment_BO> result = await new LT_WebService_Access().Get_Supplier_Payment(bo);

                        _list_collection = result;
                        _list_collection_current = result;
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new OR_Adapter_Supplier_Payment(this, Resource.Layout.author_supplier_payment_report_list_row, _list_collection,2);
                                lv_sales_order.Adapter = adapter_listview;
                                if(_list_collection.Count==0)
                                {
                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }
                                if (_list_collection.Count == 0)
                                {
                                    sv_search_list.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    sv_search_list.Visibility = ViewStates.Visible;
                                }

                                lv_sales_order.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex)
                            {

                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() => new MyMessageForm().Information_Message_Toast(this, "Unable to load payment list."));
                    };
                    // Reached after both success and failure, because the catch above does not
                    // rethrow.
                    prodialog.Dismiss();
                }).Start();
            }
            catch
            {
            }
        }
        public int Get_Options()
        {
            return 1;
        }
        /// <summary>
        /// Matches by case-insensitive substring on the supplier name joined to the reference
        /// number. For example, the query "Mep" lowers to "mep", and a row with _snm "Acme" and
        /// _ref_no "P-7" gives "acmep-7", so it matches across the join. Null rows are skipped. A
        /// null or empty query returns pending_list itself, and so does an exception during the
        /// loop, which drops any partial matches.
        /// </summary>
        List<BO.Payment_BO> Find_From_List(string text, List<BO.Payment_BO> pending_list)
        {
            List<BO.Payment_BO> tempList = new List<BO.Payment_BO>();
            try
            {
                if (text != null && text.Length > 0)
                {
                    foreach (BO.Payment_BO bo in pending_list)
                    {
                        if (bo != null)
                        {
                            text = text.ToLower();
                            string s = (bo._snm + bo._ref_no).ToLower();
                            if (s.Contains(text))
                            {
                                tempList.Add(bo);
                            }
                        }
                    }
                    return tempList;
                }
            }
            catch (Exception ex)
            {

            }
            return pending_list;
        }

    }
}
