/*
 * Tests each Android service the app registers with DependencyService, running it in this process:
 * CSV files, logging, the progress dialog, speech recognition, version, theming, log-out and
 * closing. Storage, installed apps and the SDK level are reset by the base class before each test.
 * Speech tests install an app whose answer stands in for the recognizer's activity result. Closing
 * the app is tested in a child process because it ends its own process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Environment = System.Environment;
using Process = System.Diagnostics.Process;
using Android.Speech;
using OBVATO.Droid;
using OBVATO.Resources;
using OBVATO.Services;
using Xamarin.Forms;
using Xunit;

public class ServiceTests : AppTest
{
    [Fact]
    public async Task CsvIsWrittenAsUtf8UnderExternalStorage()
    {
        // The Thai text checks that non-ASCII characters survive the UTF-8 round trip.
        Java.IO.File file = await DependencyService.Get<ICSV>().GenerateCSV("ชื่อ,จำนวน\nก,1", "Shop");

        string name = Path.GetFileName(file.ToString());
        Assert.Equal(Path.Combine(storage, "OBVATO", "CSV", name), file.ToString());
        // The time is two groups of six digits, yyMMdd and HHmmss.
        Assert.Matches(@"^Shop_\d{6}_\d{6}\.csv$", name);
        Assert.Equal("ชื่อ,จำนวน\nก,1", File.ReadAllText(file.ToString(), Encoding.UTF8));
    }

    [Fact]
    public async Task CsvThatCannotBeWrittenGivesNoFile()
    {
        // A folder in the place of the file denies access to it.
        foreach (DateTime time in new[] { DateTime.Now, DateTime.Now.AddSeconds(1) })
        {
            // Names for this second and the next cover the case where the service stamps its file
            // a second later than the loop did.
            Directory.CreateDirectory(Path.Combine(storage, "OBVATO", "CSV", "Shop" + time.ToString("_yyMMdd_HHmmss") + ".csv"));
        }

        Assert.Null(await DependencyService.Get<ICSV>().GenerateCSV("a,b", "Shop"));
    }

    [Fact]
    public void LoggerWritesErrorAndInfoLinesTaggedOBVATO()
    {
        var logger = DependencyService.Get<ILogger>();

        // Log writes to Console.Out, so the captured text holds its lines.
        string output = Output(() =>
        {
            logger.Info("{0} items", 3);
            logger.Error(new InvalidOperationException("broken"), "Save failed");
        });

        // Error with an exception writes two lines. The second is the exception's ToString, which
        // is only "type: message" because the exception was never thrown and has no stack trace.
        Assert.Equal(new[] { "I/OBVATO: 3 items", "E/OBVATO: Save failed", "E/OBVATO: System.InvalidOperationException: broken" },
            output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void ProgressDialogIsShownThenDismissed()
    {
        var progress = DependencyService.Get<IProgressDialog>();

        progress.ProgressDialogExecute("Saving", "Please wait", true);
        var dialog = (ProgressDialog)Assert.Single(Dialog.Showing);
        // Cancelable is false, so the user cannot dismiss the dialog.
        Assert.Equal(("Saving", "Please wait", true, false), (dialog.Title, dialog.Message, dialog.Indeterminate, dialog.Cancelable));

        // Passing false dismisses the dialog shown before.
        progress.ProgressDialogExecute("Saving", "Please wait", false);
        Assert.Empty(Dialog.Showing);
    }

    /// <summary>
    /// Installs a speech recognizer that hears the words; the list gets the intents it is asked
    /// with.
    /// </summary>
    private static List<Intent> InstallRecognizer(Result result, string words)
    {
        var asked = new List<Intent>();
        // Its action is ActionRecognizeSpeech, so the speech service's intent resolves to this
        // app, and Answer supplies the result code and data.
        PackageManager.InstalledApps.Add(new InstalledApp
        {
            Package = "com.example.recognizer", Activity = "com.example.recognizer.RecognizeActivity", Action = RecognizerIntent.ActionRecognizeSpeech,
            Answer = intent =>
            {
                asked.Add(intent);
                // Empty words give an empty results list rather than a list holding one empty
                // string; any result other than Ok returns no data.
                return (result, result == Result.Ok ? new Intent().PutStringArrayListExtra(RecognizerIntent.ExtraResults, words.Length == 0 ? new List<string>() : new List<string> { words }) : null);
            }
        });
        return asked;
    }

    [Fact]
    public async Task SpeechIsRecognisedThroughTheRecognizer()
    {
        List<Intent> asked = InstallRecognizer(Result.Ok, "สวัสดี");

        Assert.Equal("สวัสดี", await DependencyService.Get<ISpeechToText>().SpeechToText());
        Intent intent = Assert.Single(asked);
        Assert.Equal("th", intent.GetStringExtra(RecognizerIntent.ExtraLanguage));
        Assert.Equal("free_form", intent.GetStringExtra(RecognizerIntent.ExtraLanguageModel));
        Assert.Equal(AppResources.SpeechToText, intent.GetStringExtra(RecognizerIntent.ExtraPrompt));
        Assert.Equal(1, intent.GetIntExtra(RecognizerIntent.ExtraMaxResults, 0));
        Assert.Equal(15000, intent.GetIntExtra(RecognizerIntent.ExtraSpeechInputMinimumLengthMillis, 0));
    }

    /// <summary>
    /// 501 characters are cut to 500, a cancel gives empty text, and Ok with no results also gives
    /// empty text.
    /// </summary>
    [Theory]
    [InlineData(Result.Ok, 501, 500)]
    [InlineData(Result.Canceled, 10, 0)]
    [InlineData(Result.Ok, 0, 0)]
    public async Task SpeechIsCutTo500CharactersAndEmptyWhenCancelledOrNotHeard(Result result, int said, int expected)
    {
        InstallRecognizer(result, new string('a', said));

        Task<string> speech = DependencyService.Get<ISpeechToText>().SpeechToText();
        // The five-second limit turns a hang into a failure.
        Assert.Same(speech, await Task.WhenAny(speech, Task.Delay(5000)));
        Assert.Equal(new string('a', expected), speech.Result);
    }

    [Fact]
    public void VersionNameComesFromTheManifest()
    {
        Assert.Equal("1.0", DependencyService.Get<IVersion>().VersionName);
    }

    [Fact]
    public void ThemerReadsTheAccentColourAndScalesLabelsBySdk()
    {
        // NewInstance makes DependencyService build a new themer each time, so the second fetch
        // after SdkInt changes is a different object.
        var themer = DependencyService.Get<IThemer>(DependencyFetchTarget.NewInstance);
        Assert.Equal(Color.FromHex("#FF4081"), themer.AccentColor);
        // At SDK level Q the scale is 1.00; at Kitkat it is 0.75.
        Assert.Equal("1.00", themer.LblScale);

        Build.VERSION.SdkInt = BuildVersionCodes.Kitkat;
        Assert.Equal("0.75", DependencyService.Get<IThemer>(DependencyFetchTarget.NewInstance).LblScale);
    }

    [Theory]
    [InlineData("1", "#FFFFFFFF")]
    [InlineData("3", "#FF000000")]
    public void ThemeIdNamesTheImagesAndLabelColour(string themeId, string labelColour)
    {
        // THEME_ID is static and is set before the themer is created.
        OBVATO.App.THEME_ID = themeId;
        var themer = DependencyService.Get<IThemer>(DependencyFetchTarget.NewInstance);

        // Theme 1 gives white labels and theme 3 gives black.
        Assert.Equal(Color.FromHex(labelColour), OBVATO.App.ColorlblDefault);
        Assert.Equal(new[] { "t" + themeId + "_background.png", "t" + themeId + "_btnGoToLogin.png", "t" + themeId + "_btnLogin.png", "t" + themeId + "_imgLogo.png", "iconExit.png" },
            new[] { themer.BackGroundImage, themer.BtnGoToLogin, themer.BtnLogin, themer.Logo, themer.IconExit });
    }

    [Fact]
    public void LogOutFinishesTheActivityAndStartsANewMainActivity()
    {
        DependencyService.Get<ILogOutService>().LogOut();

        Assert.True(activity.IsFinishing);
        // LogOut has started a new MainActivity, and Forms.Context now refers to it.
        var relaunched = Assert.IsType<MainActivity>(Forms.Context);
        Assert.NotSame(activity, relaunched);
        Assert.False(relaunched.IsFinishing);
    }

    [Fact]
    public void CloseAppEndsTheProcess()
    {
        // Runs example.dll with "close" in a child process, since killing this process would end
        // the test run.
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        start.ArgumentList.Add("close");
        using var process = Process.Start(start);
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        Assert.Contains("MainActivity", output);
        // "Still running" must never appear, because nothing after the kill may run.
        Assert.DoesNotContain("Still running", output);
        // 137 is 128 plus 9, the exit status .NET reports for a process ended by SIGKILL.
        Assert.Equal(137, process.ExitCode);
    }
}
