using System;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using BO;

namespace ERP
{
    /* Applies the colours of the stored theme (Theme_BO); when no theme is stored the view is left as it is. */
    public class MyTheme
    {
        #region Theme
        private Theme_BO Get_Theme()
        {
            try
            {
                Theme_BO _tbo = new DataBase().Theme_BO_Select();
                if (_tbo != null && _tbo._status)
                {
                    return _tbo;
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }
        #endregion

        #region Apply Color
        public void Set_Top_Window_Color(Activity _activity)
        {
            try
            {
                Theme_BO _tbo = Get_Theme();
                if (_tbo != null)
                {
                    _activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    _activity.Window.SetStatusBarColor(Color.ParseColor(_tbo._top_color));
                }
            }
            catch (Exception ex)
            {

            }
        }
        public void Set_Actionbar_Background_Color(LinearLayout _layout)
        {
            try
            {
                Theme_BO _tbo = Get_Theme();
                if (_tbo != null)
                {
                    _layout.SetBackgroundColor(Color.ParseColor(_tbo._actionbar_color));
                }
            }
            catch (Exception ex)
            {

            }
        }
        public void Set_Title_Bar_Background_Color(LinearLayout _layout)
        {
            try
            {
                Theme_BO _tbo = Get_Theme();
                if (_tbo != null)
                {
                    _layout.SetBackgroundColor(Color.ParseColor(_tbo._actionbar_color));
                }
            }
            catch (Exception ex)
            {

            }
        }
        public void Set_Background_Color(LinearLayout _layout)
        {
            try
            {
                Theme_BO _tbo = Get_Theme();
                if (_tbo != null)
                {
                    _layout.SetBackgroundColor(Color.ParseColor(_tbo._background_color));
                }
            }
            catch (Exception ex)
            {

            }
        }
        public void Set_CardView_Menu_Color(CardView _card)
        {
            try
            {
                Theme_BO _tbo = Get_Theme();
                if (_tbo != null)
                {
                    _card.SetCardBackgroundColor(Color.ParseColor(_tbo._menu_color));
                }
            }
            catch (Exception ex)
            {

            }
        }
        public void Set_Menu_Font_Color(TextView _text)
        {
            try
            {
                Theme_BO _tbo = Get_Theme();
                if (_tbo != null)
                {
                    _text.SetTextColor(Color.ParseColor(_tbo._menu_font_color));
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
