// Stand-in for Mono.Android's Android.Content, Android.Content.PM, Android.Content.Res and
// Android.Net: contexts, intents and the package manager, answered from the app's own manifest
// and resources and from a list of other installed apps that a caller of the stand-in fills.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Every context has its own PackageManager and Resources, but both read the static state that
    /// Application.Launch sets and the static InstalledApps list, so they answer alike. Before
    /// Launch, PackageName and the manifest lookups fail on a null Manifest.
    /// </summary>
    public abstract class Context
    {
        public PackageManager PackageManager { get; } = new PackageManager();

        public string PackageName => Application.Manifest.Root.Attribute("package").Value;

        public Resources Resources { get; } = new Resources();

        /// <summary>
        /// Every context, an activity included, returns the one Application that Launch created.
        /// </summary>
        public Context ApplicationContext => Application.Context;

        /// <summary>
        /// Request code -1 means no answer is passed back to any OnActivityResult.
        /// </summary>
        public void StartActivity(Intent intent) => ActivityManager.Start(this, intent, -1);
    }

    /// <summary>
    /// AddFlags combines these with bitwise OR, and ToString prints the result in hex: NewTask with
    /// GrantReadUriPermission prints as flg=0x10000001.
    /// </summary>
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000
    }

    public class ComponentName
    {
        /// <summary>
        /// For the app's own activities, ClassName is a .NET full type name that
        /// ActivityManager.Start looks up in the app assembly; for another app, it is compared with
        /// InstalledApp.Activity.
        /// </summary>
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    public class ActivityNotFoundException : Exception
    {
        /// <summary>
        /// Thrown by ActivityManager.Start when neither the app nor any installed app takes the
        /// intent.
        /// </summary>
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class Intent : IParcelable, IDisposable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraStream = "android.intent.extra.STREAM";

        /// <summary>
        /// Extras are keyed by name: a later Put under the same name replaces the earlier value.
        /// Each Get returns null or the default when the name is missing or holds another type.
        /// </summary>
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// Set only by the constructor; an intent made without an action matches only an
        /// InstalledApp whose Action is also null.
        /// </summary>
        public string Action { get; }

        public string Type { get; private set; }

        public string Package { get; private set; }

        public ComponentName Component { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            // ActivityManager.Start reads the target back from ExtraIntent and starts it in place
            // of the chooser.
            chooser.extras[ExtraIntent] = target;
            chooser.extras[ExtraTitle] = title;
            return chooser;
        }

        public Intent SetType(string type) { Type = type; return this; }

        public Intent SetPackage(string packageName) { Package = packageName; return this; }

        public Intent SetComponent(ComponentName component) { Component = component; return this; }

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }

        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }

        public Intent PutExtra(string name, string[] value) { extras[name] = value; return this; }

        public Intent PutExtra(string name, IParcelable[] value) { extras[name] = value; return this; }

        public Intent PutStringArrayListExtra(string name, IList<string> value) { extras[name] = value; return this; }

        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { extras[name] = value; return this; }

        public string GetStringExtra(string name) => extras.GetValueOrDefault(name) as string;

        /// <summary>
        /// A missing extra and a value that is not an int both give defaultValue; for example, a
        /// string stored under the name returns defaultValue.
        /// </summary>
        public int GetIntExtra(string name, int defaultValue) => extras.GetValueOrDefault(name) as int? ?? defaultValue;

        public IList<string> GetStringArrayListExtra(string name) => extras.GetValueOrDefault(name) as IList<string>;

        /// <summary>
        /// Returns the stored object uncast, so the caller casts it, as ActivityManager.Start does
        /// for ExtraIntent.
        /// </summary>
        public object GetParcelableExtra(string name) => extras.GetValueOrDefault(name);

        /// <summary>
        /// Only an array gives a result here; a List stored with PutParcelableArrayListExtra
        /// returns null.
        /// </summary>
        public IParcelable[] GetParcelableArrayExtra(string name) => extras.GetValueOrDefault(name) as IParcelable[];

        /// <summary>
        /// An array stored with PutExtra also comes back here, since arrays implement IList.
        /// </summary>
        public IList<IParcelable> GetParcelableArrayListExtra(string name) => extras.GetValueOrDefault(name) as IList<IParcelable>;

        public void Dispose()
        {
        }

        /// <summary>
        /// As Android prints an intent: "Intent { act=… typ=… flg=0x… pkg=… cmp=pkg/cls (has extras) }".
        /// </summary>
        public override string ToString()
        {
            // Parts are added in a fixed order, whatever order the setters ran in, and unset parts
            // are left out. For example, new Intent(ActionSend).SetType("text/plain") prints as
            // Intent { act=android.intent.action.SEND typ=text/plain }, and an empty intent prints
            // as Intent {  } with two spaces.
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Flags != 0) parts.Add("flg=0x" + ((int)Flags).ToString("x"));
            if (Package != null) parts.Add("pkg=" + Package);
            if (Component != null) parts.Add("cmp=" + Component.PackageName + "/" + Component.ClassName);
            if (extras.Count > 0) parts.Add("(has extras)");
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        None = 0
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }

    public class ActivityInfo
    {
        public string PackageName { get; set; }

        public string Name { get; set; }
    }

    public class ResolveInfo
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    /// <summary>
    /// Stand-in only: another app installed on the device, the intents that it takes (an action
    /// and a MIME type, where null takes any) and what it answers when it is started for a result.
    /// </summary>
    public class InstalledApp
    {
        public string Package { get; set; }

        public string Activity { get; set; }

        public string Action { get; set; }

        public string MimeType { get; set; }

        public Func<Intent, (Result, Intent)> Answer { get; set; } = intent => (Result.Ok, null);

        internal bool Takes(Intent intent)
        {
            // An explicit component matches by package and class alone; action, type and package
            // are not checked.
            if (intent.Component != null)
            {
                return intent.Component.PackageName == Package && intent.Component.ClassName == Activity;
            }
            return (intent.Package == null || intent.Package == Package)
                && intent.Action == Action
                && (MimeType == null || intent.Type == null || TypeMatches(intent.Type, MimeType) || TypeMatches(MimeType, intent.Type));
        }

        private static bool TypeMatches(string type, string pattern) =>
            pattern == type || pattern == "*/*" || (pattern.EndsWith("/*") && type.StartsWith(pattern.Substring(0, pattern.Length - 1)));
    }

    public class PackageManager
    {
        /// <summary>
        /// Stand-in only: the other apps on the device, filled by a caller of the stand-in.
        /// </summary>
        public static List<InstalledApp> InstalledApps { get; } = new List<InstalledApp>();

        /// <summary>
        /// Only the app's own package is known. Its version comes from android:versionName and is
        /// null when that attribute is absent; any other package name throws.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            XElement manifest = Application.Manifest.Root;
            if (manifest.Attribute("package").Value == packageName)
            {
                return new PackageInfo { VersionName = (string)manifest.Attribute(Application.AndroidNs + "versionName") };
            }
            throw new Java.Lang.Exception("NameNotFoundException: " + packageName);
        }

        /// <summary>
        /// The app's own main activity (its [Activity(MainLauncher = true)] class), for the app's
        /// own package; null for any other.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (Application.Manifest.Root.Attribute("package").Value != packageName)
            {
                return null;
            }
            // Picks the first type in assembly order that has a MainLauncher attribute set to
            // true; attributes on base classes are ignored because inherit is false.
            Type main = Application.AppAssembly.GetTypes().FirstOrDefault(t =>
                t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            // The component's class is the type's full name, which ActivityManager.Start looks up
            // in the app assembly to create the activity.
            return main == null ? null : new Intent(Intent.ActionMain).SetComponent(new ComponentName(packageName, main.FullName));
        }

        /// <summary>
        /// Lists the installed apps that take the intent, in list order. The app's own activities
        /// are never among them, and the list is empty when no app takes the intent.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) =>
            InstalledApps.Where(app => app.Takes(intent))
                .Select(app => new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = app.Package, Name = app.Activity } })
                .ToList();
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>
        /// Reads the colour whose id the app's Resource.Color holds from Resources/values/colors.xml
        /// ("#RRGGBB" or "#AARRGGBB").
        /// </summary>
        public Android.Graphics.Color GetColor(int id)
        {
            // Finds the nested class Resource.Color in the app assembly; First throws
            // InvalidOperationException if there is none.
            Type colors = Application.AppAssembly.GetTypes().First(t => t.Name == "Color" && t.DeclaringType?.Name == "Resource");
            // The colour's name is the name of the field whose constant value equals id.
            string name = colors.GetFields().First(f => (int)f.GetRawConstantValue() == id).Name;
            XDocument xml = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "values", "colors.xml"));
            string hex = xml.Root.Elements("color").First(c => (string)c.Attribute("name") == name).Value.Trim().TrimStart('#');
            uint argb = Convert.ToUInt32(hex, 16);
            // Six digits get full alpha: #336699 gives 0xFF336699, while #80336699 keeps alpha
            // 0x80. The cast to int keeps the bits, so opaque colours become negative ints.
            return new Android.Graphics.Color((int)(hex.Length == 6 ? argb | 0xFF000000 : argb));
        }
    }
}

namespace Android.Net
{
    /// <summary>
    /// Keeps the string as given, without parsing or checking; ToString returns it unchanged.
    /// </summary>
    public class Uri : Android.OS.IParcelable
    {
        private readonly string uri;

        private Uri(string uri)
        {
            this.uri = uri;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file);

        public override string ToString() => uri;
    }
}
