/*
 * Lets the user find a collection record by date range and dealer and hand its reference back to
 * the calling screen. OnCreate binds the views, wires the handlers, sets both dates to the login
 * date and fills the dealer spinner. It then loads at once with those defaults. Loads run on a
 * worker thread and push rows to the list view on the UI thread, and the search box filters the
 * loaded rows locally. Tapping a row returns its reference and an option value as the activity
 * result and closes the screen.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using BO;
using System.Globalization;
using System.Threading;
using Android.Content;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Collection_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Signed-in user, loaded in FindViews, which supplies the company code, user id and
        /// default dates.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        private TextView tv_fr_date;
        private TextView tv_to_date;
        DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Set to 1 while the from picker is open and 2 while the to picker is open, then read by
        /// UpdateDisplay.
        /// </summary>
        int Option;
        Button btn_search;
        Spinner spinner_dealer;
        List<Master_BO> list_dealer;
        SpinnerAdapterCommon adapter;
        ListView lv_sales_order;
        SearchView sv_search_list;
        List<Collection_View_BO> _list_collection = new List<Collection_View_BO>();
        /// <summary>
        /// Holds the rows as shown. Row clicks index into this list, so it must match the adapter's
        /// contents.
        /// </summary>
        List<Collection_View_BO> _list_collection_current = new List<Collection_View_BO>();
        OR_Adapter_Collection adapter_listview;
        bool IsInitial = true;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_CollectionEntry_Search);

            FindViews();
            HandleEvents();
            Initial_View();
            // Loads immediately, using the login date as both bounds and the dealer spinner's
            // initial selection.
            Populate_ListView();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            TextView header = FindViewById<TextView>(Resource.Id.header);
            header.Text = "Collection View";
            tv_fr_date = FindViewById<TextView>(Resource.Id.fr_date_pk_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.to_date_pk_date);
            spinner_dealer = FindViewById<Spinner>(Resource.Id.spinner_dealer);

            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_sales_order = FindViewById<ListView>(Resource.Id.listview_collection_entry);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_prod_list);
            RelativeLayout searchlayout = FindViewById<RelativeLayout>(Resource.Id.layout_search_product);
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or reference number");
            searchlayout.RequestFocus();

            try
            {
                MyTheme theme = new MyTheme();
                LinearLayout mainView = FindViewById<LinearLayout>(Resource.Id.linearLayout);
                theme.Set_Actionbar_Background_Color(mainView);

                TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                textInfo.ToTitleCase(header.Text);
            }
            catch (Exception)
            {

            }
        }

        private void Initial_View()
        {
            // Both dates are set before the first load, which parses them.
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;
            Initial_List();

            // Receives the list_dealer that Initial_List has just built.
            new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_dealer, list_dealer);

        }

        private void Initial_List()
        {
            try
            {
                // Branch code "0" is passed, so customers are fetched without choosing a branch.
                list_dealer = new MyCommon_BLL().Get_Customer_Under_Location_Active("0");
                list_dealer = new MyCommon_BLL().Master_Object_With_All(list_dealer);
                adapter = new SpinnerAdapterCommon(this, list_dealer);
                spinner_dealer.Adapter = adapter;
            }
            catch (Exception)
            {


            }
        }
        private void HandleEvents()
        {
            try
            {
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
            catch (Exception)
            {

            }
        }

        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field starts the picker at today. Otherwise the picker starts at the parsed
            // field text.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;

            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // monthOfYear is zero-based, so 0 maps to month 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            // An Option outside 1 and 2 sets both fields. The text is stored as yyyy-MM-dd.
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

        private void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes the shown list, which after filtering is the filtered subset,
                // so the tapped row is the one returned.
                Collection_View_BO item = _list_collection_current[e.Position];
                Intent _intent = new Intent(this, typeof(OR_CollectionEntry_Activity));
                _intent.PutExtra("ref_no", item._ref);
                _intent.PutExtra("option", Get_Options());

                // The intent carries the reference and the value of Get_Options back as this
                // activity's result. Finish then returns to the caller.
                SetResult(Result.Ok, _intent);

                Finish();
            }
            catch (Exception)
            {


            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Reloads when an activity started with request code 102 returns Ok.
            base.OnActivityResult(requestCode, resultCode, data);
            // check it is correct request code
            if (resultCode == Result.Ok && requestCode == 102)
            {
                Populate_ListView();
            }

        }

        private void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Filtering always starts from the full loaded list, and the adapter is rebuilt
                // with mode 1 over the result.
                _list_collection_current = Find_From_List(e.NewText, _list_collection);
                adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.OR_Collection_ListRow, _list_collection_current, 1);
                lv_sales_order.Adapter = adapter_listview;
            }
            catch
            {
            }
        }

        private async void Populate_ListView()
        {
            Collection_BO bo = new Collection_BO();
            bo._c_code = _me._cc;
            bo._uid = _me._uid;
            // Sends the signed-in user's id as the entry-by filter.
            bo._entry_by = _me._uid;
            bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
            bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
            // If the to date is earlier than the from date, a message is shown and the method
            // returns before any request.
            if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                return;
            }
            // The dealer code comes from list_dealer at the spinner's selected position.
            // Collection status and _cm_id are sent as "0".
            bo._cid = list_dealer[spinner_dealer.SelectedItemPosition]._Code;
            bo._cs_id = "0";
            bo._cm_id = "0";
            bo._op = 2;
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();

                // The request runs on a worker thread, and UI updates go through RunOnUiThread. On
                // failure no message is shown, and the progress dialog is dismissed in both cases.
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        _list_collection = await new LT_WebService_Access().Get_Collection_Customer(bo);
                        _list_collection_current = _list_collection;

                        this.RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.OR_Collection_ListRow, _list_collection, 2);
                                lv_sales_order.Adapter = adapter_listview;
                                // An empty result shows a toast and hides the search box.
                                // Otherwise the search box becomes visible.
                                if (_list_collection.Count == 0)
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
                            catch (Exception)
                            {

                            }

                        });
                    }
                    catch (Exception)
                    {

                    }
                    prodialog.Dismiss();
                })).Start();
            }
            catch 
            {
            }

        }

        /// <summary>
        /// Always returns 1, and this value is sent as the option extra when a row is selected.
        /// </summary>
        public int Get_Options()
        {
            return 1;
        }
        /// <summary>
        /// Matches the name joined with the reference, ignoring case. Null or empty text, or an
        /// exception while matching, returns the input list itself.
        /// </summary>
        private List<Collection_View_BO> Find_From_List(string text, List<Collection_View_BO> pending_list)
        {
            List<Collection_View_BO> findResult = new List<Collection_View_BO>();
            try
            {
                if (text != null && text.Length > 0)
                {
                    foreach (Collection_View_BO pending in pending_list)
                    {
                        if (pending != null)
                        {
                            text = text.ToLower();
                            // Joining the fields lets a query span both. Name Abc with reference
                            // R12 gives abcr12, which matches cr1.
                            if ((pending._nm + pending._ref).ToLower().Contains(text))
                            {
                                findResult.Add(pending);
                            }
                        }
                    }
                    return findResult;
                }
            }
            catch (Exception)
            {


            }
            return pending_list;
        }
    }
}
