/*
 * Defines three user data classes. LT_User_Basic_BO holds a short set of string properties and a
 * bool flag. LT_User_BO extends it with more string properties, an int _op and an image byte
 * array, so an LT_User_BO can be passed wherever the basic type is expected. LT_User_Access_BO
 * stands apart: it mixes many null-starting string properties with a few "0" defaults. It also
 * carries a token field, image data, two lists that each instance creates for itself, and a nested
 * Option class of constants for its int _op.
 */
using System.Collections.Generic;

namespace BO
{
    public class LT_User_Basic_BO
    {
        public string _id { set; get; }
        public string _nm { set; get; }
        public string _lc { set; get; }
        public string _ln { set; get; }
        public string _dtn { set; get; }
        public string _dgn { set; get; }
        public bool _ha = false;
    }

    public class LT_User_Access_BO
    {
        public string _admin_uid { set; get; }
       
        public string _uid { set; get; }
        public string _uid_Backend { set; get; }

        public string _name { set; get; }

        public string _cc { set; get; }
        public string _cc_Backend { set; get; }

        public string _pwd { set; get; }
        
        public string _fn { set; get; }

        public string _st { set; get; }
        public string _et { set; get; }
        public string _int { set; get; }
        public string _empid { set; get; }
        public string _login_date { set; get; }
        public string _isadmin { set; get; }
        public string _is_sup_admin { set; get; }
        public string _attendance_found { set; get; }
        public string _is_need_trace { set; get; }
        public int _op { set; get; }

        public string _os { set; get; }
        public string _model { set; get; }
        public string _manufacturer { set; get; }
        public string _device_id { set; get; }
        /// <summary>
        /// Defaults to "0" rather than null, as do _isvalid_user and _visit_image below; the other
        /// strings of this class start null.
        /// </summary>
        public string _app_version { set; get; } = "0";
        public string _message { set; get; }
        public string _has_access_mm { set; get; }
        public string _has_vd_mm { set; get; }
        public string _som_date { set; get; }
        public string _coll_permission { set; get; }
        public string _invoice_permission { set; get; }
        public string _delivery_permission { set; get; }
        public string _isvalid_user { set; get; } = "0";

        /// <summary>
        /// Select is a const, so its value 4 is copied into every compiled caller; changing it
        /// means recompiling those callers.
        /// </summary>
        public static class Option
        {
            public const int Select = 4;
        }
 
        public string _token = "";
        public byte[] _user_image { set; get; }
         
        public string _attendance_image { set; get; }
        public string _customer_image { set; get; }
        public string _meter_image { set; get; }

        public string _visit_image { set; get; } = "0";
        public string _visit_distance { set; get; }
        
        /// <summary>
        /// Both lists are created per instance, so callers can add items without a null check
        /// unless the field is reassigned.
        /// </summary>
        public List<Master_BO> _list_master = new List<Master_BO>();
        public List<OR_Product_BO> _list_product = new List<OR_Product_BO>();
    }

    public class LT_User_BO:LT_User_Basic_BO
    {
        
        public string _eby { set; get; }

        public string _cc { set; get; }

        public string _pwd { set; get; }

        public string _fn { set; get; }

        public string _doj { set; get; }

        public string _em { set; get; }

        public string _mob { set; get; }

        public string _dept { set; get; }
        
        public string _loc { set; get; }

        public string _des { set; get; }

        public string _st { set; get; }

        /// <summary>
        /// These three properties start as empty strings, while the other strings of this class
        /// start null.
        /// </summary>
        public string _off_lat { set; get; } = "";

        public string _off_lng { set; get; } = "";

        public string _pre_add { set; get; } = "";

        public int _op { set; get; }
        public byte[] _img_byte = null;
    }
}
