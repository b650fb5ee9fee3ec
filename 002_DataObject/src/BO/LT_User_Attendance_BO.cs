/*
 * Carries attendance data in two styles: seven auto-properties that start null and eleven public
 * fields that start as empty strings.
 */
namespace BO
{
    public class LT_User_Attendance_BO
    {
        public string _i { set; get; }
        public string _o { set; get; }
        public string _dt { set; get; }
        public string _dnm { set; get; }
        public string _dur { set; get; }
        public string _ia { set; get; }
        public string _oa { set; get; }
        
        /// <summary>
        /// These fields, unlike the properties above, never start null and are not seen by code
        /// that enumerates only properties.
        /// </summary>
        public string _ref_in = "";      
        public string _ref_out = "";      
        public string _nm = "";      
        public string _dg = "";    
        public string _dp = "";      
        public string _ln = "";
        public string _uid = "";   
        public string _in_distance = "";      
        public string _out_distance = "";       
        public string _in_rmk = "";      
        public string _out_rmk = "";       
    }
}
