/*
 * Each method sends a request object to the web API and returns the parsed reply. The object is
 * serialized to JSON with DataContractJsonSerializer, POSTed to _web_api followed by the method's
 * own name, and the response bytes are read back as the return type. The three Report methods and
 * Set_Supplier_Purchase first copy _cc from _me into the request and block on UploadData.
 * Get_Supplier_Purchase and the theme methods send the request as given and await
 * UploadDataTaskAsync. Any exception leaves the freshly created empty object or list as the
 * result.
 */
namespace ERP
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Runtime.Serialization.Json;
	using System.Text;
	using System.Threading.Tasks;
	using BO;

	public partial class LT_WebService_Access
	{
		/// <summary>
		/// On any failure in the request or the parsing, callers get a new empty Report_BO rather
		/// than null.
		/// </summary>
		public Report_BO Report_Get_Opening_Stock(Purchase_BO bo)
		{
			Report_BO _result = new Report_BO();
			try
			{
				// Overwrites whatever _cc the caller set, so the caller's bo is changed by this
				// call.
				bo._cc = _me._cc;
				WebClient _client = new WebClient();
				_client.Headers["Content-type"] = "application/json";
				// Encoding affects WebClient's string methods; the body here is the raw byte array
				// from the serializer, which writes UTF-8.
				_client.Encoding = Encoding.UTF8;

				MemoryStream _request = new MemoryStream();
				new DataContractJsonSerializer(typeof(Purchase_BO)).WriteObject(_request, bo);

				// The endpoint name is appended to _web_api as is, so _web_api must already end
				// with whatever separator the name needs.
				Stream _response = new MemoryStream(_client.UploadData(_web_api + "Report_Get_Opening_Stock", "POST", _request.ToArray()));
				// A reply whose JSON does not fit Report_BO makes ReadObject throw, leaving the
				// empty default as the result.
				_result = new DataContractJsonSerializer(typeof(Report_BO)).ReadObject(_response) as Report_BO;
			}
			catch (Exception ex)
			{

			}
			return _result;
		}

		public Report_BO Report_Get_Stock(Purchase_BO bo)
		{
			Report_BO _result = new Report_BO();
			try
			{
				bo._cc = _me._cc;
				WebClient _client = new WebClient();
				_client.Headers["Content-type"] = "application/json";
				_client.Encoding = Encoding.UTF8;

				MemoryStream _request = new MemoryStream();
				new DataContractJsonSerializer(typeof(Purchase_BO)).WriteObject(_request, bo);

				Stream _response = new MemoryStream(_client.UploadData(_web_api + "Report_Get_Stock", "POST", _request.ToArray()));
				_result = new DataContractJsonSerializer(typeof(Report_BO)).ReadObject(_response) as Report_BO;
			}
			catch (Exception ex)
			{

			}
			return _result;
		}

		public Report_BO Report_Get_Supplier_Purchase(Purchase_BO bo)
		{
			Report_BO _result = new Report_BO();
			try
			{
				bo._cc = _me._cc;
				WebClient _client = new WebClient();
				_client.Headers["Content-type"] = "application/json";
				_client.Encoding = Encoding.UTF8;

				MemoryStream _request = new MemoryStream();
				new DataContractJsonSerializer(typeof(Purchase_BO)).WriteObject(_request, bo);

				Stream _response = new MemoryStream(_client.UploadData(_web_api + "Report_Get_Supplier_Purchase", "POST", _request.ToArray()));
				_result = new DataContractJsonSerializer(typeof(Report_BO)).ReadObject(_response) as Report_BO;
			}
			catch (Exception ex)
			{

			}
			return _result;
		}

		public Result_BO Set_Supplier_Purchase(Purchase_BO bo)
		{
			Result_BO _result = new Result_BO();
			try
			{
				bo._cc = _me._cc;
				WebClient _client = new WebClient();
				_client.Headers["Content-type"] = "application/json";
				_client.Encoding = Encoding.UTF8;

				MemoryStream _request = new MemoryStream();
				new DataContractJsonSerializer(typeof(Purchase_BO)).WriteObject(_request, bo);

				Stream _response = new MemoryStream(_client.UploadData(_web_api + "Set_Supplier_Purchase", "POST", _request.ToArray()));
				_result = new DataContractJsonSerializer(typeof(Result_BO)).ReadObject(_response) as Result_BO;
			}
			catch (Exception ex)
			{

			}
			return _result;
		}

		/// <summary>
		/// Sends bo with whatever _cc the caller set; on failure the empty list is returned.
		/// </summary>
		public async Task<List<Purchase_BO>> Get_Supplier_Purchase(Purchase_BO bo)
		{
			List<Purchase_BO> ret_obj = new List<Purchase_BO>();
			try
			{
				WebClient _client = new WebClient();
				_client.Headers["Content-type"] = "application/json";
				_client.Encoding = Encoding.UTF8;

				MemoryStream _request = new MemoryStream();
				DataContractJsonSerializer _serializer = new DataContractJsonSerializer(typeof(Purchase_BO));
				_serializer.WriteObject(_request, bo);

				// Awaiting the upload frees the calling thread while the request is in flight; the
				// reply is parsed as a JSON array of Purchase_BO.
				Stream _response = new MemoryStream(await _client.UploadDataTaskAsync(_web_api + "Get_Supplier_Purchase", "POST", _request.ToArray()));
				_serializer = new DataContractJsonSerializer(typeof(List<Purchase_BO>));
				ret_obj = _serializer.ReadObject(_response) as List<Purchase_BO>;
			}
			catch (Exception ex)
			{

			}
			return ret_obj;
		}

		public async Task<Result_BO> Set_Theme_Information(Theme_BO bo)
		{
			Result_BO ret_obj = new Result_BO();
			WebClient webclient = new WebClient();
			try
			{
				webclient.Headers["Content-type"] = "application/json";
				webclient.Encoding = Encoding.UTF8;

				MemoryStream _request = new MemoryStream();
				DataContractJsonSerializer _serializer = new DataContractJsonSerializer(typeof(Theme_BO));
				_serializer.WriteObject(_request, bo);

				Stream _response = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Set_Theme_Information", "POST", _request.ToArray()));
				_serializer = new DataContractJsonSerializer(typeof(Result_BO));
				ret_obj = _serializer.ReadObject(_response) as Result_BO;
			}
			catch (Exception ex)
			{

			}
			finally
			{
				// Runs on success and on failure, releasing the client once the reply has been
				// read or the error caught.
				webclient.Dispose();
			}
			return ret_obj;
		}

		public async Task<List<Theme_BO>> Get_Theme_Information(Theme_BO bo)
		{
			List<Theme_BO> ret_obj = new List<Theme_BO>();
			WebClient webclient = new WebClient();
			try
			{
				webclient.Headers["Content-type"] = "application/json";
				webclient.Encoding = Encoding.UTF8;

				MemoryStream _request = new MemoryStream();
				DataContractJsonSerializer _serializer = new DataContractJsonSerializer(typeof(Theme_BO));
				_serializer.WriteObject(_request, bo);

				Stream _response = new MemoryStream(await webclient.UploadDataTaskAsync(_web_api + "Get_Theme_Information", "POST", _request.ToArray()));
				_serializer = new DataContractJsonSerializer(typeof(List<Theme_BO>));
				ret_obj = _serializer.ReadObject(_response) as List<Theme_BO>;
			}
			catch (Exception ex)
			{

			}
			finally
			{
				webclient.Dispose();
			}
			return ret_obj;
		}
	}
}
