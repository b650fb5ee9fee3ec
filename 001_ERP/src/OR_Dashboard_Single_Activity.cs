/*
 * Shows a one-date sales-ordering dashboard. The launching intent supplies the filter object as
 * JSON, a date label is filled from it, and figures for that date are fetched from the web service
 * on a background thread. The fetched record is kept in _dbo and written into the card labels on
 * the UI thread. Each card tap reuses the filter object _dash_bo_single: it stamps an _op code and
 * a title on it and forwards it as JSON to a detail screen. The date label feeds both the search
 * and the report request, and picking a new date only changes the label until Search is pressed.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using Newtonsoft.Json;
using FFImageLoading;
using AndroidX.CardView.Widget;
using System.Globalization;

namespace ERP
{
    /// <summary>
    /// Declaring ScreenSize and Orientation changes tells Android not to recreate the activity on
    /// rotation, so the loaded fields, the wired handlers and the figures on screen survive a turn
    /// of the device.
    /// </summary>
    [
     Activity(Label = " "
    , ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class OR_Dashboard_Single_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Replaced in FindViews by the user record read from the local database; the report
        /// request takes its _uid and _cc from here.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Tappable cards, each wired in HandleEvents to a handler that opens a detail screen for
        /// one figure.
        /// </summary>
        CardView cv_od_sales, cv_od_collection, cv_on_order, cv_on_invoice, cv_on_delivery, cv_od_invoice, cv_od_deliver, cv_od_cancel, cv_od_collection_qty, cv_od_coll_verify_qty, cv_od_coll_decline_qty,
            cv_mon_sales_target, cv_mon_sales, cv_mon_target_vs_sales, cv_mon_coll_target, cv_mon_coll, cv_mon_target_vs_coll;
        string _option = "";
        /// <summary>
        /// Labels that Load_Dashboard fills from _dbo; the monthly card handlers read some of these
        /// labels back to decide whether there is anything to show.
        /// </summary>
        TextView tv_on_sales, tv_on_collection, tv_od_order, tv_od_inv, tv_on_deliver, tv_on_cancel, tv_od_coll, tv_od_verify
           , tv_on_decline, tv_mon_sales_target, tv_mon_sales, tv_mon_target_vs_sales, tv_mon_coll_target, tv_mon_coll, tv_mon_target_vs_coll;
        FFImageLoading.Views.ImageViewAsync img_user;
        /// <summary>
        /// Option records which control opened the date picker, so UpdateDisplay can tell where the
        /// chosen date belongs; dialog holds the picker currently shown.
        /// </summary>
        Button btn_search, btn_report; TextView tv_date; int Option; DatePickerFragment dialog;
        /// <summary>
        /// _dash_bo_single is the request and filter object, deserialized from the intent and sent
        /// both to the web service and to detail screens; _dbo holds the first record returned by
        /// the last successful load and gates the on-date card taps.
        /// </summary>
        BO.OR_Dashboard_All_BO _dash_bo_single = new BO.OR_Dashboard_All_BO(); BO.OR_Dashboard_All_BO _dbo = new BO.OR_Dashboard_All_BO();
        protected override void OnCreate(Bundle savedInstanceState)
        {

            // The action bar is hidden because the layout supplies its own bar (ll_actionbar and
            // tv_actionbar_label), which FindViews titles and colours.
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.OR_Dashboard_Single_Layout);
            // This must run before FindViews, which copies _dash_bo_single._frd into the date
            // label.
            _dash_bo_single = JsonConvert.DeserializeObject<BO.OR_Dashboard_All_BO>(Intent.GetStringExtra("OR_Dashboard_All_BO"));

            // The order matters: FindViews sets the date label that Load_Dashboard (via
            // Initial_View) reads, and HandleEvents needs the views FindViews looked up.
            FindViews(); Initial_View(); HandleEvents();
        }
        /// <summary>
        /// Looks up every view once and caches it in a field; if a lookup throws, the remaining
        /// fields stay null and the empty catch hides the error.
        /// </summary>
        void FindViews()
        {
            try
            {
                // Loads the signed-in user's own record from the local database; the report
                // request later uses its id and cc.
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_actionbar_label).Text = "Dashboard of Sales Ordering";
                // The starting date shown is the _frd value the launching screen passed in, so the
                // first load covers that date.
                tv_date = FindViewById<TextView>(Resource.Id.tv_date); tv_date.Text = _dash_bo_single._frd;

                btn_search = FindViewById<Button>(Resource.Id.btn_c_search);

                btn_report = FindViewById<Button>(Resource.Id.btn_report);

                cv_od_sales = FindViewById<CardView>(Resource.Id.cv_od_sales);
                cv_od_collection = FindViewById<CardView>(Resource.Id.cv_od_collection);
                cv_on_order = FindViewById<CardView>(Resource.Id.cv_on_order);
                cv_on_invoice = FindViewById<CardView>(Resource.Id.cv_on_invoice);
                cv_on_delivery = FindViewById<CardView>(Resource.Id.cv_on_delivery);
                cv_od_invoice = FindViewById<CardView>(Resource.Id.cv_od_invoice);
                cv_od_deliver = FindViewById<CardView>(Resource.Id.cv_od_deliver);
                cv_od_cancel = FindViewById<CardView>(Resource.Id.cv_od_cancel);
                cv_od_collection_qty = FindViewById<CardView>(Resource.Id.cv_od_collection_qty);
                cv_od_coll_verify_qty = FindViewById<CardView>(Resource.Id.cv_od_coll_verify_qty);
                cv_od_coll_decline_qty = FindViewById<CardView>(Resource.Id.cv_od_coll_decline_qty);

                cv_mon_sales_target = FindViewById<CardView>(Resource.Id.cv_mon_sales_target);
                cv_mon_sales = FindViewById<CardView>(Resource.Id.cv_mon_sales);
                cv_mon_target_vs_sales = FindViewById<CardView>(Resource.Id.cv_mon_target_vs_sales);
                cv_mon_coll_target = FindViewById<CardView>(Resource.Id.cv_mon_coll_target);
                cv_mon_coll = FindViewById<CardView>(Resource.Id.cv_mon_coll);
                cv_mon_target_vs_coll = FindViewById<CardView>(Resource.Id.cv_mon_target_vs_coll);

                tv_on_sales = FindViewById<TextView>(Resource.Id.tv_on_sales);
                tv_on_collection = FindViewById<TextView>(Resource.Id.tv_on_collection);
                tv_od_order = FindViewById<TextView>(Resource.Id.tv_od_order);
                tv_od_inv = FindViewById<TextView>(Resource.Id.tv_od_inv);
                tv_on_deliver = FindViewById<TextView>(Resource.Id.tv_on_deliver);
                tv_on_cancel = FindViewById<TextView>(Resource.Id.tv_on_cancel);
                tv_od_coll = FindViewById<TextView>(Resource.Id.tv_od_coll);
                tv_od_verify = FindViewById<TextView>(Resource.Id.tv_od_verify);
                tv_on_decline = FindViewById<TextView>(Resource.Id.tv_on_decline);

                tv_mon_sales_target = FindViewById<TextView>(Resource.Id.tv_mon_sales_target);
                tv_mon_sales = FindViewById<TextView>(Resource.Id.tv_mon_sales);
                tv_mon_target_vs_sales = FindViewById<TextView>(Resource.Id.tv_mon_target_vs_sales);
                tv_mon_coll_target = FindViewById<TextView>(Resource.Id.tv_mon_coll_target);
                tv_mon_coll = FindViewById<TextView>(Resource.Id.tv_mon_coll);
                tv_mon_target_vs_coll = FindViewById<TextView>(Resource.Id.tv_mon_target_vs_coll);
            }
            catch (Exception) { }

            try
            {
                // Theming runs in its own try block so that a failure here cannot undo the view
                // lookups above.
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.ll_actionbar));
                CultureInfo cult_info = new CultureInfo("en-US", false); cult_info.TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_actionbar_label).Text);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Attaches handlers to the views cached by FindViews, so it must run after FindViews; a
        /// null view stops the remaining wiring inside the single try.
        /// </summary>
        void HandleEvents()
        {
            try
            {
                // Passes option 1 so UpdateDisplay knows the chosen date belongs in tv_date.
                tv_date.Click += (object a, EventArgs c) => { ShowDatePickerDialog(tv_date, 1); };
                btn_search.Click += Search_Button_Click;
                btn_report.Click += Report_Button_Click;
                cv_od_sales.Click += cv_od_sales_Click;
                cv_od_collection.Click += cv_od_collection_Click;
                cv_on_order.Click += cv_on_order_Click;
                cv_on_invoice.Click += cv_on_invoice_Click;
                cv_on_delivery.Click += cv_on_delivery_Click;
                cv_od_invoice.Click += cv_od_invoice_Click;
                cv_od_deliver.Click += cv_od_deliver_Click;
                cv_od_cancel.Click += cv_od_cancel_Click;
                cv_od_collection_qty.Click += cv_od_collection_qty_Click;
                cv_od_coll_verify_qty.Click += cv_od_coll_verify_qty_Click;
                cv_mon_sales_target.Click += cv_mon_sales_target_Click;
                cv_mon_sales.Click += cv_mon_sales_Click;
                cv_mon_target_vs_sales.Click += cv_mon_target_vs_sales_Click;
                cv_mon_coll_target.Click += cv_mon_coll_target_Click;
                cv_mon_coll.Click += cv_mon_coll_Click;
                cv_mon_target_vs_coll.Click += cv_mon_target_vs_coll_Click;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Triggers the first load as soon as the screen opens, using the date placed in tv_date by
        /// FindViews.
        /// </summary>
        void Initial_View()
        {
            try
            {
                Load_Dashboard();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the date picker preset to the control's current date, or to today when the control
        /// is empty; remembers local_option for OnDateSet.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    // Convert.ToDateTime parses the label text; if the text is not a valid date,
                    // the exception is caught and no picker appears.
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }

                // Option is stored before the dialog is shown because OnDateSet receives no
                // reference to the control that opened it.
                Option = local_option;
                dialog.Show(this.FragmentManager, null);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Callback from the date picker, since the activity passes itself as the listener.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android's DatePicker reports months from 0, so 1 is added; for example, monthOfYear
            // 0 becomes month 1 (January).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        /// <summary>
        /// Writes the picked date into tv_date as yyyy-MM-dd, the same text Load_Dashboard and the
        /// report later read; no data is reloaded until Search is pressed.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        #region Events
        /// <summary>
        /// Every card handler follows the same pattern: check a figure from the last load, show a
        /// message and stop when it converts to 0, otherwise stamp _op and _title on the shared
        /// filter object and open a detail screen with it as JSON.
        /// </summary>
        void cv_od_sales_Click(object sender, EventArgs e)
        {
            try
            {
                // _dbo reflects the last successful load; before that finishes, the check sees
                // whatever the freshly constructed object holds.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }

                // _op tells the detail screen which list to fetch; both fields stay on the shared
                // object, so each handler overwrites both before serializing.
                _dash_bo_single._op = "1"; _dash_bo_single._title = "On Date Sales";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                // The detail screen receives the filter under the key LT_Dashboard_Single_BO. Its
                // date range is the _frd/_tod set by the last Load_Dashboard call, not a date
                // picked afterwards but not yet searched.
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Opens the day's collection list (_op 2), provided the loaded collection amount is
        /// non-zero.
        /// </summary>
        void cv_od_collection_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }

                _dash_bo_single._op = "2"; _dash_bo_single._title = "On Date Collection";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Opens the day's top-seller list (_op 11), and it is gated on the day's sales amount.
        /// </summary>
        void cv_on_order_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }

                _dash_bo_single._op = "11"; _dash_bo_single._title = "On Date Top Seller";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the day's top-collector list (_op 12), and it is gated on the day's collection
        /// amount.
        /// </summary>
        void cv_on_invoice_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }

                _dash_bo_single._op = "12"; _dash_bo_single._title = "On Date Top Collector";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Opens the day's order list (_op 3) when the loaded order count is non-zero.
        /// </summary>
        void cv_on_delivery_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_order) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No Order found.");
                    return;
                }

                _dash_bo_single._op = "3"; _dash_bo_single._title = "On Date Order";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the day's invoice list (_op 4) when the loaded invoice count is non-zero.
        /// </summary>
        void cv_od_invoice_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_invoice) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No invoice found.");
                    return;
                }

                _dash_bo_single._op = "4"; _dash_bo_single._title = "On Date Invoice";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the day's delivered list (_op 5) when the loaded delivery count is non-zero.
        /// </summary>
        void cv_od_deliver_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_deliver) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No delivery found.");
                    return;
                }

                _dash_bo_single._op = "5"; _dash_bo_single._title = "On Date Delivered";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends _op 6 when the loaded cancel count is non-zero.
        /// </summary>
        void cv_od_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_cancel) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No cancel found.");
                    return;
                }

                _dash_bo_single._op = "6"; _dash_bo_single._title = "On Date Invoice";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends _op 7 when the loaded collection quantity is non-zero.
        /// </summary>
        void cv_od_collection_qty_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll_qty) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collectoin found.");
                    return;
                }

                _dash_bo_single._op = "7"; _dash_bo_single._title = "On Date Collection";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends _op 8 when the loaded verified-collection quantity is non-zero.
        /// </summary>
        void cv_od_coll_verify_qty_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll_verify_qty) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collectoin verify found.");
                    return;
                }

                _dash_bo_single._op = "8"; _dash_bo_single._title = "On Date Collection";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }


        void cv_Total_Visit_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The monthly handlers gate on the label text rather than on _dbo, so they see the value
        /// as formatted with N2 by the last load.
        /// </summary>
        void cv_mon_sales_target_Click(object sender, EventArgs e)
        {
            try
            {
                // The label holds a formatted number such as 1,250.00, and Convert_Decimal_Value
                // turns it back into a decimal for the zero test.
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_sales_target.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No target found.");
                    return;
                }

                _dash_bo_single._op = "10"; _dash_bo_single._title = "Monthly Target VS Sales";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the same _op 10 screen as the target card, but it is gated on the monthly sales
        /// label.
        /// </summary>
        void cv_mon_sales_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_sales.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales verify found.");
                    return;
                }

                _dash_bo_single._op = "10"; _dash_bo_single._title = "Monthly Target VS Sales";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same _op 10 request as the two cards above, gated on the monthly sales target label.
        /// </summary>
        void cv_mon_target_vs_sales_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_sales_target.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No target found.");
                    return;
                }

                _dash_bo_single._op = "10"; _dash_bo_single._title = "Monthly Target VS Sales";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends _op 17 with the title Monthly Collection Target.
        /// </summary>
        void cv_mon_coll_target_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_sales_target.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No target found.");
                    return;
                }

                _dash_bo_single._op = "17"; _dash_bo_single._title = "Monthly Collection Target";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends _op 18 when the monthly collection label is non-zero.
        /// </summary>
        void cv_mon_coll_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_coll.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }

                _dash_bo_single._op = "18"; _dash_bo_single._title = "Monthly Collection Target";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends _op 19 (Target VS Collection), also gated on the monthly collection label.
        /// </summary>
        void cv_mon_target_vs_coll_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_coll.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }

                _dash_bo_single._op = "19"; _dash_bo_single._title = "Target VS Collection";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }
       
              

        void cv_top_products_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }

                _dash_bo_single._op = "15"; _dash_bo_single._title = "Monthly Top Products ";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Gen_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }
        void cv_top_seller_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }

                _dash_bo_single._op = "13"; _dash_bo_single._title = "Monthly Top Seller";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        void cv_top_collector_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_coll) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }

                _dash_bo_single._op = "14"; _dash_bo_single._title = "Monthly Top Collector";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        void cv_top_customer_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }

                _dash_bo_single._op = "16"; _dash_bo_single._title = "Monthly Top Customer ";
                Intent intent = new Intent(this, typeof(OR_Dashboard_All_Detail_Gen_Activity));
                intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_dash_bo_single)); StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reloads the figures for whatever date the label currently shows, which is how a date
        /// chosen in the picker takes effect.
        /// </summary>
        private void Search_Button_Click(object sender, EventArgs e)
        {
            try
            {
                Load_Dashboard();
            }
            catch (Exception) { }
        } 
        /// <summary>
        /// Requests a report for the single day in tv_date, scoped by the department, location and
        /// sub-user from the filter object, and shows the returned file. The network call runs off
        /// the UI thread behind a progress dialog.
        /// </summary>
        private void Report_Button_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Result_BO res_bo = new BO.Result_BO();
                BO.Report_BO rep_bo = new BO.Report_BO();
                BO.LT_Report_BO bo = new BO.LT_Report_BO();

                // From and to date get the same value, so the report covers one day.
                bo._from_date = String.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = String.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                bo._dept_code = _dash_bo_single._dept;
                bo._loc_code = _dash_bo_single._loc;
                bo._sub_user_id = _dash_bo_single._suid;
                bo._report_file_name = "";
                // Format "1" and option 1 are fixed for every request from this screen, and the
                // same format is passed to Show_Report below.
                bo._report_format = "1";
                // _me comes from FindViews; if that lookup failed, this dereference throws and the
                // outer catch ends the click silently.
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();

                bo._option = 1;

                // The dialog is shown on the UI thread before the worker starts and is dismissed
                // by the worker at the end, whether the call succeeded or failed.
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();


                // A dedicated thread keeps the blocking web-service call off the UI thread; any UI
                // work inside it goes through RunOnUiThread.
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {

                        // Blocking call that returns the report file bytes together with a status
                        // flag and a message.
                        rep_bo = new LT_WebService_Access().Report_Get_User_Attendance_Report(bo);

                        // On a false status, the server's message is shown instead of a report.
                        if (rep_bo._res_status == true)
                        {
                            // Hands the bytes to Show_Report with the activity as context; its
                            // Result_BO reports whether the file could be shown.
                            res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);

                            for (int i = 0; i < 1; ++i) { await Task.Delay(1); }

                            // Only a failure produces a message here; on success Show_Report has
                            // already handled the display.
                            if (res_bo._Result == false)
                            {
                                RunOnUiThread(() => { new MyMessageForm().Information_Message(this, res_bo._Message); });
                            }
                        }
                        else { RunOnUiThread(() => { new MyMessageForm().Information_Message(this, rep_bo._res_message); }); }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the worker, including a network failure, is shown as a
                        // message, and execution then continues to dismiss the progress dialog.
                        RunOnUiThread(() => { new MyMessageForm().Information_Message(this, ex.Message); });
                    }
                    // It sits outside the try/catch so the dialog closes after either outcome.
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception) { }
        }

        #endregion
        /// <summary>
        /// Sets the filter's date range from the label, fetches the dashboard on a worker thread,
        /// stores the first returned record in _dbo and renders it. The same routine serves the
        /// first load and every Search.
        /// </summary>
        async void Load_Dashboard()
        {
            try
            {

                // _frd and _tod both take the label text, so the request, and every detail screen
                // opened afterwards, covers one day.
                _dash_bo_single._frd = String.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                _dash_bo_single._tod = String.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                // The dialog is created here and dismissed inside the worker once the fetch
                // finishes.
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The fetch runs on its own thread so the UI stays responsive; label writes
                    // are marshalled back with RunOnUiThread.
                    new Thread(new ThreadStart(async delegate
                    {
                        List<BO.OR_Dashboard_All_BO> _all_prop = new List<BO.OR_Dashboard_All_BO>();
                        // Sends the whole filter object, including any _op and _title left over
                        // from an earlier card tap.
                        _all_prop = await new LT_WebService_Access().Get_OR_Dashboard_All_Info(_dash_bo_single);

                        // With an empty result, _dbo and the labels keep their previous values, so
                        // the card taps still act on the last figures loaded.
                        if (_all_prop.Count > 0)
                        {
                            // Only the first record is used; any further records in the list are
                            // ignored.
                            _dbo = _all_prop[0];

                            // Views may only be changed on the UI thread, so every label
                            // assignment is posted here.
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // Money figures are converted to decimal and shown with N2,
                                    // for example 1250.5 displays as 1,250.50.
                                    tv_on_sales.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_sales).ToString("N2");
                                    tv_on_collection.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll).ToString("N2");
                                    // Count fields are copied as raw strings without numeric
                                    // formatting.
                                    tv_od_order.Text = _dbo._od_order;
                                    tv_od_inv.Text = _dbo._od_invoice;
                                    tv_on_deliver.Text = _dbo._od_deliver;
                                    tv_on_cancel.Text = _dbo._od_cancel;
                                    tv_od_coll.Text = _dbo._od_coll_qty;
                                    tv_od_verify.Text = _dbo._od_coll_verify_qty;
                                    tv_on_decline.Text = _dbo._od_coll_decline;

                                    // The monthly labels written here are the ones the monthly
                                    // card handlers later read back for their zero checks.
                                    tv_mon_sales_target.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_starget).ToString("N2");
                                    tv_mon_sales.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_sales).ToString("N2");
                                    tv_mon_target_vs_sales.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_target_vs_sales).ToString("N2");
                                    tv_mon_coll_target.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_ctarget).ToString("N2");
                                    tv_mon_coll.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_coll).ToString("N2");
                                    tv_mon_target_vs_coll.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_target_vs_coll).ToString("N2");
                                }
                                catch (Exception) { }
                            });
                        }
                        // Reached whether or not rows came back, so the progress dialog closes in
                        // both cases.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch { }
            }
            catch (Exception) { }
        }
    }
}
