/*
 * Declares dashboard data classes. LT_Dashboard_Detail_BO is a standalone row of empty-starting
 * strings and a bool that starts false. LT_Dashboard_All_BO and LT_Dashboard_Single_BO both
 * inherit LT_Basic_BO, so they also carry its null-starting properties such as _cc, _frd and _tod.
 * On top of these they add many counts and amounts stored as empty-starting strings.
 */
namespace BO
{
    public class LT_Dashboard_Detail_BO
    {
        public string _id = "";
        public string _nm = "";
        public string _dp = "";
        public string _dg = "";
        public string _lo = "";
        public string _mo = "";
        
        public string _ad = "";
        public string _tm = "";

        public bool _ha = false;
    }

     public class LT_Dashboard_All_BO : LT_Basic_BO
    {
        /// <summary>
        /// Counts here are strings, so summing, say, _in_done and _in_pending requires parsing
        /// each, and an unset value is still empty text and will not parse as a number.
        /// </summary>
        public string _active = "";
        public string _delay_below = "";
        public string _delay_over = "";
        public string _not_found_today = "";

        public string _in_done = "";
        public string _in_pending = "";

        public string _out_done = "";
        public string _out_pending = "";

        public string _visit_done_emp = "";
        public string _visit_not_done_emp = "";

        public string _visit_number = "";

        public string _coll_num = "";
        public string _coll_amt = "";

        public string _no_of_bill = "";
        public string _bill_amt = "";

        public string _no_of_tra = "";
        public string _tra_amt = "";
        public string _tour = "";
        public string _not_tour = "";

        public string _mytask_done = "";
        public string _mytask_pending = "";

        public string _asstask_done = "";
        public string _asstask_pending = "";
    }

    public class LT_Dashboard_Single_BO: LT_Basic_BO
    {
        public string _last_add = "";
        public string _last_time = "";
        public string _gps_off = "";

        public string _total_loc = "";

        public string _att_in_time = "";
        public string _att_in_add = "";

        public string _att_out_time = "";
        public string _att_out_add = "";

        public string _no_of_visit = "";
        public string _coll_amt = "";

        public string _no_of_bill = "";
        public string _bill_amt = "";

        public string _no_of_tra = "";
        public string _tour = "";
        public string _tra_amt = "";

        public string _mytask_done = "";
        public string _mytask_pending = "";

        public string _asstask_done = "";
        public string _asstask_pending = "";

        /// <summary>
        /// The in, out and location coordinates are text too, kept as separate lat and lng fields.
        /// </summary>
        public string _lat_in = "";
        public string _lng_in = "";
        public string _lat_out = "";
        public string _lng_out = "";

        public string _lat_loc = "";
        public string _lng_loc = "";

        /// <summary>
        /// _title is a plain field, as are all members these two classes add, so only the inherited
        /// LT_Basic_BO members are properties.
        /// </summary>
        public string _title= "";
    }

    
}
