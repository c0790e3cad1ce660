// Stand-in for Xamarin.Forms' Android platform: it runs Forms on the main loop and, instead of drawing,
// prints the page on top of the navigation stack and each alert, which it answers with its accept button.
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
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => Thread.CurrentThread != Looper.MainLooper.Thread;

            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            // Android's sizes in scaled pixels.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Medium => 18,
                NamedSize.Large => 22,
                _ => 14,
            };

            /// <summary>
            /// These members throw NotSupportedException in this stub, where Forms' Android
            /// platform creates tickers, computes hashes, runs timers, opens URIs and measures
            /// native views.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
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
        static readonly object alerts = new object();
        Page shown;

        public void LoadApplication(Application application)
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(alerts, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"alert: \"{alert.Title}\" \"{alert.Message}\" [{alert.Accept ?? alert.Cancel}]");
                alert.SetResult(alert.Accept != null);
            });
            // Only pushes and pops on a NavigationPage main page are shown. A later change of
            // Application.MainPage prints nothing here, whereas Forms displays the new main page.
            var navigation = application.MainPage as NavigationPage;
            if (navigation != null)
            {
                navigation.Pushed += (sender, e) => Show(navigation.CurrentPage);
                navigation.Popped += (sender, e) => Show(navigation.CurrentPage);
            }
            Show(navigation?.CurrentPage ?? application.MainPage);
        }

        void Show(Page page)
        {
            shown?.SendDisappearing();
            shown = page;
            page.IsPlatformEnabled = true;
            Console.WriteLine($"page: {page.GetType().Name} \"{page.Title}\"");
            page.SendAppearing();
        }
    }
}
