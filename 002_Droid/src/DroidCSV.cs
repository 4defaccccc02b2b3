using Java.IO;
using Xamarin.Forms;
using OBVATO.Services;
using OBVATO.Droid;
using System.Threading.Tasks;
using Android.Widget;

[assembly: Dependency(typeof(DroidCSV))]

public class DroidCSV : ICSV
{
    private readonly ILogger _logger;

    public DroidCSV(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Writes text as UTF-8 to OBVATO/CSV/&lt;customer_name&gt;_yyMMdd_HHmmss.csv on external
    /// storage, e.g. Shop_240131_142305.csv.
    /// </summary>
    public Task<Java.IO.File> GenerateCSV(string text, string customer_name)
    {
        string customer_name_input = customer_name;
        // en-US culture keeps Gregorian digits regardless of the device's Thai calendar.
        string csvTime = System.DateTime.Now.ToString("_yyMMdd_HHmmss", new System.Globalization.CultureInfo("en-US"));
        var localfilename = customer_name_input + csvTime;
        var path = Android.OS.Environment.ExternalStorageDirectory?.ToString() + Java.IO.File.Separator + "OBVATO" + Java.IO.File.Separator + "CSV";

        string extPath = Android.OS.Environment.ExternalStorageDirectory?.ToString() + Java.IO.File.Separator + "OBVATO" + Java.IO.File.Separator + "CSV" + Java.IO.File.Separator + localfilename + ".csv";

        try
        {
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            Java.IO.File file = new Java.IO.File(extPath);
            // Overwrites any file of the same name, which can happen for two exports within one
            // second.
            System.IO.File.WriteAllText(extPath, text, System.Text.Encoding.UTF8);

            Task<Java.IO.File> generatedPDF = Task.FromResult(file);

            return generatedPDF;
        }
        catch (System.UnauthorizedAccessException ex)
        {
            _logger.Error(Android.Util.LogPriority.Error.ToString() + "-------------------" + ex.Message.ToString());
            return Task.FromResult<Java.IO.File>(null);
        }
        catch (Java.Lang.Exception ex)
        {
            _logger.Error(Android.Util.LogPriority.Error.ToString() + "-------------------" + ex.Message.ToString());
            return Task.FromResult<Java.IO.File>(null);
        }
    }
}
