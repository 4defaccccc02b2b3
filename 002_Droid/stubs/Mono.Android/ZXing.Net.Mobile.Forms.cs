// Stand-in for ZXing.Net.Mobile.Forms: the scanner page decodes, with ZXing.Net, the frames of a
// stand-in camera (the device), whose frame is an image file that a caller of the stand-in names.
using System;
using System.Threading;
using SkiaSharp;
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// Stand-in only: the device's camera and torch.
    /// </summary>
    public static class Camera
    {
        /// <summary>
        /// The image file that the camera sees now; null sees nothing.
        /// </summary>
        public static string Frame { get; set; }

        public static bool Torch { get; internal set; }

        internal static LuminanceSource TakeFrame()
        {
            string frame = Frame;
            if (frame == null)
            {
                return null;
            }
            using SKBitmap image = SKBitmap.Decode(frame);
            using SKBitmap bgra = image.Copy(SKColorType.Bgra8888);
            return new RGBLuminanceSource(bgra.Bytes, bgra.Width, bgra.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
        public string TopText { get; set; }

        public string BottomText { get; set; }
    }

    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        private readonly DecodingOptions options;

        public ZXingScannerPage(DecodingOptions options = null, View customOverlay = null)
        {
            this.options = options ?? new DecodingOptions();
            Content = customOverlay;
        }

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; } = true;

        public void ToggleTorch() => Camera.Torch = !Camera.Torch;

        /// <summary>
        /// Scans off the UI thread while the page is on a navigation stack.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null)
            {
                new Thread(Scan) { IsBackground = true }.Start();
            }
        }

        private void Scan()
        {
            var reader = new BarcodeReaderGeneric { Options = options };
            while (Parent != null)
            {
                LuminanceSource frame = IsScanning ? Camera.TakeFrame() : null;
                Result result = frame == null ? null : reader.Decode(frame);
                if (result != null)
                {
                    OnScanResult?.Invoke(result);
                }
                Thread.Sleep(100);
            }
        }
    }
}
