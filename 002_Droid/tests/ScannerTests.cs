/*
 * Tests the app's IScanner against ZXingScannerPage. Scan() pushes the scanner page, and its task
 * ends when the background thread decodes a barcode from Camera.Frame or when the page is backed
 * out of. Camera.Frame is static, so each test starts it at null and clears it again.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using OBVATO.Resources;
using OBVATO.Services;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;

public class ScannerTests : AppTest
{
    /// <summary>
    /// A PNG of the barcode, made with ZXing.Net's writer.
    /// </summary>
    private string BarcodeImage(BarcodeFormat format, string text)
    {
        var writer = new BarcodeWriterPixelData { Format = format, Options = new ZXing.Common.EncodingOptions { Width = 300, Height = 150 } };
        ZXing.Rendering.PixelData pixels = writer.Write(text);
        using var bitmap = new SKBitmap(new SKImageInfo(pixels.Width, pixels.Height, SKColorType.Bgra8888));
        // Copies the writer's bytes straight into the bitmap's pixel memory, so their byte order
        // has to match Bgra8888.
        Marshal.Copy(pixels.Pixels, 0, bitmap.GetPixels(), pixels.Pixels.Length);
        // Written into the test's own new storage folder, which is deleted when the test ends.
        string path = Path.Combine(storage, "barcode.png");
        using (var stream = File.Create(path))
        {
            bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
        }
        return path;
    }

    [Fact]
    public async Task ScanReadsTheBarcodeTheCameraSeesAndPopsThePage()
    {
        var navigation = (NavigationPage)Application.Current.MainPage;
        // With no frame, the scanner decodes nothing, so the page and overlay can be checked while
        // the scan is still pending.
        Camera.Frame = null;

        Task<string> scan = DependencyService.Get<IScanner>().Scan();

        var page = Assert.IsType<ZXingScannerPage>(navigation.CurrentPage);
        ZXingDefaultOverlay overlay = ((StackLayout)page.Content).Children.OfType<ZXingDefaultOverlay>().Single();
        Assert.Equal(AppResources.LblTopTextBarcode + "\n" + AppResources.Lbl2ndTopTextBarcode, overlay.TopText);
        Assert.Equal(AppResources.LblBottomTextBarcode, overlay.BottomText);
        Assert.False(scan.IsCompleted);

        // The last digit, 7, is the EAN-13 check digit: the first twelve digits weighted 1,3,1,3
        // sum to 83, and 90 − 83 = 7.
        Camera.Frame = BarcodeImage(BarcodeFormat.EAN_13, "5901234123457");

        // The scanner polls every 100 ms; the ten-second limit turns a missed decode into a
        // failure instead of a hang.
        Assert.Same(scan, await Task.WhenAny(scan, Task.Delay(10000)));
        Assert.Equal("5901234123457", scan.Result);
        // The scanner page has been popped, leaving only the root page.
        Assert.Single(navigation.Navigation.NavigationStack);
        Camera.Frame = null;
    }

    [Fact]
    public async Task BackingOutOfTheScannerGivesEmptyText()
    {
        Camera.Frame = null;
        Task<string> scan = DependencyService.Get<IScanner>().Scan();

        // True means the navigation page handled the back press by popping the scanner.
        Assert.True(Application.Current.MainPage.SendBackButtonPressed());

        Assert.Same(scan, await Task.WhenAny(scan, Task.Delay(10000)));
        // Backing out gives an empty string, not null.
        Assert.Equal("", scan.Result);
    }
}
