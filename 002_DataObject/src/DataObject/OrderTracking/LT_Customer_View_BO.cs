/*
 * Eleven string auto-properties, each initialized to an empty string, so a view object never
 * starts with null; coordinates and _cdist are text and must be parsed before any numeric use.
 */
namespace BO
{
    public class LT_Customer_View_BO
    {
        public string _cid { set; get; } = "";
        public string _cnm { set; get; } = "";
        public string _cad { set; get; } = "";
        public string _lat { set; get; } = "";
        public string _lng { set; get; } = "";

        public string _lnm { set; get; } = "";
        public string _unq_id { set; get; } = "";
        public string _ty_nm { set; get; } = "";
        public string _cdist { set; get; } = "";
        public string _off_nm { set; get; } = "";
        public string _ct_nm { set; get; } = "";
    }
}
