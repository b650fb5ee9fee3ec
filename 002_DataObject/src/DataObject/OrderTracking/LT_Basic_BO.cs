/*
 * Holds eleven common string auto-properties, all null at first; LT_Dashboard_All_BO,
 * LT_Dashboard_Single_BO and OR_Dashboard_All_BO inherit them.
 */
namespace BO
{
    public class LT_Basic_BO
    {
        public string _cc { set; get; }
        public string _frd { set; get; }
        public string _tod { set; get; }
        public string _dept { set; get; }
        public string _loc { set; get; }
        public string _suid { set; get; }
        public string _uid { set; get; }
        public string _eby { set; get; }
        public string _op { set; get; }
        public string _op1 { set; get; }
        public string _op2 { set; get; }
    }
}
