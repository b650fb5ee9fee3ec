/*
 * Holds a user's access details for a module, profile, menu and sub-menu, plus login and group
 * fields. It extends the common request fields inherited through Common_BO and DB_Access_BO.
 */
namespace BO
{
    public class User_Access_BO : Common_BO
    {
        public string _Module_Name = "";
        public string _Module_Tag_Name = "";

        public string _Profile_Unique_Code = "";
        public string _Profile_Code = "";
        public string _Profile_Name = "";

        public string _Menu_Code = "";
        public string _Menu_Name = "";
        public string _Menu_Tag_Name = "";

        public string _Sub_Menu_Code = "";
        public string _Sub_Menu_Name = "";
        public string _Sub_Menu_Tag_Name = "";

        public string _Unique_ID = "";
        public bool _IsValid_User = false; // In DB

        /// <summary>
        /// Starts false, so access reads as denied unless something sets it.
        /// </summary>
        public bool _HasAccess = false;

        public string _Loging_DateTime = "";

        public string _User_Group_Code = "";
    } /* User_Access_BO */
} /* BO */
