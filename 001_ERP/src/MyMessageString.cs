/*
 * Holds fixed status texts shown to users, as static strings shared across screens.
 */
namespace ERP
{
    public static class MyMessage_String
    {
        public static string no_internet_conn = "No internet connection found.";
        public static string loading_report = "Loading Report....";
        public static string loading_wait = "Loading Wait....";
    }
}
