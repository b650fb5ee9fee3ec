/*
 * Extends DB_Access_BO with a bool starting false and two null strings.
 */
namespace BO
{
    public class LT_Weekend_BO : DB_Access_BO
    {
        public bool _isweekend { set; get; }
        public string _name { set; get; }
        
        public string _user_id { set; get; }
    }
}
