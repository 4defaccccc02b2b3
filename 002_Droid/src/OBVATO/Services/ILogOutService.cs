/*
 * Declares the platform service that logs the user out of the app.
 */
namespace OBVATO.Services
{
    public interface ILogOutService
    {
        void LogOut();
    }
}
