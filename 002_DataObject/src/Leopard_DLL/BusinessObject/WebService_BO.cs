/*
 * Holds one web service URL name as a string.
 */
namespace BO
{
    public class WebService_BO
    {
        public string _URL_Name { get; set; }
    }
}
