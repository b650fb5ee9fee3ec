/*
 * Base for request objects: operation codes, entry user, XML payload, and a result status with
 * message that start as false and empty text.
 */
namespace BO
{
    public class DB_Access_BO
    {
        public int _op { get; set; } = 0;

        public int _op2 { get; set; } = 0;

        public string _entry_by { get; set; }

        public string _c_code = "0";

        public string _xml_str { get; set; }

        public bool _res_status = false;

        public string _res_message = "";

        public static class Option
        {
            public const int Select = 4;
        }

    } /* DB_Access_BO */
} /* BO */
