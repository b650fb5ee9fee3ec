/*
 * Holds company data as twenty-one string auto-properties, all starting null.
 */
namespace BO
{
    public class LT_Company_BO
    {
        public string _c_code { set; get; }
        public string _c_name { set; get; }
        public string _adress { set; get; }
        public string _user_name { set; get; }
        public string _user_pwd { set; get; }
        public string _name { set; get; }
        public string _business { set; get; }
        public string _email { set; get; }
        public string _mobile { set; get; }
        public string _country_code { set; get; }
        public string _country_name { set; get; }
        public string _device_id { set; get; }
        /// <summary>
        /// The three date values and _no_of_officer are strings, so comparing or counting with them
        /// needs parsing by the caller; a value that does not parse is not caught here.
        /// </summary>
        public string _first_date { set; get; }
        public string _reg_date { set; get; }
        public string _expiry_date { set; get; }
        public string _no_of_officer { set; get; }
        public string _default_officer { set; get; }

        public string _status { set; get; }
        public string _remark { set; get; }
        public string _module_id { set; get; }
        public string _option { set; get; }
    }
}
