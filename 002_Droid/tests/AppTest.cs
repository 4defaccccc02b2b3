using System;
using System.IO;
using Android.Content.PM;
using Android.OS;
using OBVATO.Droid;
using Xunit;

// The app and the Android stand-in are one process-wide state, as on a device.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app's main activity on the stand-in, with external storage in a new folder.
/// </summary>
public abstract class AppTest : IDisposable
{
    protected readonly string storage = Directory.CreateTempSubdirectory("sdcard").FullName;
    protected readonly MainActivity activity;

    protected AppTest()
    {
        System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", storage);
        PackageManager.InstalledApps.Clear();
        Build.VERSION.SdkInt = BuildVersionCodes.Q;
        activity = (MainActivity)Android.App.Application.Launch(typeof(MainActivity).Assembly);
    }

    public virtual void Dispose() => Directory.Delete(storage, true);

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
