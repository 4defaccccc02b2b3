/*
 * Declares the app's version name as the platform reports it.
 */
namespace OBVATO.Services
{
    public interface IVersion
    {
        string VersionName { get; }
    }
}
