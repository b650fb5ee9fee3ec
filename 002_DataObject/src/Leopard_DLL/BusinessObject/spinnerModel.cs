/*
 * Carries zone, officer and customer ids with the inherited database fields.
 */
namespace BO
{
    public class Spinner_BO : DB_Access_BO
    {
        public string _zone_id { get; set; }

        public string _officer_id { get; set; }

        public string _customer_id { get; set; }
    }
}
