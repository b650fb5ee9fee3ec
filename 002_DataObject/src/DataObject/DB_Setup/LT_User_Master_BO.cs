/*
 * Declares location, report, designation and per-user location data classes.
 * LT_User_Location_Info_BO extends LT_User_Location_Basic_BO, adding user and name strings to the
 * inherited _add, _lat, _lng and other strings. LT_User_Location_BO and LT_Designation_BO inherit
 * DB_Access_BO and add code, name and status strings. LT_Report_BO gathers user, date-range and
 * report-output values with an int _option.
 */
namespace BO
{
    public class LT_User_Location_Basic_BO
    {
        public string _add { set; get; }
        public string _bat { set; get; }
        public string _lat { set; get; }
        public string _lng { set; get; }
        public string _spd { set; get; }
        public string _time { set; get; }
        public string _dtype { set; get; }
    }

    public class LT_Report_BO
    {
        public string _user_id { set; get; }
        public string _cc { set; get; }        
        public string _dept_code { set; get; }
        public string _loc_code { set; get; }
        /// <summary>
        /// _desig_code and _op1 are fields starting at "0", and _ref_no starts empty; the other
        /// report strings start null, so callers that pass them on must set them or handle null.
        /// </summary>
        public string _desig_code = "0";

        public string _sub_user_id { set; get; }

        public string _ref_no { set; get; } = "";
        public string _report_file_name { set; get; }
        public string _report_format { set; get; }

        public string _from_date { set; get; }
        public string _to_date { set; get; }

        public int _option { set; get; }
        public string _op1 = "0";
        public string _op2 { set; get; }
    }
    
    public class LT_User_Location_Info_BO : LT_User_Location_Basic_BO
    {
        public string _user_id { set; get; }

        public string _full_name { set; get; }
        public string _dept_name { set; get; }
        public string _loc_name { set; get; }
        public string _desig_name { set; get; }       
    }
    
    public class LT_User_Location_BO:DB_Access_BO
    {
        public string _dept_uni_code{ set; get; }

        public string _dept_name { set; get; }

        public string _code { set; get; }

        public string _name { set; get; }

        public string _uni_id { set; get; }

        public string _status { set; get; }

        public string _user_id { set; get; }

        /// <summary>
        /// _has_access is a bool property and starts false.
        /// </summary>
        public bool _has_access { set; get; }
    }

    public class LT_Designation_BO : DB_Access_BO
    {
        public string _code { set; get; }

        public string _name { set; get; }

        public string _uni_id { set; get; }

        public string _status { set; get; }

        public string _user_id { set; get; }
    }
}
