/*
 * Tests the form-submission service from the Xamarin.Forms dependency service: storing a captured
 * screenshot as a PNG, sharing that file to an allowed app, and emailing it over SMTP. The sharing
 * and email tests first store a PNG through the Screenshot helper, because both take that file.
 * Sharing is watched through entries added to PackageManager.InstalledApps, whose Answer callbacks
 * record each intent and return a result. Email is watched through a server task on port 587 that
 * writes received messages into a mailbox folder; the test stops that task before reading the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using MimeKit;
using OBVATO.Resources;
using OBVATO.Services;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

public class SubmitFormTests : AppTest
{
    /// <summary>
    /// Expression-bodied, so every use asks the dependency service again rather than keeping one
    /// instance.
    /// </summary>
    private ISubmitForm form => DependencyService.Get<ISubmitForm>();

    private async Task<Java.IO.File> Screenshot() => await form.StoreScreenShot(await form.CaptureScreenshot());

    [Fact]
    public async Task ScreenshotIsStoredAsAPngOfTheCapturedSize()
    {
        Android.Graphics.Bitmap bitmap = await form.CaptureScreenshot();
        Java.IO.File png = await form.StoreScreenShot(bitmap);

        Assert.Matches(@"^\d{8}_\d{6}\.png$", Path.GetFileName(png.ToString()));
        Assert.Equal(Path.Combine(storage, "OBVATO", "Screenshot"), Path.GetDirectoryName(png.ToString()));
        using SKCodec codec = SKCodec.Create(png.ToString());
        Assert.Equal(SKEncodedImageFormat.Png, codec.EncodedFormat);
        Assert.Equal((bitmap.Width, bitmap.Height), (codec.Info.Width, codec.Info.Height));
    }

    [Fact]
    public async Task ScreenshotThatCannotBeStoredGivesNoFile()
    {
        // A folder in the place of the file denies access to it.
        foreach (DateTime time in new[] { DateTime.Now, DateTime.Now.AddSeconds(1) })
        {
            Directory.CreateDirectory(Path.Combine(storage, "OBVATO", "Screenshot", time.ToString("yyyyMMdd_HHmmss") + ".png"));
        }

        Assert.Null(await form.StoreScreenShot(await form.CaptureScreenshot()));
    }

    [Theory]
    [InlineData(Result.Ok, true)]
    [InlineData(Result.Canceled, false)]
    public async Task ShareOffersThePngToTheAllowedApp(Result answer, bool shared)
    {
        Java.IO.File png = await Screenshot();
        var received = new List<Intent>();
        foreach (string package in new[] { "com.example.mail", "com.example.other" })
        {
            PackageManager.InstalledApps.Add(new InstalledApp
            {
                Package = package, Activity = package + ".Send", Action = Intent.ActionSend, MimeType = "text/plain",
                Answer = intent => { received.Add(intent); return (answer, null); }
            });
        }

        Assert.Equal(shared, await form.ShareImage(new List<string> { "com.example.mail" }, png));

        Intent send = Assert.Single(received);
        // The intent differs from the one each app registers with (ActionSend, text/plain).
        Assert.Equal((Intent.ActionSendMultiple, "image/*"), (send.Action, send.Type));
        Assert.Equal(("com.example.mail", "com.example.mail.Send"), (send.Component.PackageName, send.Component.ClassName));
        // The file is passed as one content URI under the provider's external_files root, not as a
        // file path.
        Assert.Equal("content://com.synelix.fileprovider/external_files/OBVATO/Screenshot/" + Path.GetFileName(png.ToString()),
            Assert.Single(send.GetParcelableArrayListExtra(Intent.ExtraStream)).ToString());
    }

    [Fact]
    public async Task ShareWithNoAllowedAppInstalledIsNotDone()
    {
        // No apps are registered here, so the allowed package matches nothing.
        Assert.False(await form.ShareImage(new List<string> { "com.example.mail" }, await Screenshot()));
    }

    [Theory]
    [InlineData("obvato-smtp", true)]
    [InlineData("another password", false)]
    public async Task EmailIsSentToTheSmtpServer(string serverPassword, bool sent)
    {
        string mailbox = Path.Combine(storage, "mail");
        Java.IO.File png = await Screenshot();
        using var stop = new CancellationTokenSource();
        // Only the first password in the data is expected to succeed, so the second case checks a
        // failed login.
        Task server = SmtpStandIn.RunAsync(mailbox, AppResources.EmailAuthUsername, serverPassword, 587, stop.Token);

        Assert.Equal(sent, await form.ShareEmailAndSMSNoAttachmentApps(new List<string>(), 0, png, "Order 12", "See the attached form."));

        // The server is cancelled and awaited before the mailbox is read.
        stop.Cancel();
        await server;
        if (!sent)
        {
            Assert.Empty(Directory.GetFiles(mailbox));
            return;
        }
        MimeMessage message = MimeMessage.Load(Assert.Single(Directory.GetFiles(mailbox)));
        Assert.Equal("Order 12", message.Subject);
        Assert.Equal(new[] { AppResources.EmailToEmail1, AppResources.EmailToEmail2 }, message.To.Mailboxes.Select(m => m.Address));
        Assert.Equal(AppResources.EmailCcEmail, message.Cc.Mailboxes.Single().Address);
        Assert.Equal("See the attached form.", message.TextBody.Trim());
        MimePart attachment = (MimePart)message.Attachments.Single();
        using var content = new MemoryStream();
        // DecodeTo undoes the transfer encoding, so the bytes can be compared with the stored PNG.
        attachment.Content.DecodeTo(content);
        Assert.Equal(File.ReadAllBytes(png.ToString()), content.ToArray());
    }
}
