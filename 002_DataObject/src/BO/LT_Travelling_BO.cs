/*
 * Groups eleven public string fields, each initialized to an empty string, so a fresh instance
 * holds no nulls, and code that reflects only over properties finds none of them.
 */
namespace BO
{
    public class LT_Travelling_BO
    {
        public string _uid = "";

        public string _uni_id = "";

        public string _dt = "";

        public string _add = "";

        public string _pur = "";

        public string _tns = "";

        public string _amt = "";

        public string _mob = "";

        public string _email = "";

        public string _eby = "";

        public string _op = "";
    }
}
