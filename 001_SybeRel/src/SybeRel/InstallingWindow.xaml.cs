/*
 * Runs the queued install actions one at a time while showing progress. Window_Loaded starts a
 * one-second DispatcherTimer and calls DoInstall, which advances _InstallActionIndex and
 * dispatches the current action. URL opens and skipped uninstalls call DoInstall again at once,
 * while msiexec runs continue from proc_Exited after the process ends. The timer tick redraws the
 * label and bar from the index, and closes the window once Globals.Closing or the static Finished
 * flag is set. Any step that sets Globals.Closing stops the chain, and success is flagged only
 * when DoInstall is entered past the last action.
 */
using System;
using System.Diagnostics;
using System.Windows;

using System.ComponentModel;
using System.Windows.Controls;
using SybeRel.Model;
using System.Windows.Threading;
using System.Linq;
using WindowsInstaller;


namespace SybeRel
{
    /// <summary>
    /// Interaction logic for InstallingWindow.xaml
    /// </summary>
    public partial class InstallingWindow : Window
    {
        public InstallingWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Static, so it is not tied to one window instance; Window_Loaded resets it before each
        /// run.
        /// </summary>
        private static Boolean Finished = false;

        /// <summary>
        /// Index of the action now running: -1 before the first action, and equal to the action
        /// count once all are done.
        /// </summary>
        private  int _InstallActionIndex=0;


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = App.PrimaryInstallers.InstallationName;

            // One more than the action count, e.g. 3 actions give Maximum 4. The share computed in
            // the tick therefore stays below a full bar until the end branch fills it.
            prgInstall.Maximum=Globals.InstallActions.Count+1;

            lblProgress.Content=Globals.i18n.GetText(I18NItems.PleaseWait);
            

            Finished = false;

            Logging.Log("Loading frmProgress");

            // Cleared here so that only a run that gets past its last action reports success.
            Globals.InstallationCompletedSuccessfully=false;

            



            // This timer does the UI updates and the closing once a second. Process.Exited is
            // raised off the UI thread, so it is handed to the dispatcher, where proc_Exited runs.
            DispatcherTimer Tick = new DispatcherTimer();
            Tick.Tick += new System.EventHandler(tmrCheckForCloseAndUpdateUI_Tick);
            Tick.Interval = new TimeSpan(0, 0, 1);

            Tick.Start();



            // DoInstall increments before reading, so -1 makes the first action index 0.
            _InstallActionIndex = -1;
            
            DoInstall();

        }
        
            
        

        private void DoInstall()
        {

            // A cancel or an earlier failure stops the chain here, so no further action starts.
            if (Globals.Closing)
            {
                Logging.Log("DoInstall cancelled because App.Closing is set.");
                return; 
            }


            _InstallActionIndex++;

            // Past the last action: flag success and leave the closing to the next timer tick.
            if (_InstallActionIndex >= Globals.InstallActions.Count)
            {
                Logging.Log("FINISHED ALL ITEMS");
                Globals.InstallationCompletedSuccessfully=true;
                Finished = true;
                return   ;
            }


            Logging.Log("Progressing to next item: " + _InstallActionIndex);


            InstallAction installAction = Globals.InstallActions[_InstallActionIndex];

            Logging.Log("Current Item Action Type: " + installAction.Type);

            // The four MSI kinds differ only in the msiexec switches that InstallMSI adds.
            switch (installAction.Type)
            {
				
				case (InstallActionType.MSIRequiringNoRestart):
				case (InstallActionType.MSIPassive):
				{
					this.InstallMSI(installAction.CommandLine, installAction.Type);
                    break;

				}
				case (InstallActionType.MSIFullUI):
				{
					this.InstallMSI(installAction.CommandLine, installAction.Type);
                    break;

				}

				case (InstallActionType.MSIBasic):
                    {
                        this.InstallMSI(installAction.CommandLine, installAction.Type);
                        break;

                    }



				case (InstallActionType.UninstallMSI):
				{
					this.Uninstall(installAction.CommandLine);
                    break;
				}
				

				case (InstallActionType.OpenURL):
				{
					this.OpenUrl(installAction.CommandLine);
                    break;
				}

				default:
                    return;
			}
        }

