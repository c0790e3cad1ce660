/*
 * Shows a splash screen with the app version and asks for storage read, then write, permission.
 * After a two-second pause it pushes the main page. The constructor returns before the permissions
 * resolve, because the flow runs from an async void call.
 */
using DbSqlXmlConverter.service;
using DbSqlXmlConverter.view;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DbSqlXmlConverter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            var versionName = VersionTracking.CurrentVersion;
            version.Text = "v" + versionName;
            CheckPermission();
        }
        private async void CheckPermission()
        {
            await new PermissionServices().CheckAndRequestReadStoragePermission();
            await new PermissionServices().CheckAndRequestWriteStoragePermission();
            // Called only after both permission requests complete, so the main page never opens
            // before the prompts.
            Runthread();
        }
        private void Runthread()
        {
            Task.Run(() =>
            {
                Thread.Sleep(2000);
                // Navigation has to run on the UI thread, not on the pool thread that slept.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushAsync(new MainPage());
                });
            });
        }
    }
}
