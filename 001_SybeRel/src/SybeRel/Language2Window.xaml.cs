/*
 * Second wizard step, shown for a language set that holds several MSI files. It lists each file's
 * secondary language and records the chosen file and the next step in App before closing.
 * App.UserCancelled stays true unless Next or Back closes the window.
 */
using System.Windows;

using System.Windows.Controls;
using SybeRel.Model;

namespace SybeRel
{
    /// <summary>
    /// Interaction logic for Language2Window.xaml
    /// </summary>
    public partial class Language2Window : Window
    {
        public Language2Window()
        {
            InitializeComponent();
        }

        private void btnInstall_Click(object sender, RoutedEventArgs e)
        {
            // The list was filled in InstallerFiles order, so the selected index picks the
            // matching MSI file directly.
            App.PrimaryInstallers.SelectedInstaller=App.PrimaryInstallers.SelectedInstallerLanguageSet.InstallerFiles[lstLanguage.SelectedIndex];
            
            // TalsatecRead packages go straight to install; all others show the licence step.
            if (App.PrimaryInstallers.SelectedInstaller.IsTalsatecRead)
            {
                //don't accept EULA again
                App.UserState=Steps.Install;
            }
            else
            {
                App.UserState=Steps.EULA;
            }


            App.UserCancelled=false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Assumed cancelled until a button clears it, so closing from the title bar counts as
            // a cancel.
            App.UserCancelled=true;


            btnInstall.Content=Globals.i18n.GetText(I18NItems.NextButton);

            lblLanguage.Content=Globals.i18n.GetText(I18NItems.PleaseSelectSecondaryLanguage);

            btnPrevious.Content=Globals.i18n.GetText(I18NItems.BackButton);

            this.Title = App.PrimaryInstallers.InstallationName;
            foreach (MSIFile item in App.PrimaryInstallers.SelectedInstallerLanguageSet.InstallerFiles)
            {
                // An empty secondary code maps to the text Default, and LanguageFromCode logs it.
                lstLanguage.Items.Add(MSIFile.LanguageFromCode(item.SecondLanguageCode));

            }
            lstLanguage.SelectedIndex = 0;
        }

        private void lstLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnInstall.IsEnabled=(lstLanguage.SelectedIndex>-1);
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            App.UserCancelled=false;
            // Back clears the cancel flag and sends the wizard to the primary language step.
            App.UserState=Steps.LanguageSelect;
            this.Close();
        }
    }
}
