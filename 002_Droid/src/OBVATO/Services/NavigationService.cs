using System.Threading.Tasks;
using Xamarin.Forms;

namespace OBVATO.Services
{
    /// <summary>
    /// Pushes and pops pages on the app's NavigationPage.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        public Task PushAsync(Page page) => Navigation.PushAsync(page);

        public Task PopAsync() => Navigation.PopAsync();
    }
}
