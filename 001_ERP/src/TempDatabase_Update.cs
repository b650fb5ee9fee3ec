/*
 * Refreshes lookup data and serves it to the app, working from a local database held in the db
 * field and a remote web service. WebService_URL_Update picks a service address that answers and
 * replaces the stored address list with the one that service returns. Master_All_To_DB fetches
 * master records for an option and rewrites the local master table; for option 2 it also starts
 * loading products into static lists. The Get_..._List readers then query that table by numeric
 * type code, and their _With_All versions pass the rows through Master_Object_With_All. Other
 * methods build fixed code and name lists in memory. The network and refresh methods catch
 * exceptions and return without reporting them, so callers see unchanged or partial data rather
 * than errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using BO;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace ERP
{
    public class TempDatabase_Update
    {
        /// <summary>
        /// Every method here that reads or writes the local master, web service and FTP tables uses
        /// this instance, and each TempDatabase_Update object creates its own.
        /// </summary>
        DataBase db = new DataBase();

        #region OfflineDB Data CURD
        /// <summary>
        /// Finds a web service address that answers and refreshes the stored address list from it.
        /// Stored addresses are tried in list order, and the first one whose alive test contains
        /// "Success" wins. If none answers, or reading the stored list throws, the address that was
        /// in MyStatic_Class._WebService_URL on entry is tried last. A toast is shown only when
        /// that last attempt also fails.
        /// </summary>
        public void WebService_URL_Update(Context _context)
        {
            try
            {
                bool _isAlive = false;
                // This keeps the address from entry so the fallback attempt can restore it after
                // the loop has overwritten the static URL with each stored candidate.
                string WebService = MyStatic_Class._WebService_URL;
                WebService_BO objWS = new WebService_BO();
                List<WebService_BO> lstWebService = new List<WebService_BO>();
                try 
                { 
                    lstWebService = db.WebService_BO_Select();
                    if(lstWebService.Count > 0)
                    {
                        for(int i=0; i<lstWebService.Count; i++)
                        {
                            // Each candidate is written into the static URL before its alive test.
                            // If no candidate answers, the field is left holding the last one
                            // tried until the fallback below restores it.
                            MyStatic_Class._WebService_URL = lstWebService[i]._URL_Name;
                            // Only the first responding address is used: the stored list is
                            // replaced and the loop breaks. Example: with stored addresses A, B
                            // and C where only B answers, A is tested and fails, B is tested and
                            // succeeds, and C is never tried.
                            if (new LT_WebService_Access().Test_WebService_Alive().Contains("Success"))
                            {
                                _isAlive = true;
                                lstWebService = new List<WebService_BO>();
                                lstWebService = new LT_WebService_Access().Get_WebService_Information();
                                // Deleting every row and then inserting replaces the table as a
                                // whole, so entries the service no longer returns disappear from
                                // local storage.
                                db.WebService_BO_Delete_All();
                                foreach (var item in lstWebService)
                                {
                                    db.WebService_BO_Insert(item);
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        // An empty local table leaves nothing to try, so the current static URL is
                        // used directly with no alive test. Setting the flag also skips the
                        // fallback below.
                        _isAlive = true;
                        lstWebService = new List<WebService_BO>();
                        lstWebService = new LT_WebService_Access().Get_WebService_Information();
                        db.WebService_BO_Delete_All();
                        foreach (var item in lstWebService)
                        {
                            db.WebService_BO_Insert(item);
                        }
                    }
                   
                }
                catch (Exception ex)
                {
                    
                }
                // This is reached when no stored address answered, or when the block above threw
                // before the flag was set. If the exception came after the flag was set, the
                // fallback is skipped.
                if (!_isAlive)
                {
                    MyStatic_Class._WebService_URL = WebService;
                    // The restored address gets the same alive test. On success it refreshes the
                    // stored list exactly as a responding candidate would.
                    if (new LT_WebService_Access().Test_WebService_Alive().Contains("Success"))
                    {
                        _isAlive = true;
                        lstWebService = new List<WebService_BO>();
                        lstWebService = new LT_WebService_Access().Get_WebService_Information();
                        db.WebService_BO_Delete_All();
                        foreach (var item in lstWebService)
                        {
                            db.WebService_BO_Insert(item);
                        }
                    }
                    else
                    {
                        // This is the only path in the method that tells the user anything; every
                        // other failure ends without a message.
                        Android.Widget.Toast.MakeText(_context, "Webservice is not responding.", Android.Widget.ToastLength.Long).Show();
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Requests FTP server info with option "1" and stores the trimmed name of the first
        /// returned entry as the user image URL. An empty result leaves that static field
        /// unchanged. The table is created before the request, so it exists even when the request
        /// fails.
        /// </summary>
        public async Task FTP_URL_Update(Context _context)
        {
            try
            {
                FTP_Server_BO _input = new FTP_Server_BO();
                _input._option = "1";
                List<FTP_Server_BO> objFTP = new List<FTP_Server_BO>();
                db.FTP_Server_BO_CreateTable();
                objFTP = new LT_WebService_Access().Get_Lt_FTP_Server_Info(_input);
                if(objFTP.Count > 0)
                {
                    // Only the first entry is used, and Trim drops any surrounding whitespace from
                    // the stored name.
                    MyStatic_Class._UserImage_URL = objFTP[0]._name.Trim();
                }

            }
            catch (Exception ex)
            {

            }
        }      

        /// <summary>
        /// Delegates to Master_All_To_DB on a fresh instance, which uses its own DataBase object
        /// rather than this object's db field. Any exception is caught here as well.
        /// </summary>
        public void Load_Initial_Static_Variable(int Option)
        {
            try
            {
                new TempDatabase_Update().Master_All_To_DB(Option);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Builds a fixed two-entry list in memory with codes "0" and "1". Nothing is read from the
        /// database.
        /// </summary>
        public List<Master_BO> Get_Module_List()
        {
            List<Master_BO> lstMaster = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "0";
                _input._Name = "Tracking";
                lstMaster.Add(_input);

                _input = new Master_BO();
                _input._Code = "1";
                _input._Name = "Tracking + Ordering";
                lstMaster.Add(_input);
            }
            catch
            {

            }
            return lstMaster;
        }
        /// <summary>
        /// Rewrites the local master table from the service in a fixed order: create the table,
        /// delete all rows, then insert everything fetched for Option. Deleting before inserting
        /// keeps rows from earlier loads from remaining beside the new ones. Option 2 also starts
        /// Load_Product, which is not awaited, so this method can return before the product lists
        /// are set.
        /// </summary>
        public void Master_All_To_DB(int Option)
        {
            try    
            {
                List<Master_BO> lstMaster = new List<Master_BO>();
                lstMaster = new LT_WebService_Access().Get_Master_All(Option);
                db.Main_Master_BO_CreateTable();
                db.Main_Master_BO_Delete_All();
                db.Main_Master_BO_Insert(lstMaster);
                if(Option == 2) { Load_Product(); }
                
            }
            catch (Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Fetches master records for Option and passes them to LT_Get_Master_Type for a fixed set
        /// of type codes, without writing to the database. Option 1 covers codes 1 to 7. Option 2
        /// covers those plus 20 to 27, applies Get_Customer_Active and starts Load_Product. Any
        /// other option fetches the records and does nothing more with them.
        /// </summary>
        public void Master_All_Load(int Option)
        {
            try
            {
                List<Master_BO> lstMaster = new List<Master_BO>();
                lstMaster = new LT_WebService_Access().Get_Master_All(Option);
                List<Master_BO> lst = new List<Master_BO>();
                if(Option ==1 || Option == 2)
                {
                    lst = new MyCommon_BLL().LT_Get_Master_Type("1", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("2", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("3", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("4", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("5", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("6", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("7", lstMaster);
                }
                if(Option == 2)
                {
                    lst = new MyCommon_BLL().LT_Get_Master_Type("20", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("21", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("22", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("23", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("24", lstMaster);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("25", lstMaster);
                    // Get_Customer_Active receives the result of the code 25 lookup made on the
                    // line above.
                    lst = new MyCommon_BLL().Get_Customer_Active(lst);
                    lst = new MyCommon_BLL().LT_Get_Master_Type("26", lstMaster);
                    Load_Product();
                    lst = new MyCommon_BLL().LT_Get_Master_Type("27", lstMaster);
                }
                
            }
            catch(Exception ex)
            {

            }
        }
        /// <summary>
        /// Loads every product for the user's cc into MyStatic_Class._list_product_pbo, then
        /// derives the active subset into _list_product_active_pbo. The request sends pid, tid and
        /// st as "0" with op 2. Being async void, it cannot be awaited by callers, so code that
        /// continues after calling it may find the lists not yet set.
        /// </summary>
        private async void Load_Product()
        {
            try
            {
                LT_User_Access_BO objAccess = new LT_User_Access_BO();
                objAccess = new DataBase().LT_User_Own_Info_Select();
                OR_Product_BO objprd = new OR_Product_BO();
                objprd._pid = "0";
                objprd._tid = "0";
                objprd._st = "0";
                // The cc comes from the locally stored own-user record, so that record must exist
                // before products are loaded. If it is missing, the resulting exception is caught
                // and both static lists keep their previous contents.
                objprd._cc = objAccess._cc;
                objprd._op = 2;
                MyStatic_Class._list_product_pbo = await new LT_WebService_Access().Get_Product(objprd);
                // The active list is recomputed from the full list just fetched, which keeps the
                // two static lists consistent with each other.
                MyStatic_Class._list_product_active_pbo = new MyCommon_BLL().Get_Active_Product(MyStatic_Class._list_product_pbo);
            }
            catch (Exception ex)
            {

            }
        }
        public void LT_Apps_Link_Update()
        {
        }
        public async Task OR_ProductType_BO_Update()
        {
            try
            {
                List<Master_BO> lst = new List<Master_BO>();
                var str = await new LT_WebService_Access().Get_Product_Type();
            }
            catch (Exception ex)
            {

            }
        }
        public async Task OR_Warehouse_BO_Update()
        {
            try
            {
                List<Master_BO> lst = new List<Master_BO>();
                var str = await new LT_WebService_Access().Get_Warehouse();
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Reads the rows stored under master type code 1 in the table that Master_All_To_DB fills.
        /// Until that method has run, the result is whatever the table already holds.
        /// </summary>
        public List<Master_BO> Get_Department_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(1);
        }
        /// <summary>
        /// Returns the same rows as Get_Department_List, passed through Master_Object_With_All. The
        /// other _With_All readers below follow this pattern with their own type codes.
        /// </summary>
        public List<Master_BO> Get_Department_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(1);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_Location_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(2);
        }
        public List<Master_BO> Get_Location_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(2);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_Designation_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(3);
        }
        public List<Master_BO> Get_Designation_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(3);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_Tracking_Report_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(4);
        }
        public List<Master_BO> Get_Officer_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(5);
        }
        public List<Master_BO> Get_Officer_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(5);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        /// <summary>
        /// Reads code 30, which Master_All_Load never passes to LT_Get_Master_Type. The table
        /// receives its rows from the full list that Master_All_To_DB inserts.
        /// </summary>
        public List<Master_BO> Get_Customer_Type_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(30);
        }
        public List<Master_BO> Get_Customer_Type_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(30);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_BillType_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(6);
        }
        public List<Master_BO> Get_BillType_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(6);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_SalesLocation_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(7);
        }
        public List<Master_BO> Get_SalesLocation_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(7);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_ProductType_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(20);
        }
        public List<Master_BO> Get_ProductType_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(20);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_Warehouse_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(21);
        }
        public List<Master_BO> Get_Warehouse_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(21);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_Product_Unit_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(22);
        }
        public List<Master_BO> Get_Discount_Type_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(31);
        }
        
        public List<Master_BO> Get_CollectionMode_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(23);
        }
        public List<Master_BO> Get_CollectionMode_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(23);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_InvoiceType_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(24);
        }
        public List<Master_BO> Get_InvoiceType_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(24);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_Customer_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(25);
        }
        /// <summary>
        /// Filters the code 25 rows through Get_Customer_Active, the same filter Master_All_Load
        /// applies after its code 25 lookup.
        /// </summary>
        public List<Master_BO> Get_Customer_List_Active()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(25);
            lst = new MyCommon_BLL().Get_Customer_Active(lst);
            return lst;
        }
        public List<Master_BO> Get_Customer_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(25);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_Product_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(26);
        }
        public List<Master_BO> Get_Product_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(26);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        public List<Master_BO> Get_SalesRepot_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(27);
        }
        /// <summary>
        /// Built in memory rather than read from the master table, so these four entries with codes
        /// "1" to "4" stay the same when master data is refreshed.
        /// </summary>
        public List<Master_BO> Get_Order_Status_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "1";
                _input._Name = "Pending";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "2";
                _input._Name = "Invoice Done";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "3";
                _input._Name = "Delivery Done";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "4";
                _input._Name = "cancelled";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }
        /// <summary>
        /// Wraps the fixed order status list with Master_Object_With_All. If that call throws, the
        /// empty list created above is returned instead.
        /// </summary>
        public List<Master_BO> Get_Order_Status_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                return lst = new MyCommon_BLL().Master_Object_With_All(Get_Order_Status_List());
            }
            catch
            {

            }
            return lst;
        }
        /// <summary>
        /// Fixed three-entry list with codes "1" to "3", built in memory like the order status
        /// list.
        /// </summary>
        public List<Master_BO> Get_Collection_Status_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "1";
                _input._Name = "Pending";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "2";
                _input._Name = "Collected";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "3";
                _input._Name = "Decline";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }
        public List<Master_BO> Get_Collection_Status_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                return lst = new MyCommon_BLL().Master_Object_With_All(Get_Collection_Status_List());
            }
            catch
            {

            }
            return lst;
        }

        /// <summary>
        /// Fixed two-entry list: Cash with code "1" and Credit with code "2".
        /// </summary>
        public List<Master_BO> Get_PayMode_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "1";
                _input._Name = "Cash";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "2";
                _input._Name = "Credit";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }
        /// <summary>
        /// Unlike the two _With_All methods above, this one assigns inside the try and reaches the
        /// single return, with the same result: the wrapped list, or an empty list on failure.
        /// </summary>
        public List<Master_BO> Get_PayMode_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = new MyCommon_BLL().Master_Object_With_All(Get_PayMode_List());
            }
            catch
            {

            }
            return lst;
        }
        /// <summary>
        /// Lists the current year and the four years before it, newest first, with both code and
        /// name set to the year's text. Example: if the current year is Y, the list is Y, Y-1, Y-2,
        /// Y-3, Y-4.
        /// </summary>
        public List<Master_BO> Get_Load_Year_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                int LY = DateTime.Now.Year;
                for(int i=0; i<5; i++)
                {
                    _input = new Master_BO();
                    _input._Code = LY.ToString();
                    _input._Name = LY.ToString();
                    lst.Add(_input);
                    // Decrementing after each add makes the current year the first entry, and five
                    // iterations give exactly five entries.
                    LY -= 1;
                }
            }
            catch
            {

            }
            return lst;
        }
        public List<Master_BO> Get_Report_Format_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "1";
                _input._Name = "PDF Format";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "2";
                _input._Name = "Excel Format";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }
        /// <summary>
        /// Adds its own "All" entry with code "0" instead of using Master_Object_With_All, followed
        /// by the same Active "A" and Inactive "I" codes as Get_Status_List.
        /// </summary>
        public List<Master_BO> Get_Status_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "0";
                _input._Name = "All";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "A";
                _input._Name = "Active";
                lst.Add(_input);
                _input = new Master_BO();
                _input._Code = "I";
                _input._Name = "Inactive";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }
        public List<Master_BO> Get_Status_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "A";
                _input._Name = "Active";
                lst.Add(_input);
                _input = new Master_BO();
                _input._Code = "I";
                _input._Name = "Inactive";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }

        /// <summary>
        /// NO comes first with code "0" and YES second with code "1", so each entry's list position
        /// equals its numeric code.
        /// </summary>
        public List<Master_BO> Get_YES_NO_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "0";
                _input._Name = "NO";
                lst.Add(_input);
                _input = new Master_BO();
                _input._Code = "1";
                _input._Name = "YES";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }
        /// <summary>
        /// Fixed two-entry list whose codes are "4" and "5", so list positions and codes differ
        /// here, unlike the YES and NO list.
        /// </summary>
        public List<Master_BO> Load_BasedOn_Date()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input = new Master_BO();
                _input._Code = "4";
                _input._Name = "Based On Invoice Date";
                lst.Add(_input);
                _input = new Master_BO();
                _input._Code = "5";
                _input._Name = "Based On Delivery Date";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }

        /// <summary>
        /// Reads code 28 through Visit_Type_Except_One_Select instead of Main_Master_BO_Select. The
        /// next two methods use the ordinary query for the same code.
        /// </summary>
        public List<Master_BO> Get_Customer_Visit_Type_List_Except_One()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Visit_Type_Except_One_Select(28);
        }
        public List<Master_BO> Get_Customer_Visit_Type_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(28);
        }
        public List<Master_BO> Get_Customer_Visit_Type_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(28);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        /// <summary>
        /// Reads code 29 rows. Like codes 28, 30 and 31, this code is not among those
        /// Master_All_Load passes to LT_Get_Master_Type.
        /// </summary>
        public List<Master_BO> Get_Supplier_List()
        {
            List<Master_BO> lst = new List<Master_BO>();
            return lst = db.Main_Master_BO_Select(29);
        }
        public List<Master_BO> Get_Supplier_List_With_All()
        {
            List<Master_BO> lst = new List<Master_BO>();
            lst = db.Main_Master_BO_Select(29);
            return lst = new MyCommon_BLL().Master_Object_With_All(lst);
        }
        #endregion
    }
}
