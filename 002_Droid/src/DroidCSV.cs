/*
 * Writes caller-supplied text to a timestamped .csv file under OBVATO/CSV on external storage,
 * creating the folder first. It returns an already-completed task holding the Java file, or null
 * after a logged access or Java error.
 */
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
        // The en-US culture fixes the calendar and digits of the stamp, and the leading underscore
        // separates it from the customer name.
        string csvTime = System.DateTime.Now.ToString("_yyMMdd_HHmmss", new System.Globalization.CultureInfo("en-US"));
        var localfilename = customer_name + csvTime;
        var path = Android.OS.Environment.ExternalStorageDirectory?.ToString() + Java.IO.File.Separator + "OBVATO" + Java.IO.File.Separator + "CSV";

        string extPath = Android.OS.Environment.ExternalStorageDirectory?.ToString() + Java.IO.File.Separator + "OBVATO" + Java.IO.File.Separator + "CSV" + Java.IO.File.Separator + localfilename + ".csv";

        // Only the two exception types below are caught, and any other exception propagates out of
        // the call.
        try
        {
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            Java.IO.File file = new Java.IO.File(extPath);
            // This overwrites any existing file of the same name, so two calls for the same
            // customer within one second write to the same path.
            System.IO.File.WriteAllText(extPath, text, System.Text.Encoding.UTF8);

            return Task.FromResult(file);
        }
        catch (System.UnauthorizedAccessException ex)
        {
            _logger.Error(Android.Util.LogPriority.Error.ToString() + "-------------------" + ex.Message);
            return Task.FromResult<Java.IO.File>(null);
        }
        catch (Java.Lang.Exception ex)
        {
            _logger.Error(Android.Util.LogPriority.Error.ToString() + "-------------------" + ex.Message);
            return Task.FromResult<Java.IO.File>(null);
        }
    }
}
