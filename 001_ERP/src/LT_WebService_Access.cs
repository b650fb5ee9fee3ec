/*
 * Wraps a JSON web service for the app. Each public method takes or builds a request object and
 * serializes it with DataContractJsonSerializer. It POSTs the bytes to the service base URL with
 * an endpoint name appended, then deserializes the reply into the type that method returns. The
 * signed-in user's record, read from the local database when an instance is built, supplies the
 * company code and user id to the methods that fill in their own requests. Every method catches
 * all exceptions and hands back the default value it set up first, so to a caller a failed call
 * looks like an empty result.
 */
using Android.App;
using Android.Content;
using Android;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ERP;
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
        /// <summary>
        /// The current user's record. The initializer gives it a value before the constructor runs,
        /// so if the database read throws, the request builders below send whatever a new
        /// LT_User_Access_BO holds. If the read returns null instead, every method that reads _me
        /// throws inside its own try and returns its empty list.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        /// <summary>
        /// Read once, when the instance is created, so a later change to the static URL is not seen
        /// by this instance. Endpoint names are appended with plain string concatenation and no
        /// separator, so the stored value must already end where a name can follow directly.
        /// </summary>
        private string _web_api = MyStatic_Class._WebService_URL;
      
        public LT_WebService_Access()
        {
            try
            {
                // Loads the locally stored user row for the methods that stamp company code and
                // user id onto their requests. Any exception is swallowed, so constructing this
                // class never fails because of the local database.
                _me = new DataBase().LT_User_Own_Info_Select();
            }
            catch (Exception) { }

        }

        #region "Company Setup"
        /// <summary>
        /// Posts a company setup object and returns the service's Result_BO. This is the async form
        /// of the pattern every call here uses: serialize the request, upload it, then deserialize
        /// the reply with a second serializer. If the network, the service or the parsing fails,
        /// the caller gets the empty Result_BO created on the first line, not an exception.
        /// </summary>
        public async Task<BO.Result_BO> Set_Company_Setup(BO.Company_Setup_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            // Created outside the try so that the finally block can reach it and dispose it on
            // success or failure alike.
            WebClient webclient = new WebClient();
            try
            {
                // The header is set on this client only; a fresh WebClient is made for each call,
                // so no header carries over between requests.
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                // WriteObject fills this stream with the JSON of bo. ToArray copies every written
                // byte whatever the stream position is, so the stream never needs to be rewound
                // before upload.
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.Company_Setup_BO));
                ser.WriteObject(request, bo);
                // Awaits the POST without blocking the caller's thread. Wrapping the reply bytes
                // in a new MemoryStream starts it at position 0, so ReadObject reads from the
                // start.
                var strResultData = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_Company_Setup", "POST", request.ToArray()));
                // A DataContractJsonSerializer handles only the type it was constructed for, so
                // reading the reply needs a serializer for the response type.
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // The as cast yields null if the deserialized value is not a Result_BO. In that
                // case null, not the empty default, is what the caller receives.
                ret_obj = ser.ReadObject(strResultData) as BO.Result_BO;
            }
            catch (Exception) { }
            finally
            {
                // Runs whether the upload succeeded or threw, so the client is released on both
                // paths.
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }

        /// <summary>
        /// Same request and response type: the caller posts a Company_Setup_BO, presumably carrying
        /// the keys the service looks up, and receives the stored setup. On any failure the result
        /// is the blank Company_Setup_BO built here, so callers have to check its fields rather
        /// than test for null.
        /// </summary>
        public async Task<BO.Company_Setup_BO> Get_Company_Setup(BO.Company_Setup_BO bo)
        {
            BO.Company_Setup_BO ret_obj = new BO.Company_Setup_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.Company_Setup_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Company_Setup", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.Company_Setup_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.Company_Setup_BO;
            }
            catch (Exception) { }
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
        /// Posts an LT_Company_BO to the extension endpoint and returns the service's Result_BO. A
        /// failure anywhere returns the empty Result_BO from the first line.
        /// </summary>
        public async Task<BO.Result_BO> Set_Company_Extension(BO.LT_Company_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_Company_Extension", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.Result_BO;
            }
            catch (Exception) { }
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

        #region "Global Call"

        /// <summary>
        /// Synchronous list fetch. It builds its own request from the cached user rather than
        /// taking one from the caller, and returns an empty list if anything fails, including a
        /// missing or null _me.
        /// </summary>
        public List<BO.Master_BO> Get_LT_Department_Information()
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                BO.LT_User_Access_BO bo = new BO.LT_User_Access_BO();
                bo._uid = _me._uid;
                // The request field is assigned a string, so the company code is converted with
                // ToString. If _me._cc were null this would throw, and the catch would turn that
                // into an empty list.
                bo._cc = _me._cc.ToString();
                // The operation code 1 is sent as is. The service decides what it selects, so
                // changing it changes the server-side query.
                bo._op = 1;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                ser.WriteObject(request, bo);
                // UploadData blocks the calling thread until the whole reply has arrived or the
                // request fails.
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_LT_Department_Information", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.Master_BO>;

            }
            catch (Exception ex) { }
            return ret_obj;
        }

        /// <summary>
        /// Uses LT_User_Location_BO as the request, with operation code 2 and a department code of
        /// "0" fixed here. Only the company code and user id come from the cached user.
        /// </summary>
        public List<BO.Master_BO> Get_LT_Location_Information()
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                BO.LT_User_Location_BO bo = new BO.LT_User_Location_BO();
                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                bo._dept_uni_code = "0";
                bo._op = 2;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(request, bo);
                // The reply is expected to be a JSON array of Master_BO. Anything else fails in
                // ReadObject and is swallowed, leaving the empty list.
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_LT_Location_Information", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.Master_BO>;

            }
            catch (Exception ex) { }
            return ret_obj;
        }



        /// <summary>
        /// Designation lookup. Same shape as the location call, but it uses LT_Designation_BO with
        /// company code, user id and operation code 2, and no department field.
        /// </summary>
        public List<BO.Master_BO> Get_LT_Designation_Information()
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                BO.LT_Designation_BO bo = new BO.LT_Designation_BO();
                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                bo._op = 2;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_Designation_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_LT_Designation_Information", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.Master_BO>;

            }
            catch (Exception ex) { }
            return ret_obj;
        }

        

        /// <summary>
        /// The endpoint called is Get_LT_User_Info_BasedOnAccess, not a name that matches this
        /// method. The fixed operation code 4 and the "0" department and id values are what set
        /// this request apart on the service side.
        /// </summary>
        public List<BO.Master_BO> Get_LT_User_Info_BasedOnAccess_Active()
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                BO.LT_User_Location_BO bo = new BO.LT_User_Location_BO();
                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                bo._dept_uni_code = "0";
                bo._uni_id = "0";
                bo._op = 4;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(request, bo);
                // The endpoint string differs from the method name, so a search for the method
                // name will not find the service call.
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_LT_User_Info_BasedOnAccess", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.Master_BO>;

            }
            catch (Exception ex) { }
            return ret_obj;
        }

        #endregion


        #region "Lead"
        /// <summary>
        /// Sends only operation code 1 in a DB_Access_BO, with no company or user values. The
        /// result therefore does not depend on the cached user. A bare catch returns the empty list
        /// on any failure.
        /// </summary>
        public List<BO.Master_BO> LT_Get_Country_List()
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                BO.DB_Access_BO bo = new BO.DB_Access_BO();
                bo._op = 1;
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.DB_Access_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "LT_Get_Country_List", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.Master_BO>;

            }
            catch
            {}
            return ret_obj;
        }

        /// <summary>
        /// Async single-company fetch. The caller's LT_Company_BO is posted as the filter and the
        /// reply is read back as one LT_Company_BO. On failure a blank company object is returned.
        /// </summary>
        public async Task<BO.LT_Company_BO> Get_LT_Company_Select(BO.LT_Company_BO bo)
        {
            BO.LT_Company_BO ret_obj = new BO.LT_Company_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_LT_Company_Select", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.LT_Company_BO;
            }
            catch (Exception) { }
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
        /// Same request as the single select, but the reply is read as a JSON array. If the service
        /// answers with a single object, ReadObject throws and the empty list is returned.
        /// </summary>
        public async Task<List<BO.LT_Company_BO>> Get_LT_Company_Info_Select(BO.LT_Company_BO bo)
        {
            List<BO.LT_Company_BO> ret_obj = new List<BO.LT_Company_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_LT_Company_Info_Select", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Company_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.LT_Company_BO>;
            }
            catch (Exception) { }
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
        /// <summary>
        /// Bill types are fetched with the same bare operation-code-1 request as the country list,
        /// only to a different endpoint. The cached user is not consulted.
        /// </summary>
        public List<BO.Master_BO> Get_LT_Bill_Type_Select()
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                BO.DB_Access_BO bo = new BO.DB_Access_BO();
                bo._op = 1;
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.DB_Access_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_LT_Bill_Type_Select", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.Master_BO>;
            }
            catch (Exception ex) { }
            return ret_obj;
        }

       #region "Common"
        /// <summary>
        /// A general master-data fetch. The caller's Option is copied into _op, so one endpoint
        /// serves different lists. For example, Get_Master_All(3) sends _op 3 with the user's
        /// company code and id as _entry_by.
        /// </summary>
        public List<BO.Master_BO> Get_Master_All(int Option)
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
                BO.Master_BO bo = new BO.Master_BO();
                bo._c_code = _me._cc;
                bo._entry_by = _me._uid;
                // No range check is made on Option. An unknown value goes to the service
                // unchanged, and the service's reply or error decides the result.
                bo._op = Option;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.Master_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_Master_All", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.Master_BO>;

            }
            catch (Exception ex) { }
            return ret_obj;
        }

        /// <summary>
        /// Unlike Get_Master_All, the caller supplies the whole request, so company code, user and
        /// operation code must already be set on bo. _me is not read.
        /// </summary>
        public List<BO.Master_BO> Get_Master_All_New(BO.Master_BO bo)
        {
            List<BO.Master_BO> ret_obj = new List<BO.Master_BO>();
            try
            {
              
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.Master_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_Master_All_New", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.Master_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.Master_BO>;

            }
            catch (Exception ex) { }
            return ret_obj;
        }
        #endregion

       
       /// <summary>
       /// Posts a freshly constructed, unfilled Master_BO, so the tutorial list does not depend on
       /// the user. Because this method is async, its client is disposed in the finally block.
       /// </summary>
       public async Task<List<BO.App_Tutorial_BO>> Get_App_Tutorial()
        {
            List<BO.App_Tutorial_BO> ret_obj = new List<BO.App_Tutorial_BO>();
            WebClient webclient = new WebClient();
            try
            {
                BO.Master_BO bo = new BO.Master_BO();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.Master_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_App_Tutorial", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.App_Tutorial_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.App_Tutorial_BO>;

            }
            catch (Exception) { }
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
        /// Liveness probe. It issues a GET to the base URL plus "Test/1" and returns the response
        /// body text. If the request throws, the initial "0" is returned.
        /// </summary>
        public string Test_WebService_Alive()
        {
            string ret_val_str = "0";
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                // DownloadString decodes the reply with the UTF-8 Encoding set above. Any reply
                // text replaces "0", including an empty one.
                ret_val_str = webclient.DownloadString(_web_api + "Test/" + "1");
            }
            catch
            { }
            return ret_val_str;
        }

        /// <summary>
        /// Service information lookup scoped to the user's company through _c_code, with operation
        /// code 2 in a DB_Access_BO. The reply is an array of WebService_BO.
        /// </summary>
        public List<BO.WebService_BO> Get_WebService_Information()
        {
            List<BO.WebService_BO> ret_obj = new List<BO.WebService_BO>();
            try
            {
                BO.DB_Access_BO bo = new BO.DB_Access_BO();
                bo._c_code = _me._cc;
                bo._op = 2;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.DB_Access_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_WebService_Information", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.WebService_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.WebService_BO>;

            }
            catch
            {}
            return ret_obj;
        }

        /// <summary>
        /// Posts the caller's Common_BO and reads a single User_Access_BO back. On any failure it
        /// returns a default User_Access_BO, so callers deciding whether the user is valid have to
        /// look at that object's fields.
        /// </summary>
        public BO.User_Access_BO Get_Valid_User(BO.Common_BO bo)
        {
            BO.User_Access_BO ret_obj = new BO.User_Access_BO();
           
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.Common_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_Valid_User", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.User_Access_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.User_Access_BO;
            }
            catch (Exception ex) { }
            return ret_obj;
        }


        /// <summary>
        /// Login check. The caller's LT_User_Access_BO is posted and the reply is read into the
        /// same type. The cached _me is not used, so this call works before any user row exists
        /// locally.
        /// </summary>
        public BO.LT_User_Access_BO Get_LT_Valid_User_Login(BO.LT_User_Access_BO bo)
        {
            BO.LT_User_Access_BO ret_obj = new BO.LT_User_Access_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_LT_Valid_User_Login", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.LT_User_Access_BO;
            }
            catch (Exception ex) { }
            return ret_obj;
        }


        /// <summary>
        /// Same request and response type as the login check, but sent to the Get_LT_Valid_User
        /// endpoint. Which one a caller picks decides which server-side check runs.
        /// </summary>
        public BO.LT_User_Access_BO Get_LT_Valid_User(BO.LT_User_Access_BO bo)
        {
            BO.LT_User_Access_BO ret_obj = new BO.LT_User_Access_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_LT_Valid_User", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.LT_User_Access_BO;
            }
            catch (Exception ex) { }
            return ret_obj;
        }

        //Backend
        public BO.LT_User_Access_BO Get_LT_Valid_User_Backend(BO.LT_User_Access_BO bo)
        {
            // Third variant of the user check, sent to the Backend endpoint. Like the other two,
            // it returns a blank LT_User_Access_BO rather than null when the call throws.
            BO.LT_User_Access_BO ret_obj = new BO.LT_User_Access_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_LT_Valid_User_Backend", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.LT_User_Access_BO;
            }
            catch (Exception ex) { }
            return ret_obj;
        }

        /// <summary>
        /// Returns the access rows for the Common_BO the caller passes in. A bare catch turns any
        /// failure into an empty list.
        /// </summary>
        public List<BO.User_Access_BO> Get_User_Access_Information(BO.Common_BO bo)
        {
            List<BO.User_Access_BO> ret_obj = new List<BO.User_Access_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.Common_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Get_User_Access_Information", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(List<BO.User_Access_BO>));
                ret_obj = ser.ReadObject(strResultData) as List<BO.User_Access_BO>;

            }
            catch
            { }
            return ret_obj;
        }

        /// <summary>
        /// Sends the caller's LT_User_Access_BO, with whatever password fields it holds, to
        /// Set_User_Password and returns the service's Result_BO. On failure the empty Result_BO is
        /// returned.
        /// </summary>
        public BO.Result_BO Set_User_Password(BO.LT_User_Access_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(webclient.UploadData(_web_api + "Set_User_Password", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.Result_BO;
            }
            catch
            { }
            return ret_obj;
        }


        /// <summary>
        /// Async GET helper that takes a full URI rather than an endpoint name, so _web_api is not
        /// prefixed. An invalid URI or a failed request leaves the initial empty string as the
        /// result.
        /// </summary>
        private async Task<string> FnHttpRequest(string strUri)
        {
            WebClient webclient = new WebClient();
            string strResultData = "";
            try
            {
                strResultData = await webclient.DownloadStringTaskAsync(new Uri(strUri));
            }
            catch (Exception) { }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return strResultData;
        }

        /// <summary>
        /// Async post of a GPS info object to the location-service-off endpoint. It returns the
        /// Result_BO from the service, or the empty one if anything fails, and disposes the client
        /// in finally as the other async calls do.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Location_Service_OFF_Ins(BO.LT_GPS_Info_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var request = new MemoryStream();
                var ser = new DataContractJsonSerializer(typeof(BO.LT_GPS_Info_BO));
                ser.WriteObject(request, bo);
                var strResultData = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Location_Service_OFF_Ins", "POST", request.ToArray()));
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(strResultData) as BO.Result_BO;
            }
            catch (Exception) { }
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
    }
}
