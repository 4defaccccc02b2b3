using Xamarin.Forms;

namespace OBVATO
{
    public class App : Application
    {
        /// <summary>
        /// The theme number, "1" to "3"; DroidThemer names the images and picks the label colour
        /// by it.
        /// </summary>
        public static string THEME_ID = "1";

        public static Color ColorlblDefault;

        public App()
        {
            MainPage = new NavigationPage(new ContentPage());
        }
    }
}
