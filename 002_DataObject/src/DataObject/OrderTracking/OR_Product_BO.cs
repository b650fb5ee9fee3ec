/*
 * Describes a product line with decimal money values and string identifiers; each instance starts
 * with quantity 1, currency "USD" and _discount_id "1".
 */
namespace BO
{
    public class OR_Product_BO
    {
        public string _cc { set; get; }
        public string _pid { set; get; }
        public string _pnm { set; get; }
        public string _tid { set; get; }
        public string _tnm { set; get; }
        public string _uid { set; get; }
        public string _unm { set; get; }

        /// <summary>
        /// Decimal rates and amounts start at 0 and avoid binary floating rounding; _amt and
        /// _net_amt are plain properties, so nothing here derives them from _rate, _qty, _dis or
        /// _vat.
        /// </summary>
        public decimal _rate { set; get; }
        public decimal _cost_rate { set; get; }

        public string _curr_nm { set; get; } = "USD";
        public string _discount_id { set; get; } = "1";
        public string _discount_nm { set; get; } = "";
        public decimal _dis { set; get; }
        public decimal _bns { set; get; }

        public decimal _vat { set; get; }
        public decimal _qty = 1;
        public decimal _amt { set; get; }
        public decimal _net_amt { set; get; }
        public string _xml = "";
        public string _rlb { set; get; }

        public string _st { set; get; }
        public string _userid { set; get; }
        public int _op { set; get; }

        public byte[] _img_byte = null;
    }
}
