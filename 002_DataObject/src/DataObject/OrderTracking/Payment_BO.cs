/*
 * Carries a payment and its outcome: input strings, an int _op starting at 0, and result fields
 * _res_status and _res_message starting false and empty.
 */
namespace BO
{
    public class Payment_BO
    {
        public string _ref_no { set; get; }
        public string _date { set; get; }

        public string _sid { set; get; }
        public string _snm { set; get; }

        public string _mod_id { set; get; }
        public string _mod_nm { set; get; }

        /// <summary>
        /// _amt is a string field starting empty, unlike the decimal amount in Collection_BO, so
        /// numeric use needs parsing.
        /// </summary>
        public string _amt = "";
        
        public string _rmk { set; get; }

        public string _uid{ set; get; }
        public string _unm{ set; get; }

        public string _fr_date { set; get; }
        public string _to_date { set; get; }

        public int _op { set; get; }
        public string _op1 = "0";

        public bool _res_status = false;
        public string _res_message = "";
        public string _cc = "0";
        public string _entry_by = "0";

        public string _add = "";
        public string _mob = "";
        
        public string _rpt_format = "";
    }
}
