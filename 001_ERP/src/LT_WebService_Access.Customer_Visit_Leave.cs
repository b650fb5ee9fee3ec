/*
 * Client-side calls, each of which invokes one remote JSON operation of a web API for company
 * assignment, support, purchase, customer, customer visit, leave, holiday, weekend, configuration
 * and report data. Every method follows the same path. It serializes the request object with
 * DataContractJsonSerializer into a MemoryStream and POSTs those bytes to the base address held in
 * the shared _web_api field joined to an operation name. It then deserializes the response body
 * into the expected result type. The methods keep no state of their own between calls beyond
 * reading _web_api, because each call builds and uses its own WebClient. Errors raised while
 * sending or parsing are caught: the Result_BO setters on the Ins_Upd_Del, leave, holiday and
 * weekend paths copy the exception text into _Message, while the rest quietly return the empty
 * default object or list they started with.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        /// <summary>
        /// Posts an LT_Company_BO to Set_LT_Company_Assign_Ins_Upd_Del and returns the service's
        /// Result_BO. On any failure inside the try, the caller still receives a Result_BO, the one
        /// constructed on entry, with only _Message set to the exception text. Callers should
        /// therefore inspect _Message rather than wait for an exception.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Company_Assign_Ins_Upd_Del(BO.LT_Company_BO bo)
        {
            // Created up front so that the catch block has an object to write _Message into when
            // the call fails before any reply is parsed.
            BO.Result_BO ret_obj = new BO.Result_BO();
            // Declared outside the try so the finally block can reach it and dispose it whether
            // the request succeeds or throws.
            WebClient web_client = new WebClient();

            try
            {
                // The header has to be set before the upload call, because WebClient sends the
                // headers present on the instance at that moment.
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                // WriteObject writes the UTF-8 JSON form of bo into ms_req. ToArray below copies
                // every written byte regardless of the stream position, so no rewind is needed
                // first.
                serializer.WriteObject(ms_req, bo);
                // _web_api is joined to the operation name by plain concatenation with no
                // separator, so it must already end with whatever separator the service path
                // needs. The awaited call yields the whole response body as a byte array, and a
                // new MemoryStream over it starts reading at position zero. A non-success HTTP
                // status comes back from WebClient as a WebException and lands in the catch.
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Company_Assign_Ins_Upd_Del", "POST", ms_req.ToArray()));
                // A DataContractJsonSerializer is bound to the type given at construction, so
                // reading the Result_BO reply needs a new instance.
                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // The as cast yields null rather than throwing when the parse produces no
                // Result_BO, for example on a JSON null body. The returned value can then be null
                // even though ret_obj started as a new object.
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch (Exception ex)
            {
                // ret_obj is still the object created on entry here, because ReadObject is the
                // last step that can throw before the assignment. Only _Message is filled in;
                // every other field keeps its default.
                ret_obj._Message = ex.Message;
            }
            finally
            {
                // Running in finally releases the WebClient on both the success path and the
                // exception path.
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        #region "Support Module"

        /// <summary>
        /// Sends one LT_Support_BO to Set_LT_Support_Ins_Upd_Del along the same request and error
        /// path as the company assignment call. On failure, the returned Result_BO carries the
        /// exception message in _Message.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Support_Ins_Upd_Del(BO.LT_Support_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;

                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Support_BO));
                serializer.WriteObject(ms_req, bo);

                // The operation string matches this method's name, but the two are independent.
                // Renaming the method leaves the route unchanged, while editing the string changes
                // which service operation runs.
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Support_Ins_Upd_Del", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch (Exception ex)
            {
                ret_obj._Message = ex.Message;
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Posts bo as the query object to Get_Lt_Support_Info and reads the reply as a list of
        /// LT_Support_BO. The empty catch swallows every failure. A network or parse error
        /// therefore returns the empty list created on entry, which the caller cannot tell apart
        /// from a query with no matches.
        /// </summary>
        public async System.Threading.Tasks.Task<List<BO.LT_Support_BO>> Get_Lt_Support_Info(BO.LT_Support_BO bo)
        {
            List<BO.LT_Support_BO> ret_obj = new List<BO.LT_Support_BO>();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Support_BO));
                serializer.WriteObject(ms_req, bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Get_Lt_Support_Info", "POST", ms_req.ToArray()));
                // The reply is read as a list type, so the service must return a JSON array. A
                // single JSON object would fail to parse and fall back to the empty list.
                serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Support_BO>));
                // If the body is a JSON null, the as cast gives null, so the caller can receive
                // null instead of an empty list.
                ret_obj = serializer.ReadObject(stream) as List<BO.LT_Support_BO>;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        #endregion

        #region "Config"

        /// <summary>
        /// Synchronous call: UploadData blocks the calling thread until the whole reply has been
        /// read. The request body is a DB_Access_BO in which only _op is set. The result is the
        /// Result_BO the service returns, or the default Result_BO when anything throws, because
        /// the catch is empty and records no message.
        /// </summary>
        public BO.Result_BO Get_LT_Mst_Apps_Link()
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                BO.DB_Access_BO _db_dc1 = new BO.DB_Access_BO();
                // _op is the only field this request sets, so every other DB_Access_BO field is
                // serialized with its default value.
                _db_dc1._op = 1;
                WebClient web_client = new WebClient();
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.DB_Access_BO));
                serializer.WriteObject(ms_req, (BO.DB_Access_BO)_db_dc1);

                // The blocking UploadData returns the full response body as a byte array, just as
                // UploadDataTaskAsync does in the async methods.
                Stream stream = new MemoryStream(web_client.UploadData(this._web_api + "Get_LT_Mst_Apps_Link", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        #endregion

        #region "Report"

        /// <summary>
        /// Although declared async, this method awaits nothing and calls the blocking UploadData.
        /// All of its work, including the network round trip, finishes before it hands back an
        /// already completed Task. It posts an LT_Report_BO to Report_Get_User_Access_Report and
        /// returns the parsed Report_BO, or the default Report_BO if anything throws.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Report_BO> Report_Get_User_Access_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient web_client = new WebClient();
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                serializer.WriteObject(ms_req, (BO.LT_Report_BO)bo);
                Stream stream = new MemoryStream(web_client.UploadData(this._web_api + "Report_Get_User_Access_Report", "POST", ms_req.ToArray()));
                // The reply type Report_BO differs from the request type LT_Report_BO, which is
                // why a second serializer is built.
                serializer = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Report_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        #endregion

        #region "Purchase"

        /// <summary>
        /// Posts a Billing_BO to Set_LT_Purchase_Update and returns the service's Result_BO. Unlike
        /// the Ins_Upd_Del setters, its catch is empty. A failed call returns a new Result_BO with
        /// no _Message text, so the caller cannot learn the cause from the result.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Purchase_Update(BO.Billing_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.Billing_BO));
                serializer.WriteObject(ms_req, (BO.Billing_BO)bo);
                // A WebException from a failed HTTP status is swallowed by the empty catch below
                // rather than reported.
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Purchase_Update", "POST", ms_req.ToArray()));

                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Uses Billing_BO as both the filter and the row type: the request is one Billing_BO, and
        /// the reply is a JSON array read as a list of Billing_BO. Any failure yields the empty
        /// list created on entry.
        /// </summary>
        public async System.Threading.Tasks.Task<List<BO.Billing_BO>> Get_Lt_Purchase_Info(BO.Billing_BO bo)
        {
            List<BO.Billing_BO> ret_obj = new List<BO.Billing_BO>();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.Billing_BO));
                serializer.WriteObject(ms_req, (BO.Billing_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Get_Lt_Purchase_Info", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<BO.Billing_BO>));
                ret_obj = serializer.ReadObject(stream) as List<BO.Billing_BO>;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        #endregion

        #region "Customer"

        /// <summary>
        /// Posts an LT_Customer_BO to Set_LT_Customer_Ins_Upd_Del. Failures are reported through
        /// _Message of the returned Result_BO rather than thrown to the caller.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Customer_Ins_Upd_Del(BO.LT_Customer_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Customer_BO));
                serializer.WriteObject(ms_req, (BO.LT_Customer_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Customer_Ins_Upd_Del", "POST", ms_req.ToArray()));

                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch (Exception ex)
            {
                // Any exception from serialization, the HTTP call or parsing ends up here, and its
                // message is the only error detail the caller sees.
                ret_obj._Message = ex.Message;
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Returns full LT_Customer_BO rows from Get_Lt_Customer_Info_New for the filter in bo, or
        /// the empty list on any failure.
        /// </summary>
        public async System.Threading.Tasks.Task<List<BO.LT_Customer_BO>> Get_Lt_Customer_Info_New(BO.LT_Customer_BO bo)
        {
            List<BO.LT_Customer_BO> ret_obj = new List<BO.LT_Customer_BO>();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Customer_BO));
                serializer.WriteObject(ms_req, (BO.LT_Customer_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Get_Lt_Customer_Info_New", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Customer_BO>));
                // The service's JSON array items must match the LT_Customer_BO data members for
                // each row to be filled.
                ret_obj = serializer.ReadObject(stream) as List<BO.LT_Customer_BO>;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }
        /// <summary>
        /// Takes the same LT_Customer_BO filter as Get_Lt_Customer_Info_New but parses the reply
        /// into LT_Customer_View_BO items. The service's JSON must therefore match that view type's
        /// data members.
        /// </summary>
        public async System.Threading.Tasks.Task<List<BO.LT_Customer_View_BO>> Get_Lt_Customer_Short_Info(BO.LT_Customer_BO bo)
        {
            List<BO.LT_Customer_View_BO> ret_obj = new List<BO.LT_Customer_View_BO>();
            WebClient web_client = new WebClient();
            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Customer_BO));
                serializer.WriteObject(ms_req, (BO.LT_Customer_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Get_Lt_Customer_Short_Info", "POST", ms_req.ToArray()));
                // Only the reply type differs from the full customer query; the request above is
                // still serialized as LT_Customer_BO.
                serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Customer_View_BO>));
                ret_obj = serializer.ReadObject(stream) as List<BO.LT_Customer_View_BO>;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        #endregion

        #region "Customer Visit"

        /// <summary>
        /// Posts an LT_Visit_BO to Set_LT_Customer_Visit_Feedback_Set. Its catch is empty, unlike
        /// Set_LT_Customer_Visit_Ins_Upd_Del, so on failure the caller gets a default Result_BO
        /// with no error text.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Customer_Visit_Feedback_Set(BO.LT_Visit_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Visit_BO));
                serializer.WriteObject(ms_req, (BO.LT_Visit_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Customer_Visit_Feedback_Set", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Sends the same LT_Visit_BO type as the feedback call, but to
        /// Set_LT_Customer_Visit_Ins_Upd_Del, and copies any exception message into _Message of the
        /// returned Result_BO.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Customer_Visit_Ins_Upd_Del(BO.LT_Visit_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Visit_BO));

                serializer.WriteObject(ms_req, (BO.LT_Visit_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Customer_Visit_Ins_Upd_Del", "POST", ms_req.ToArray()));

                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch (Exception ex)
            {
                ret_obj._Message = ex.Message;
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Queries Get_Lt_Customer_Visit_Info with bo as the filter and returns the matching visits
        /// as a list. It falls back to the empty list created on entry on any error.
        /// </summary>
        public async System.Threading.Tasks.Task<List<BO.LT_Visit_BO>> Get_Lt_Customer_Visit_Info(BO.LT_Visit_BO bo)
        {
            List<BO.LT_Visit_BO> ret_obj = new List<BO.LT_Visit_BO>();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Visit_BO));
                serializer.WriteObject(ms_req, (BO.LT_Visit_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Get_Lt_Customer_Visit_Info", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Visit_BO>));
                ret_obj = serializer.ReadObject(stream) as List<BO.LT_Visit_BO>;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        #endregion

        #region "Reports"

        /// <summary>
        /// Synchronous report call that blocks on UploadData. It posts an LT_Report_BO to
        /// Get_Lt_Customer_Visit_Report and returns the Report_BO the service sends, or the default
        /// Report_BO if anything throws.
        /// </summary>
        public BO.Report_BO Get_Lt_Customer_Visit_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient web_client = new WebClient();
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                serializer.WriteObject(ms_req, (BO.LT_Report_BO)bo);
                // The thread waits here for the whole report body, so a large report or slow
                // service holds the caller for that long.
                Stream stream = new MemoryStream(web_client.UploadData(this._web_api + "Get_Lt_Customer_Visit_Report", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Report_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        /// <summary>
        /// Same blocking pattern as the visit report, aimed at Get_Lt_Customer_Report. Any failure
        /// returns the default Report_BO created on entry, with nothing recorded about the cause.
        /// </summary>
        public BO.Report_BO Get_Lt_Customer_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient web_client = new WebClient();
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                serializer.WriteObject(ms_req, (BO.LT_Report_BO)bo);
                Stream stream = new MemoryStream(web_client.UploadData(this._web_api + "Get_Lt_Customer_Report", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Report_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        #endregion

        #region "Leave"

        /// <summary>
        /// Posts a Leave_BO to Set_LT_Leave_Info. Exceptions become the _Message of the returned
        /// Result_BO.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Leave_Info(BO.Leave_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.Leave_BO));
                serializer.WriteObject(ms_req, (BO.Leave_BO)bo);

                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Leave_Info", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch (Exception ex)
            {
                // ret_obj here is the Result_BO created on entry, so only _Message tells the
                // caller that the call failed.
                ret_obj._Message = ex.Message;
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Reads leave records from Get_LT_Leave_Info as a list of Leave_BO, using bo as the
        /// filter. It returns the empty list on any error.
        /// </summary>
        public async System.Threading.Tasks.Task<List<BO.Leave_BO>> Get_LT_Leave_Info(BO.Leave_BO bo)
        {
            List<BO.Leave_BO> ret_obj = new List<BO.Leave_BO>();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.Leave_BO));
                serializer.WriteObject(ms_req, (BO.Leave_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Get_LT_Leave_Info", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<BO.Leave_BO>));
                ret_obj = serializer.ReadObject(stream) as List<BO.Leave_BO>;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Synchronous report call whose operation name differs from the method name: it posts to
        /// Get_Lt_Leave_Report. A search for the method name will not find the route string. Any
        /// failure returns the default Report_BO.
        /// </summary>
        public BO.Report_BO Get_Leave_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient web_client = new WebClient();
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                serializer.WriteObject(ms_req, (BO.LT_Report_BO)bo);
                // The route is Get_Lt_Leave_Report, not this method's name Get_Leave_Report.
                Stream stream = new MemoryStream(web_client.UploadData(this._web_api + "Get_Lt_Leave_Report", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Report_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

       #endregion

        #region "Holiday"

        /// <summary>
        /// Posts an LT_Holiday_BO to Set_LT_Holiday_Info. Failures come back as _Message on the
        /// returned Result_BO.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Holiday_Info(BO.LT_Holiday_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Holiday_BO));
                serializer.WriteObject(ms_req, (BO.LT_Holiday_BO)bo);

                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Holiday_Info", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch (Exception ex)
            {
                ret_obj._Message = ex.Message;
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Reads holidays from Get_LT_Holiday_Info as a list of LT_Holiday_BO, with bo as the
        /// filter. Any failure leaves the empty list created on entry.
        /// </summary>
        public async System.Threading.Tasks.Task<List<BO.LT_Holiday_BO>> Get_LT_Holiday_Info(BO.LT_Holiday_BO bo)
        {
            List<BO.LT_Holiday_BO> ret_obj = new List<BO.LT_Holiday_BO>();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Holiday_BO));
                serializer.WriteObject(ms_req, (BO.LT_Holiday_BO)bo);
                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Get_LT_Holiday_Info", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Holiday_BO>));
                ret_obj = serializer.ReadObject(stream) as List<BO.LT_Holiday_BO>;
            }
            catch
            {
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            return ret_obj;
        }

        /// <summary>
        /// Blocking report call that posts an LT_Report_BO to Get_Lt_Holiday_Report, a name that
        /// differs from the method's own. It returns the default Report_BO if anything throws.
        /// </summary>
        public BO.Report_BO Get_Holiday_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient web_client = new WebClient();
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                serializer.WriteObject(ms_req, (BO.LT_Report_BO)bo);
                // The route is Get_Lt_Holiday_Report, not this method's name Get_Holiday_Report.
                Stream stream = new MemoryStream(web_client.UploadData(this._web_api + "Get_Lt_Holiday_Report", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Report_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        #endregion

        #region "Weekend"

        /// <summary>
        /// Posts an LT_Weekend_BO to Set_LT_Weekend_Info and returns the service's Result_BO. Any
        /// exception inside the try is reported through _Message instead of being thrown.
        /// </summary>
        public async System.Threading.Tasks.Task<BO.Result_BO> Set_LT_Weekend_Info(BO.LT_Weekend_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient web_client = new WebClient();

            try
            {
                web_client.Headers["Content-type"] = "application/json";
                web_client.Encoding = System.Text.Encoding.UTF8;
                MemoryStream ms_req = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BO.LT_Weekend_BO));
                serializer.WriteObject(ms_req, (BO.LT_Weekend_BO)bo);

                Stream stream = new MemoryStream(await web_client.UploadDataTaskAsync(this._web_api + "Set_LT_Weekend_Info", "POST", ms_req.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = serializer.ReadObject(stream) as BO.Result_BO;
            }
            catch (Exception ex)
            {
                ret_obj._Message = ex.Message;
            }
            finally
            {
                if (web_client != null) { web_client.Dispose(); web_client = null; }
            }

            // Either the parsed reply, which may be null, or the entry-time Result_BO carrying the
            // exception message.
            return ret_obj;
        }

        #endregion

    }
}
