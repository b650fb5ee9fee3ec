/*
 * Defines Sales_BO, the sales order and invoice request: dates, customer, employee and payment
 * ids, remarks, status, dealer details, amount, filters, location and warehouse, and a product
 * line list. It inherits the common user and database fields.
 */
using System.Collections.Generic;

namespace BO
{
    public class Sales_BO : Common_BO
    {
        /* For Sales Order */
        public string _s_id { get; set; }

        public string _o_date { get; set; }

        public string _i_date { get; set; }

        public string _d_date { get; set; }

        public string _cid { get; set; }

        public string _empid { get; set; }

        public string _paymode_id { get; set; }

        public string _rmk_order = "";

        public string _rmk_invoice = "";
        /// <summary>
        /// Created empty so callers can add product lines without a null check.
        /// </summary>
        public List<OR_Product_BO> _product_list = new List<OR_Product_BO>();

        public string _status_code = "";
        public string _status_name = "";

        public string _order_by_name = "";

        public string _order_by_user_id = "";

        public string _dealer_name = "";

        public string _dealer_type = "";

        public string _dealer_location = "";

        public string _dealer_address = "";

        public string _amount = "";

        /// <summary>
        /// Id filters default to the string "0", not a number.
        /// </summary>
        public string _type_id = "0";

        public string _prdid = "0";

        public int _days = 0;

        public int _with_zero = 0;

        public string _loc_id = "0";

        /// <summary>
        /// Names also default to "0", the same as their ids.
        /// </summary>
        public string _loc_name = "0";

        public string _wh_id = "0";

        public string _wh_name = "0";

        public string _inv_type_id = "1"; /*1 for Inv 2 for GRN*/

        public string _inv_type_nm = "1"; /*1 for Inv 2 for GRN*/
    }
}
