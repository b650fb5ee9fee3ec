/*
 * Wraps a single string auto-property, _last_update_time, which starts null.
 */
namespace BO
{
    public class Location_Update_BO
    {
        public string _last_update_time { get; set; }
    }
}
