/*
 * Shows the licence step and reports the user's choice back through App's static fields. Loading
 * sets UserCancelled, so closing the window without using a button ends setup. Next moves on to
 * the install step and Back returns to the language choice; each of them clears the flag.
 */
using System;
using System.IO;
using System.Windows;
using SybeRel.Model;

namespace SybeRel
{
    /// <summary>
    /// Interaction logic for EULAWindow.xaml: shows eula.txt from setup.exe's folder; Next is
    /// enabled only while the licence is accepted.
    /// </summary>
    public partial class EULAWindow : Window
    {
        public EULAWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App.UserCancelled=true;

            btnInstall.Content=Globals.i18n.GetText(I18NItems.NextButton);

            btnPrevious.Content=Globals.i18n.GetText(I18NItems.BackButton);

            chkEULA.Content=Globals.i18n.GetText(I18NItems.EULACheckbox);

            this.Title = App.PrimaryInstallers.InstallationName;

            txtEULA.Text=File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eula.txt"));
        }

        private void chkEULA_Changed(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; comparing it with true keeps Next disabled both when
            // unchecked and when indeterminate.
            btnInstall.IsEnabled=(chkEULA.IsChecked==true);
        }

        private void btnInstall_Click(object sender, RoutedEventArgs e)
        {
            App.UserCancelled=false;
            App.UserState=Steps.Install;
            this.Close();
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            App.UserCancelled=false;
            App.UserState=Steps.LanguageSelect;
            this.Close();
        }
    }
}
