/*
 * Eight public string fields, each initialized to an empty string, so none starts null.
 */
namespace BO
{
    public class LT_Support_BO
    {
        public string _uid = "";
        public string _rfn = "";
        public string _sd = "";
        public string _fd = "";
        public string _sm = "";
        public string _fm = "";
        public string _cc = "";
        public string _op = "";
    }
}
