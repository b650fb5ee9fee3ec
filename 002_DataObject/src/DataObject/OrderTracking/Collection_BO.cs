/*
 * Declares a flat Collection_View_BO of empty-starting string fields and a Collection_BO that
 * inherits DB_Access_BO. Collection_BO keeps its amount as decimal, unlike the view's string _amt,
 * so moving a value between the two needs a conversion that fails on non-numeric text.
 */
namespace BO
{
    public class Collection_View_BO
    {
        public string _ref = "";
        public string _dt = "";
        public string _dtt = "";
        public string _loc = "";
        public string _nm = "";
        public string _pnm = "";
        public string _pay_for_nm = "";
        public string _amt = "";
        public string _rpt = "";
        public string _unm = "";
        public string _st = "";
    }
    public class Collection_BO : DB_Access_BO
    {
        public string _ref_no { set; get; }
        public string _date { set; get; }

        public string _l_id { set; get; }
        public string _l_nm { set; get; }

        public string _cm_id { set; get; }
        public string _cm_nm { set; get; }

        /// <summary>
        /// _amt starts at 0 and, being decimal, holds money without binary rounding.
        /// </summary>
        public decimal _amt { set; get; }
        public string _receipt { set; get; }
       

        public string _rmk { set; get; }

        public string _uid { set; get; }
        public string _unm { set; get; }

        public string _fr_date { set; get; }
        public string _to_date { set; get; }
        
        /// <summary>
        /// _rpt_format, _rpt_file_name, _c_type and _c_type_nm are fields without initializers, so
        /// they start null, unlike the empty-string customer fields.
        /// </summary>
        public string _rpt_format;
        public string _rpt_file_name;

        public string _cid = "";
        public string _cnm = "";
        public string _cadd = "";
        public string _cloc = "";
        public string _coll_for_id = "";
        public string _coll_for_nm = "";

        public string _cs_id = "";
        public string _cs_nm = "";

        public string _c_type;
        public string _c_type_nm;
    }
}
