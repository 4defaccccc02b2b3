// Does Android's part on the stand-in (it launches the app's main activity), then calls one
// service through DependencyService as the app's pages would and prints what came back.
// Usage: example <job> <arguments>; see the README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Speech;
using OBVATO;
using OBVATO.Droid;
using OBVATO.Services;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

// Reads AndroidManifest.xml beside the program, creates MainActivity as the main activity and runs
// its OnCreate, which registers the services; every DependencyService.Get below depends on this
// having run.
var activity = Android.App.Application.Launch(typeof(MainActivity).Assembly);

// args[0] names the job and the later args are its arguments; an unknown job does nothing.
switch (args[0])
{
    case "csv":
        // GenerateCSV takes the text first, so the customer name, which comes first on the command
        // line, is passed second.
        Java.IO.File csv = await DependencyService.Get<ICSV>().GenerateCSV(args[2], args[1]);
        Console.WriteLine(csv + ":\n" + File.ReadAllText(csv.ToString()));
        break;
    case "log":
        DependencyService.Get<ILogger>().Info(args[1]);
        DependencyService.Get<ILogger>().Error(new InvalidOperationException(args[1]), "Failed: {0}", args[1]);
        break;
    case "progress":
        var progress = DependencyService.Get<IProgressDialog>();
        progress.ProgressDialogExecute(args[1], args[2], true);
        foreach (ProgressDialog dialog in Dialog.Showing)
        {
            Console.WriteLine("Showing: " + dialog.Title + " / " + dialog.Message);
        }
        // The same call with false dismisses the dialog; the count printed next shows whether any
        // dialog remains.
        progress.ProgressDialogExecute(args[1], args[2], false);
        Console.WriteLine("Dialogs showing after dismiss: " + Dialog.Showing.Count);
        break;
    case "speech":
        // The device's speech recognizer hears what the user says.
        PackageManager.InstalledApps.Add(new InstalledApp
        {
            Package = "com.example.recognizer", Activity = "com.example.recognizer.RecognizeActivity", Action = RecognizerIntent.ActionRecognizeSpeech,
            Answer = intent => (Result.Ok, new Intent().PutStringArrayListExtra(RecognizerIntent.ExtraResults, new List<string> { string.Join(" ", args.Skip(1)) }))
        });
        // The app registered above answers the recognizer intent with one result: the remaining
        // arguments joined by spaces.
        Console.WriteLine("Recognised: " + await DependencyService.Get<ISpeechToText>().SpeechToText());
        break;
    case "version":
        Console.WriteLine("Version: " + DependencyService.Get<IVersion>().VersionName);
        break;
    case "theme":
        OBVATO.App.THEME_ID = args[1];
        // THEME_ID is set first, and NewInstance makes DependencyService build a themer now, so a
        // themer made before the change is not reused.
        var themer = DependencyService.Get<IThemer>(DependencyFetchTarget.NewInstance);
        Console.WriteLine("Accent colour: " + themer.AccentColor.ToHex() + ", label scale: " + themer.LblScale + ", label colour: " + OBVATO.App.ColorlblDefault.ToHex());
        Console.WriteLine("Images: " + string.Join(", ", themer.BackGroundImage, themer.BtnGoToLogin, themer.BtnLogin, themer.Logo, themer.IconExit));
        break;
    case "logout":
        DependencyService.Get<ILogOutService>().LogOut();
        // Both values report on LogOut's effect: whether the launched activity was told to finish,
        // and whether Forms.Context now refers to a different activity.
        Console.WriteLine("Old activity finishing: " + activity.IsFinishing + ", new activity started: " + (Forms.Context != activity));
        break;
    case "close":
        DependencyService.Get<ICloseAppService>().CloseApp();
        Console.WriteLine("Still running after CloseApp");
        break;
    case "scan":
        Camera.Frame = args[1];
        Task<string> scan = DependencyService.Get<IScanner>().Scan();
        // Scan's task may never complete, so the wait is bounded at 5000 ms; whichever task
        // finishes first decides the message.
        Console.WriteLine(await Task.WhenAny(scan, Task.Delay(5000)) == scan ? "Read: " + scan.Result : "Nothing was read; the scanner is still waiting.");
        break;
    case "screenshot":
    case "share":
    case "email":
        var form = DependencyService.Get<ISubmitForm>();
        var bitmap = await form.CaptureScreenshot();
        Java.IO.File png = await form.StoreScreenShot(bitmap);
        Console.WriteLine(png + ": " + bitmap.Width + "x" + bitmap.Height + ", " + new FileInfo(png.ToString()).Length + " bytes");
        if (args[0] == "share")
        {
            // Each named app is installed and takes text/plain sends, as a mail or chat app does.
            foreach (string package in args.Skip(1))
            {
                PackageManager.InstalledApps.Add(new InstalledApp
                {
                    Package = package, Activity = package + ".ShareActivity", Action = Intent.ActionSend, MimeType = "text/plain",
                    Answer = intent =>
                    {
                        // Prints the intent and its stream extras, then answers Ok with no data.
                        Console.WriteLine(package + " received " + intent + " with " + string.Join(", ", intent.GetParcelableArrayListExtra(Intent.ExtraStream)));
                        return (Result.Ok, null);
                    }
                });
            }
            // The same packages are passed as the allowed apps.
            Console.WriteLine("Shared: " + await form.ShareImage(args.Skip(1).ToList(), png));
        }
        else if (args[0] == "email")
        {
            // No apps are named and mode is 0; args[1] is the subject and args[2] the body.
            Console.WriteLine("Sent: " + await form.ShareEmailAndSMSNoAttachmentApps(new List<string>(), 0, png, args[1], args[2]));
        }
        break;
}
