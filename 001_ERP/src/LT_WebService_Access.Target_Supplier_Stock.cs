/*
 * Sends business objects to a remote JSON web API and turns the replies back into objects, with
 * one method per service action. Every method follows the same path: it serializes its argument
 * with DataContractJsonSerializer into memory, POSTs the bytes to _web_api plus the action name,
 * wraps the reply bytes in a stream, and deserializes them as the return type. The only shared
 * state is the _web_api base address, which is declared elsewhere in the partial class. Each call
 * builds its own WebClient and serializers, and nothing in this code ties one call to another. The
 * Set methods return a Result_BO whose _Message carries the exception text on failure, while the
 * report, single-record and list methods return a default object or an empty list when anything
 * throws.
 */
using BO;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        #region Report
        /// <summary>
        /// Asks the service for the customer ledger report described by the Collection_BO and
        /// returns the Report_BO it sends back. The calling thread waits for the whole reply
        /// because UploadData is synchronous.
        /// </summary>
        public Report_BO Report_Get_Ledger_Customer(Collection_BO bo)
        {
            // Built before the try so that a failure anywhere inside it leaves the caller with an
            // empty Report_BO instead of an exception. The assignment at the end of the try is the
            // only place it is replaced.
            Report_BO return_obj = new Report_BO();
            try
            {
                // The header and encoding are set on each new instance because every call creates
                // its own WebClient.
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                // The serializer writes the argument as JSON into this buffer. ToArray later
                // copies every byte written, whatever the stream position, so no rewind is needed
                // before sending.
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Collection_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                // The address is the plain concatenation of _web_api and the action name, with no
                // separator added, so any delimiter the service needs must already end _web_api.
                // Wrapping the returned bytes in a fresh MemoryStream puts the read position at
                // zero for the serializer.
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Ledger_Customer", "POST", mem_obj.ToArray()));
                // The request serializer is bound to Collection_BO, so a second one bound to
                // Report_BO is needed to read the reply.
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                // The as cast gives null instead of throwing if the object read is not a
                // Report_BO, and that null would then be what the method returns.
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;
            }
            catch
            {

            }

            // Reached both on success and after any exception, which the empty catch above
            // absorbs.
            return return_obj;
        }
        #endregion
        #region Collection Target
        /// <summary>
        /// Saves a customer collection target by posting the Sales_Target_BO to the
        /// Set_Collection_Target_Customer action. The outcome comes back as the Result_BO the
        /// service writes.
        /// </summary>
        public Result_BO Set_Collection_Target_Customer(Sales_Target_BO bo)
        {
            // Stays the fresh instance until the reply is read, so on failure the catch writes
            // into this default object.
            Result_BO return_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                // WebClient raises a WebException for network errors and non-success HTTP
                // statuses. Serializer errors raise on the next lines, and all of these are routed
                // to the catch.
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Set_Collection_Target_Customer", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Result_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Result_BO;

            }
            catch (Exception ex)
            {
                // The assignment from ReadObject is the last statement in the try, so any
                // exception arrives here with return_obj still the default instance. The caller
                // gets a Result_BO whose _Message holds the exception text and whose other fields
                // are as the constructor left them.
                return_obj._Message = ex.Message;

            }
            return return_obj;
        }

        /// <summary>
        /// Fetches one customer collection target; the same Sales_Target_BO type is both the query
        /// sent and the record returned.
        /// </summary>
        public Sales_Target_BO Get_Collection_Target_Customer_Single(Sales_Target_BO bo)
        {
            // Returned unchanged when the call fails, so a caller gets a default Sales_Target_BO
            // and no error text.
            Sales_Target_BO return_obj = new Sales_Target_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Get_Collection_Target_Customer_Single", "POST", mem_obj.ToArray()));
                // The reply type matches the request type, yet a new serializer is still built
                // here, keeping the same two-serializer shape as the other methods.
                ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Sales_Target_BO;

            }
            catch (Exception ex)
            {

            }

            return return_obj;
        }
        /// <summary>
        /// Requests the customer collection target report, sending the filter as a Sales_Target_BO
        /// and reading back a Report_BO.
        /// </summary>
        public Report_BO Report_Get_Collection_Target_Customer(Sales_Target_BO bo)
        {
            Report_BO return_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                // Blocks until the service answers. Any exception, including one from an
                // unreachable _web_api address, leaves the default Report_BO from above to be
                // returned.
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Collection_Target_Customer", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;
            }
            catch
            {

            }

            return return_obj;
        }

        /// <summary>
        /// Uses the same request shape as the collection target report but posts to a different
        /// action. No comparison is computed in this method; whatever the report holds comes from
        /// the reply.
        /// </summary>
        public Report_BO Report_Get_Collection_Target_VS_Collection_Customer(Sales_Target_BO bo)
        {
            Report_BO return_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Collection_Target_VS_Collection_Customer", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;

            }
            catch
            {

            }

            // An empty Report_BO here means either that the call failed or that the service sent
            // an empty report, and this method does not tell the two apart.
            return return_obj;
        }
        #endregion
        #region Sales Target
        /// <summary>
        /// Saves a sales target. Failure text is carried back in _Message in the same way as in
        /// Set_Collection_Target_Customer, so callers read the result object rather than catching
        /// exceptions.
        /// </summary>
        public Result_BO Set_Sales_Target(Sales_Target_BO bo)
        {
            Result_BO return_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Set_Sales_Target", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Result_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Result_BO;

            }
            catch (Exception ex)
            {
                // Only reached before return_obj is reassigned, so the message is written onto the
                // default Result_BO created above.
                return_obj._Message = ex.Message;

            }
            return return_obj;
        }

        /// <summary>
        /// Loads one sales target by posting the Sales_Target_BO as the query. On failure, the
        /// default Sales_Target_BO built on the next line is returned with no message.
        /// </summary>
        public Sales_Target_BO Get_Sales_Target_Single(Sales_Target_BO bo)
        {
            Sales_Target_BO return_obj = new Sales_Target_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Get_Sales_Target_Single", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Sales_Target_BO;

            }
            catch (Exception ex)
            {

            }

            return return_obj;
        }
        /// <summary>
        /// Reads the sales target report for the filter held in the Sales_Target_BO.
        /// </summary>
        public Report_BO Report_Get_Sales_Target(Sales_Target_BO bo)
        {
            Report_BO return_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                // Only the action name differs from the collection target report; the blocking
                // POST and the Report_BO read are the same.
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Sales_Target", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;
            }
            catch
            {

            }

            return return_obj;
        }

        /// <summary>
        /// The action string Report_Get_SalesTarget_VS_Sales has no underscore between Sales and
        /// Target, unlike Report_Get_Sales_Target, and it is sent exactly as written.
        /// </summary>
        public Report_BO Report_Get_SalesTarget_VS_Sales(Sales_Target_BO bo)
        {
            Report_BO return_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_SalesTarget_VS_Sales", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;

            }
            catch
            {

            }

            // Returns the default Report_BO whenever the POST or the read throws.
            return return_obj;
        }
        #endregion

        #region Dashboard
        /// <summary>
        /// Fetches dashboard data asynchronously: the await frees the calling thread while the POST
        /// is in flight, and the method then resumes to deserialize the reply.
        /// </summary>
        public async Task<List<LT_Dashboard_Single_BO>> Get_OR_Dashboard_Single_Info(LT_Dashboard_Single_BO bo)
        {

            // Starts as an empty list, so a failed call hands back a list with Count 0 rather than
            // null.
            List<LT_Dashboard_Single_BO> ret_obj = new List<LT_Dashboard_Single_BO>();
            try
            {
                // The using block disposes the WebClient once the reply has been read, or when an
                // exception leaves the block before the catch runs.
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(LT_Dashboard_Single_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    // UploadDataTaskAsync faults its task on network or HTTP errors. Awaiting it
                    // rethrows the error inside the try, so the empty catch below receives it.
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_OR_Dashboard_Single_Info", "POST", mem_obj.ToArray()));
                    // The reply is read as a JSON array into List<LT_Dashboard_Single_BO>, even
                    // though a single object was sent.
                    ser_obj = new DataContractJsonSerializer(typeof(List<LT_Dashboard_Single_BO>));
                    ret_obj = ser_obj.ReadObject(response_stream) as List<LT_Dashboard_Single_BO>;
                }
            }
            catch
            {

            }
            return ret_obj;
        }

        /// <summary>
        /// Sends an OR_Dashboard_All_BO filter to Get_OR_Dashboard_All_Info and receives a list of
        /// the same type.
        /// </summary>
        public async Task<List<OR_Dashboard_All_BO>> Get_OR_Dashboard_All_Info(OR_Dashboard_All_BO bo)
        {

            List<OR_Dashboard_All_BO> ret_obj = new List<OR_Dashboard_All_BO>();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(OR_Dashboard_All_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_OR_Dashboard_All_Info", "POST", mem_obj.ToArray()));
                    // The reply must be a JSON array of OR_Dashboard_All_BO objects. Any other
                    // shape throws during ReadObject, and the method returns the empty list.
                    ser_obj = new DataContractJsonSerializer(typeof(List<OR_Dashboard_All_BO>));
                    ret_obj = ser_obj.ReadObject(response_stream) as List<OR_Dashboard_All_BO>;
                }
            }
            catch
            {

            }
            return ret_obj;
        }

        /// <summary>
        /// Takes the same LT_Dashboard_Single_BO query as Get_OR_Dashboard_Single_Info but reads
        /// the reply as OR_Dashboard_Detail_BO records. The request and response serializers are
        /// therefore bound to different types.
        /// </summary>
        public async Task<List<OR_Dashboard_Detail_BO>> Get_OR_Dashboard_All_Detail(LT_Dashboard_Single_BO bo)
        {

            List<OR_Dashboard_Detail_BO> ret_obj = new List<OR_Dashboard_Detail_BO>();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(LT_Dashboard_Single_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_OR_Dashboard_All_Detail", "POST", mem_obj.ToArray()));
                    // Must match the JSON that the Get_OR_Dashboard_All_Detail action returns; a
                    // reply that does not fit this list type throws and yields the empty list.
                    ser_obj = new DataContractJsonSerializer(typeof(List<OR_Dashboard_Detail_BO>));
                    ret_obj = ser_obj.ReadObject(response_stream) as List<OR_Dashboard_Detail_BO>;
                }
            }
            catch
            {

            }
            return ret_obj;
        }
        #endregion
        #region Supplier
        /// <summary>
        /// Saves a supplier record asynchronously. Unlike the list readers, its catch records
        /// ex.Message, so the caller can see why the save did not happen.
        /// </summary>
        public async Task<Result_BO> Set_Supplier(OR_Supplier_BO bo)
        {

            Result_BO ret_obj = new Result_BO();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(OR_Supplier_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_Supplier", "POST", mem_obj.ToArray()));
                    ser_obj = new DataContractJsonSerializer(typeof(Result_BO));
                    ret_obj = ser_obj.ReadObject(response_stream) as Result_BO;
                }
            }
            catch (Exception ex)
            {
                // Runs after the using block has disposed the WebClient. ret_obj is still the
                // default Result_BO because the ReadObject assignment never completed.
                ret_obj._Message = ex.Message;

            }
            return ret_obj;
        }
        /// <summary>
        /// Posts the OR_Supplier_BO as a filter and reads back a list of suppliers of the same
        /// type.
        /// </summary>
        public async Task<List<OR_Supplier_BO>> Get_Supplier(OR_Supplier_BO bo)
        {

            List<OR_Supplier_BO> ret_obj = new List<OR_Supplier_BO>();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(OR_Supplier_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Supplier", "POST", mem_obj.ToArray()));
                    ser_obj = new DataContractJsonSerializer(typeof(List<OR_Supplier_BO>));
                    ret_obj = ser_obj.ReadObject(response_stream) as List<OR_Supplier_BO>;
                }
            }
            catch
            {

            }
            // An empty list is returned both when no suppliers match and when the call fails.
            return ret_obj;
        }
        #endregion
        #region Supplier Opening
        /// <summary>
        /// Forwards the OR_Supplier_BO unchanged; only the action name differs from Set_Supplier.
        /// </summary>
        public async Task<Result_BO> Set_Supplier_Opening(OR_Supplier_BO bo)
        {

            Result_BO ret_obj = new Result_BO();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(OR_Supplier_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_Supplier_Opening", "POST", mem_obj.ToArray()));
                    ser_obj = new DataContractJsonSerializer(typeof(Result_BO));
                    ret_obj = ser_obj.ReadObject(response_stream) as Result_BO;
                }
            }
            catch (Exception ex)
            {
                // Same failure path as Set_Supplier: the exception text goes into _Message of the
                // untouched default result.
                ret_obj._Message = ex.Message;

            }
            return ret_obj;
        }
        /// <summary>
        /// Reads opening entries back as OR_Supplier_BO records, using the same object type for the
        /// query and for each row.
        /// </summary>
        public async Task<List<OR_Supplier_BO>> Get_Supplier_Opening(OR_Supplier_BO bo)
        {

            List<OR_Supplier_BO> ret_obj = new List<OR_Supplier_BO>();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(OR_Supplier_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Supplier_Opening", "POST", mem_obj.ToArray()));
                    ser_obj = new DataContractJsonSerializer(typeof(List<OR_Supplier_BO>));
                    ret_obj = ser_obj.ReadObject(response_stream) as List<OR_Supplier_BO>;
                }
            }
            catch
            {

            }
            return ret_obj;
        }
        #endregion
        #region Payment
        /// <summary>
        /// Saves synchronously, unlike the neighbouring Get_Supplier_Payment, which awaits, so the
        /// calling thread waits here until the service replies.
        /// </summary>
        public Result_BO Set_Supplier_Payment(Payment_BO bo)
        {
            Result_BO return_obj = new Result_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Payment_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Set_Supplier_Payment", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Result_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Result_BO;

            }
            catch (Exception ex)
            {
                // The exception text is returned in _Message of the default Result_BO, so no
                // exception from the steps in the try leaves this method.
                return_obj._Message = ex.Message;

            }

            return return_obj;
        }
        /// <summary>
        /// Reads supplier payments matching the Payment_BO filter asynchronously and disposes its
        /// WebClient through the using block.
        /// </summary>
        public async Task<List<Payment_BO>> Get_Supplier_Payment(Payment_BO bo)
        {

            List<Payment_BO> ret_obj = new List<Payment_BO>();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(Payment_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Supplier_Payment", "POST", mem_obj.ToArray()));
                    ser_obj = new DataContractJsonSerializer(typeof(List<Payment_BO>));
                    ret_obj = ser_obj.ReadObject(response_stream) as List<Payment_BO>;
                }
            }
            catch
            {

            }
            // An empty list comes back both when no payments match and when the call throws.
            return ret_obj;
        }
        /// <summary>
        /// Requests the supplier payment report synchronously, keyed by the same Payment_BO type
        /// used to save and list payments.
        /// </summary>
        public Report_BO Report_Get_Supplier_Payment(Payment_BO bo)
        {
            Report_BO return_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Payment_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Supplier_Payment", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;

            }
            catch
            {

            }

            return return_obj;
        }
        /// <summary>
        /// Posts to Report_Get_Ledger_Supplier. Report_Get_Supplier_Ledger below takes the same
        /// Payment_BO but calls a different action, so the two method names are not
        /// interchangeable.
        /// </summary>
        public Report_BO Report_Get_Ledger_Supplier(Payment_BO bo)
        {
            Report_BO return_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Payment_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Ledger_Supplier", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;
            }
            catch
            {

            }

            return return_obj;
        }
        #endregion
        #region Report
        /// <summary>
        /// The only call in this code that sends an LT_Report_BO; its fields are serialized as
        /// given, and the reply is read as a Report_BO.
        /// </summary>
        public Report_BO Report_Get_Supplier_Information(LT_Report_BO bo)
        {
            Report_BO return_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(LT_Report_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Supplier_Information", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;
            }
            catch
            {

            }

            return return_obj;
        }
        /// <summary>
        /// Posts the Payment_BO to the Report_Get_Supplier_Ledger action and returns the report it
        /// gets back.
        /// </summary>
        public Report_BO Report_Get_Supplier_Ledger(Payment_BO bo)
        {
            Report_BO return_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem_obj = new MemoryStream();
                var ser_obj = new DataContractJsonSerializer(typeof(Payment_BO));
                ser_obj.WriteObject(mem_obj, bo);
                Stream response_stream;
                response_stream = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Supplier_Ledger", "POST", mem_obj.ToArray()));
                ser_obj = new DataContractJsonSerializer(typeof(Report_BO));
                return_obj = ser_obj.ReadObject(response_stream) as Report_BO;

            }
            catch
            {

            }

            // Returns the default Report_BO when either the call or the deserialization fails.
            return return_obj;
        }
        #endregion
        #region Stock Opening
        /// <summary>
        /// Saves stock opening data carried in an OR_Product_BO asynchronously. Errors come back in
        /// _Message, as with the other Set methods.
        /// </summary>
        public async Task<Result_BO> Set_Stock_Opening(OR_Product_BO bo)
        {

            Result_BO ret_obj = new Result_BO();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(OR_Product_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_Stock_Opening", "POST", mem_obj.ToArray()));
                    ser_obj = new DataContractJsonSerializer(typeof(Result_BO));
                    ret_obj = ser_obj.ReadObject(response_stream) as Result_BO;
                }
            }
            catch (Exception ex)
            {
                // Reached with ret_obj still default, so the result carries only the exception
                // text set here.
                ret_obj._Message = ex.Message;

            }
            return ret_obj;
        }
        /// <summary>
        /// Lists stock opening rows; the query and each returned row share the OR_Product_BO type.
        /// </summary>
        public async Task<List<OR_Product_BO>> Get_Stock_Opening(OR_Product_BO bo)
        {

            List<OR_Product_BO> ret_obj = new List<OR_Product_BO>();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem_obj = new MemoryStream();
                    var ser_obj = new DataContractJsonSerializer(typeof(OR_Product_BO));
                    ser_obj.WriteObject(mem_obj, bo);
                    Stream response_stream;
                    response_stream = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Stock_Opening", "POST", mem_obj.ToArray()));
                    ser_obj = new DataContractJsonSerializer(typeof(List<OR_Product_BO>));
                    ret_obj = ser_obj.ReadObject(response_stream) as List<OR_Product_BO>;
                }
            }
            catch
            {

            }
            // Returns an empty list both on failure and when the service sends no rows.
            return ret_obj;
        }
        #endregion
    }
}
