using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using BO;
using FFImageLoading;
using FFImageLoading.Views;

namespace ERP
{
    public class MyCommon_BLL
    {
        #region Dialog
        public ProgressDialog Get_ProgressDialog(Context _context, string _message)
        {
            ProgressDialog prodialog = new ProgressDialog(_context);
            try
            {
                prodialog.Indeterminate = true;
                prodialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                prodialog.SetMessage(_message);
                prodialog.SetCancelable(false);
            }
            catch (Exception ex)
            {

            }
            return prodialog;
        }
        #endregion

        #region Internet
        public bool isInternetAviable()
        {
            return isInternetAviable(Application.Context);
        }
        public bool isInternetAviable(Context _context)
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)_context.GetSystemService(Context.ConnectivityService);
                NetworkInfo networkInfo = connectivityManager.ActiveNetworkInfo;
                return networkInfo != null && networkInfo.IsConnected;
            }
            catch (Exception ex)
            {

            }
            return false;
        }
        public bool Is_URL_Exists(string _url)
        {
            return URLExists(_url);
        }
        public bool URLExists(string url)
        {
            bool result = true;

            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = 1200; // miliseconds
                webRequest.Method = "HEAD";
                webRequest.GetResponse();
            }
            catch
            {
                result = false;
            }

            return result;
        }
        #endregion

        #region Convert Value
        public decimal Convert_Decimal_Value(string _value)
        {
            decimal _val = 0;
            try
            {
                _val = Convert.ToDecimal(_value);
            }
            catch (Exception ex)
            {
                _val = 0;
            }
            return _val;
        }
        public int Convert_Integer_Value(string _value)
        {
            int _val = 0;
            try
            {
                _val = Convert.ToInt32(_value);
            }
            catch (Exception ex)
            {
                _val = 0;
            }
            return _val;
        }
        public double Convert_Double_Value(string _value)
        {
            double _val = 0;
            try
            {
                _val = Convert.ToDouble(_value);
            }
            catch (Exception ex)
            {
                _val = 0;
            }
            return _val;
        }
        public bool Convert_Bool_Value(string _value)
        {
            try
            {
                return Convert.ToBoolean(_value);
            }
            catch (Exception ex)
            {

            }
            try
            {
                return Convert.ToInt32(_value) > 0; // 1 for true, 0 for false
            }
            catch (Exception ex)
            {

            }
            return false;
        }
        #endregion

        #region Image URL
        public void Set_Login_User_Image(ImageView img_view)
        {
            try
            {
                LT_User_Access_BO _me = new DataBase().LT_User_Own_Info_Select();
                ImageService.Instance.LoadUrl(Get_User_Image_URL(_me)).Into(img_view);
            }
            catch (Exception ex)
            {

            }
        }
        public void Set_User_Image_ImageViewAsync(string _user_id, ImageViewAsync img_view)
        {
            try
            {
                ImageService.Instance.LoadUrl(Get_User_Image_URL_Using_UserId(_user_id)).Into(img_view);
            }
            catch (Exception ex)
            {

            }
        }
        public string Get_User_Image_URL(LT_User_Access_BO _me)
        {
            return Get_User_Image_URL_UserId(_me._uid, _me._cc);
        }
        public string Get_User_Image_URL_UserId(string _user_id, string _c_code)
        {
            return MyStatic_Class._UserImage_URL + "user/" + _c_code + "_" + _user_id + ".jpg";
        }
        public string Get_User_Image_URL_Using_UserId(string _user_id)
        {
            LT_User_Access_BO _me = new DataBase().LT_User_Own_Info_Select();
            return Get_User_Image_URL_UserId(_user_id, _me._cc);
        }
        public string Get_User_Image_FTP(string _user_id, string _c_code)
        {
            return MyStatic_Class._UserImage_FTP + "user/" + _c_code + "_" + _user_id + ".jpg";
        }
        public string Get_logo_Image_URL(string _c_code)
        {
            return MyStatic_Class._UserImage_URL + "logo/" + _c_code + ".jpg";
        }
        public string Get_Product_Image_URL(string _c_code, string _product_id)
        {
            return MyStatic_Class._UserImage_URL + "product/" + _c_code + "_" + _product_id + ".jpg";
        }
        public string Get_Vehicle_Image_URL(string _ref)
        {
            return MyStatic_Class._UserImage_URL + "vehicle/" + _ref + ".jpg";
        }
        public string Get_Customer_Image_URL(string _ref)
        {
            return MyStatic_Class._UserImage_URL + "customer/" + _ref + ".jpg";
        }
        public string Get_Customer_Visit_Image_URL(string _ref)
        {
            return MyStatic_Class._UserImage_URL + "visit/" + _ref + ".jpg";
        }
        public string Get_Bill_Image_URL(string _ref)
        {
            return MyStatic_Class._UserImage_URL + "bill/" + _ref + ".jpg";
        }
        public string Get_Attendance_Image_URL(string _ref)
        {
            return MyStatic_Class._UserImage_URL + "attendance/" + _ref + ".jpg";
        }
        public byte[] ResizeImageAndroid(Bitmap originalImage, float width, float height)
        {
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);
            using (MemoryStream ms = new MemoryStream())
            {
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                return ms.ToArray();
            }
        }
        #endregion

        #region Master List
        public List<Master_BO> Master_Object_With_All(List<Master_BO> _list)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input._Code = "0";
                _input._Name = "All";
                lst.Add(_input);

                if (_list != null)
                {
                    lst.AddRange(_list);
                }
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        public List<Master_BO> LT_Get_Master_Type(string _master_type, List<Master_BO> _list)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = _list.Where(x => x._Unique_ID == _master_type).ToList();
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        /* Location under department (_Parent_Code), "0" for all department */
        public List<Master_BO> LT_Get_Location(string _dept_code)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = new TempDatabase_Update().Get_Location_List();
                if (_dept_code != "0")
                {
                    lst = lst.Where(x => x._Parent_Code == _dept_code).ToList();
                }
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        /* Officer under department (_Parent_Code) and location (_Parent_Parent_Code), "0" for all */
        public List<Master_BO> LT_Get_User(string _dept_code, string _loc_code)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = new TempDatabase_Update().Get_Officer_List();
                if (_dept_code != "0")
                {
                    lst = lst.Where(x => x._Parent_Code == _dept_code).ToList();
                }
                if (_loc_code != "0")
                {
                    lst = lst.Where(x => x._Parent_Parent_Code == _loc_code).ToList();
                }
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        /* Active customer (_Status_Desc A) */
        public List<Master_BO> Get_Customer_Active(List<Master_BO> _list)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = _list.Where(x => x._Status_Desc == "A").ToList();
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        /* Active customer under sales location (_Parent_Code), "0" for all location */
        public List<Master_BO> Get_Customer_Under_Location_Active(string _loc_id)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = new TempDatabase_Update().Get_Customer_List_Active();
                if (_loc_id != "0")
                {
                    lst = lst.Where(x => x._Parent_Code == _loc_id).ToList();
                }
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        /* Product under product type (_Parent_Code), "0" for all type */
        public List<Master_BO> Get_Products(string _type_id)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = new TempDatabase_Update().Get_Product_List();
                if (_type_id != "0")
                {
                    lst = lst.Where(x => x._Parent_Code == _type_id).ToList();
                }
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        /* Active product (_st A) */
        public List<OR_Product_BO> Get_Active_Product(List<OR_Product_BO> _list)
        {
            List<OR_Product_BO> lst = new List<OR_Product_BO>();
            try
            {
                lst = _list.Where(x => x._st == "A").ToList();
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        #endregion

        #region Report
        /* Tracking report of a report group (_Parent_Code), _Name_One is the report file name */
        public List<Master_BO> LT_Get_Report_Info(string _report_group)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = new TempDatabase_Update().Get_Tracking_Report_List();
                lst = lst.Where(x => x._Parent_Code == _report_group).ToList();
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        /* Sales report of a report group (_Parent_Code), _Name_One is the report file name */
        public List<Master_BO> LT_Get_SalesOrder_Report_Info(int _report_group)
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                lst = new TempDatabase_Update().Get_SalesRepot_List();
                lst = lst.Where(x => x._Parent_Code == _report_group.ToString()).ToList();
            }
            catch (Exception ex)
            {

            }
            return lst;
        }
        /* report_format : 1 for PDF , 2 for XLS */
        public Result_BO Show_Report(byte[] bytes, string file_name, string report_format, Activity _activity)
        {
            Result_BO result_bo = new Result_BO();
            try
            {
                try // Runtime storage Permission
                {
                    if (ContextCompat.CheckSelfPermission(_activity, Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(_activity, new System.String[] { Manifest.Permission.WriteExternalStorage }, 1);
                        result_bo._Result = true;
                        return result_bo;
                    }
                }
                catch (Exception ee)
                {

                }

                result_bo = new ReportViewer().Show_Report(bytes, file_name, report_format);
            }
            catch (Exception ee)
            {
                result_bo._Result = false;
                result_bo._Message = ee.Message;
            }
            return result_bo;
        }
        #endregion

        #region XML
        /* <root><row><column>value</column>...</row>...</root>, no row gives MyStatic_Class.Default_Xml_String */
        public string Get_XmlString_From_DataTable(DataTable dt)
        {
            XElement _root = new XElement("root");
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    XElement _row = new XElement("row");
                    foreach (DataColumn dc in dt.Columns)
                    {
                        _row.Add(new XElement(dc.ColumnName, dr[dc] == DBNull.Value ? "" : dr[dc].ToString()));
                    }
                    _root.Add(_row);
                }
            }
            catch (Exception ex)
            {

            }
            return _root.ToString(SaveOptions.DisableFormatting);
        }
        #endregion

        #region Validation
        public bool IsValid_From_And_To_Date(DateTime _from_date, DateTime _to_date)
        {
            return _from_date.Date <= _to_date.Date;
        }
        public string Get_Valid_DateString(string _date)
        {
            try
            {
                return DateTime.Parse(_date).ToString(MyStatic_Class._Date_Format);
            }
            catch (Exception ex)
            {

            }
            return DateTime.Now.ToString(MyStatic_Class._Date_Format);
        }
        public bool IsTimeBetween(TimeSpan _time, TimeSpan _start, TimeSpan _end)
        {
            if (_start < _end)
            {
                return _start <= _time && _time <= _end;
            }
            // start and end time are on different days
            return !(_end < _time && _time < _start);
        }
        public bool my_IsValid_EmailAddress(string _email)
        {
            try
            {
                return Regex.IsMatch(_email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
            }
            catch (Exception ex)
            {

            }
            return false;
        }
        #endregion

        #region Map
        public List<Master_BO> LT_Get_MapType()
        {
            List<Master_BO> lst = new List<Master_BO>();
            try
            {
                Master_BO _input = new Master_BO();
                _input._Code = "1";
                _input._Name = "Normal";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "2";
                _input._Name = "Satellite";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "3";
                _input._Name = "Terrain";
                lst.Add(_input);

                _input = new Master_BO();
                _input._Code = "4";
                _input._Name = "Hybrid";
                lst.Add(_input);
            }
            catch
            {

            }
            return lst;
        }
        public int Get_MapType(string _code)
        {
            switch (_code)
            {
                case "2":
                    return GoogleMap.MapTypeSatellite;
                case "3":
                    return GoogleMap.MapTypeTerrain;
                case "4":
                    return GoogleMap.MapTypeHybrid;
                default:
                    return GoogleMap.MapTypeNormal;
            }
        }
        #endregion

        #region ListView
        /* Height of the list for all its rows, not more than the given height */
        public void setListViewHeightBasedOnChildren(ListView listView, int height)
        {
            try
            {
                IListAdapter listAdapter = listView.Adapter;
                if (listAdapter == null)
                {
                    return;
                }

                int totalHeight = 0;
                for (int i = 0; i < listAdapter.Count; i++)
                {
                    View listItem = listAdapter.GetView(i, null, listView);
                    listItem.Measure(0, 0);
                    totalHeight += listItem.MeasuredHeight;
                }

                ViewGroup.LayoutParams param = listView.LayoutParameters;
                param.Height = totalHeight + (listView.DividerHeight * (listAdapter.Count - 1));
                if (param.Height > height)
                {
                    param.Height = height;
                }
                listView.LayoutParameters = param;
                listView.RequestLayout();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
