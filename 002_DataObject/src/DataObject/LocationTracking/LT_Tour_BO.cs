/*
 * Holds tour data as fourteen string auto-properties starting null; date values such as _tdt, _frd
 * and _tod are text, so their format is whatever the caller stores.
 */
namespace BO
{
    public class LT_Tour_BO
    {
        public string _cc { set; get; }
        public string _ref { set; get; }

        public string _tdt { set; get; }
        public string _tloc { set; get; }
        public string _desc { set; get; }
        public string _fed { set; get; }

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
