/*
 * Nine string auto-properties holding one notification, each starting null; _xml is plain text,
 * not parsed here.
 */
namespace BO
{
    public class LT_Notification_BO
    {
        public string _cc { set; get; }
        public string _dt { set; get; }
        public string _sub { set; get; }
        public string _mes { set; get; }
        public string _new { set; get; }
        public string _uid { set; get; }
        public string _xml { set; get; }
        public string _fr { set; get; }
        public string _op { set; get; }
    }
}