        private void OpenUrl(string url)
        {
            Logging.Log("Doing open url: " + url);

            try
            {
                // Hands the URL to the shell. Failures are swallowed so that a bad URL does not
                // stop the run.
                Process.Start(url);
                
                this.UpdateLayout();
            }
            catch
            {
            }

            // Nothing waits for the browser, so the next action starts at once.
            DoInstall();
            
        }



        private static string QuoteArgument(string value)
        {
            // Strips any embedded double quotes and wraps the value in quotes, e.g. C:\Setup\a
            // b.msi becomes one quoted argument. Null becomes an empty quoted pair.
            return "\"" + (value ?? "").Replace("\"", "") + "\"";
        }



        private void Uninstall(string productCode)
        {

			if (Globals.Closing)
			{
				Logging.Log("Uninstall action cancelled because App.Closing is set.");
				return; 
			}

            // A product that is not installed is skipped without starting msiexec.
            if (App.IsProductInstalled(productCode))
            {

                Logging.Log("Doing uninstall: " + productCode);

                ProcessStartInfo iexec = new ProcessStartInfo();

               
                // /x removes the product by its code, and /passive shows only a progress bar.
                iexec.Arguments = "/x " + QuoteArgument(productCode) + " /passive";
                iexec.FileName = "msiexec.exe";
                iexec.CreateNoWindow = true;
                iexec.WindowStyle = ProcessWindowStyle.Hidden;

                try
                {
                    Process proc = Process.Start(iexec);
                    // Without EnableRaisingEvents, Exited is never raised, and the chain only
                    // continues from that handler.
                    proc.EnableRaisingEvents = true;
                    proc.Exited += (s, a) => Dispatcher.BeginInvoke(new EventHandler(this.proc_Exited), s, a);

                }
                catch
                {
                }

                this.UpdateLayout();
                return;
            }

            Logging.Log("Skipping uninstall: product not installed: " + productCode);
            // Called directly so that a skipped uninstall moves straight on to the next action.
            DoInstall();
            

        }



