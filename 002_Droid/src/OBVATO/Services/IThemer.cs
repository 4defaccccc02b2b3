/*
 * Declares the current theme's accent colour, label scale, and image names for background, login
 * buttons, logo and exit icon.
 */
using Xamarin.Forms;

namespace OBVATO.Services
{
    public interface IThemer
    {
        Color AccentColor { get; }
        string LblScale { get; }
        string BackGroundImage { get; }
        string BtnGoToLogin { get; }
        string BtnLogin { get; }
        string Logo { get; }
        string IconExit { get; }
    }
}
