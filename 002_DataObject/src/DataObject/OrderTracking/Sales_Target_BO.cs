/*
 * Holds a year of targets with one string field per month, plus user, company and report values,
 * an int _op and result fields.
 */
namespace BO
{
    public class Sales_Target_BO
    {
        /// <summary>
        /// _fr_date and _to_date are the only members that start null; every field starts empty, 0
        /// or false.
        /// </summary>
        public string _fr_date { set; get; }
        public string _to_date { set; get; }

        public string _year = "";
       
        /// <summary>
        /// The twelve month values are separate strings, so a yearly total needs each one parsed
        /// and summed by the caller.
        /// </summary>
        public string _january = "";
        public string _february = "";
        public string _march = "";
        public string _april = "";
        public string _may = "";
        public string _june = "";
        public string _july = "";
        public string _august = "";
        public string _september = "";
        public string _october = "";
        public string _november = "";
        public string _december = "";


        public string _user_id = "";
        public string _c_code = "";
        public string _option = "";
        public string _rpt_format = "";
        public string _rpt_file_name = "";

        public int _op = 0;
        public bool _res_status = false;
        public string _res_message = "";
        public string _entry_by = "";


    }

    
}
