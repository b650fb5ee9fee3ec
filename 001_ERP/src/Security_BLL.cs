/*
 * Declares the Security_BLL class with no members, so it carries no state or behaviour.
 */
namespace ERP
{
    public class Security_BLL
    {
       
    }
}
