/*
 * Adds user, date-range, report and credential fields shared by request objects, extending the
 * database operation fields of DB_Access_BO.
 */
namespace BO
{
    public class Common_BO : DB_Access_BO
    {
        public string _xmlStr1 { get; set; }

        public string _xmlStr2 { get; set; }

        public string _User_Id = "";

        public string _User_Name = "";

        /// <summary>
        /// From and to dates are plain strings, so no date format is enforced here.
        /// </summary>
        public string _From_Date { get; set; }

        public string _To_Date { get; set; }

        /* 1 Production Order, 2 Payment OR, 3 GRN*/
        public int _F_Code = 0;

        public string _Module_Code = "";

        public string _Report_File_Name = "";

        public string _Report_Format = "1"; /* 1 for PDF , 2 for XLS , 3 for CSV */

        public string _Password = "";

        public string _User_EmpID = "";
    }
}
