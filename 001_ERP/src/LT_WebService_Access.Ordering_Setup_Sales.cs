/*
 * Calls a JSON web API to read and save sales and ordering setup data: product types, warehouses,
 * units, sales locations, currencies, per-user sales permissions, products, sales orders and
 * collections. Each method builds its request the same way. It serializes either the argument or a
 * small request made from the company code in _me._cc with DataContractJsonSerializer. It POSTs
 * those bytes to _web_api followed by an endpoint name equal to the method's own name, and
 * deserializes the reply into the return type. The methods read _web_api and _me but keep no state
 * between calls, so they can be called in any order. Every method swallows exceptions and returns
 * a freshly constructed default object or empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using BO;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        #region "Product Type"
        /// <summary>
        /// Sends one product type record to the Set_Product_Type endpoint and returns the server's
        /// Result_BO.
        /// </summary>
        public Result_BO Set_Product_Type(Master_BO bo)
        {
            // This default is what the caller receives if any step in the try block throws. A
            // failed call therefore looks like a blank result, not an exception.
            Result_BO ret_obj = new Result_BO();

            try
            {
                // A new client is created on every call, so headers and encoding are set here each
                // time and nothing leaks between requests.
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Master_BO));

                // Writes the JSON into stream1. ToArray copies the whole written buffer whatever
                // the stream's position, so the stream does not need rewinding before the upload.
                ser.WriteObject(stream1, bo);

                // UploadData blocks until the full response body arrives. The endpoint name is
                // appended with no separator, so _web_api has to supply any trailing slash itself.
                // WebClient throws WebException on an error status code, and that exception lands
                // in the empty catch below.
                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Product_Type", "POST", stream1.ToArray())));
                // Wrapping the reply bytes in a new MemoryStream gives ReadObject a stream
                // positioned at 0. If the reply is a JSON null, the as cast yields null and that
                // null is returned in place of the default object.
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }

            return ret_obj;
        }

        #endregion

        #region "Warehouse"
        /// <summary>
        /// Fetches the current company's warehouse list. The upload is awaited, so the calling
        /// thread is not held while the request is in flight.
        /// </summary>
        public async Task<List<Master_BO>> Get_Warehouse()
        {
            // Returned unchanged when anything throws. An empty list therefore means either that
            // the server sent no rows or that the call failed, and callers cannot tell these
            // apart.
            List<Master_BO> ret_obj = new List<Master_BO>();

            // Declared outside the try so the finally block can dispose it on both the success
            // path and the failure path.
            WebClient webclient = new WebClient();
            try
            {
                // The request carries only the company code and _op, and every other field keeps
                // its default. Each getter sends its own fixed _op: 1 for product units, 2 for
                // sales locations and currencies, and 3 here.
                Master_BO vb = new Master_BO
                {
                    _c_code = _me._cc,

                    _op = 3
                };

                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Master_BO));

                ser.WriteObject(stream1, vb);

                // The response is fully buffered into a byte array before deserializing, so the
                // whole list is held in memory at once.
                Stream Return = new MemoryStream((await webclient.UploadDataTaskAsync(_web_api + "Get_Warehouse", "POST", stream1.ToArray())));
                // A new serializer is needed because the one used for the request only knows
                // Master_BO, not List<Master_BO>.
                ser = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = ser.ReadObject(Return) as List<Master_BO>;
            }
            catch { }
            finally
            {
                // Runs whether the upload succeeded, failed or its deserialization threw, so the
                // client is disposed on every path through this method.
                webclient?.Dispose();
                webclient = null;
            }

            return ret_obj;
        }

        /// <summary>
        /// Saves a warehouse record through the Set_Warehouse endpoint. The bo argument is sent
        /// exactly as given, with whatever _c_code the caller set, unlike the sales order methods
        /// that stamp the company code themselves.
        /// </summary>
        public Result_BO Set_Warehouse(Master_BO bo)
        {
            Result_BO ret_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Master_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Warehouse", "POST", stream1.ToArray())));
                // A failure anywhere above leaves the default Result_BO from the start of the
                // method in ret_obj.
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }
            return ret_obj;
        }

        #endregion

        #region "Product Unit"
        /// <summary>
        /// Fetches product units for the current company, using _op 1 in the otherwise identical
        /// request shape.
        /// </summary>
        public async Task<List<Master_BO>> Get_Product_Unit()
        {
            List<Master_BO> ret_obj = new List<Master_BO>();

            WebClient webclient = new WebClient();
            try
            {
                Master_BO vb = new Master_BO
                {
                    _c_code = _me._cc,

                    _op = 1
                };

                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Master_BO));

                ser.WriteObject(stream1, vb);

                Stream Return = new MemoryStream((await webclient.UploadDataTaskAsync(_web_api + "Get_Product_Unit", "POST", stream1.ToArray())));
                ser = new DataContractJsonSerializer(typeof(List<Master_BO>));
                // Gives null rather than an empty list if the server answers with a JSON null.
                ret_obj = ser.ReadObject(Return) as List<Master_BO>;
            }
            catch { }
            finally
            {
                webclient?.Dispose();
                webclient = null;
            }

            return ret_obj;
        }

        #endregion

        #region "Sales Location"
        /// <summary>
        /// Fetches sales locations for the current company with _op 2.
        /// </summary>
        public async Task<List<Master_BO>> Get_Sales_Location()
        {
            List<Master_BO> ret_obj = new List<Master_BO>();

            WebClient webclient = new WebClient();
            try
            {
                Master_BO vb = new Master_BO
                {
                    _c_code = _me._cc,

                    _op = 2
                };

                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Master_BO));

                ser.WriteObject(stream1, vb);

                // Only the endpoint name separates this request from Get_Currency, because both
                // send the company code with _op 2.
                Stream Return = new MemoryStream((await webclient.UploadDataTaskAsync(_web_api + "Get_Sales_Location", "POST", stream1.ToArray())));
                ser = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = ser.ReadObject(Return) as List<Master_BO>;
            }
            catch { }
            finally
            {
                webclient?.Dispose();
                webclient = null;
            }

            return ret_obj;
        }

        /// <summary>
        /// Saves a sales location record through the Set_Sales_Location endpoint and returns the
        /// server's result, or a default Result_BO on any failure.
        /// </summary>
        public Result_BO Set_Sales_Location(Master_BO bo)
        {
            Result_BO ret_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Master_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Sales_Location", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }
            return ret_obj;
        }

        #endregion

        #region "Currency"
        /// <summary>
        /// Fetches currencies for the current company. It sends the same _op 2 as
        /// Get_Sales_Location, so the endpoint name alone decides which list comes back.
        /// </summary>
        public async Task<List<Master_BO>> Get_Currency()
        {
            List<Master_BO> ret_obj = new List<Master_BO>();

            WebClient webclient = new WebClient();
            try
            {
                Master_BO vb = new Master_BO
                {
                    _c_code = _me._cc,

                    _op = 2
                };

                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Master_BO));

                ser.WriteObject(stream1, vb);

                Stream Return = new MemoryStream((await webclient.UploadDataTaskAsync(_web_api + "Get_Currency", "POST", stream1.ToArray())));
                ser = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = ser.ReadObject(Return) as List<Master_BO>;
            }
            catch { }
            finally
            {
                webclient?.Dispose();
                webclient = null;
            }

            return ret_obj;
        }

        /// <summary>
        /// Saves a currency record through the Set_Currency endpoint, following the same serialize,
        /// post and read path as the other setters.
        /// </summary>
        public Result_BO Set_Currency(Master_BO bo)
        {
            Result_BO ret_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Master_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Currency", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }
            return ret_obj;
        }
        #endregion

        #region "Permission Sales Invoice"
        /// <summary>
        /// Saves a user and location permission for sales invoices. The request type is
        /// LT_User_Location_BO, not Master_BO, so the serializer is built for that type.
        /// </summary>
        public Result_BO Set_Permission_Invoice(LT_User_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                // The serializer must match the runtime type of bo. A DataContractJsonSerializer
                // for one type rejects objects of an unrelated type, and that exception would be
                // swallowed below.
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LT_User_Location_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Permission_Invoice", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }
            return ret_obj;
        }

        /// <summary>
        /// Reads the users holding invoice permission. The request is an LT_User_BO and the reply
        /// is a list of LT_User_Basic_BO, so two different serializer types are involved.
        /// </summary>
        public async Task<List<LT_User_Basic_BO>> Get_Permission_Invoice(LT_User_BO bo)
        {
            List<LT_User_Basic_BO> ret_obj = new List<LT_User_Basic_BO>();

            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LT_User_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((await webclient.UploadDataTaskAsync(_web_api + "Get_Permission_Invoice", "POST", stream1.ToArray())));
                // The ser variable is reassigned to a serializer for the reply shape, because the
                // request serializer cannot read a list of LT_User_Basic_BO.
                ser = new DataContractJsonSerializer(typeof(List<LT_User_Basic_BO>));
                ret_obj = ser.ReadObject(Return) as List<LT_User_Basic_BO>;
            }
            catch { }
            finally
            {
                webclient?.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        #endregion  

        #region "Permission Sales Delivery"
        /// <summary>
        /// Saves a delivery permission. It mirrors Set_Permission_Invoice and differs only in the
        /// endpoint name.
        /// </summary>
        public Result_BO Set_Permission_Delivery(LT_User_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LT_User_Location_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Permission_Delivery", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }
            return ret_obj;
        }

        /// <summary>
        /// Reads users with delivery permission. It mirrors Get_Permission_Invoice apart from the
        /// endpoint it posts to.
        /// </summary>
        public async Task<List<LT_User_Basic_BO>> Get_Permission_Delivery(LT_User_BO bo)
        {
            List<LT_User_Basic_BO> ret_obj = new List<LT_User_Basic_BO>();

            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LT_User_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((await webclient.UploadDataTaskAsync(_web_api + "Get_Permission_Delivery", "POST", stream1.ToArray())));
                ser = new DataContractJsonSerializer(typeof(List<LT_User_Basic_BO>));
                ret_obj = ser.ReadObject(Return) as List<LT_User_Basic_BO>;
            }
            catch { }
            finally
            {
                // Disposal happens here and not inside the try, so a thrown upload still releases
                // the client.
                webclient?.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        #endregion 

        #region "Permission Sales Collection"
        /// <summary>
        /// Saves a collection permission. It mirrors the invoice and delivery setters and differs
        /// only in the endpoint name.
        /// </summary>
        public Result_BO Set_Permission_Collection(LT_User_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LT_User_Location_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Permission_Collection", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }
            return ret_obj;
        }

        /// <summary>
        /// Reads users with collection permission, using the same request and reply types as the
        /// other permission getters.
        /// </summary>
        public async Task<List<LT_User_Basic_BO>> Get_Permission_Collection(LT_User_BO bo)
        {
            List<LT_User_Basic_BO> ret_obj = new List<LT_User_Basic_BO>();

            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LT_User_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((await webclient.UploadDataTaskAsync(_web_api + "Get_Permission_Collection", "POST", stream1.ToArray())));
                ser = new DataContractJsonSerializer(typeof(List<LT_User_Basic_BO>));
                ret_obj = ser.ReadObject(Return) as List<LT_User_Basic_BO>;
            }
            catch { }
            finally
            {
                webclient?.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        #endregion 

        #region "Product"
        /// <summary>
        /// Saves a product. It uses OR_Product_BO for the request, while Result_BO stays the reply
        /// type shared by all setters.
        /// </summary>
        public Result_BO Set_Product(OR_Product_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(OR_Product_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Product", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }

            return ret_obj;
        }

        /// <summary>
        /// Fetches products matching the posted OR_Product_BO. The same type serves as the request
        /// and as the element type of the returned list.
        /// </summary>
        public async Task<List<OR_Product_BO>> Get_Product(OR_Product_BO bo)
        {
            List<OR_Product_BO> ret_obj = new List<OR_Product_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(OR_Product_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((await webclient.UploadDataTaskAsync(_web_api + "Get_Product", "POST", stream1.ToArray())));
                ser = new DataContractJsonSerializer(typeof(List<OR_Product_BO>));
                // Gives null rather than an empty list when the reply is a JSON null. The empty
                // default survives only when an exception is thrown.
                ret_obj = ser.ReadObject(Return) as List<OR_Product_BO>;
            }
            catch { }
            finally
            {
                webclient?.Dispose();
                webclient = null;
            }

            return ret_obj;
        }

        #endregion

        #region "Sales Order"
        /// <summary>
        /// Requests report data for a customer sales order and returns a Report_BO, or a blank
        /// Report_BO if the call fails.
        /// </summary>
        public BO.Report_BO Report_Get_Sales_Order_Info_Customer(BO.Sales_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                // Overwrites the caller's company code with the logged-in one before sending.
                // Sales_BO is a reference type, as the as cast shows, so the caller's object keeps
                // this change after the method returns.
                bo._c_code = _me._cc;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Sales_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Report_Get_Sales_Order_Info_Customer", "POST", stream1.ToArray())));
                // The reply is read as a Report_BO. A reply shaped differently leaves fields at
                // their defaults or throws into the empty catch.
                ret_obj = new DataContractJsonSerializer(typeof(BO.Report_BO)).ReadObject(Return) as BO.Report_BO;
            }
            catch { }
            return ret_obj;
        }

        /// <summary>
        /// Saves a customer sales order. Like the report call, it stamps _me._cc onto the caller's
        /// bo first, so the posted company code always comes from the current session.
        /// </summary>
        public Result_BO Set_Sales_Order_Customer(BO.Sales_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                // Because this runs inside the try, a null bo throws here and the method returns
                // the default Result_BO without contacting the server.
                bo._c_code = _me._cc;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Sales_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Sales_Order_Customer", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch { }

            return ret_obj;
        }

        /// <summary>
        /// Lists customer sales orders synchronously. Unlike the two methods above, it sends bo's
        /// own _c_code unchanged, so the caller decides which company is queried.
        /// </summary>
        public List<Sales_Order_View_BO> Get_Sales_Order_Customer(BO.Sales_BO bo)
        {
            List<Sales_Order_View_BO> ret_obj = new List<Sales_Order_View_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Sales_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Get_Sales_Order_Customer", "POST", stream1.ToArray())));
                // The request is a Sales_BO but the reply is a list of Sales_Order_View_BO, so the
                // reply serializer is built for that list type.
                ret_obj = new DataContractJsonSerializer(typeof(List<Sales_Order_View_BO>)).ReadObject(Return) as List<Sales_Order_View_BO>;
            }
            catch { }
            return ret_obj;
        }

        /// <summary>
        /// Loads one customer sales order as a full Sales_BO, using the posted bo as the request.
        /// </summary>
        public BO.Sales_BO Get_Sales_Order_Customer_Single(BO.Sales_BO bo)
        {
            BO.Sales_BO ret_obj = new BO.Sales_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Sales_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Get_Sales_Order_Customer_Single", "POST", stream1.ToArray())));
                // A failed call returns the blank Sales_BO created at the top of the method. That
                // blank object can look like a real order with empty fields.
                ret_obj = new DataContractJsonSerializer(typeof(BO.Sales_BO)).ReadObject(Return) as BO.Sales_BO;
            }
            catch { }
            return ret_obj;
        }
        #endregion

        #region "Collection"
        /// <summary>
        /// Saves a customer collection. Catching Exception here behaves the same as the bare catch
        /// used elsewhere for these calls.
        /// </summary>
        public Result_BO Set_Collection_Customer(BO.Collection_BO bo)
        {
            BO.Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Collection_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Set_Collection_Customer", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(Return) as Result_BO;
            }
            catch (Exception) { }

            return ret_obj;
        }

        /// <summary>
        /// Returns the customer collection list as Collection_View_BO rows for the posted
        /// Collection_BO. An empty list also stands for any failure.
        /// </summary>
        public async Task<List<BO.Collection_View_BO>> Get_Collection_Customer(BO.Collection_BO bo)
        {
            List<BO.Collection_View_BO> ret_obj = new List<BO.Collection_View_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Collection_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Get_Collection_Customer", "POST", stream1.ToArray())));
                // The reply is read into List<Collection_View_BO>. A JSON null in the reply gives
                // a null result rather than the empty default.
                ret_obj = new DataContractJsonSerializer(typeof(List<BO.Collection_View_BO>)).ReadObject(Return) as List<BO.Collection_View_BO>;
            }
            catch (Exception) { }

            return ret_obj;
        }

        /// <summary>
        /// Loads one collection as a full Collection_BO, posting bo as the request. A failure
        /// returns the blank object created at the top.
        /// </summary>
        public BO.Collection_BO Get_Collection_Customer_Single(BO.Collection_BO bo)
        {
            BO.Collection_BO ret_obj = new BO.Collection_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Collection_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Get_Collection_Customer_Single", "POST", stream1.ToArray())));
                ret_obj = new DataContractJsonSerializer(typeof(BO.Collection_BO)).ReadObject(Return) as BO.Collection_BO;
            }
            catch (Exception) { }

            return ret_obj;
        }

        /// <summary>
        /// Requests report data for a customer collection. It sends bo's own _c_code without
        /// stamping the session company, unlike Report_Get_Sales_Order_Info_Customer.
        /// </summary>
        public BO.Report_BO Report_Get_Collection_Info_Customer(BO.Collection_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Collection_BO));

                ser.WriteObject(stream1, bo);

                Stream Return = new MemoryStream((webclient.UploadData(_web_api + "Report_Get_Collection_Info_Customer", "POST", stream1.ToArray())));
                // The result is either the server's Report_BO, null for a JSON null reply, or the
                // blank default when any step throws.
                ret_obj = new DataContractJsonSerializer(typeof(BO.Report_BO)).ReadObject(Return) as BO.Report_BO;
            }
            catch { }

            return ret_obj;
        }
        #endregion
    }
}
