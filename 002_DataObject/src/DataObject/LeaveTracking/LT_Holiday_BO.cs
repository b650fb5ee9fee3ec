/*
 * Extends DB_Access_BO with five string auto-properties, each null until assigned.
 */
namespace BO
{
    public class LT_Holiday_BO : DB_Access_BO
    {
        public string _code { set; get; }
        public string _name { set; get; }
        public string _date { set; get; }
        public string _desc { set; get; }
        
        public string _user_id { set; get; }

    }
}
