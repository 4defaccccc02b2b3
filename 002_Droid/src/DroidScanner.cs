/*
 * Opens a ZXing camera scanner page with a flashlight button above the default overlay and returns
 * a task that completes with the scanned text. A scan stops scanning, then pops the page and sets
 * the text on the main thread. Leaving the page any other way completes the task with an empty
 * string.
 */
using OBVATO.Services;
using Xamarin.Forms;
using System.Threading.Tasks;
using ZXing.Net.Mobile.Forms;
using System;
using OBVATO.Resources;
using ZXing;

[assembly: Dependency(typeof(DroidScanner))]
public class DroidScanner : IScanner
{
    /// <summary>
    /// Kept as a field rather than a local so the flashlight button's handler, built before the
    /// page exists, can reach the page when clicked.
    /// </summary>
    ZXingScannerPage scanPage;
    private readonly ILogger _logger;
    private readonly INavigationService _navi;
    public DroidScanner(ILogger logger, INavigationService navi)
    {
        _logger = logger;
        _navi = navi;
    }

    public Task<string> Scan()
    {
        var tcs = new TaskCompletionSource<string>();

        var defaultOverlay = new ZXingDefaultOverlay
        {
            TopText = AppResources.LblTopTextBarcode + "\n" + 
                      AppResources.Lbl2ndTopTextBarcode,
            BottomText = AppResources.LblBottomTextBarcode
        };
        StackLayout customOverlay = new StackLayout
        {
            Padding = new Thickness(0, 5, 0, 0),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Button flashButton = new Button { Text = AppResources.BtnFlashlight };
        flashButton.Clicked += (object s, EventArgs a) => scanPage.ToggleTorch();
        customOverlay.Children.Add(flashButton);
        customOverlay.Children.Add(defaultOverlay);

        _logger.Info("Starting the barcode scanner.");
        try
        {
            // Null options take the library defaults, and the custom overlay replaces the default
            // one, which is why the default overlay is nested inside it.
            scanPage = new ZXingScannerPage(null, customOverlay);
            scanPage.OnScanResult += (result) =>
                                     {
                                         // Scanning is switched off first so the camera stops
                                         // reporting results while the pop is queued.
                                         scanPage.IsScanning = false;

                                         Device.BeginInvokeOnMainThread(() =>
                                                                        {
                                                                            _navi.PopAsync();
                                                                            tcs.SetResult(result.Text);
                                                                        });
                                     };

            // Backing out of the page completes the task with "", as the catch below does. Posted,
            // so that a scan result's own pop sets its text first.
            scanPage.Disappearing += (s, a) => Device.BeginInvokeOnMainThread(() => tcs.TrySetResult(""));

            // Not awaited, so push failures do not reach the catch.
            _navi.PushAsync(scanPage);

        }
        catch (Exception)
        {
            _logger.Info("User hit back.");
            // Only synchronous setup errors land here, and the task then completes at once with an
            // empty string.
            tcs.SetResult("");
        }
        return tcs.Task;
    }
}
