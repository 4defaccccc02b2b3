// Stand-in for Mono.Android's Android.App, Android.Views, Android.Widget, Android.Speech and
// Android.Runtime: the app's process, its activities and dialogs, and the activity manager that
// starts an activity of the app or hands an intent to the installed app that takes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        internal static Assembly AppAssembly { get; private set; }

        internal static XDocument Manifest { get; private set; }

        public static Context Context { get; private set; }

        /// <summary>
        /// Stand-in only: starts the app's process as the launcher does: reads AndroidManifest.xml
        /// beside the program and starts the main activity of the app whose code is in
        /// appAssembly.
        /// </summary>
        public static Activity Launch(Assembly appAssembly)
        {
            AppAssembly = appAssembly;
            Manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            Context = new Application();
            Intent launch = Context.PackageManager.GetLaunchIntentForPackage(Context.PackageName);
            return ActivityManager.Start(Context, launch, -1);
        }
    }

    public class Activity : Context
    {
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public bool IsFinishing { get; private set; }

        public void Finish() => IsFinishing = true;

        public void StartActivityForResult(Intent intent, int requestCode) => ActivityManager.Start(this, intent, requestCode);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void PerformCreate() => OnCreate(null);
    }

    internal static class ActivityManager
    {
        /// <summary>
        /// Creates and starts the app's own activity that the intent names, or hands the intent to
        /// the installed app that takes it; that app's answer goes back to the caller's
        /// OnActivityResult when a request code is given. A chooser hands on its target intent.
        /// </summary>
        internal static Activity Start(Context caller, Intent intent, int requestCode)
        {
            Console.Out.WriteLine("I/ActivityManager: START " + intent);
            if (intent.Action == Intent.ActionChooser)
            {
                Intent target = (Intent)intent.GetParcelableExtra(Intent.ExtraIntent);
                foreach (Intent initial in intent.GetParcelableArrayExtra(Intent.ExtraInitialIntents) ?? new IParcelable[0])
                {
                    Console.Out.WriteLine("I/ActivityManager:   also offered " + initial);
                }
                if (!PackageManager.InstalledApps.Any(app => app.Takes(target)))
                {
                    // Nothing to choose: the user can only dismiss the chooser.
                    if (requestCode >= 0)
                    {
                        ((Activity)caller).OnActivityResult(requestCode, Result.Canceled, null);
                    }
                    return null;
                }
                intent = target;
            }

            Type own = intent.Component == null ? null : Application.AppAssembly.GetType(intent.Component.ClassName);
            if (own != null)
            {
                var activity = (Activity)Activator.CreateInstance(own);
                activity.PerformCreate();
                return activity;
            }

            InstalledApp app = PackageManager.InstalledApps.FirstOrDefault(a => a.Takes(intent));
            if (app == null)
            {
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
            (Result result, Intent data) = app.Answer(intent);
            if (requestCode >= 0)
            {
                ((Activity)caller).OnActivityResult(requestCode, result, data);
            }
            return null;
        }
    }

    public class Dialog
    {
        /// <summary>
        /// Stand-in only: the dialogs on the screen now.
        /// </summary>
        public static List<Dialog> Showing { get; } = new List<Dialog>();

        public string Title { get; protected set; }

        public void Show() => Showing.Add(this);

        public void Dismiss() => Showing.Remove(this);
    }

    public class ProgressDialog : Dialog
    {
        public string Message { get; private set; }

        public bool Indeterminate { get; private set; }

        public bool Cancelable { get; private set; }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
        {
            var dialog = new ProgressDialog { Title = title, Message = message, Indeterminate = indeterminate, Cancelable = cancelable };
            dialog.Show();
            return dialog;
        }
    }
}

namespace Android.Views
{
    /// <summary>
    /// The activity's window. A renderer is not rebuilt: the screen is plain white pixels.
    /// </summary>
    public class Window
    {
        public View DecorView { get; } = new View(720, 1280);
    }

    public class View
    {
        private readonly int width;
        private readonly int height;

        internal View(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public View RootView => this;

        public bool DrawingCacheEnabled { get; set; }

        public Android.Graphics.Bitmap DrawingCache =>
            DrawingCacheEnabled ? new Android.Graphics.Bitmap(width, height, SkiaSharp.SKColors.White) : null;
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Console.Out.WriteLine("I/Toast: " + text);
    }
}

namespace Android.Speech
{
    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string ExtraPrompt = "android.speech.extra.PROMPT";
        public const string ExtraSpeechInputCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string ExtraSpeechInputPossiblyCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_POSSIBLY_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string ExtraSpeechInputMinimumLengthMillis = "android.speech.extras.SPEECH_INPUT_MINIMUM_LENGTH_MILLIS";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraResults = "android.speech.extra.RESULTS";
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Ids are fixed at build time here, as in an app that is not a library.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
