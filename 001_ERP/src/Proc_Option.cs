namespace ERP
{
    /* LT_Location_BO._Proc_Option : 1 for Save */
    public static class Proc_Option
    {
        public const int Insert = 1;
    }
}
