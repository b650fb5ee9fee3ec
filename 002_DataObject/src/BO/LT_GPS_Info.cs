/*
 * Plain data holder with five string auto-properties; none has an initializer, so each starts
 * null.
 */
namespace BO
{
    public class LT_GPS_Info_BO
    {
        public string _uid { set; get; }
        public string _st { set; get; }
        public string _et { set; get; }
        public string _dur { set; get; }
        public string _op { set; get; }
    }
}
