/*
 * Declares a data holder of settable string properties extending DB_Access_BO; none is validated
 * or given a default, so each starts null.
 */
namespace BO
{
    public class Master_BO : DB_Access_BO
    {
        public string _Code { get; set; }
        public string _Name { get; set; }
        public string _Status_Desc { get; set; }
        public string _Unique_ID { get; set; }
        public string _Name_One { get; set; }
        public string _Name_Two { get; set; }
        public string _Parent_Code { get; set; }
        public string _Parent_Parent_Code { get; set; }
    }
}
