 /*
  * Builds Android theme values at construction: it reads the accent color resource, chooses a
  * label scale by OS version and, on Android, sets the shared default label color and
  * theme-prefixed image names from App.THEME_ID, so App.THEME_ID must be set before this runs.
  */
 using Android.OS;
using OBVATO.Services;
 using Xamarin.Forms;

namespace OBVATO.Droid.Services
{
    public class DroidThemer : IThemer
    {
        public string THEME_ID { get; set; }

        public DroidThemer()
        {
            // Copies the Android color's channels into a Forms Color.
            var accent = Xamarin.Forms.Forms.Context.Resources.GetColor(Resource.Color.colorAccent);
            AccentColor = Color.FromRgba(accent.R, accent.G, accent.B, accent.A);

            // Lollipop or newer gets "1.00" and older versions "0.75", kept as strings.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                LblScale = "1.00";
            }
            else
            {
                LblScale = "0.75";
            }

            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    // Android Actions

                    switch (App.THEME_ID)
                    {
                        // A theme ID other than "1", "2" or "3" leaves App.ColorlblDefault
                        // unchanged.
                        case "1":
                            App.ColorlblDefault = Color.White;
                            break;

                        case "2":
                            App.ColorlblDefault = Color.White;
                            break;

                        case "3":
                            App.ColorlblDefault = Color.Black;
                            break;
                    }

                    // Theme "2" gives "t2_background.png"; a null ID gives "t_background.png".
                    BackGroundImage = "t" + App.THEME_ID + "_background.png";
                    BtnGoToLogin = "t" + App.THEME_ID + "_btnGoToLogin.png";
                    BtnLogin = "t" + App.THEME_ID + "_btnLogin.png";
                    Logo = "t" + App.THEME_ID + "_imgLogo.png";
                    IconExit = "iconExit.png";

                    break;

                // On iOS every image name stays null.
                case Device.iOS:
                    break;
            }
        }

        public Color AccentColor { get; private set; }

        public string LblScale { get; private set; }

        public string BackGroundImage { get; private set; }

        public string BtnGoToLogin { get; private set; }

        public string BtnLogin { get; private set; }

        public string Logo { get; private set; }

        public string IconExit { get; private set; }
    }
}
