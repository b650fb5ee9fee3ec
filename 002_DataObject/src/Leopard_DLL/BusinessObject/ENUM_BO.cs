/*
 * Holds a function name as a static string equal to its field name.
 */
namespace BO
{
    public static class PCL_Function_Name
    {
        public static string Get_Product_Information = "Get_Product_Information";
    }
}
