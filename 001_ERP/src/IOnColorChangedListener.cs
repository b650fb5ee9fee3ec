/*
 * Declares a callback that receives a newly chosen Android color value through a single method.
 */
using BO;
using Android.Runtime;
using Android.App;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Util;

namespace ERP
{
    public interface IOnColorChangedListener
    {
        void
        OnColorChanged(Android.Graphics.Color newColor);
    }
}
