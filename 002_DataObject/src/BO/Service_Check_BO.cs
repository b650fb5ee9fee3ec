/*
 * Holds an int _ID defaulting to 0 and two strings starting null.
 */
namespace BO
{
    public class Service_Check_BO
    {
        public int _ID { get; set; }
        public string _Date { get; set; }
        public string _Message { get; set; }
    }
}
