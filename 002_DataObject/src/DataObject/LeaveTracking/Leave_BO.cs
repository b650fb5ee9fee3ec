/*
 * Holds leave data as twenty public string fields, all starting empty.
 */
namespace BO
{
    public class Leave_BO
    {
        /// <summary>
        /// Being fields rather than properties, none of these members shows up to code that lists
        /// only properties.
        /// </summary>
        public string _ref = "";
        public string _uid = "";
        public string _suid = "";

        public string _name = "";
        public string _loc = "";
        public string _dpt = "";
        public string _dsg = "";

        public string _date = "";
        public string _entry_date = "";
        public string _date_str = "";
        public string _day = "";
        public string _status = "";

        public string _fr_date = "";
        public string _to_date = "";
        public string _reason = "";
        public string _xml_str = "";

        public string _cc = "";
        public string _op = "";        
        public string _mob = "";
       
        public string _app_by = "";
    }
}
