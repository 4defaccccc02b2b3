// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init, the
// activity that loads the application, and the platform services that Xamarin.Forms' core needs.
// A renderer is not rebuilt: pages are not drawn.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
        }

        private class AndroidSystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class AndroidPlatformServices : IPlatformServices
        {
            public string RuntimePlatform => Device.Android;

            public bool IsInvokeRequired => !MainThread.IsCurrent;

            public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public Ticker CreateTicker() => throw new NotSupportedException();

            public string GetHash(string input) => throw new NotSupportedException();

            public string GetMD5Hash(string input) => throw new NotSupportedException();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();

            public Color GetNamedColor(string name) => throw new NotSupportedException();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => throw new NotSupportedException();

            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

            public void QuitApplication() => throw new NotSupportedException();

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        /// The application is already Application.Current; its pages are not drawn here. As the
        /// renderer does, a page pushed on the navigation page gets its Appearing event and, when
        /// popped (also by the back button), its Disappearing event.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            if (application.MainPage is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) => e.Page.SendAppearing();
                navigation.Popped += (sender, e) => e.Page.SendDisappearing();
            }
        }
    }
}
