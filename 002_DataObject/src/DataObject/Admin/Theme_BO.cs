/*
 * Holds theme settings as properties, several with color defaults in # hex form, plus two plain
 * fields starting as "0".
 */
namespace BO
{
    public class Theme_BO
    {
        public string _c_code { get; set; }
        
        /// <summary>
        /// Only _menu_color, _background_color, _menu_font_color and _actionbar_color have
        /// defaults; _top_color and _bottom_color start null.
        /// </summary>
        public string _menu_color{ set; get; } = "#EEEEEE";

        public string _background_color{ set; get; } = "#CCCCCC";

        public string _top_color { set; get; }
        public string _bottom_color { set; get; }

        public string _menu_font_color { set; get; } = "#000000";

        public string _theme_name{ set; get; } = "";

        public string _app_name { set; get; }

        public string _date{ set; get; }
    
        /// <summary>
        /// _status starts true, so a new instance has it set until cleared.
        /// </summary>
        public bool _status { set; get; } = true;

        public byte[] _img_byte { set; get; }

        public string _actionbar_color{ set; get; } = "#CCCCCC";

        public string _user_id = "0";
        public string _option = "0";
    }
}
