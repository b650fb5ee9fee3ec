/*
 * Binds lists of Master_BO items to Android spinners through SpinnerAdapterCommon. Each Load
 * method gets its list from TempDatabase_Update, from MyCommon_BLL or from the caller, wraps it in
 * a new adapter and sets that as the spinner's adapter, replacing what the spinner showed before.
 * The fields lists and adapter are shared by all methods and overwritten on each call, so one
 * instance remembers only the last list and adapter it bound. Every method swallows exceptions, so
 * a lookup that throws leaves the spinner with its previous adapter. Set_Spinner then selects an
 * item by code, by position in the list it is given.
 */
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using BO;


namespace ERP
{
    public class LT_Load_Spinner
    {

        /// <summary>
        /// Holds the list most recently bound by a method that sets it; Load_Report_Information,
        /// LT_Load_Location_With_All and LT_Load_Common_Spinner bind their argument without
        /// touching it, so after them it still holds an earlier list.
        /// </summary>
        List<Master_BO> lists = new List<Master_BO>();
        /// <summary>
        /// Replaced on every successful call; each spinner keeps its own adapter, so replacing this
        /// field does not change spinners bound earlier.
        /// </summary>
        SpinnerAdapterCommon adapter;

        /// <summary>
        /// Binds the caller's list as given; a null list is passed on to SpinnerAdapterCommon
        /// unchanged.
        /// </summary>
        public void Load_Report_Information(Activity context, Spinner spinner, List<Master_BO> list_rpt)
        {
            try
            {


                adapter = new SpinnerAdapterCommon(context, list_rpt);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void Load_Report_Format(Activity context, Spinner spinner)
        {
            try
            {
                // The new empty list is replaced at once by the lookup result, so the field ends
                // up referring to the list the lookup returned.
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Report_Format_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Same three steps as Load_Report_Format, with the yes/no list from TempDatabase_Update.
        /// </summary>
        public void Load_YES_NO(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_YES_NO_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void Load_Status(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Status_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// lists becomes the caller's own list, not a copy, so changes the caller later makes to
        /// user_list are visible through this field.
        /// </summary>
        public void Load_User(Activity context, Spinner spinner, List<Master_BO> user_list)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = user_list;

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;

            }
            catch { }
        }

        /// <summary>
        /// Same as Load_User: the field refers to the caller's country_list itself.
        /// </summary>
        public void LT_Load_Country(Activity context, Spinner spinner, List<Master_BO> country_list)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = country_list;

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;

            }
            catch { }
        }

        /// <summary>
        /// Differs from LT_Load_Department only in calling the With_All lookup of
        /// TempDatabase_Update.
        /// </summary>
        public void LT_Load_Department_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Department_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Department(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Department_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Same as the overload below called with "0" as the department code.
        /// </summary>
        public void LT_Load_Location(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new MyCommon_BLL().LT_Get_Location("0");

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// The department code goes unchanged to MyCommon_BLL.LT_Get_Location, which supplies the
        /// whole list.
        /// </summary>
        public void LT_Load_Location(Activity context, Spinner spinner, string _dept_code)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new MyCommon_BLL().LT_Get_Location(_dept_code);

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Binds a list the caller already prepared; lists keeps its earlier value.
        /// </summary>
        public void LT_Load_Location_With_All(Activity context, Spinner spinner, List<Master_BO> _lists)
        {
            try
            {


                adapter = new SpinnerAdapterCommon(context, _lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Designation(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Designation_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Does the same as Load_User.
        /// </summary>
        public void LT_Load_User(Activity context, Spinner spinner, List<Master_BO> user_list)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = user_list;
                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// The list bound here is the one returned by Master_Object_With_All, which is also kept in
        /// lists; Set_Spinner must be given that list, not user_list, for its indexes to match the
        /// rows shown.
        /// </summary>
        public void LT_Load_User_With_All(Activity context, Spinner spinner, List<Master_BO> user_list)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = user_list;
                lists = new MyCommon_BLL().Master_Object_With_All(lists);

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Binds any caller-supplied list without storing it in lists.
        /// </summary>
        public void LT_Load_Common_Spinner(Activity context, Spinner spinner, List<Master_BO> _lists)
        {
            try
            {


                adapter = new SpinnerAdapterCommon(context, _lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// With_All counterpart of LT_Load_Bill_Type below; the two differ only in the
        /// TempDatabase_Update lookup they call.
        /// </summary>
        public void LT_Load_Bill_Type_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_BillType_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;

            }
            catch { }
        }

        public void LT_Load_Bill_Type(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_BillType_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;

            }
            catch { }
        }

        /// <summary>
        /// Fills the spinner from TempDatabase_Update.Load_BasedOn_Date in the same three steps.
        /// </summary>
        public void Load_Based_On_Date(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Load_BasedOn_Date();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// This and each loader below that takes only a context and a spinner follows the same
        /// steps: one TempDatabase_Update lookup, a new adapter over its result, and assignment to
        /// the spinner.
        /// </summary>
        public void LT_Load_Product_Type(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_ProductType_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Paired with LT_Load_Product_Type; only the lookup differs.
        /// </summary>
        public void LT_Load_Product_Type_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_ProductType_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Product_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Product_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Product_Unit(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Product_Unit_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Sales_Location(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_SalesLocation_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Paired with LT_Load_Sales_Location; only the lookup differs.
        /// </summary>
        public void LT_Load_Sales_Location_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_SalesLocation_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_PayMode(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_PayMode_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Paired with LT_Load_PayMode; only the lookup differs.
        /// </summary>
        public void LT_Load_PayMode_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_PayMode_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Collection_Mode(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_CollectionMode_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Paired with LT_Load_Collection_Mode; only the lookup differs.
        /// </summary>
        public void LT_Load_Collection_Mode_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_CollectionMode_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// The lookup result is bound directly, with no With_All variant in this class.
        /// </summary>
        public void LT_Load_Invoice_Type(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_InvoiceType_List();


                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Warehouse(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Warehouse_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Order status list with its With_All lookup from TempDatabase_Update.
        /// </summary>
        public void LT_Load_Sales_Order_Status_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Order_Status_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Collection_Status_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Collection_Status_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// The year list comes entirely from TempDatabase_Update; nothing here builds years.
        /// </summary>
        public void LT_Load_Year(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Load_Year_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        public void LT_Load_Supplier(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Supplier_List();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Paired with LT_Load_Supplier; only the lookup differs.
        /// </summary>
        public void LT_Load_Supplier_With_All(Activity context, Spinner spinner)
        {
            try
            {
                lists = new List<Master_BO>();
                lists = new TempDatabase_Update().Get_Supplier_List_With_All();

                adapter = new SpinnerAdapterCommon(context, lists);
                spinner.Adapter = adapter;
            }
            catch { }
        }

        /// <summary>
        /// Walks _list from index 0 and selects the first item whose _Code equals _selected_value
        /// by ordinal string equality. For example, codes "A", "B", "B" with "B" select index 1. A
        /// null _selected_value matches the first null _Code. No match leaves the current
        /// selection, and a null _list throws inside the try and is swallowed.
        /// </summary>
        public void Set_Spinner(Spinner spinner,List<Master_BO> _list,string _selected_value)
        {
            try
            {
                for(int i = 0;i < _list.Count;i++)
                {
                    if(_selected_value == _list[i]._Code)
                    {
                        // The index is a position in _list, so it picks the intended row only when
                        // _list is the same list, in the same order, that the spinner's adapter
                        // shows.
                        spinner.SetSelection(i);
                        break;
                    }
                }
            }
            catch { }
        }
    }
}
