/*
 * Declares three task data classes made only of public string members, plus one bool flag on
 * LT_Task_BO. LT_Task_View_BO and LT_Task_Feedback_BO use fields that start as empty strings, so
 * reading them before assignment never yields null.
 */
namespace BO
{
    public class LT_Task_View_BO
    {
        public string _td = "";
        public string _tm = "";
        public string _fm = "";
        public string _fd = "";
        public string _st = "";
    }

     public class LT_Task_Feedback_BO
    {
        public string _sid = "";
        public string _fm = "";
        public string _fd = "";
        public string _nm = "";
        public string _ln = "";
        public string _dtn = "";
        public string _dgn = "";
        public string _mob = "";
    }

    public class LT_Task_BO
    {
        /// <summary>
        /// _tb and _id are auto-properties with no initializer and so start null, unlike every
        /// field below, which starts as an empty string or false.
        /// </summary>
        public string _tb { set; get; }
        public string _id { set; get; }

        public string _sid = "";
        
         public string _rfn = "";

        public string _td = "";

        public string _tm = "";
        public string _fm = "";
        public string _fd = "";

        public string _cc = "";
        public string _xml = "";
        public string _op = "";
        public bool   _ha = false;

        public string _snm = "";
        public string _sdg = "";
        public string _sde = "";
        public string _slo = "";
    }
}
