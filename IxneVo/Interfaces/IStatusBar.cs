/*
 * Declares control of the status bar: black or white presets, custom colours, and hiding it.
 */
using Xamarin.Forms;

namespace IxneVo.Interfaces
{
    public interface IStatusBar
    {
        void ChangeStatusBarColorToBlack();
        void SetBarColor(Color color);      
        void ChangeStatusBarColorToWhite();
        void HideStatusBar();
        void SetStatusBarColor(Color color);
    }

}
