/*
 * Holds supplier data as thirteen null-starting string properties, plus _amt starting as "0" and
 * _xml starting empty; _amt is text, so totals need parsing.
 */
namespace BO
{
    public class OR_Supplier_BO
    {
        public string _cc { set; get; }
        public string _sid { set; get; }
        public string _snm { set; get; }
        public string _add { set; get; }
        public string _mob { set; get; }
        public string _email { set; get; }
        public string _pnm { set; get; }
        public string _agdt { set; get; }
        public string _uid { set; get; }
        public string _eby { set; get; }
        public string _op { set; get; }
        public string _st { set; get; }
        public string _st_a { set; get; }
        public string _amt = "0";
        public string _xml = "";
    }
}
