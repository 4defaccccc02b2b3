/*
 * Runs the setup wizard as a loop over the shared step in UserState. Each pass shows that step's
 * window modally, and the window sets UserState and UserCancelled before closing, which picks the
 * next pass. The packages are read from the program's folder once, before any window opens. Any
 * step other than the two language steps and the licence step lists the install actions for the
 * selected package and runs the install window. Exit code 0 means Globals reported success.
 */
using System;
using System.Windows;
using SybeRel.Model;
using WindowsInstaller;

namespace SybeRel
{
    /// <summary>
    /// Interaction logic for App.xaml: reads the packages beside setup.exe and runs the wizard,
    /// one window per step, until the user cancels or the install window closes.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Constants, so that MSIFile inlines them and never loads App.
        /// </summary>
        public const char HYPHEN = '-';
        public const char UNDERSCORE = '_';

        /// <summary>
        /// Filled once in Application_Startup before the first window opens; the wizard windows
        /// read it, and EULAWindow takes its title from it.
        /// </summary>
        internal static Installers PrimaryInstallers;

        internal static Steps UserState = Steps.LanguageSelect;

        internal static bool UserCancelled = false;

        internal static bool IsProductInstalled(string productCode)
        {
            // True only for Default; Advertised, Absent and Unknown all count as not installed.
            return MsiInterop.MsiQueryProductState(productCode) == MsiInstallState.Default;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Logging.ClearLog();
            Logging.Log("setup.exe started");

            string folder = AppDomain.CurrentDomain.BaseDirectory;
            PrimaryInstallers = Installers.FromFolder(folder);
            Globals.i18n = new I18NSetup();

            // Checked before any window because InstallationName, used for the windows' titles,
            // reads the first file of the first language set.
            if (PrimaryInstallers.MainInstallerProductSet.LanguageSets.Count == 0)
            {
                Logging.Log("No MSI files found beside setup.exe in " + folder);
                MessageBox.Show("No installer package (.msi) was found beside setup.exe.", "setup.exe");
                Shutdown(1);
                return;
            }

            while (!UserCancelled)
            {
                Window window;
                switch (UserState)
                {
                    case Steps.LanguageSelect:
                        window = new LanguageWindow();
                        break;
                    case Steps.SecondaryLanguageSelect:
                        window = new Language2Window();
                        break;
                    case Steps.EULA:
                        window = new EULAWindow();
                        break;
                    default:
                        Globals.InstallActions = InstallAction.ListFor(PrimaryInstallers.SelectedInstaller, folder);
                        new InstallingWindow().ShowDialog();
                        Shutdown(Globals.InstallationCompletedSuccessfully ? 0 : 1);
                        return;
                }
                // Blocks until the window closes, so the loop condition sees the flags that the
                // window's handlers set.
                window.ShowDialog();
            }

            Logging.Log("User cancelled setup.");
            Shutdown(1);
        }
    }
}
