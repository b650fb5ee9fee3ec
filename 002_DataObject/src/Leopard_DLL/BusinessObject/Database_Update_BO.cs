/*
 * Carries a single update date, stored as a string.
 */
namespace BO
{
    public class Database_Update_BO
    {
        public string _update_date { get; set; }
    }
}
