/*
 * Declares showing a progress dialog with a title and message, controlled by status.
 */
namespace OBVATO.Services
{
    public interface IProgressDialog
    {
        void ProgressDialogExecute(string title, string message, bool status);
    }
}
