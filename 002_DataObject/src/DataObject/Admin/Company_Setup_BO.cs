/*
 * Four public string fields, each starting as an empty string rather than null.
 */
namespace BO
{
    public class Company_Setup_BO
    {
        public string _user_id = "";
        public string _c_code = "";
        public string _value = "";
        public string _option = "";
    }
}
