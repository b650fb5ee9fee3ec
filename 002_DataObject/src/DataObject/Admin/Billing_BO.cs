/*
 * Collects billing data as public string fields only, none of them null on a new instance.
 */
namespace BO
{
    public class Billing_BO
    {
        /// <summary>
        /// _code, _name, _user_id, _no_officer and _option start as "0", while every other field
        /// starts empty, so an unset value looks different from field to field.
        /// </summary>
        public string _code = "0";
        public string _name = "0";
        public string _desc = "";
        public string _product_keyword = "";
        public string _user_id = "0";
        public string _no_officer = "0";
        public string _purchase_id = "";
        public string _purchase_token = "";
        public string _purchase_state = "";
        public string _module_name = "";
        public string _option = "0";

        public string _amount = "";
        public string _amount_type = "";

        public string _c_code = "";
        public string _c_name = "";
        public string _Contact_Person = "";
        public string _Contact_Number = "";
        public string _Country_Name = "";
        public string _Email_Address = "";
        public string _Company_Address = "";

        public string _Package_Duration = "";
        public string _Purchase_gatway = "";
    }
}
