/*
 * Thirteen string auto-properties, all starting null; unlike Collection_BO, the amount _amt here
 * is a string, so arithmetic needs parsing.
 */
namespace BO
{
    public class LT_Collection_BO
    {
        public string _cc { set; get; }
        public string _ref { set; get; }
        public string _bdt { set; get; }
        public string _desc { set; get; }
        public string _amt { set; get; }
        public string _frd { set; get; }
        public string _tod { set; get; }
        public string _dept { set; get; }
        public string _loc { set; get; }
        public string _suid { set; get; }
        public string _uid { set; get; }
        public string _eby { set; get; }
        public string _op { set; get; }
    }
}
