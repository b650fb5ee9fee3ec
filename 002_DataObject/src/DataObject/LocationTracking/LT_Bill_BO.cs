/*
 * Describes a bill as string auto-properties that start null, plus an image byte array field that
 * also starts null. Amounts and distances are kept as strings, so any arithmetic needs parsing
 * first.
 */
namespace BO
{
    public class LT_Bill_BO
    {
        public string _cc { set; get; }
        public string _ref { set; get; }

        public string _bdt { set; get; }
       
        public string _btpc { set; get; }
        public string _btpn { set; get; }
        public string _bdesc { set; get; }

        public string _bamt { set; get; }

        public string _fed { set; get; }

        public string _frd { set; get; }
        public string _tod { set; get; }
        public string _dept { set; get; }
        public string _loc { set; get; }
        public string _suid { set; get; }
        public string _uid { set; get; }
        public string _eby { set; get; }

        public string _distance_from { set; get; }
        public string _distance_to { set; get; }
        public string _distance { set; get; }
        public string _fare1 { set; get; }
        public string _fare2 { set; get; }
        public string _daynight { set; get; }
        public string _postage { set; get; }
        public string _print { set; get; }
        public string _others { set; get; }
        public string _op { set; get; }
        /// <summary>
        /// _img_byte is a public field, not a property, so property-only serializers or binders
        /// skip it.
        /// </summary>
        public byte[] _img_byte = null;
    }
}
