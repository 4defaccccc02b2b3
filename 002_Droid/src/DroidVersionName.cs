/*
 * Reads the app's versionName from the PackageManager for its own package on every access of the
 * property, with no flags and no caching.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using OBVATO.Services;
using OBVATO.Droid;
using Android.Net;
using Android.Content.PM;

[assembly: Dependency(typeof(DroidVersionName))]
public class DroidVersionName : IVersion
{
    public string VersionName
    {
        get
        {
            Context context = Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    } 
}
