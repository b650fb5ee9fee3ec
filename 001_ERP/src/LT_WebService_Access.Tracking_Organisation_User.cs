/*
 * Sends live-tracking, organisation and user records to a JSON web API and returns the decoded
 * replies. Each method serialises its argument with DataContractJsonSerializer and POSTs the bytes
 * to _web_api followed by an endpoint name. It then deserialises the response body as a Result_BO,
 * a Report_BO or a typed list. The methods share only the _web_api base address and can be called
 * in any order. Every catch block swallows all exceptions, including the WebException that
 * WebClient raises for HTTP error statuses, so on failure a caller gets the freshly constructed
 * default value. Synchronous variants block on UploadData, while the async ones await
 * UploadDataTaskAsync.
 */
using BO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        #region LiveTracking

        #region GPS
        /// <summary>
        /// Blocking call that posts the GPS record to the Set_LT_Location_Service_OFF_Ins endpoint;
        /// the method name's _Direct suffix is not part of the URL. If the server is unreachable or
        /// replies with an error status, the exception is dropped and the caller receives a new
        /// Result_BO with default field values.
        /// </summary>
        public Result_BO Set_LT_Location_Service_OFF_Ins_Direct(LT_GPS_Info_BO bo)
        {
            // Pre-built default, returned unchanged whenever any step in the try block throws,
            // because the assignment at the end of the try is its last statement.
            Result_BO ret_obj = new Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                // Declares the body as JSON so the server reads the posted bytes as a JSON object
                // rather than as form data.
                webclient.Headers["Content-type"] = "application/json";
                // WebClient.Encoding applies to its string-based calls; the body here is a byte
                // array produced by the serializer, which writes UTF-8 JSON on its own.
                webclient.Encoding = Encoding.UTF8;
                // Holds the serialised request; ToArray below copies its whole contents regardless
                // of the stream position, so no rewind is needed after WriteObject.
                MemoryStream S = new MemoryStream();

                // The serializer is built for the argument's declared type, so only data-contract
                // members of LT_GPS_Info_BO reach the JSON body.
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_GPS_Info_BO));
                DCJSSource.WriteObject(S, bo);
                // The endpoint name is appended to _web_api with no separator, so the base address
                // must already end where a method name belongs. The reply bytes are wrapped in a
                // new MemoryStream positioned at 0, so ReadObject reads from the start.
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Set_LT_Location_Service_OFF_Ins", "POST", S.ToArray()));
                // The serializer is rebuilt for the reply type, because one instance reads and
                // writes only the type it was constructed with.
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                // The as cast yields null if ReadObject returns null, for example when the body is
                // the JSON literal null. In that case the caller gets null instead of the default
                // object.
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs on success and failure alike, so the client is released even when the
                // upload or the parsing throws.
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            // A caller cannot tell a failed call from a server reply whose fields all hold their
            // defaults, since both arrive as a Result_BO.
            return ret_obj;
        }

        /// <summary>
        /// Awaited twin that posts an LT_Location_BO to its own
        /// Set_LT_Location_Tracking_Ins_Upd_Del_Backend endpoint. The calling thread is not blocked
        /// while the request is in flight.
        /// </summary>
        public async Task<Result_BO> Set_LT_Location_Tracking_Ins_Upd_Del_Backend(LT_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();

                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Location_BO));
                DCJSSource.WriteObject(S, bo);
                // Awaiting the upload means the finally block below disposes the client only after
                // the request has completed or failed.
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Location_Tracking_Ins_Upd_Del_Backend", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Async form of the location-tracking insert, update or delete call. It targets the same
        /// endpoint as Set_LT_Location_Tracking_Ins_Upd_Del_Direct, so the two differ only in
        /// blocking behaviour.
        /// </summary>
        public async Task<Result_BO> Set_LT_Location_Tracking_Ins_Upd_Del(LT_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();

                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Location_BO));
                DCJSSource.WriteObject(S, bo);
                // Any exception thrown by the awaited task, such as a WebException on a 500 reply,
                // resurfaces at this await and is swallowed by the empty catch.
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Location_Tracking_Ins_Upd_Del", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Blocking counterpart of Set_LT_Location_Tracking_Ins_Upd_Del. It ties up the calling
        /// thread until the server answers or the request fails.
        /// </summary>
        public Result_BO Set_LT_Location_Tracking_Ins_Upd_Del_Direct(LT_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();

                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Location_BO));
                DCJSSource.WriteObject(S, bo);
                // Same endpoint name as the async version, so server-side behaviour is identical
                // for both callers.
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Set_LT_Location_Tracking_Ins_Upd_Del", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Posts the same LT_Location_BO payload type as the tracking calls, but to the attendance
        /// endpoint. Its awaited result is a Result_BO, or the default one on any failure.
        /// </summary>
        public async Task<Result_BO> Set_LT_User_Attendance_Ins_Upd_Del(LT_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();

                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Location_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_LT_User_Attendance_Ins_Upd_Del", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }
        #endregion

        #region LT_DEPARTMENT
        /// <summary>
        /// Fetches departments matching the posted filter object. If the call fails, the result is
        /// an empty list, the same thing a caller sees when the server returns an empty JSON array.
        /// </summary>
        public async Task<List<LT_Department_BO>> Get_Lt_Department_Info(LT_Department_BO bo)
        {
            List<LT_Department_BO> ret_obj = new List<LT_Department_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Department_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Department_Info", "POST", S.ToArray()));
                // Reading as List<LT_Department_BO> expects a JSON array at the top level. A bare
                // object would throw, and that exception is swallowed, leaving the empty list.
                DCJSSource = new DataContractJsonSerializer(typeof(List<LT_Department_BO>));
                // The as cast can still leave null here if the reply body is the JSON literal
                // null.
                ret_obj = DCJSSource.ReadObject(SReponse) as List<LT_Department_BO>;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Blocking insert, update or delete of a department. Unlike the async readers, it creates
        /// the WebClient inside the try block and has no finally block.
        /// </summary>
        public Result_BO Set_Lt_Department_Ins_Upd_Del(LT_Department_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Department_BO));
                DCJSSource.WriteObject(S, bo);
                // Blocks the caller's thread for the full round trip.
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Set_Lt_Department_Ins_Upd_Del", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch (Exception ex)
            {
            }

            return ret_obj;
        }
        #endregion

        #region LT_CUSTOMER_TYPE
        /// <summary>
        /// Reads customer types using the shared Master_BO shape both as the filter and as the
        /// element type of the returned list. It returns an empty list when the request or parsing
        /// fails.
        /// </summary>
        public async Task<List<Master_BO>> Get_Lt_Customer_Type_Info(Master_BO bo)
        {
            List<Master_BO> ret_obj = new List<Master_BO>();
            WebClient webclient = new WebClient();  
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(Master_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Customer_Type_Info", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = DCJSSource.ReadObject(SReponse) as List<Master_BO>;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Saves a customer type by posting a Master_BO to the endpoint of the same name. It blocks
        /// until the reply arrives and returns a default Result_BO on failure.
        /// </summary>
        public Result_BO Set_Lt_Customer_Type_Info(Master_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(Master_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Set_Lt_Customer_Type_Info", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch (Exception ex)
            {
            }

            return ret_obj;
        }
        #endregion

        #region LT_DESIGNATION
        /// <summary>
        /// Reads designations for the posted filter. The bare catch here drops any exception just
        /// as the catch (Exception ex) blocks elsewhere do, so the caller receives an empty list.
        /// </summary>
        public async Task<List<LT_Designation_BO>> Get_Lt_Designation_Info(LT_Designation_BO bo)
        {
            List<LT_Designation_BO> ret_obj = new List<LT_Designation_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Designation_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Designation_Info", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(List<LT_Designation_BO>));
                // Expects a JSON array of designations; a malformed reply throws inside the try
                // block and yields the empty default.
                ret_obj = DCJSSource.ReadObject(SReponse) as List<LT_Designation_BO>;
            }
            catch
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Blocking insert, update or delete of a designation. Its return value is whatever
        /// Result_BO the server sends, or a default one if anything throws.
        /// </summary>
        public Result_BO Set_Lt_Designation_Ins_Upd_Del(LT_Designation_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Designation_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Set_Lt_Designation_Ins_Upd_Del", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch
            {
            }

            return ret_obj;
        }
        #endregion

        #region LT_LOCATION
        /// <summary>
        /// Async read of user locations. The same LT_User_Location_BO type serves as the request
        /// filter and as the element type of the returned list.
        /// </summary>
        public async Task<List<LT_User_Location_BO>> Get_Lt_Location_Info(LT_User_Location_BO bo)
        {
            List<LT_User_Location_BO> ret_obj = new List<LT_User_Location_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_Location_BO));
                DCJSSource.WriteObject(S, bo);
                // On a 500 reply, UploadDataTaskAsync faults, the catch discards the exception,
                // and the method returns a list with Count 0.
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Location_Info", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(List<LT_User_Location_BO>));
                ret_obj = DCJSSource.ReadObject(SReponse) as List<LT_User_Location_BO>;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }
        #endregion

        #region REPORT
        /// <summary>
        /// Blocking report call that posts an LT_Report_BO and deserialises a single Report_BO
        /// rather than a list. If the request fails, the caller gets a new, empty Report_BO.
        /// </summary>
        public Report_BO Report_Get_Location_Info(LT_Report_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Report_BO));
                DCJSSource.WriteObject(S, bo);
                // The whole reply is buffered into a byte array before parsing, so large reports
                // are held in memory twice: once as the array and once inside ReadObject.
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Location_Info", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Report_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        /// <summary>
        /// Attendance report with the same request and reply types as Report_Get_Location_Info;
        /// only the endpoint name differs.
        /// </summary>
        public Report_BO Report_Get_User_Attendance_Report(LT_Report_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Report_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_User_Attendance_Report", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Report_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        /// <summary>
        /// Dashboard report with the same LT_Report_BO request and Report_BO reply as the other
        /// report methods. It blocks the caller until the server answers.
        /// </summary>
        public Report_BO Report_Get_Dashboard_All_Report(LT_Report_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_Report_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Report_Get_Dashboard_All_Report", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Report_BO;
            }
            catch
            {
            }

            return ret_obj;
        }
        #endregion

        #region LT_USER
        /// <summary>
        /// Returns user-location rows from the Get_Lt_UserLocation_Permission endpoint. It shares
        /// its request and reply types with Get_Lt_Location_Info and Get_Lt_Department_Permission,
        /// so only the endpoint name separates them.
        /// </summary>
        public async Task<List<LT_User_Location_BO>> Get_Lt_UserLocation_Permission(LT_User_Location_BO bo)
        {
            List<LT_User_Location_BO> ret_obj = new List<LT_User_Location_BO>();
            WebClient webclient = new WebClient();  
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_Location_BO));
                DCJSSource.WriteObject(S, bo);
                // The argument is serialised in full, so every data-contract member set on bo is
                // sent to the server as part of the filter.
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_UserLocation_Permission", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(List<LT_User_Location_BO>));
                ret_obj = DCJSSource.ReadObject(SReponse) as List<LT_User_Location_BO>;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Same shape as Get_Lt_UserLocation_Permission but aimed at the
        /// Get_Lt_Department_Permission endpoint, still returning LT_User_Location_BO rows.
        /// </summary>
        public async Task<List<LT_User_Location_BO>> Get_Lt_Department_Permission(LT_User_Location_BO bo)
        {
            List<LT_User_Location_BO> ret_obj = new List<LT_User_Location_BO>();
            WebClient webclient = new WebClient();  
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_Location_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Department_Permission", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(List<LT_User_Location_BO>));
                ret_obj = DCJSSource.ReadObject(SReponse) as List<LT_User_Location_BO>;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Posts an LT_User_BO but reads back List&lt;LT_User_Basic_BO&gt;, so the request and
        /// reply types differ. It matches the blocking Get_Lt_User_Basic_Info in types but calls a
        /// different endpoint.
        /// </summary>
        public async Task<List<LT_User_Basic_BO>> Get_Lt_UserPermission_Info(LT_User_BO bo)
        {
            List<LT_User_Basic_BO> ret_obj = new List<LT_User_Basic_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_UserPermission_Info", "POST", S.ToArray()));
                // The reply serializer must match the server's element shape; members missing from
                // the JSON keep their default values in each LT_User_Basic_BO.
                DCJSSource = new DataContractJsonSerializer(typeof(List<LT_User_Basic_BO>));
                ret_obj = DCJSSource.ReadObject(SReponse) as List<LT_User_Basic_BO>;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// Blocking insert, update or delete for a user-location record. It returns the server's
        /// Result_BO, or a default one when the request fails.
        /// </summary>
        public Result_BO Set_Lt_Location_Ins_Upd_Del(LT_User_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_Location_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Set_Lt_Location_Ins_Upd_Del", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        /// <summary>
        /// Blocking insert, update or delete of a user, posting the full LT_User_BO.
        /// </summary>
        public Result_BO Set_Lt_User_Ins_Upd_Del(LT_User_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Set_Lt_User_Ins_Upd_Del", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        /// <summary>
        /// Name-availability check that answers with a Result_BO rather than a boolean, so the
        /// meaning lies in fields the server fills. On failure the default Result_BO is returned,
        /// which a caller cannot tell apart from a server reply with default values.
        /// </summary>
        public Result_BO Get_Lt_User_Name_Check(LT_User_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_BO));
                DCJSSource.WriteObject(S, bo);
                // Runs synchronously, so calling this from a UI thread stalls that thread until
                // the reply arrives.
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Get_Lt_User_Name_Check", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = DCJSSource.ReadObject(SReponse) as Result_BO;
            }
            catch
            {
            }

            return ret_obj;
        }

        /// <summary>
        /// Blocking read of full user records matching the filter. A network or HTTP failure yields
        /// an empty list rather than an exception.
        /// </summary>
        public List<LT_User_BO> Get_Lt_User_Info(LT_User_BO bo)
        {
            List<LT_User_BO> ret_obj = new List<LT_User_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Get_Lt_User_Info", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(List<LT_User_BO>));
                // The reply must be a JSON array of LT_User_BO objects; any other top-level shape
                // throws inside the try block and leaves the empty default list.
                ret_obj = DCJSSource.ReadObject(SReponse) as List<LT_User_BO>;
            }
            catch
            {
            }

            return ret_obj;
        }

        /// <summary>
        /// Blocking read of reduced user records. It posts an LT_User_BO filter and parses
        /// List&lt;LT_User_Basic_BO&gt;, the same types used by the async
        /// Get_Lt_UserPermission_Info.
        /// </summary>
        public List<LT_User_Basic_BO> Get_Lt_User_Basic_Info(LT_User_BO bo)
        {
            List<LT_User_Basic_BO> ret_obj = new List<LT_User_Basic_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream S = new MemoryStream();
                DataContractJsonSerializer DCJSSource = new DataContractJsonSerializer(typeof(LT_User_BO));
                DCJSSource.WriteObject(S, bo);
                Stream SReponse = new MemoryStream(webclient.UploadData(_web_api + "Get_Lt_User_Basic_Info", "POST", S.ToArray()));
                DCJSSource = new DataContractJsonSerializer(typeof(List<LT_User_Basic_BO>));
                // A JSON null reply turns ret_obj into null here, so callers that iterate the
                // result without a null check would fail on that case.
                ret_obj = DCJSSource.ReadObject(SReponse) as List<LT_User_Basic_BO>;
            }
            catch
            {
            }

            return ret_obj;
        }
        #endregion

        #endregion
    }
}
