/*
 * Declares an OR_Dashboard_Detail_BO row of empty-starting strings with a false _ha flag, and
 * OR_Dashboard_All_BO, which inherits the LT_Basic_BO properties and adds _od_ and _mon_ figures
 * as strings.
 */
namespace BO
{
    public class OR_Dashboard_Detail_BO
    {
        public string _id = "";
        public string _nm = "";
        public string _dg = "";
        public string _loc = "";
        public string _mob = "";
        public string _sal = "";
        public string _tar = "";
        public string _col = "";
        public string _per = "";
        public bool   _ha = false;
    }

     public class OR_Dashboard_All_BO : LT_Basic_BO
    {
        public string _od_sales = "";
        public string _od_coll = "";
        public string _od_order = "";
        public string _od_invoice = "";
        public string _od_deliver = "";
        public string _od_cancel = "";
        public string _od_coll_qty = "";
        public string _od_coll_verify_qty= "";
        public string _od_coll_decline = "";

        public string _mon_starget = "";
        public string _mon_sales = "";
        /// <summary>
        /// _mon_target_vs_sales and _mon_target_vs_coll are stored values, not computed from the
        /// target and actual fields beside them, so the class keeps no link between them.
        /// </summary>
        public string _mon_target_vs_sales = "";

        public string _mon_ctarget = "";
        public string _mon_coll = "";
        public string _mon_target_vs_coll = "";

        public string _title = "";
    }

    
}
