/*
 * Operation outcome: reference numbers, a success flag defaulting to false, and two messages.
 */
namespace BO
{
    public class Result_BO
    {
        public string _Ref_No { get; set; }
        public string _General_No { get; set; }
        public bool _Result = false;
        public string _Message = "";
        public string _Message1 = "";
    }
}
