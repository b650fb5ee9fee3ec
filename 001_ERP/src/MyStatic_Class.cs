/*
 * Holds app-wide shared state as public static fields, alive for the whole process and writable
 * from any screen. The fields include service and image endpoints, trial and version values, date
 * formats, ad identifiers and notification identifiers. They also include session lists of users,
 * products, access rights and menus. Every list starts empty when the class is first used and
 * fills only when other code assigns or adds to it.
 */
using System.Collections.Generic;
using BO;

namespace ERP
{
    public static class MyStatic_Class
    {
        public static string _WebService_URL = "https://ws.fieldforce.example/PCL.svc/";
        
        public static string _UserImage_URL = "http://images.fieldforce.example/user_image/";
        public static string _UserImage_FTP = "ftp://203.0.113.10/";

        public static bool _IsTrail = true;
        public static string _Trail_String = "";

        public static string _last_location = "";
        public static string _app_version = "1.01";

        /// <summary>
        /// These lists and the sales order are single shared instances. Changes made on one screen
        /// are seen by every other screen.
        /// </summary>
        public static List<LT_User_Basic_BO> _lt_user_basic_all = new List<LT_User_Basic_BO>();
        public static Sales_BO _sales_order = new Sales_BO();
        public static List<OR_Product_BO> _list_product_active_pbo = new List<OR_Product_BO>();
        public static List<OR_Product_BO> _list_product_pbo = new List<OR_Product_BO>();


        /// <summary>
        /// An empty root element, usable as an XML payload with no data.
        /// </summary>
        public static string Default_Xml_String = "<root />";
        public static string _Device_Mobile_Number = "";

        public static string _Report_Name = "PG_Report";
        /// <summary>
        /// Read once, when the class is first used, so this path does not follow later storage
        /// changes.
        /// </summary>
        public static string _Report_Download_Path = Android.OS.Environment.ExternalStorageDirectory.Path;

        public static int _User_Group_Code = 2;

        public static string _Initial_Message = "";
        public static string _Date_Format = "yyyy-MM-dd";
        /// <summary>
        /// "hh" is a 12-hour clock with "tt" as the AM/PM marker, so 14:05:07 renders as "02:05:07
        /// PM".
        /// </summary>
        public static string _DateTime_Format = "yyyy-MM-dd hh:mm:ss tt";
        public static string _Apps_Link = "https://play.google.com/store/apps/details?id=com.example.fieldforce";

        public static string _Ad_AppID = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
        public static string _Ad_InterstitialID = "";
        public static string _Ad_BannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        public static List<User_Access_BO> _User_Access_List = new List<User_Access_BO>();

        public static List<Master_BO> _User_Group_List = new List<Master_BO>();
        public static List<Master_BO> _Module_List = new List<Master_BO>();
        public static List<Master_BO> _Profile_List = new List<Master_BO>();
        public static List<User_Access_BO> _Menu_List = new List<User_Access_BO>();


        /// <summary>
        /// Stays null until other code assigns a token.
        /// </summary>
        public static string _firebaseToken = null;

        /// <summary>
        /// Both notification values are readonly, so they stay fixed for the whole process.
        /// </summary>
        public static readonly string _notification_channel_id = "tracker_channel";
        public static readonly int _notfication_id = 100;

        public static readonly int _list_view_row = 100;
    }
}
