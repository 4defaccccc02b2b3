/*
 * Starts the app on Android. After base creation it initialises Xamarin.Forms, registers the
 * platform services and loads App. It also forwards every activity result to its ActivityResult
 * event, so services that start other activities can receive their answers. The logger and
 * navigation objects are single instances, shared with the services that take them.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using OBVATO.Droid.Services;
using OBVATO.Services;
using Xamarin.Forms;

namespace OBVATO.Droid
{
    [Activity(MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Raised for every activity result; DroidSpeechToText and DroidSubmitForm listen to it.
        /// </summary>
        public event Action<int, Result, Intent> ActivityResult;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Forms must be initialised before LoadApplication runs.
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // Services with constructor arguments can't be made by DependencyService itself.
            var logger = new DroidLogger();
            var navigation = new NavigationService();
            DependencyService.RegisterSingleton<ILogger>(logger);
            DependencyService.RegisterSingleton<INavigationService>(navigation);
            DependencyService.RegisterSingleton<ICSV>(new DroidCSV(logger));
            DependencyService.RegisterSingleton<IScanner>(new DroidScanner(logger, navigation));
            DependencyService.RegisterSingleton<ISubmitForm>(new DroidSubmitForm(logger));
            // DependencyService builds these two on demand, while each singleton above is the same
            // instance for every Get.
            DependencyService.Register<ISpeechToText, DroidSpeechToText>();
            DependencyService.Register<IThemer, DroidThemer>();

            LoadApplication(new App());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Raised after the base handling; with no listener, nothing happens.
            ActivityResult?.Invoke(requestCode, resultCode, data);
        }
    }
}
