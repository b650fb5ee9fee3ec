/*
 * Holds one bool property, IsON, which starts false until set.
 */
namespace BO
{
    public class Location_Service_BO
    {
        public bool IsON { set; get; }
    }
}
