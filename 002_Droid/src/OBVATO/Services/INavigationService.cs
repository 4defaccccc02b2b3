/*
 * Declares pushing and popping pages, as NavigationService does on the NavigationPage.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace OBVATO.Services
{
    public interface INavigationService
    {
        Task PushAsync(Page page);
        Task PopAsync();
    }
}
