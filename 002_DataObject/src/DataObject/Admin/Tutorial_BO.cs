/*
 * Four public string fields, each initialized to an empty string.
 */
namespace BO
{
    public class App_Tutorial_BO
    {
        public string _module_name = "";
        public string _title = "";
        public string _desc = "";
        public string _link = "";
    }
}
