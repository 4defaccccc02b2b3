/*
 * First wizard step: lists the primary installer's language sets, with any set matching the OS UI
 * language on top. It then records the chosen set and the next step in App. A set with one MSI
 * file selects that file and moves to the licence or install step. A set with several files leaves
 * the file unset for the secondary-language window. Closing without Next leaves App.UserCancelled
 * true.
 */
using System;
using System.Threading;
using System.Windows;

using System.Windows.Controls;
using SybeRel.Model;


namespace SybeRel
{
    /// <summary>
    /// Interaction logic for LanguageWindow.xaml
    /// </summary>
    public partial class LanguageWindow : Window
    {
        public LanguageWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App.UserCancelled=true;


            btnInstall.Content=Globals.i18n.GetText(I18NItems.NextButton);

            lblLanguage.Content=Globals.i18n.GetText(I18NItems.PleaseSelectLanguage);

            this.Title = App.PrimaryInstallers.InstallationName;

            

            // e.g. fr-CA becomes FRCA and then FR, while en-GB and en-US keep four letters so they
            // can equal ENGB or ENUS.
            string PrimaryLanguageCode=System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpperInvariant().Replace("-","");

            if (PrimaryLanguageCode!="ENGB" && PrimaryLanguageCode!="ENUS")
            {


                PrimaryLanguageCode= PrimaryLanguageCode.Substring(0,2);
            }
		



            foreach (InstallerLanguageSet item in App.PrimaryInstallers.MainInstallerProductSet.LanguageSets)
            {
                if  (item.PrimaryLanguageCode == PrimaryLanguageCode )
                {
                    // Matching sets go to the top so that index 0 preselects the user's language.
                    // If several sets match, the last one seen ends up first.
                    lstLanguage.Items.Insert(0,item);
                }
                else
                {
                    this.lstLanguage.Items.Add(item);
                }
            }

            lstLanguage.SelectedIndex = 0;

        }

        private void btnInstall_Click(object sender, RoutedEventArgs e)
        {
            App.PrimaryInstallers.SelectedInstallerLanguageSet=(InstallerLanguageSet)lstLanguage.SelectedItem;
            
            

            // Every set holds at least one file, since the InstallerLanguageSet constructor adds
            // one.
            if (App.PrimaryInstallers.SelectedInstallerLanguageSet.InstallerFiles.Count==1)
            {
                //there's only one MSI file as a match for this language

                App.PrimaryInstallers.SelectedInstaller=App.PrimaryInstallers.SelectedInstallerLanguageSet.InstallerFiles[0];
                
                if (App.PrimaryInstallers.SelectedInstaller.IsTalsatecRead)
                {
                    //don't accept EULA again
                    App.UserState=Steps.Install;
                }
                else
                {
                    App.UserState=Steps.EULA;
                }
            }
            else
            {
                //we don't know which MSI file is best under the location preferences, so we'll ask.

                App.PrimaryInstallers.SelectedInstaller=null;
                // SelectedInstaller is cleared, so Language2Window must set it before install.
                App.UserState=Steps.SecondaryLanguageSelect;
            }


            App.UserCancelled=false;
            Close();
        }

        private void lstLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnInstall.IsEnabled=(lstLanguage.SelectedIndex>-1);
        }
    }
}
