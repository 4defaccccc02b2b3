/*
 * Ends the app by killing its own process at once, which skips the Android lifecycle callbacks.
 */
using Android.App;
using Android.OS;
using OBVATO.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(DroidCloseApp))]
public class DroidCloseApp : ICloseAppService
{
    public void CloseApp()
    {
        Process.KillProcess(Process.MyPid());
    }
}
