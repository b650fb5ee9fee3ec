/*
 * Extends LT_Customer_BO, so a visit also carries every customer member and default, then adds
 * visit strings that start null.
 */
namespace BO
{
    public class LT_Visit_BO:LT_Customer_BO
    {
        public string _vdt { set; get; }
        public string _desc { set; get; }
        public string _fed { set; get; }
        public string _add { set; get; }

        public string _fol { set; get; }
        public string _fdt { set; get; }

        public string _frd { set; get; }
        public string _tod { set; get; }
        public string _dept { set; get; }
        public string _loc { set; get; }
        public string _suid { set; get; }

        public string _vlat { set; get; }
        public string _vlng { set; get; }
        public string _endt { set; get; }

        /// <summary>
        /// _amt and _vtc start as "0" and "1", while _vtn and the three supervisor feedback fields
        /// start empty.
        /// </summary>
        public string _amt = "0";
        public string _vtc = "1";
        public string _vtn = "";

        public string _sup_feedback_msg = "";
        public string _sup_feeback_by = "";
        public string _sup_feedback_time = "";
    }
}
