/*
 * Wraps a remote JSON web API as typed calls for user location permissions, location and
 * attendance queries, FTP server info, travel records, task assignment, task feedback and own
 * tasks. Each method serializes its request object to JSON with DataContractJsonSerializer, POSTs
 * the bytes to _web_api plus a fixed endpoint name, and deserializes the response into the
 * expected type. The only shared state used is the _web_api base address from the rest of the
 * partial class. Some methods block on UploadData while others await UploadDataTaskAsync, and
 * every method discards exceptions and hands back a default object instead.
 */
using BO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        #region LT User Location
        /// <summary>
        /// Posts the permission object to the Set_Lt_User_Department_Permission endpoint and
        /// returns the server's Result_BO; because no exception leaves this method, the caller
        /// learns the outcome only by inspecting that result.
        /// </summary>
        public BO.Result_BO Set_Lt_User_Department_Permission(BO.LT_User_Location_BO bo)
        {
            // Pre-built default that is returned when the request or parsing throws, so a failed
            // call yields a freshly constructed Result_BO rather than an exception.
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                // The request is serialized into an in-memory buffer first because UploadData
                // takes the whole body as a byte array.
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(mem, bo);
                // The endpoint name is appended directly to _web_api with no separator, so the
                // base address must already end with whatever delimiter the API path needs; for
                // example, a base ending in a slash yields base/Set_Lt_User_Department_Permission.
                byte[] result = webclient.UploadData(_web_api + "Set_Lt_User_Department_Permission", "POST", mem.ToArray());
                MemoryStream stream1 = new MemoryStream(result);
                // The variable is reused with a serializer for the reply type, since the request
                // and response shapes differ.
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // The as cast turns a type mismatch into null rather than an exception, and a JSON
                // null body also reads back as null, so the returned value can be null even though
                // it starts as a new object.
                ret_obj = ser.ReadObject(stream1) as BO.Result_BO;
            }
            catch
            {
            }
            return ret_obj;
        }
        /// <summary>
        /// Same flow as the department variant, aimed at the Set_Lt_UserLocation_Permission
        /// endpoint; both send LT_User_Location_BO, so the server tells the two apart only by URL.
        /// </summary>
        public BO.Result_BO Set_Lt_UserLocation_Permission(BO.LT_User_Location_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(mem, bo);
                // Blocks the calling thread until the server replies or the request fails; a
                // non-success HTTP status raises WebException, which the empty catch absorbs.
                byte[] result = webclient.UploadData(_web_api + "Set_Lt_UserLocation_Permission", "POST", mem.ToArray());
                MemoryStream stream1 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream1) as BO.Result_BO;
            }
            catch
            {
            }
            return ret_obj;
        }
        /// <summary>
        /// Third permission setter on LT_User_Location_BO, differing from the other two only in the
        /// endpoint it posts to; like them it is synchronous and returns the default Result_BO on
        /// any failure.
        /// </summary>
        public BO.Result_BO Set_Lt_User_UserWise_Permission(BO.LT_User_Location_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(mem, bo);
                byte[] result = webclient.UploadData(_web_api + "Set_Lt_User_UserWise_Permission", "POST", mem.ToArray());
                MemoryStream stream1 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream1) as BO.Result_BO;
            }
            catch
            {
            }
            return ret_obj;
        }
        /// <summary>
        /// Asynchronous query for the current location entries of the user described by bo. The
        /// await sits inside the using block, so the WebClient is disposed only after the response
        /// has arrived or the request has failed.
        /// </summary>
        public async Task<List<BO.LT_User_Location_Info_BO>> Get_Lt_User_Location_Info_Current(BO.LT_User_BO bo)
        {
            // An empty list is the fallback when the request or parsing fails, so callers see no
            // entries rather than an error.
            List<BO.LT_User_Location_Info_BO> ret_obj = new List<BO.LT_User_Location_Info_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                    ser.WriteObject(mem, bo);
                    // Exceptions from the awaited task, such as WebException for a non-success
                    // status, are rethrown at this await and caught by the empty catch below.
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_User_Location_Info_Current", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    // The reply is expected to be a JSON array; any other shape makes ReadObject
                    // throw, and the empty list from above is returned.
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Location_Info_BO>));
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_User_Location_Info_BO>;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Synchronous history lookup for a single user. It posts the same LT_User_BO as the
        /// current-location call but reads LT_User_Location_Basic_BO rows rather than
        /// LT_User_Location_Info_BO.
        /// </summary>
        public List<BO.LT_User_Location_Basic_BO> Get_Lt_User_Location_History_Single(BO.LT_User_BO bo)
        {
            List<BO.LT_User_Location_Basic_BO> ret_obj = new List<BO.LT_User_Location_Basic_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                    ser.WriteObject(mem, bo);
                    byte[] result = webclient.UploadData(_web_api + "Get_Lt_User_Location_History_Single", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    // If the server sends an object instead of an array, deserialization throws
                    // and the method falls back to the empty list created at the start.
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Location_Basic_BO>));
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_User_Location_Basic_BO>;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Attendance query driven by the criteria in LT_Report_BO. The reply is read as a JSON
        /// array of LT_User_Attendance_BO and blocks the caller until it arrives.
        /// </summary>
        public List<BO.LT_User_Attendance_BO> Get_Lt_User_Attendance_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_User_Attendance_BO> ret_obj = new List<BO.LT_User_Attendance_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    ser.WriteObject(mem, bo);
                    // The LT_Report_BO filter goes to the server exactly as serialized; nothing on
                    // this side checks its fields before sending.
                    byte[] result = webclient.UploadData(_web_api + "Get_Lt_User_Attendance_Info", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Attendance_BO>));
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_User_Attendance_BO>;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Returns GPS records from the Location_Service_OFF endpoint using the same LT_Report_BO
        /// filter; this is the list-shaped counterpart of Get_Lt_Location_Service_OFF_Report.
        /// </summary>
        public List<BO.LT_GPS_Info_BO> Get_Lt_Location_Service_OFF_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_GPS_Info_BO> ret_obj = new List<BO.LT_GPS_Info_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    ser.WriteObject(mem, bo);
                    byte[] result = webclient.UploadData(_web_api + "Get_Lt_Location_Service_OFF_Info", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    // The rows are typed as LT_GPS_Info_BO, unlike the other location queries
                    // here, so the server's JSON member names must match that contract.
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_GPS_Info_BO>));
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_GPS_Info_BO>;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Report variant of the location-service-off query: the server returns a single Report_BO
        /// instead of a list of records.
        /// </summary>
        public BO.Report_BO Get_Lt_Location_Service_OFF_Report(BO.LT_Report_BO bo)
        {
            // A default Report_BO is returned on any failure, so a failed call yields the same
            // value as a freshly constructed report.
            BO.Report_BO rep = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                ser.WriteObject(mem, bo);
                byte[] result = webclient.UploadData(_web_api + "Get_Lt_Location_Service_OFF_Report", "POST", mem.ToArray());
                MemoryStream stream1 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                // A type mismatch or a JSON null reply leaves rep null, replacing the default
                // assigned above.
                rep = ser.ReadObject(stream1) as BO.Report_BO;
            }
            catch
            {
            }
            return rep;
        }
        /// <summary>
        /// Sends an FTP_Server_BO as the filter and receives a list of that same type, so one
        /// contract serves as both the request and the response row.
        /// </summary>
        public List<BO.FTP_Server_BO> Get_Lt_FTP_Server_Info(BO.FTP_Server_BO bo)
        {
            List<BO.FTP_Server_BO> source = new List<BO.FTP_Server_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.FTP_Server_BO));
                    ser.WriteObject(mem, bo);
                    // Synchronous call; the thread waits for the full reply before deserializing.
                    byte[] result = webclient.UploadData(_web_api + "Get_Lt_FTP_Server_Info", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(List<BO.FTP_Server_BO>));
                    // A successful but empty JSON array gives an empty list, the same value as the
                    // fallback used on failure.
                    source = ser.ReadObject(stream1) as List<BO.FTP_Server_BO>;
                }
                catch
                {

                }
            }
            return source;
        }
        /// <summary>
        /// Asynchronous user list filtered by the access settings in LT_User_Location_BO, the same
        /// type the permission setters send, so the server reads the caller's access from that
        /// object.
        /// </summary>
        public async Task<List<BO.LT_User_Basic_BO>> Get_LT_User_Info_List_BasedOnAccess(BO.LT_User_Location_BO bo)
        {
            // The empty list is returned when the request or deserialization throws.
            List<BO.LT_User_Basic_BO> ret_obj = new List<BO.LT_User_Basic_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(mem, bo);
                // Awaiting here frees the caller's thread. If the upload faults, the exception
                // surfaces at this await and is discarded below, leaving the empty list.
                byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Get_LT_User_Info_List_BasedOnAccess", "POST", mem.ToArray());
                MemoryStream stream1 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Basic_BO>));
                ret_obj = ser.ReadObject(stream1) as List<BO.LT_User_Basic_BO>;
            }
            catch
            {

            }
            return ret_obj;
        }
        #endregion
        #region Travelling
        /// <summary>
        /// One endpoint handles every change to a travel record. The client adds nothing beyond the
        /// serialized bo, so anything that selects the kind of change has to travel inside that
        /// object.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Travelling_Ins_Upd_Del(BO.LT_Travelling_BO bo)
        {
            // Default result returned when posting or parsing throws; the server's own Result_BO
            // replaces it only on a readable reply.
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Travelling_BO));
                    ser.WriteObject(mem, bo);
                    // The await inside the using keeps the WebClient alive until the upload task
                    // finishes, after which it is disposed.
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Travelling_Ins_Upd_Del", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                    ret_obj = ser.ReadObject(stream1) as BO.Result_BO;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Lists travel records matching the report criteria, awaiting the response instead of
        /// blocking; the reply is read as a JSON array of LT_Travelling_BO.
        /// </summary>
        public async Task<List<BO.LT_Travelling_BO>> Get_Lt_User_Travelling_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Travelling_BO> ret_obj = new List<BO.LT_Travelling_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    ser.WriteObject(mem, bo);
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_User_Travelling_Info", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_Travelling_BO>));
                    // The same LT_Travelling_BO type used to submit changes is used for the
                    // returned rows.
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_Travelling_BO>;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Synchronous Report_BO counterpart of the travel listing, posting the same LT_Report_BO
        /// filter to a different endpoint.
        /// </summary>
        public BO.Report_BO Get_Lt_Travelling_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO rep = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                ser.WriteObject(mem, bo);
                // Blocks until the report arrives; a failure leaves the default Report_BO created
                // above.
                byte[] result = webclient.UploadData(_web_api + "Get_Lt_Travelling_Report", "POST", mem.ToArray());
                MemoryStream stream1 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                rep = ser.ReadObject(stream1) as BO.Report_BO;
            }
            catch
            {
            }
            return rep;
        }
        #endregion
        #region Task Assign
        /// <summary>
        /// Posts a task assignment change. It shares LT_Task_BO and the Result_BO reply with the
        /// feedback and own-task setters, differing only in endpoint name.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Task_Assign_Ins_Upd_Del(BO.LT_Task_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Task_BO));
                    ser.WriteObject(mem, bo);
                    // The same request object shape goes to three different endpoints, so the URL
                    // alone decides whether the server treats it as an assignment, feedback or own
                    // task.
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Task_Assign_Ins_Upd_Del", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                    ret_obj = ser.ReadObject(stream1) as BO.Result_BO;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Asynchronously lists assigned tasks for the report criteria, returning LT_Task_BO rows,
        /// the type the assignment setter sends.
        /// </summary>
        public async Task<List<BO.LT_Task_BO>> Get_Lt_Task_Assigned_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Task_BO> ret_obj = new List<BO.LT_Task_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    ser.WriteObject(mem, bo);
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Task_Assigned_Info", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_Task_BO>));
                    // A JSON null or a mismatched reply makes the as cast produce null, which
                    // replaces the empty default list.
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_Task_BO>;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        #endregion
        #region Feedback
        /// <summary>
        /// Feedback changes are sent as a whole LT_Task_BO rather than a feedback-specific type,
        /// while the feedback query below returns LT_Task_Feedback_BO rows.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Task_Feedback_Ins_Upd_Del(BO.LT_Task_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Task_BO));
                    ser.WriteObject(mem, bo);
                    // As with the other setters, the server's Result_BO is the only success
                    // signal, because exceptions never reach the caller.
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Task_Feedback_Ins_Upd_Del", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                    ret_obj = ser.ReadObject(stream1) as BO.Result_BO;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Asynchronous feedback listing for the report criteria; the reply is read as a JSON array
        /// of LT_Task_Feedback_BO.
        /// </summary>
        public async Task<List<BO.LT_Task_Feedback_BO>> Get_Lt_Task_Feedback_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Task_Feedback_BO> ret_obj = new List<BO.LT_Task_Feedback_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    ser.WriteObject(mem, bo);
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Task_Feedback_Info", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_Task_Feedback_BO>));
                    // Any deserialization error is discarded, so a malformed reply looks the same
                    // as no feedback at all.
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_Task_Feedback_BO>;
                }
                catch
                {
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Sends the same filter as the feedback list but deserializes to LT_Task_View_BO, so this
        /// endpoint must answer with rows in that shape.
        /// </summary>
        public async Task<List<BO.LT_Task_View_BO>> Get_Lt_Task_Feedback_View_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Task_View_BO> ret_obj = new List<BO.LT_Task_View_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    ser.WriteObject(mem, bo);
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Task_Feedback_View_Info", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_Task_View_BO>));
                    // Rows whose JSON members do not match LT_Task_View_BO leave those fields at
                    // their defaults rather than failing.
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_Task_View_BO>;
                }
                catch
                {
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Synchronous report of task assignments built by the server from the LT_Report_BO
        /// criteria.
        /// </summary>
        public BO.Report_BO Get_Lt_Task_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO rep = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                ser.WriteObject(mem, bo);
                // Blocks until the reply arrives; any failure returns the default report.
                byte[] result = webclient.UploadData(_web_api + "Get_Lt_Task_Report", "POST", mem.ToArray());
                MemoryStream stream1 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                rep = ser.ReadObject(stream1) as BO.Report_BO;
            }
            catch
            {
            }
            return rep;
        }
        #endregion
        #region Task
        /// <summary>
        /// Synchronous report for own tasks, posting the same LT_Report_BO shape as the assignment
        /// report to its own endpoint.
        /// </summary>
        public BO.Report_BO Get_Lt_Task_Own_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO rep = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                ser.WriteObject(mem, bo);
                byte[] result = webclient.UploadData(_web_api + "Get_Lt_Task_Own_Report", "POST", mem.ToArray());
                MemoryStream stream1 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                // A null or mismatched reply makes rep null, replacing the default Report_BO.
                rep = ser.ReadObject(stream1) as BO.Report_BO;
            }
            catch
            {
            }
            return rep;
        }
        /// <summary>
        /// Posts a change to an own task. It uses the same LT_Task_BO and Result_BO pair as the
        /// assignment and feedback setters, so only the endpoint name separates them.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Task_Own_Ins_Upd_Del(BO.LT_Task_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Task_BO));
                    ser.WriteObject(mem, bo);
                    // The upload runs asynchronously; a faulted task rethrows here and the empty
                    // catch returns the default Result_BO.
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Task_Own_Ins_Upd_Del", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                    ret_obj = ser.ReadObject(stream1) as BO.Result_BO;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Asynchronously lists own tasks matching the report criteria, returning LT_Task_BO rows
        /// in the same shape the own-task setter sends.
        /// </summary>
        public async Task<List<BO.LT_Task_BO>> Get_Lt_Task_Own_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Task_BO> ret_obj = new List<BO.LT_Task_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream mem = new MemoryStream();
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    ser.WriteObject(mem, bo);
                    byte[] result = await webclient.UploadDataTaskAsync(_web_api + "Get_Lt_Task_Own_Info", "POST", mem.ToArray());
                    MemoryStream stream1 = new MemoryStream(result);
                    ser = new DataContractJsonSerializer(typeof(List<BO.LT_Task_BO>));
                    // The reply must be a JSON array of LT_Task_BO; otherwise the method falls
                    // back to the empty list, or to null after a mismatched cast.
                    ret_obj = ser.ReadObject(stream1) as List<BO.LT_Task_BO>;
                }
                catch
                {

                }
            }
            return ret_obj;
        }
        #endregion
    }
}