        private void InstallMSI(string path, InstallActionType iat)
        {

			if (Globals.Closing)
			{
				Logging.Log("InstallMSI cancelled because App.Closing is set.");
				return; 
			}


            Logging.Log("Install MSI - doing installation: " + path);


            ProcessStartInfo iexec = new ProcessStartInfo();

            iexec.FileName = "msiexec.exe";
            // Quoted so that a path containing spaces stays a single msiexec argument.
            iexec.Arguments = "/i " + QuoteArgument(path);
			// /passive shows progress only and /qb shows a basic UI, both with /norestart; a package
			// requiring no restart runs passive. Full UI adds no switches, so the package's own
			// dialogs run.
			if (iat==InstallActionType.MSIPassive || iat==InstallActionType.MSIRequiringNoRestart)
			{
				iexec.Arguments+=" /passive /norestart";
			}
			else if (iat==InstallActionType.MSIFullUI)
			{
					//no extra arguments which suppress the UI
			}
			else if (iat==InstallActionType.MSIBasic)
			{
					iexec.Arguments+=" /qb /norestart";
			}
            
            iexec.CreateNoWindow = true;

            try
            {
                Process proc=new Process();
                proc.StartInfo=iexec;
                proc.EnableRaisingEvents = true;
                proc.Exited += (s, a) => Dispatcher.BeginInvoke(new EventHandler(this.proc_Exited), s, a);

                proc.Start();
			}
			catch (Exception ex)
			{

                MessageBox.Show(this, ex.Message + " (DIM)", App.PrimaryInstallers.InstallationName);
                Logging.Log("Exception in starting installation in InstallMSI:" + ex.Message);
                // The next timer tick sees Closing and closes the window; no later action runs.
                Globals.Closing = true;

			}
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher. If Closing was set by a cancel or an
        /// earlier failure, the exit is ignored.
        /// </summary>
        private void proc_Exited(object sender, EventArgs e)
        {

            if (Globals.Closing)
            {
                Logging.Log("proc_Exited abort: App.Closing set.");
                return;
            }

            Logging.Log("Finished MSI action (install/uninstall etc.)");

            Process proc = (Process)sender;

            // Exit codes that allow the run to go on call DoInstall. Any other code sets Closing,
            // which the timer turns into closing the window.
            if (proc.ExitCode==0 || proc.ExitCode==1614) 
            {
                // 0 = success, 1614 = the product has already been uninstalled.
                Logging.Log("MSI returned success, progressing to next item.");
                DoInstall();
            }
            else if (proc.ExitCode==1638)
			{ // 1638 =already installed; so skip.
				Logging.Log("MSI returned 'later version already installed', progressing to next item.");
				DoInstall();
			}
			else if (proc.ExitCode==1602)
			{ //user cancelled an install, so end the entire thing:
				Logging.Log("MSI returned 'user exit', quitting");
				Globals.Closing=true;
			}
			else if (proc.ExitCode==1605)
			{ //unknown product, so there was nothing to uninstall:
				Logging.Log("MSI returned 'unknown product', which means we've tried to uninstall a product and it's not already installed, progressing to next item.");
				DoInstall();
			}

			else
			{
				Logging.Log("MSI returned a not-OK code, quitting: " + proc.ExitCode);
				//some kind of terminal error occurred, so we can't continue:
				Globals.Closing=true;
			}
            
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Logging.Log("User cancelled installation in progress form. Closing.");
            // With Closing set, any later proc_Exited returns without starting the next action.
            Globals.Closing=true;
            this.Close();
			
        }

		// properties to update UI
        
        private delegate void UpdateUICallDelegate(string message, string buttonText, int progress);

 		private void tmrCheckForCloseAndUpdateUI_Tick(object sender, System.EventArgs e)
		{ 
			// The timer is stopped first so that it does not keep ticking on a closed window.
			if (Globals.Closing || Finished)
			{
				Logging.Log("tmrCheckForCloseAndUpdateUI_Tick: App.Closing or Finished.");
				((DispatcherTimer)sender).Stop();
				this.Hide();
				this.Close();
				
				return;
			}
			

            // Once the index has run past the last action, the label shows the completion text and
            // the bar is filled and hidden.
            if (_InstallActionIndex >=  Globals.InstallActions.Count)
            {
                Logging.Log("End of installation actions reached. (You will see multiple instances of this message, it's quite normal.)");

                prgInstall.Value = prgInstall.Maximum;
				
				
                lblProgress.Content=Globals.i18n.GetText(I18NItems.InstallationComplete);
				
                prgInstall.Visibility = Visibility.Hidden;
                
                return;
            }


            InstallAction currentAction = Globals.InstallActions[_InstallActionIndex];


			String newProgressString = currentAction.DisplayName +  " (" + (_InstallActionIndex+1) + "/" + Globals.InstallActions.Count + ")";

			// Assigned only when the text changes, e.g. "Name (2/3)" for index 1 of 3 actions.
			if (((string)lblProgress.Content)!=newProgressString)
			{
				lblProgress.Content = newProgressString;
			}
			

			// progress
			// note that this progress style is always increasing - we can't be more accurate at this point, because
			// we don't know, say, whether product1 step2 will actually take less time than product2 step3, so it won't
			// necessarily look `smooth`.

			double prog = (prgInstall.Maximum * _InstallActionIndex) / Globals.InstallActions.Count;



			// With 3 actions and Maximum 4, index 0 gives 0, index 1 about 1.33 and index 2 about
			// 2.67. The clamps keep the value between 0 and Maximum.
			if (prog < 0)
			{
				prog = 0;
			}
			if (prog > prgInstall.Maximum)
			{
				prog = prgInstall.Maximum;
			}

			// At index 0 there is no share to show, so the bar stays indeterminate until the
			// second action starts.
			if (prog == 0)
			{
				if (!prgInstall.IsIndeterminate)
				{
					prgInstall.IsIndeterminate=true;
				}

				
			}
			else
			{
				if (prgInstall.IsIndeterminate)
				{
					prgInstall.IsIndeterminate=false;
				}

				if (prog != prgInstall.Value)
				{
					prgInstall.Value = prog;
				}
			}


			if (currentAction.Type == InstallActionType.MSIFullUI)
			{
				//the window stays as it is while a full-UI install runs (it is no longer hidden, for XP support)
			}
			else
			{
				// Non-full-UI actions bring the window back if it was hidden.
				if (!this.IsVisible)
				{
					this.Show();
				}
			}
			

			



			
		}

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Logging.Log("Closing Installing Window...");

        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Logging.Log("Closed Installing Window...");

        }

    }
}
