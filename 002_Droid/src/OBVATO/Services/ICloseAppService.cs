/*
 * Declares the platform service that closes the app when called.
 */
namespace OBVATO.Services
{
    public interface ICloseAppService
    {
        void CloseApp();
    }
}
