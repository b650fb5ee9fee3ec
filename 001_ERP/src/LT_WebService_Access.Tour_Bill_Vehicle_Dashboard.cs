/*
 * Wraps calls to a JSON web API for tours, bills, vehicle meter readings, collections,
 * notifications, dashboards and two lookups, turning each reply back into business objects. Each
 * method serializes its request object with DataContractJsonSerializer into a memory buffer and
 * POSTs it to the shared _web_api base address with the endpoint name appended. It then
 * deserializes the response body into the result type. The async methods await UploadDataTaskAsync
 * and dispose their WebClient in a finally block, while the four report methods,
 * LT_Get_Report_Information and Get_Collection_Mode use the blocking UploadData. Exceptions raised
 * inside the try blocks are not rethrown: list and report methods return the empty object created
 * up front, and Set methods return a Result_BO whose _Message holds the exception text. Three
 * methods stamp the company code from _me._cc into the request before sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using System.Net;
using System.Net.Security;
using System.IO;
using System.Runtime.Serialization.Json;


using ERP;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        /// <summary>
        /// Posts the filter object bo as JSON to the Get_LT_Weekend_Info endpoint and returns the
        /// list the server sends back. The list is created before the call, so a network error, a
        /// non-success status or malformed JSON all end in the empty catch and return an empty
        /// list, not null. If the reply body is the JSON literal null, ReadObject yields null and
        /// the method returns null.
        /// </summary>
        public async Task<List<BO.LT_Weekend_BO>> Get_LT_Weekend_Info(BO.LT_Weekend_BO bo)
        {
            List<BO.LT_Weekend_BO> ret_obj = new List<BO.LT_Weekend_BO>();
            // Created outside the try so the finally block can reach and dispose it whatever
            // happens inside.
            WebClient webclient = new WebClient();
            try
            {
                // Marks the POST body as JSON for the server; WebClient sends this header with the
                // upload.
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                // The request is written into an in-memory buffer; ToArray copies the whole buffer
                // regardless of the stream position, so no rewind is needed after WriteObject.
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Weekend_BO));
                json_serializer.WriteObject(ms, bo);

                // The endpoint name is concatenated straight onto _web_api with nothing in
                // between, so the base address must already end with the separator the route
                // needs, for example a trailing slash followed directly by Get_LT_Weekend_Info.
                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_LT_Weekend_Info", "POST", ms.ToArray());
                // A new MemoryStream over the reply bytes starts at position 0, so ReadObject
                // parses the body from its first byte.
                Stream tms_stream = new MemoryStream(data);
                // A second serializer is needed because the reply type, a list, differs from the
                // request type.
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Weekend_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Weekend_BO>;
            }
            catch { }
            finally
            {
                // Runs on success and on failure alike, releasing the client after the awaited
                // upload has finished.
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }


        /// <summary>
        /// Sends one tour record to Set_LT_Tour_Ins_Upd_Del and returns the server's Result_BO. The
        /// assignment to ret_obj is the last statement in the try, so any exception leaves the
        /// freshly created object in place and only its _Message is filled with the exception text.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Tour_Ins_Upd_Del(BO.LT_Tour_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Tour_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Tour_Ins_Upd_Del", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // If the reply is the JSON literal null, this assigns null and the method returns
                // null rather than a Result_BO.
                ret_obj = json_serializer.ReadObject(tms_stream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }

        /// <summary>
        /// Same request and reply pattern as the weekend lookup, against Get_Lt_Tour_Info: bo is
        /// sent as the query and the reply is a list of tours, empty on any failure.
        /// </summary>
        public async Task<List<BO.LT_Tour_BO>> Get_Lt_Tour_Info(BO.LT_Tour_BO bo)
        {
            List<BO.LT_Tour_BO> ret_obj = new List<BO.LT_Tour_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Tour_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Tour_Info", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Tour_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Tour_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;

        }

        /// <summary>
        /// Synchronous report fetch: UploadData blocks the calling thread until the server answers
        /// or the request fails. Errors are swallowed and the blank Report_BO created at the top is
        /// returned, so callers get an object either way.
        /// </summary>
        public BO.Report_BO Get_Lt_Tour_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient tms_web_client = new WebClient();
                tms_web_client.Headers["Content-type"] = "application/json";
                tms_web_client.Encoding = Encoding.UTF8;
                MemoryStream tms_mem_stream = new MemoryStream();
                // All four report methods in this class send an LT_Report_BO and read back a
                // Report_BO; only the endpoint name differs between them.
                DataContractJsonSerializer tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.LT_Report_BO));
                tms_json_serializer.WriteObject(tms_mem_stream, bo);


                var tms_data = tms_web_client.UploadData(_web_api +
         "Get_Lt_Tour_Report", "POST", tms_mem_stream.ToArray());
                // The reply buffer is wrapped at position 0, so deserialization starts at the
                // beginning of the body.
                Stream tms_stream = new MemoryStream(tms_data);
                tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.Report_BO));
                ret_obj = tms_json_serializer.ReadObject(tms_stream) as BO.Report_BO;
            }
            catch
            {
            }
            return ret_obj;
        }


        /// <summary>
        /// Bill counterpart of the tour write call: posts bo to Set_LT_Bill_Ins_Upd_Del and returns
        /// the server's Result_BO, or the fresh one carrying the exception message in _Message.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Bill_Ins_Upd_Del(BO.LT_Bill_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Bill_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Bill_Ins_Upd_Del", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(tms_stream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }

        /// <summary>
        /// Lists bills matching bo from Get_Lt_Bill_Info. An empty list can mean either no matches
        /// or a swallowed failure; the method returns the same value in both cases.
        /// </summary>
        public async Task<List<BO.LT_Bill_BO>> Get_Lt_Bill_Info(BO.LT_Bill_BO bo)
        {
            List<BO.LT_Bill_BO> ret_obj = new List<BO.LT_Bill_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Bill_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Bill_Info", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Bill_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Bill_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;

        }

        /// <summary>
        /// Blocking bill report, posted to Get_Lt_Bill_Report with the same request and result
        /// types as the tour report.
        /// </summary>
        public BO.Report_BO Get_Lt_Bill_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient tms_web_client = new WebClient();
                tms_web_client.Headers["Content-type"] = "application/json";
                tms_web_client.Encoding = Encoding.UTF8;
                MemoryStream tms_mem_stream = new MemoryStream();
                DataContractJsonSerializer tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.LT_Report_BO));
                tms_json_serializer.WriteObject(tms_mem_stream, bo);


                var tms_data = tms_web_client.UploadData(_web_api +
         "Get_Lt_Bill_Report", "POST", tms_mem_stream.ToArray());
                Stream tms_stream = new MemoryStream(tms_data);
                tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.Report_BO));
                ret_obj = tms_json_serializer.ReadObject(tms_stream) as BO.Report_BO;
            }
            catch
            {
            }
            return ret_obj;
        }

        // Add Meter Reading
        public async Task<BO.Result_BO> Set_LT_Vehicle_Ins_Upd_Del(BO.LT_Vehicle_BO bo)
        {
            // The method name says Ins_Upd_Del, but the request goes to the
            // Set_LT_Vehicle_Meter_Reading endpoint, so the string below, not the method name,
            // decides which server route runs.
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {

                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Vehicle_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Vehicle_Meter_Reading", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(tms_stream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Reads vehicle meter readings: the endpoint string is Get_LT_Vehicle_Meter_Reading rather
        /// than one matching this method's name, and the reply is parsed as a list of
        /// LT_Vehicle_BO, empty on failure.
        /// </summary>
        public async Task<List<BO.LT_Vehicle_BO>> Get_Lt_Vehicle_Info(BO.LT_Vehicle_BO bo)
        {
            List<BO.LT_Vehicle_BO> ret_obj = new List<BO.LT_Vehicle_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Vehicle_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_LT_Vehicle_Meter_Reading", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Vehicle_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Vehicle_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;

        }

        /// <summary>
        /// Blocking vehicle report posted to Get_Lt_Vehicle_Report; on any exception the blank
        /// Report_BO is returned.
        /// </summary>
        public BO.Report_BO Get_Lt_Vehicle_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient tms_web_client = new WebClient();
                tms_web_client.Headers["Content-type"] = "application/json";
                tms_web_client.Encoding = Encoding.UTF8;
                MemoryStream tms_mem_stream = new MemoryStream();
                DataContractJsonSerializer tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.LT_Report_BO));
                tms_json_serializer.WriteObject(tms_mem_stream, bo);


                var tms_data = tms_web_client.UploadData(_web_api +
         "Get_Lt_Vehicle_Report", "POST", tms_mem_stream.ToArray());
                Stream tms_stream = new MemoryStream(tms_data);
                tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.Report_BO));
                ret_obj = tms_json_serializer.ReadObject(tms_stream) as BO.Report_BO;
            }
            catch
            {
            }
            return ret_obj;
        }

        /// <summary>
        /// Writes a collection record through Set_LT_Collection_Ins_Upd_Del; on failure the
        /// returned Result_BO holds only the exception message.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Collection_Ins_Upd_Del(BO.LT_Collection_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Collection_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Collection_Ins_Upd_Del", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(tms_stream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }

        /// <summary>
        /// Queries collections from Get_Lt_Collection_Info using bo as the filter, returning the
        /// deserialized list or an empty one.
        /// </summary>
        public async Task<List<BO.LT_Collection_BO>> Get_Lt_Collection_Info(BO.LT_Collection_BO bo)
        {
            List<BO.LT_Collection_BO> ret_obj = new List<BO.LT_Collection_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Collection_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Collection_Info", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Collection_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Collection_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;

        }

        /// <summary>
        /// Blocking collection report posted to Get_Lt_Collection_Report, following the same
        /// request and failure rules as the other report calls.
        /// </summary>
        public BO.Report_BO Get_Lt_Collection_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient tms_web_client = new WebClient();
                tms_web_client.Headers["Content-type"] = "application/json";
                tms_web_client.Encoding = Encoding.UTF8;
                MemoryStream tms_mem_stream = new MemoryStream();
                DataContractJsonSerializer tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.LT_Report_BO));
                tms_json_serializer.WriteObject(tms_mem_stream, bo);


                var tms_data = tms_web_client.UploadData(_web_api +
         "Get_Lt_Collection_Report", "POST", tms_mem_stream.ToArray());
                Stream tms_stream = new MemoryStream(tms_data);
                tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.Report_BO));
                ret_obj = tms_json_serializer.ReadObject(tms_stream) as BO.Report_BO;
            }
            catch
            {
            }
            return ret_obj;
        }


        /// <summary>
        /// Reads notifications from Get_Lt_Notification_Info; the same LT_Notification_BO type
        /// serves as the query here and as the payload of the Set call below.
        /// </summary>
        public async Task<List<BO.LT_Notification_BO>> Get_Lt_Notification_Info(BO.LT_Notification_BO bo)
        {
            List<BO.LT_Notification_BO> ret_obj = new List<BO.LT_Notification_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Notification_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Notification_Info", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Notification_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Notification_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Sends notification data to Set_Lt_Notification_Info and returns the server's Result_BO,
        /// or a fresh one whose _Message holds the exception text.
        /// </summary>
        public async Task<BO.Result_BO> Set_Lt_Notification_Info(BO.LT_Notification_BO bo)
        {

            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Notification_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Set_Lt_Notification_Info", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(tms_stream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }

        /// <summary>
        /// Fetches report information as Master_BO items with a blocking call. Unlike the other
        /// calls, it overwrites the caller's bo._c_code with _me._cc before serializing, so the
        /// caller's object keeps that company code afterwards and any value set there beforehand is
        /// replaced.
        /// </summary>
        public List<BO.Master_BO> LT_Get_Report_Information(BO.DB_Access_BO bo)
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                // Done inside the try, so a null bo throws here and the method returns the empty
                // list without contacting the server.
                bo._c_code = _me._cc;
                WebClient tms_web_client = new WebClient();
                tms_web_client.Headers["Content-type"] = "application/json";
                tms_web_client.Encoding = Encoding.UTF8;
                MemoryStream tms_mem_stream = new MemoryStream();
                DataContractJsonSerializer tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.DB_Access_BO));
                tms_json_serializer.WriteObject(tms_mem_stream, bo);


                var tms_data = tms_web_client.UploadData(_web_api +
         "LT_Get_Report_Information", "POST", tms_mem_stream.ToArray());
                Stream tms_stream = new MemoryStream(tms_data);
                tms_json_serializer = new DataContractJsonSerializer(
                    typeof(List<BO.Master_BO>));
                ret_obj = tms_json_serializer.ReadObject(tms_stream) as List<BO.Master_BO>;



            }
            catch
            {
            }
            return ret_obj;
        }


        //Dashboard
        public async Task<List<BO.LT_Dashboard_Single_BO>> Get_Lt_Dashboard_Single_Info(BO.LT_Dashboard_Single_BO bo)
        {
            // Dashboard query in which request and reply items both use LT_Dashboard_Single_BO,
            // with the reply read as a list.
            List<BO.LT_Dashboard_Single_BO> ret_obj = new List<BO.LT_Dashboard_Single_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Dashboard_Single_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Dashboard_Single_Info", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Dashboard_Single_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Dashboard_Single_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;

        }


        /// <summary>
        /// Sends the same LT_Dashboard_Single_BO request shape but reads the reply as
        /// LT_Dashboard_All_BO items; a reply that fails to deserialize yields the empty list.
        /// </summary>
        public async Task<List<BO.LT_Dashboard_All_BO>> Get_Lt_Dashboard_All_Info(BO.LT_Dashboard_Single_BO bo)
        {
            List<BO.LT_Dashboard_All_BO> ret_obj = new List<BO.LT_Dashboard_All_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Dashboard_Single_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Dashboard_All_Info", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Dashboard_All_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Dashboard_All_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;

        }




        /// <summary>
        /// Third dashboard call on the same request type, returning detail rows as
        /// LT_Dashboard_Detail_BO posted to Get_Lt_Dashboard_All_Detail.
        /// </summary>
        public async Task<List<BO.LT_Dashboard_Detail_BO>> Get_Lt_Dashboard_All_Detail(BO.LT_Dashboard_Single_BO bo)
        {
            List<BO.LT_Dashboard_Detail_BO> ret_obj = new List<BO.LT_Dashboard_Detail_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Dashboard_Single_BO));
                json_serializer.WriteObject(ms, bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Dashboard_All_Detail", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Dashboard_Detail_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.LT_Dashboard_Detail_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;

        }
        /// <summary>
        /// Takes no input: builds its own Master_BO carrying the company code from _me._cc, posts
        /// it synchronously to Get_Collection_Mode and returns the list, empty if anything in the
        /// try fails.
        /// </summary>
        public List<BO.Master_BO> Get_Collection_Mode()
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                BO.Master_BO tms_bo = new BO.Master_BO();
                tms_bo._c_code = _me._cc;
                // _op is fixed at 2 here and in Get_Product_Type, so both lookups send identical
                // request bodies and differ only in endpoint.
                tms_bo._op = 2;
                WebClient tms_web_client = new WebClient();
                tms_web_client.Headers["Content-type"] = "application/json";
                tms_web_client.Encoding = Encoding.UTF8;
                MemoryStream tms_mem_stream = new MemoryStream();
                DataContractJsonSerializer tms_json_serializer = new DataContractJsonSerializer(
                    typeof(BO.Master_BO));
                tms_json_serializer.WriteObject(tms_mem_stream, tms_bo);


                var tms_data = tms_web_client.UploadData(_web_api +
         "Get_Collection_Mode", "POST", tms_mem_stream.ToArray());
                Stream tms_stream = new MemoryStream(tms_data);
                tms_json_serializer = new DataContractJsonSerializer(
                    typeof(List<BO.Master_BO>));
                // A JSON null reply makes this assignment null, which is then returned instead of
                // the empty list.
                ret_obj = tms_json_serializer.ReadObject(tms_stream) as List<BO.Master_BO>;
            }
            catch (Exception)
            {
            }
            return ret_obj;
        }

        /// <summary>
        /// Async twin of Get_Collection_Mode: the same request body goes to Get_Product_Type, and
        /// the WebClient is disposed in finally. Because _me._cc is read inside the try, an
        /// exception there is swallowed and the empty list is returned.
        /// </summary>
        public async Task<List<BO.Master_BO>> Get_Product_Type()
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            WebClient webclient = new WebClient();
            try
            {
                BO.Master_BO tms_bo = new BO.Master_BO();
                tms_bo._c_code = _me._cc;
                tms_bo._op = 2;
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream ms = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.Master_BO));
                json_serializer.WriteObject(ms, tms_bo);

                var data = await webclient.UploadDataTaskAsync(_web_api + "Get_Product_Type", "POST", ms.ToArray());
                Stream tms_stream = new MemoryStream(data);
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = json_serializer.ReadObject(tms_stream) as List<BO.Master_BO>;
            }
            catch { }
            finally
            {
                // Disposes the client once the awaited upload has completed or failed.
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }




    }
}
