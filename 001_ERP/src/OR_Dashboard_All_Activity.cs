/*
 * Shows a one-day and month-to-date sales and collection summary for a group of officers, and lets
 * the user drill into each figure. The incoming intent carries a serialized filter object, and its
 * date seeds the date field. Load_Dashboard sends that filter to a web service on a background
 * thread, keeps the first returned row in _dbo, and writes its values into the text views on the
 * UI thread. Each card handler checks that its figure is nonzero, stamps an operation code and
 * title onto the shared filter object, and passes it as JSON to a detail screen. The search button
 * reloads with the chosen date, and the report button requests a report file for that date and
 * hands the bytes to a viewer.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Globalization;
using AndroidX.CardView.Widget;

namespace ERP
{
    /// <summary>
    /// Because the activity handles orientation and screen size changes itself, rotation does not
    /// recreate it. OnCreate therefore does not run again, and the loaded _dbo and the picked date
    /// survive a turn of the device.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation |
        Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Dashboard_All_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region control

        /// <summary>
        /// Tappable cards; HandleEvents wires each one to a handler that opens a detail list for
        /// the figure it frames.
        /// </summary>
        CardView cv_od_sales, cv_od_collection, cv_od_top_seller, cv_od_top_collection;
        CardView cv_od_order, cv_od_invoice, cv_od_deliver, cv_od_cancel, cv_od_collection_qty, cv_od_coll_verify_qty, cv_od_coll_decline_qty;
        CardView cv_mon_sales_target, cv_mon_sales, cv_mon_target_vs_sales;
        CardView cv_mon_coll_target, cv_mon_coll, cv_mon_target_vs_coll;
        CardView cv_top_products, cv_top_seller, cv_top_collector, cv_top_customer;

        /// <summary>
        /// Value labels filled by Load_Dashboard. The monthly click handlers also read these labels
        /// back to decide whether there is anything to show.
        /// </summary>
        TextView tv_on_sales, tv_on_collection;
        TextView tv_od_order, tv_od_inv, tv_on_deliver, tv_on_cancel, tv_od_coll, tv_od_verify, tv_on_decline;
        TextView tv_mon_sales_target, tv_mon_sales, tv_mon_target_vs_sales;
        TextView tv_mon_coll_target, tv_mon_coll, tv_mon_target_vs_coll;

        FFImageLoading.Views.ImageViewAsync img_user;
        Button btn_search, btn_report;
        TextView tv_date;
        #endregion

        #region object
        /// <summary>
        /// Own user record, read from the local database in FindViews; Report_Button_Click later
        /// sends its _uid and _cc with the report request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        string _option = "";
        /// <summary>
        /// Filter object received from the calling screen and mutated in place. Load_Dashboard sets
        /// _frd and _tod on each load, and each card tap sets _op and _title before the object is
        /// serialized for the next screen.
        /// </summary>
        BO.OR_Dashboard_All_BO _dash_bo_single = new BO.OR_Dashboard_All_BO();
        /// <summary>
        /// Latest dashboard row from the web service, replaced on each successful load. Until the
        /// first load finishes, the click handlers test the default field values of this new
        /// instance.
        /// </summary>
        BO.OR_Dashboard_All_BO _dbo = new BO.OR_Dashboard_All_BO();
        #endregion

        #region Default

        /// <summary>
        /// Steps run in order: layout, incoming filter, view lookup (which shows the filter's
        /// date), first load (which reads that date back from tv_date), then click wiring. If
        /// Initial_View ran before FindViews, Load_Dashboard would meet a null tv_date and its
        /// catch would drop the load.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DashboardAll);
            // The filter must arrive under the key "OR_Dashboard_All_BO", because FindViews reads
            // its _frd right after this line to fill the date field.
            _dash_bo_single = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.OR_Dashboard_All_BO>(Intent.GetStringExtra("OR_Dashboard_All_BO"));
            FindViews();
            Initial_View();
            HandleEvents();

        }

        /// <summary>
        /// Everything here runs in one try block. A failure part-way, such as a view id missing
        /// from the layout, silently leaves the fields after it unassigned.
        /// </summary>
        void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.common_title).Text = "Dashboard of Your Officers";
                tv_date = FindViewById<TextView>(Resource.Id.ordb_date);
                // The date shown comes from the incoming filter; Load_Dashboard later copies this
                // text back into _frd and _tod.
                tv_date.Text = _dash_bo_single._frd;
                btn_search = FindViewById<Button>(Resource.Id.ordb_search);
                btn_report = FindViewById<Button>(Resource.Id.ordb_report);
                cv_od_sales = FindViewById<CardView>(Resource.Id.cv_od_sales);
                cv_od_collection = FindViewById<CardView>(Resource.Id.cv_od_collection);
                cv_od_top_seller = FindViewById<CardView>(Resource.Id.cv_od_top_seller);
                cv_od_top_collection = FindViewById<CardView>(Resource.Id.cv_od_top_collection);
                cv_od_order = FindViewById<CardView>(Resource.Id.cv_od_order);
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
                cv_top_products = FindViewById<CardView>(Resource.Id.cv_top_products);
                cv_top_seller = FindViewById<CardView>(Resource.Id.cv_top_seller);
                cv_top_collector = FindViewById<CardView>(Resource.Id.cv_top_collector);
                cv_top_customer = FindViewById<CardView>(Resource.Id.cv_top_customer);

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

                try
                {
                    // Styling has its own try block, so a theme failure is swallowed without
                    // affecting the views already found above.
                    MyTheme _th = new MyTheme();
                    _th.Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.actionbar_background));
                    CultureInfo _ci = new CultureInfo("en-US", false);
                    TextInfo _ti = _ci.TextInfo;
                    _ti.ToTitleCase(FindViewById<TextView>(Resource.Id.common_title).Text);
                }
                catch (Exception ex)
                { }

            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Called once from OnCreate. Every card listed here must have been found by FindViews; a
        /// null one throws, and the cards after it stay unwired.
        /// </summary>
        void HandleEvents()
        {
            try
            {
                // Tapping the date opens the picker seeded with the current text, and option 1 is
                // stored for UpdateDisplay.
                tv_date.Click += (a, c) =>
                {
                    ShowDatePickerDialog(tv_date, 1);
                };
                btn_search.Click += Search_Button_Click;
                btn_report.Click += Report_Button_Click;
                cv_od_sales.Click += cv_od_sales_Click;
                cv_od_collection.Click += cv_od_collection_Click;
                cv_od_top_seller.Click += cv_od_top_seller_Click;
                cv_od_top_collection.Click += cv_od_top_collection_Click;
                cv_od_order.Click += cv_od_order_Click;
                cv_od_invoice.Click += cv_od_invoice_Click;
                cv_od_deliver.Click += cv_od_deliver_Click;
                cv_od_cancel.Click += cv_od_cancel_Click;
                cv_od_collection_qty.Click += cv_od_collection_qty_Click;
                cv_od_coll_verify_qty.Click += cv_od_coll_verify_qty_Click;
                cv_od_coll_decline_qty.Click += cv_Total_Visit_Click;
                cv_mon_sales_target.Click += cv_mon_sales_target_Click;
                cv_mon_sales.Click += cv_mon_sales_Click;
                cv_mon_target_vs_sales.Click += cv_mon_target_vs_sales_Click;
                cv_mon_coll_target.Click += cv_mon_coll_target_Click;
                cv_mon_coll.Click += cv_mon_coll_Click;
                cv_mon_target_vs_coll.Click += cv_mon_target_vs_coll_Click;
                cv_top_products.Click += cv_top_products_Click;
                cv_top_seller.Click += cv_top_seller_Click;
                cv_top_collector.Click += cv_top_collector_Click;
                cv_top_customer.Click += cv_top_customer_Click;

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Triggers the first dashboard load with the date that FindViews put into tv_date.
        /// </summary>
        void Initial_View()
        {
            try
            {
                Load_Dashboard();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region date
        /// <summary>
        /// The picker and the option are kept in fields because OnDateSet receives only the date
        /// parts and needs them to know which field to update.
        /// </summary>
        DatePickerFragment dialog;
        int Option;

        /// <summary>
        /// With empty text the picker starts at today; otherwise the text is parsed by
        /// Convert.ToDateTime under the current culture. If the text cannot be parsed, the
        /// exception is swallowed and no picker appears.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                if (tv_control.Text == "")
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                else
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);

                Option = local_option;
                // A null tag is passed, so the fragment cannot be looked up by tag later.
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Android's picker counts months from 0, so the value is shifted up by one. Picking the
        /// fifth day of March delivers monthOfYear 2 and dayOfMonth 5, which builds month 3, day 5.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        /// <summary>
        /// Only tv_date changes here, written as yyyy-MM-dd. The dashboard numbers stay as they
        /// were until Search_Button_Click reloads them.
        /// </summary>
        void UpdateDisplay(DateTime selectedDate)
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

        #endregion

        #region on date
        /// <summary>
        /// Every card handler follows this pattern. It reads the figure behind the card and, if
        /// that converts to zero, shows a message and stops. Otherwise it sets _op and _title on
        /// _dash_bo_single and starts the detail screen with the object as JSON under
        /// "LT_Dashboard_Single_BO". The _frd and _tod sent are those of the last load, not a newer
        /// date picked but not yet searched.
        /// </summary>
        private void cv_od_sales_Click(object sender, EventArgs e)
        {
            try
            {
                // Tests the raw service value in _dbo rather than the label text.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }

                // Code 1 is what this card sends. Across the handlers below, the on-date cards use
                // 1 to 8, the on-date top lists 11 and 12, the monthly cards 10 and 17 to 19, and
                // the monthly top lists 13 to 16.
                _dash_bo_single._op = 1.ToString();
                _dash_bo_single._title = "On Date Sales";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                // The object is serialized after _op and _title are set, so the detail screen
                // receives this tap's values. The shared object keeps them until the next tap
                // overwrites them.
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_collection_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }

                // Same check and hand-off as the sales card, using the on-date collection amount
                // and code 2.
                _dash_bo_single._op = 2.ToString();
                _dash_bo_single._title = "On Date Collection";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_top_seller_Click(object sender, EventArgs e)
        {
            try
            {
                // Gated on the on-date sales amount like the sales card, but sends code 11 with a
                // top-seller title.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }

                _dash_bo_single._op = 11.ToString();
                _dash_bo_single._title = "On Date Top Seller";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_top_collection_Click(object sender, EventArgs e)
        {
            try
            {
                // Gated on the on-date collection amount and sends code 12.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }
                _dash_bo_single._op = 12.ToString();
                _dash_bo_single._title = "On Date Top Collector";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_order_Click(object sender, EventArgs e)
        {
            try
            {
                // The count fields arrive as strings and Load_Dashboard shows them unconverted.
                // Here they still pass through the decimal converter for the zero test.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_order) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No Order found.");
                    return;
                }

                _dash_bo_single._op = 3.ToString();
                _dash_bo_single._title = "On Date Order";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_invoice_Click(object sender, EventArgs e)
        {
            try
            {
                // Invoice count gate; sends code 4.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_invoice) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No invoice found.");
                    return;
                }
                _dash_bo_single._op = 4.ToString();
                _dash_bo_single._title = "On Date Invoice";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_deliver_Click(object sender, EventArgs e)
        {
            try
            {
                // Delivered count gate; sends code 5.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_deliver) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No delivery found.");
                    return;
                }
                _dash_bo_single._op = 5.ToString();
                _dash_bo_single._title = "On Date Delivered";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel count gate; sends code 6.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_cancel) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No cancel found.");
                    return;
                }
                _dash_bo_single._op = 6.ToString();
                _dash_bo_single._title = "On Date Invoice";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_collection_qty_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the collection count _od_coll_qty and code 7, whereas the collection amount
                // card uses _od_coll.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll_qty) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collectoin found.");
                    return;
                }
                _dash_bo_single._op = 7.ToString();
                _dash_bo_single._title = "On Date Collection";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_od_coll_verify_qty_Click(object sender, EventArgs e)
        {
            try
            {
                // Verified collection count gate; sends code 8.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll_verify_qty) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collectoin verify found.");
                    return;
                }
                _dash_bo_single._op = 8.ToString();
                _dash_bo_single._title = "On Date Collection";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_Total_Visit_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region mon

        private void cv_mon_sales_target_Click(object sender, EventArgs e)
        {
            try
            {
                // The monthly handlers test the label text written by Load_Dashboard, which is
                // already formatted with N2 group separators. The outcome therefore depends on how
                // Convert_Decimal_Value reads that formatted text.
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_sales_target.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No target found.");
                    return;
                }
                // This card, the monthly sales card and the target-versus-sales card all send code
                // 10 with the same title, so the detail screen receives identical requests from
                // all three.
                _dash_bo_single._op = 10.ToString();
                _dash_bo_single._title = "Monthly Target VS Sales";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }

        private void cv_mon_sales_Click(object sender, EventArgs e)
        {
            try
            {
                // Gated on the monthly sales label rather than the target label.
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_sales.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales verify found.");
                    return;
                }
                _dash_bo_single._op = 10.ToString();
                _dash_bo_single._title = "Monthly Target VS Sales";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_mon_target_vs_sales_Click(object sender, EventArgs e)
        {
            try
            {
                // Tests the target label, not tv_mon_target_vs_sales.
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_sales_target.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No target found.");
                    return;
                }
                _dash_bo_single._op = 10.ToString();
                _dash_bo_single._title = "Monthly Target VS Sales";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region mon col

        /// <summary>
        /// The collection cards follow the same pattern with distinct codes 17, 18 and 19.
        /// </summary>
        private void cv_mon_coll_target_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_coll_target.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No target found.");
                    return;
                }
                _dash_bo_single._op = 17.ToString();
                _dash_bo_single._title = "Monthly Collection Target";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }

        private void cv_mon_coll_Click(object sender, EventArgs e)
        {
            try
            {
                // Gated on the monthly collection label; sends code 18.
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_coll.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }
                _dash_bo_single._op = 18.ToString();
                _dash_bo_single._title = "Monthly Collection Target";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_mon_target_vs_coll_Click(object sender, EventArgs e)
        {
            try
            {
                // Gated on the monthly collection label, not on tv_mon_target_vs_coll.
                if (new MyCommon_BLL().Convert_Decimal_Value(tv_mon_coll.Text) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }
                _dash_bo_single._op = 19.ToString();
                _dash_bo_single._title = "Target VS Collection";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region general

        /// <summary>
        /// Top products and top customer open OR_Dashboard_All_Detail_Gen_Activity, while top
        /// seller and top collector use the same detail screen as the other cards. All four check
        /// the month figures in _dbo rather than the labels.
        /// </summary>
        private void cv_top_products_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }
                _dash_bo_single._op = 15.ToString();
                _dash_bo_single._title = "Monthly Top Products ";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Gen_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }

        private void cv_top_seller_Click(object sender, EventArgs e)
        {
            try
            {
                // Gated on monthly sales; sends code 13.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }
                _dash_bo_single._op = 13.ToString();
                _dash_bo_single._title = "Monthly Top Seller";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }

        private void cv_top_collector_Click(object sender, EventArgs e)
        {
            try
            {
                // Gated on monthly collection rather than sales; sends code 14.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_coll) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No collection found.");
                    return;
                }
                _dash_bo_single._op = 14.ToString();
                _dash_bo_single._title = "Monthly Top Collector";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }
        private void cv_top_customer_Click(object sender, EventArgs e)
        {
            try
            {
                // Shares the monthly sales gate with the products card; sends code 16 to the
                // general detail screen.
                if (new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_sales) == 0)
                {
                    new MyMessageForm().Information_Message(this, "No sales found.");
                    return;
                }
                _dash_bo_single._op = 16.ToString();
                _dash_bo_single._title = "Monthly Top Customer ";


                Intent _int_usr = new Intent(this, typeof(OR_Dashboard_All_Detail_Gen_Activity));
                _int_usr.PutExtra("LT_Dashboard_Single_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_dash_bo_single));
                StartActivity(_int_usr);
            }
            catch (Exception ex)
            {
            }
        }


        #endregion

        #region search button

        /// <summary>
        /// Reloads with whatever date tv_date now shows. Apart from the first load in OnCreate,
        /// this is the only path that copies a picked date into _frd and _tod.
        /// </summary>
        void Search_Button_Click(object sender, System.EventArgs e)
        {
            try
            {
                Load_Dashboard();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region report button
        /// <summary>
        /// Builds a report request for the day in tv_date, read directly, so a newly picked date
        /// applies even without pressing search. The request also carries department, location and
        /// sub-user from the filter, plus the user's own id and cc.
        /// </summary>
        void Report_Button_Click(object sender, System.EventArgs e)
        {
            try
            {
                BO.Result_BO res_bo = new BO.Result_BO();
                BO.Report_BO rep_bo = new BO.Report_BO();
                BO.LT_Report_BO bo = new BO.LT_Report_BO();
                // From and to receive the same text, so the request spans a single day.
                bo._from_date = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                bo._to_date = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                bo._dept_code = _dash_bo_single._dept;
                bo._loc_code = _dash_bo_single._loc;
                bo._sub_user_id = _dash_bo_single._suid;
                bo._report_file_name = "";
                bo._report_format = "1";
                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();

                bo._option = 1;
                // The dialog is shown on the UI thread before the worker starts. The worker
                // dismisses it at the end of every path: success, service refusal or exception.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                // The web request runs on a new thread. Every message is posted back through
                // RunOnUiThread, because Android views may only be touched on the UI thread.
                new System.Threading.Thread(async delegate ()
                {
                    try
                    {
                        // When _res_status is false, the service's _res_message is shown instead
                        // of a report.
                        rep_bo = new LT_WebService_Access().Report_Get_User_Attendance_Report(bo);
                        if (rep_bo._res_status == true)
                        {
                            // Hands the returned bytes, the report name, format "1" and this
                            // activity to Show_Report. A false _Result then brings up its
                            // _Message.
                            res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);
                            for (int i = 0; i < 1; i++)
                            {
                                await System.Threading.Tasks.Task.Delay(1);
                            }
                            if (res_bo._Result == false)
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, res_bo._Message);
                                });
                            }

                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, rep_bo._res_message);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, ex.Message);
                        });
                    }
                    prodialog.Dismiss();
                }).Start();

            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region asft
        /// <summary>
        /// Copies tv_date into the filter, shows a dialog and fetches on a worker thread. The
        /// method returns at once, and results arrive later via RunOnUiThread. Repeated searches
        /// start overlapping fetches, and the last one to finish is the one whose row stays in
        /// _dbo.
        /// </summary>
        private async void Load_Dashboard()
        {
            try
            {

                // _frd and _tod both take the date text, so the request names the same day as
                // start and end.
                _dash_bo_single._frd = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                _dash_bo_single._tod = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    new System.Threading.Thread(async delegate ()
                    {
                        try
                        {
                            List<BO.OR_Dashboard_All_BO> retBO = new List<BO.OR_Dashboard_All_BO>();
                            // Only the first row is used. An empty list makes the index throw and
                            // the catch swallows it, so _dbo and the labels keep their previous
                            // values while the dialog is still dismissed.
                            retBO = await new LT_WebService_Access().Get_OR_Dashboard_All_Info(_dash_bo_single);
                            _dbo = retBO[0];

                            RunOnUiThread(() =>
                            {

                                try
                                {
                                    // Amounts pass through Convert_Decimal_Value and N2, which
                                    // formats two decimals with the current culture's group
                                    // separators: 1234.5 becomes "1,234.50" under en-US. The count
                                    // fields below are copied as strings.
                                    tv_on_sales.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_sales).ToString("N2");
                                    tv_on_collection.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._od_coll).ToString("N2");
                                    tv_od_order.Text = _dbo._od_order;
                                    tv_od_inv.Text = _dbo._od_invoice;
                                    tv_on_deliver.Text = _dbo._od_deliver;
                                    tv_on_cancel.Text = _dbo._od_cancel;
                                    tv_od_coll.Text = _dbo._od_coll_qty;
                                    tv_od_verify.Text = _dbo._od_coll_verify_qty;
                                    tv_on_decline.Text = _dbo._od_coll_decline;
                                    tv_mon_sales_target.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_starget).ToString("N2");
                                    tv_mon_sales.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_sales).ToString("N2");
                                    tv_mon_target_vs_sales.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_target_vs_sales).ToString("N2");
                                    tv_mon_coll_target.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_ctarget).ToString("N2");
                                    tv_mon_coll.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_coll).ToString("N2");
                                    tv_mon_target_vs_coll.Text = new MyCommon_BLL().Convert_Decimal_Value(_dbo._mon_target_vs_coll).ToString("N2");
                                }
                                catch (Exception ex)
                                {

                                }
                            });
                        }
                        catch (Exception ex)
                        {

                        }

                        // Sits outside the inner try, so the dialog closes whether the fetch
                        // worked or not.
                        prodialog.Dismiss();
                    }).Start();
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
