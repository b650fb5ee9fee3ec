namespace ERP.SQL_Access_Class
{
    public class LT_User_Access_DBController
    {
        /* Report group of MyCommon_BLL.LT_Get_SalesOrder_Report_Info */
        public enum MyEnum_ReportInfo
        {
            _Collection_Report_Info = 3,
            _Collection_Forecast_VS_Collection_Report_Info = 8
        }
    }
}
