/*
 * Carries one error record as five string auto-properties, each null until set.
 */
namespace BO
{
    public class Error_BO
    {
        public string _uid { set; get; }
        public string _ui_name { set; get; }
        public string _fn_name { set; get; }
        public string _err { set; get; }
        public string _err_time { set; get; }
    }
}
