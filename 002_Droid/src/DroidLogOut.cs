/*
 * Finishes the current MainActivity and, when the hard-coded package has a launch intent, starts
 * that package as a new task; otherwise only the finish happens.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using OBVATO.Services;
using OBVATO.Droid;

[assembly: Dependency(typeof(DroidLogOut))]
public class DroidLogOut : ILogOutService
{
    public void LogOut()
    {
        var intent = Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage("com.synelix");

        ((MainActivity)Forms.Context).Finish();
        if (intent != null)
        {
            intent.AddFlags(ActivityFlags.NewTask);
            Xamarin.Forms.Forms.Context.StartActivity(intent);
        }
    }
}
