/*
 * Holds vehicle data as null-starting string properties, an image byte array field, and six string
 * fields that start empty.
 */
namespace BO
{
    public class LT_Vehicle_BO
    {
        public string _cc { set; get; }
        public string _ref { set; get; }
        public string _ref_s { set; get; }
        public string _ref_e { set; get; }

        public string _bdt { set; get; }
        public string _bst { set; get; }
        public string _bend { set; get; }

        public string _dist { set; get; }
        public string _frd { set; get; }
        public string _tod { set; get; }
        public string _dept { set; get; }
        public string _loc { set; get; }
        public string _suid { set; get; }
        public string _uid { set; get; }
        public string _eby { set; get; }
        public string _op { set; get; }
        public string _type { set; get; }        
        /// <summary>
        /// _img_byte starts null, so readers must check it before taking its length.
        /// </summary>
        public byte[] _img_byte = null;

        /// <summary>
        /// These six fields start empty, unlike the properties above, so a missing value shows as
        /// empty text here but null there.
        /// </summary>
        public string _nm = "";
        public string _dg = "";
        public string _dp = "";
        public string _ln = "";

        public string _st_dt = "";                        
        public string _end_dt = "";
    }
}
