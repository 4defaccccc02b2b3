/*
 * Declares capturing the screen as a bitmap and storing it as a file. It also declares sharing
 * that file with allowed apps, or through email and SMS apps with a subject and body.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;

namespace OBVATO.Services
{
    public interface ISubmitForm
    {
        Task<Bitmap> CaptureScreenshot();
        Task<Java.IO.File> StoreScreenShot(Bitmap picture);
        Task<bool> ShareImage(List<string> allowedapps, Java.IO.File png);
        Task<bool> ShareEmailAndSMSNoAttachmentApps(List<string> emailsmsapps, int mode, Java.IO.File png, string subject, string body);
    }
}
