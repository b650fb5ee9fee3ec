/*
 * Holds three string auto-properties, _id, _name and _option, each null until assigned.
 */
namespace BO
{
    public class FTP_Server_BO
    {
        public string _id { set; get; }
        public string _name { set; get; }
        public string _option { set; get; }
    }
}
