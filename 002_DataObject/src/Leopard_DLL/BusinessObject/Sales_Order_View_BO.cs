/*
 * Compact sales order row with short-named fields; all default to empty strings except location
 * and warehouse ("0") and _itp ("1").
 */
namespace BO
{
    public class Sales_Order_View_BO
    {
        public string _sid = "";
        public string _odt = "";
        public string _idt = "";
        public string _ddt = "";
        public string _st = "";
        public string _oby = "";
        public string _cnm = "";
        public string _amt = "";
        public string _loc = "0";
        public string _wh = "0";
        public string _itp = "1";
    }
}
