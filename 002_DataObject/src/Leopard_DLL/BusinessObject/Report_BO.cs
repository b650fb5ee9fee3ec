/*
 * Carries a report's file content as bytes alongside the inherited database fields.
 */
namespace BO
{
    public class Report_BO : DB_Access_BO
    {
        public byte[] _File_Byte { get; set; }
    }
}
