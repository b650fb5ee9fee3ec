/*
 * Lists supplier purchases for a date range, supplier and warehouse, fetched from a web service,
 * and lets the user narrow the result by typing part of a supplier name or reference number.
 * OnCreate loads the signed-in user's record and fills both dates with that user's login date. It
 * then loads the supplier and warehouse spinners and runs a first search straight away. Each
 * search replaces _list_all on a background thread and rebinds the list view on the UI thread.
 * Typing filters _list_all into _list_current without calling the service again. Tapping a row
 * passes its reference number to the purchase entry screen, in a way that depends on the "option"
 * extra.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using BO;
using ERP;
using System.Threading;
using System.Linq;
using Android.Runtime;
using ERP;
using ERP;
using System.Globalization;
using ERP;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Supplier_Purchase_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {

        #region Global Variables

        /// <summary>
        /// Signed-in user's record, loaded in FindViews. Its company code and user id go into every
        /// search request, and its login date seeds both date fields.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private TextView tv_fr_date, tv_to_date;
        private DateTime date;
        private DatePickerFragment dialog;
        /// <summary>
        /// Tells the shared OnDateSet callback which date box to write: 1 for from, 2 for to, any
        /// other value for both.
        /// </summary>
        int Option;
        private Button btn_search;
        private Spinner spinner_dealer, spinner_warehouse;
        /// <summary>
        /// Spinner sources; a spinner's selected position is used as an index into the same list to
        /// read the chosen _Code.
        /// </summary>
        private List<BO.Master_BO> list_dealer, list_warehouse;
        SpinnerAdapterCommon adapter;
        ListView lv_sales_order;
        SearchView sv_search_list;
        /// <summary>
        /// Last rows returned by the service; the search box always filters from this list.
        /// </summary>
        private List<Purchase_BO> _list_all = new List<Purchase_BO>();
        /// <summary>
        /// Rows the list view currently shows. Item clicks index into this list, so it must be
        /// replaced together with the adapter.
        /// </summary>
        private List<Purchase_BO> _list_current = new List<Purchase_BO>();
        private OR_Adapter_Supplier_Purchase adapter_listview;
        bool IsInitial = true;
        /// <summary>
        /// The "option" extra as a string; only "1" and "2" make a row tap do anything.
        /// </summary>
        string _from_option = "";


        #endregion

        #region Main

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            //Remove Title Bar..
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Supplier_Purchase_Search_Page);
            _from_option = Intent.GetStringExtra("option");
            FindViews();
            HandleEvents();
            // Initial_View must follow FindViews, which loads _me and the views it fills. It must
            // precede Populate_ListView, which reads the dates and spinner lists it sets.
            Initial_View();
            Populate_ListView();
        }

        #endregion

        #region FindViewById

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.action_bar_title).Text = "Purchase View";
            tv_fr_date = FindViewById<TextView>(Resource.Id.OR_Supplier_Purchase_Search_tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.OR_Supplier_Purchase_Search_tv_to_date);
            spinner_dealer = FindViewById<Spinner>(Resource.Id.OR_Supplier_Purchase_Search_spinner_dealer);
            spinner_warehouse = FindViewById<Spinner>(Resource.Id.OR_Supplier_Purchase_Search_spinner_warehouse);
            btn_search = FindViewById<Button>(Resource.Id.OR_Supplier_Purchase_Search_btn_show);
            lv_sales_order = FindViewById<ListView>(Resource.Id.OR_Supplier_Purchase_Search_listview);
            sv_search_list = FindViewById<SearchView>(Resource.Id.OR_Supplier_Purchase_SearchProduct_SearchView);
            RelativeLayout fclose = FindViewById<RelativeLayout>(Resource.Id.OR_Supplier_Purchase_Search_page);
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By supplier name or reference number");
            fclose.RequestFocus();

            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.action_bar));
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.action_bar_title).Text);

            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Initial View

        private void Initial_View()
        {
            try
            {
                //Dealer Spinner.................
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                Initial_List();

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_dealer, list_dealer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_warehouse, list_warehouse);
            }
            catch (Exception)
            {
            }
        }

        private void Initial_List()
        {
            try
            {
                list_dealer = new TempDatabase_Update().Get_Supplier_List_With_All();
                list_warehouse = new TempDatabase_Update().Get_Warehouse_List_With_All();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Handlers

        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += delegate {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };
                tv_to_date.Click += delegate {
                    ShowDatePickerDialog(tv_to_date, 2);
                };
                btn_search.Click += new EventHandler(Btn_show_Click);
                sv_search_list.QueryTextChange += new EventHandler<SearchView.QueryTextChangeEventArgs>(SearchView_prdSearch_QueryTextChange);
                lv_sales_order.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(listView_item_ItemClick);
                lv_sales_order.TextFilterEnabled = true;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (Exception)
            {
            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker at today; otherwise the field's text is parsed as
            // the starting date.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Recorded before the dialog is shown because OnDateSet receives no reference to the
            // field that opened it.
            this.Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so monthOfYear 0 becomes month 1.
            var selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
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

        private void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Purchase_BO po = _list_current[e.Position];

                // With option "1" the reference number and option are handed back as this screen's
                // result and the screen closes. With "2" the entry screen is opened on top with
                // request code 1. Any other value ignores the tap.
                if (_from_option == "1")
                {
                    Intent cat_intent = new Intent(this, typeof(OR_Supplier_Purchase_Entry_Activity));
                    cat_intent.PutExtra("ref_no", po._ref);
                    cat_intent.PutExtra("option", _from_option);
                    SetResult(Result.Ok, cat_intent);
                    Finish();
                }
                else if (_from_option == "2")
                {
                    Intent cat_intent = new Intent(this, typeof(OR_Supplier_Purchase_Entry_Activity));
                    cat_intent.PutExtra("ref_no", po._ref);
                    cat_intent.PutExtra("option", _from_option);
                    StartActivityForResult(cat_intent, 1);
                }
            }
            catch (Exception)
            {
            }

        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
            }
        }

        void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Each keystroke filters the full result rather than the previous filter, so
                // deleting characters widens the list again, and an empty query restores the whole
                // list. The adapter gets 1 as its last argument here, where a full load passes 2.
                _list_current = Find_From_List(e.NewText, _list_all);
                adapter_listview = new OR_Adapter_Supplier_Purchase(this, Resource.Layout.OR_Supplier_Purchase_Search_ListTem, _list_current, 1);
                lv_sales_order.Adapter = adapter_listview;
            }
            catch { }
        }

        #endregion

        #region PopulateListView

        private async void Populate_ListView()
        {
            try
            {
                Purchase_BO bo = new Purchase_BO();
                bo._cc = _me._cc;
                bo._uid = _me._uid;
                // Both dates are reparsed from the fields and sent as yyyy-MM-dd; a field that
                // does not parse throws, and the outer catch abandons the search.
                bo._fr_dt = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_dt = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                // A range rejected by IsValid_From_And_To_Date stops here with a message, before
                // any request is built further or sent.
                if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                // These indexes line up because the spinners were loaded from these same lists in
                // Initial_View.
                bo._sid = (list_dealer[spinner_dealer.SelectedItemPosition])._Code;
                bo._wh_id = (list_warehouse[spinner_warehouse.SelectedItemPosition])._Code;
                bo._op = "3";
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();

                    // The web call runs on a new thread while the progress dialog is shown; list
                    // view and search box changes are posted back with RunOnUiThread.
                    new Thread(async () =>
                    {
                        try
                        {
                            _list_all = await new LT_WebService_Access().Get_Supplier_Purchase(bo);

                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // _list_current becomes the same list object as _list_all, so
                                    // tapped positions match the rows just bound.
                                    _list_current = _list_all;
                                    adapter_listview = new OR_Adapter_Supplier_Purchase(this, Resource.Layout.OR_Supplier_Purchase_Search_ListTem, _list_all, 2);
                                    lv_sales_order.Adapter = adapter_listview;
                                    if (_list_all.Count == 0)
                                    {
                                        new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                    }

                                    // The search box is shown only when there are rows to filter.
                                    if (_list_all.Count == 0)
                                    {
                                        sv_search_list.Visibility = ViewStates.Gone;
                                    }
                                    else
                                    {
                                        sv_search_list.Visibility = ViewStates.Visible;
                                    }
                                    lv_sales_order.NestedScrollingEnabled = true;
                                }
                                catch (Exception)
                                {
                                }
                            });
                        }
                        catch (Exception)
                        { }
                        // Reached after the fetch whether it succeeded or threw, so the progress
                        // dialog is closed in both cases.
                        prodialog.Dismiss();
                    }).Start();
                }
                catch { }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region User Define Functions

        public int Get_Options()
        {
            return 1;
        }



        /// <summary>
        /// Matches case-insensitively against the supplier name joined directly to the reference
        /// number, so a query may span both fields. For example, _snm "Delta" and _ref "R7" give
        /// "deltar7", which the query "AR7" matches. A null or empty query, or an exception,
        /// returns pending_list itself, and null rows are skipped.
        /// </summary>
        private List<Purchase_BO> Find_From_List(string text, List<Purchase_BO> pending_list)
        {
            List<Purchase_BO> _list_current = new List<Purchase_BO>();
            try
            {
                if (text != null)
                {
                    if (text.Length > 0)
                    {
                        foreach (Purchase_BO v in pending_list)
                        {
                            if (v != null)
                            {
                                text = text.ToLower();

                                if ((v._snm + v._ref).ToLower().Contains(text))
                                {
                                    _list_current.Add(v);
                                }
                            }
                        }
                        return _list_current;
                    }
                }
            }
            catch (Exception)
            {
            }
            return pending_list;
        }

        #endregion
    }
}
