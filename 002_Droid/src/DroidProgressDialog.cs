/*
 * Shows an indeterminate, non-cancelable progress dialog when status is true and dismisses it when
 * status is false.
 */
using OBVATO.Services;
using Xamarin.Forms;
using Android.App;

[assembly: Dependency(typeof(DroidProgressDialog))]
public class DroidProgressDialog : IProgressDialog
{
    /// <summary>
    /// Only the most recently shown dialog is kept for dismissal.
    /// </summary>
    private ProgressDialog progress;
    public void ProgressDialogExecute(string title, string message, bool status)
    {
        if(status)
        {
            progress = ProgressDialog.Show(Forms.Context, title, message, true, false);
        } else
        {
            progress.Dismiss();
        }
    }
}
