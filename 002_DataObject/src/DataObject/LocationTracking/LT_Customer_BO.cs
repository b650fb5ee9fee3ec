/*
 * Extends LT_Location_BO with customer strings, mostly null-starting properties, while a few ids
 * and fields carry defaults so a new record already has them set.
 */
namespace BO
{
    public class LT_Customer_BO:LT_Location_BO
    {
        public string _cc { set; get; }
        public string _cid { set; get; }

        public string _cnm { set; get; }
        public string _cad { set; get; }
        public string _cem { set; get; }
        public string _cmo { set; get; }

        /// <summary>
        /// _oid, _lid and _ctype default to "1", and _st and _dist to "0". Their name fields _onm,
        /// _lnm and _ctype_nm start empty, so this class does not keep ids and names in step.
        /// </summary>
        public string _oid { set; get; } = "1";
        public string _onm = "";

        public string _lid { set; get; } = "1";
        public string _lnm = "";

        public string _pnm { set; get; }
        public string _pdg { set; get; }
        public string _pem { set; get; }
        public string _pmo { set; get; }

        public string _rem { set; get; }
        public string _lat { set; get; }
        public string _lng { set; get; }
        public string _uid { set; get; }
        public string _eby { set; get; }
        public string _op { set; get; }
        public string _st_a { set; get; }
        public string _ref { set; get; }

        public string _st = "0";
        public string _ctype { set; get; } = "1";
        public string _ctype_nm = "";
        public string _dist = "0";
    }
}
