/*
 * Captures the current window as a bitmap, saves it as a PNG on external storage, and either
 * offers it to a chooser of allowed share apps or mails it over SMTP with MailKit. Sharing returns
 * a task that the nested listener completes from MainActivity's next ActivityResult event, with
 * true only for Result.Ok. The capture, save and mail steps run synchronously and return
 * already-completed tasks; on failure the save gives null and the mail gives false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;

using Xamarin.Forms;

using Android.Runtime;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Content.PM;
using Android.Net;
using Android.Widget;
using AndroidX.Core.Content;

using OBVATO.Services;
using OBVATO.Droid;
using Android.Graphics;
using MimeKit;
using MailKit.Net.Smtp;
using OBVATO.Resources;

[assembly: Dependency(typeof(DroidSubmitForm))]

public class DroidSubmitForm : ISubmitForm
{
    private class ActivityResultListener
    {
        public Task<bool> Task { get { return Complete.Task; } }

        private TaskCompletionSource<bool> Complete { get; } = new TaskCompletionSource<bool>();
        public ActivityResultListener(MainActivity activity)
        {
            activity.ActivityResult += OnActivityResult;
        }

        /// <summary>
        /// Unsubscribes on the first result whatever its request code, then completes with true
        /// only for Result.Ok, so backing out of the chooser gives false.
        /// </summary>
        private void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            MainActivity mainactivity = ((MainActivity)Forms.Context);
            mainactivity.ActivityResult -= OnActivityResult;

            if (resultCode != Result.Ok)
            {
                Complete.TrySetResult(false);
                return;
            }
            Complete.TrySetResult(true);
        }
    }

    private readonly ILogger _logger;
    public DroidSubmitForm(ILogger logger)
    {
        _logger = logger;
    }

    public Task<Bitmap> CaptureScreenshot()
    {
        Activity activity = (Activity)Forms.Context;
        Android.Views.View rootView = activity.Window.DecorView.RootView;
        // The drawing cache is copied with CreateBitmap before the cache is disabled, because
        // disabling it releases the cached bitmap.
        rootView.DrawingCacheEnabled = true;
        Bitmap bitmap = Bitmap.CreateBitmap(rootView.DrawingCache);
        rootView.DrawingCacheEnabled = false;

        return Task.FromResult(bitmap);
    }

    /// <summary>
    /// Saves the bitmap as PNG under OBVATO/Screenshot/yyyyMMdd_HHmmss.png; the task gives null
    /// on access errors.
    /// </summary>
    public Task<Java.IO.File> StoreScreenShot(Bitmap picture)
    {
        // The stamp has one-second resolution, so two saves within the same second write to the
        // same file, and FileMode.Create overwrites the first.
        string time = System.DateTime.Now.ToString("yyyyMMdd_HHmmss", new System.Globalization.CultureInfo("en-US"));
        var path = Android.OS.Environment.ExternalStorageDirectory?.ToString() + Java.IO.File.Separator + "OBVATO" + Java.IO.File.Separator + "Screenshot";
        string extPath = Android.OS.Environment.ExternalStorageDirectory?.ToString() + Java.IO.File.Separator + "OBVATO" + Java.IO.File.Separator + "Screenshot" + Java.IO.File.Separator + time + ".png";

        // Other exceptions, such as an IOException from the stream, propagate to the caller.
        try
        {
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            Java.IO.File file = new Java.IO.File(extPath);

            using (var stream = new System.IO.FileStream(extPath, System.IO.FileMode.Create))
            {
                try
                {
                    // Quality 100 is passed, though PNG is lossless and ignores the quality value.
                    picture.Compress(Bitmap.CompressFormat.Png, 100, stream);
                }
                finally
                {
                    // Flush and close run even when Compress throws, and the using block then
                    // disposes the already closed stream.
                    stream.Flush();
                    stream.Close();
                }
            }
            return Task.FromResult(file);

        }
        catch (System.UnauthorizedAccessException ex)
        {
            _logger.Error(Android.Util.LogPriority.Error.ToString() + "-------------------" + ex.Message);
            return Task.FromResult<Java.IO.File>(null);
        } catch (Java.Lang.Exception ex)
        {
            _logger.Error(Android.Util.LogPriority.Error.ToString() + "-------------------" + ex.Message);
            return Task.FromResult<Java.IO.File>(null);
        }
        
    }

    public Task<bool> ShareImage(List<string> allowedapps, Java.IO.File png)
    {
        var context = Forms.Context;
        MainActivity mainactivity = (MainActivity)Forms.Context;

        // The listener is subscribed before the chooser starts so that its result is not missed.
        var activityListener = new ActivityResultListener(mainactivity);

        List<IParcelable> uris = new List<IParcelable>();
        Android.Net.Uri uri_from_path;
        // Older versions share a file URI, while newer ones need a content URI, and GetUriForFile
        // requires a provider declared with exactly this authority.
        if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) //If Virtual device VersionSDK < 21
        {
            uri_from_path = Android.Net.Uri.FromFile(png);
        }
        else //If device internal version is >= 21
        {
            uri_from_path = FileProvider.GetUriForFile(Forms.Context.ApplicationContext, Forms.Context.PackageName + ".fileprovider", png);
        }
        uris.Add(uri_from_path);

        List<IParcelable> allPackages = new List<IParcelable>();
        Intent emailIntent = new Intent(Intent.ActionSend);
        emailIntent.SetType("text/plain");
        // Apps that handle a plain-text ActionSend form the candidate list, and only those whose
        // package appears in allowedapps get an image intent.
        var resInfo = context.PackageManager.QueryIntentActivities(emailIntent, 0).ToList();
        emailIntent.Dispose();

        foreach (var info in resInfo)
        {
            string packageName = info.ActivityInfo.PackageName;
            if (allowedapps.Contains(packageName))
            {
                // One ActionSendMultiple intent is built per matching activity, pinned to that
                // component and granting read access to the shared URI.
                Intent intent = new Intent(Intent.ActionSendMultiple);
                intent.SetType("image/*");
                string[] mimeTypes = { "image/*" };
                intent.PutExtra(Intent.ExtraMimeTypes, mimeTypes);
                intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);

                intent.SetPackage(packageName);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                intent.SetComponent(new ComponentName(packageName, info.ActivityInfo.Name));
                allPackages.Add(intent);
            }
        }

        // When no allowed app is found, a bare ActionSend becomes both the chooser target and its
        // one initial intent.
        if (allPackages.Count == 0)
        {
            // package not found on device 
            allPackages.Add(new Intent(Intent.ActionSend));

            Intent chooserIntent = Intent.CreateChooser((Intent)allPackages[0], AppResources.DialogShareScreenshot);
            chooserIntent.PutExtra(Intent.ExtraInitialIntents, allPackages.ToArray());
            try
            {
                // The listener does not check request code 999.
                mainactivity.StartActivityForResult(chooserIntent, 999);
            }
            catch (ActivityNotFoundException ex)
            {
                _logger.Error("Error: " + ex);

                // After this toast the listener stays subscribed, and the task completes only on a
                // later ActivityResult event.
                Toast.MakeText(Forms.Context.ApplicationContext, "No Image App Available", ToastLength.Long).Show();
            }
        }
        else
        {
            // first app in list are preferred and will be shown last
            Intent chooserIntent = Intent.CreateChooser((Intent)allPackages[allPackages.Count - 1], AppResources.DialogShareScreenshot);
            // Example: intents A, B and C make C the chooser target, and removing C leaves A and B
            // as the extra initial intents.
            allPackages.RemoveAt(allPackages.Count - 1);
            chooserIntent.PutExtra(Intent.ExtraInitialIntents, allPackages.ToArray());
            try
            {
                mainactivity.StartActivityForResult(chooserIntent, 999);
            }
            catch (ActivityNotFoundException ex)
            {
                _logger.Info("Error: " + ex);

                Toast.MakeText(Forms.Context.ApplicationContext, "No Image App Available", ToastLength.Long).Show();
            }
        }

        return activityListener.Task;
    }

    public Task<bool> ShareEmailAndSMSNoAttachmentApps(List<string> emailsmsapps, int mode, Java.IO.File png, string subject, string body)
    {
        bool sent = true;
        try
        {
            // The attachment is named from the current time as yyyyMMdd_HHmmss.png, regardless of
            // the png file's own name.
            string localfilename = System.DateTime.Now.ToString("yyyyMMdd_HHmmss", new System.Globalization.CultureInfo("en-US"));
            
            var message = new MimeMessage();
            // The sender, both To recipients and the Cc recipient all come from app resources.
            message.From.Add(new MailboxAddress(AppResources.EmailFromName, AppResources.EmailFromEmail));
            message.To.Add(new MailboxAddress(AppResources.EmailToName1, AppResources.EmailToEmail1));
            message.To.Add(new MailboxAddress(AppResources.EmailToName2, AppResources.EmailToEmail2));
            message.Cc.Add(new MailboxAddress(AppResources.EmailCcName, AppResources.EmailCcEmail));
            message.Subject = subject;
            var builder = new BodyBuilder();
            builder.TextBody = body;
            // png.ToString() gives the Java file's path, and File.ReadAllBytes loads that file in
            // full.
            builder.Attachments.Add(localfilename + ".png", File.ReadAllBytes(png.ToString()), ContentType.Parse("image/png"));
            message.Body = builder.ToMessageBody();

            using (var client = new MailKit.Net.Smtp.SmtpClient())
            {
                // Connects on port 587 with useSsl set to false.
                client.Connect(AppResources.EmailSMTP, 587, false);

                //Remove any OAuth functionality as we won't be using it. 
                client.AuthenticationMechanisms.Remove("XOAUTH2");

                client.Authenticate(AppResources.EmailAuthUsername, AppResources.EmailAuthPassword);

                client.Send(message);
                client.Disconnect(true);
            }
        }
        catch (Exception ex)
        {
            // Any failure while building, connecting, authenticating or sending ends here, so the
            // task gives false instead of faulting.
            sent = false;
            Console.WriteLine("Error: " + ex.ToString());
        }

        return Task.FromResult(sent);
    }

    /// <summary>
    /// Collects package names. Mode 0 starts from the given list object itself, so the caller's
    /// list is extended; mode 1 or a negative mode starts from an empty list. Mode 1 or below adds
    /// email apps that answer a mailto ActionSendto, mode 2 or below adds apps that view sms URIs,
    /// and mode 3 and up returns an empty list. Example: mode 2 returns only the sms apps.
    /// </summary>
    private static List<string> GetEmailAndSMSApps(Context context, List<string> emailsmsapps, int mode)
    {
        List<string> apps = new List<string> { };
        if (mode == 0)
        {
            apps = emailsmsapps;
        }
        if(mode <= 1)
        {
            Intent emailIntent = new Intent(Intent.ActionSendto);
            emailIntent.SetType("message/rfc822");
            emailIntent.SetData(Android.Net.Uri.Parse("mailto:"));
            var resInfo = context.PackageManager.QueryIntentActivities(emailIntent, 0).ToList();
            apps.AddRange(resInfo.Select(d => d.ActivityInfo.PackageName));
            emailIntent.Dispose();
        }
        if(mode <= 2)
        {
            Intent smsIntent = new Intent(Intent.ActionView);
            smsIntent.SetData(Android.Net.Uri.Parse("sms:"));
            var resInfo = context.PackageManager.QueryIntentActivities(smsIntent, 0).ToList();
            apps.AddRange(resInfo.Select(d => d.ActivityInfo.PackageName));
            smsIntent.Dispose();
        }
        return apps;
    }
}
