/*
 * An about page whose tap handlers each open one fixed external web page in the system's preferred
 * browser through Xamarin.Essentials; the page holds no state and the handlers don't depend on
 * each other.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;

namespace DbSqlXmlConverter.view
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class About_Us : ContentPage
    {
        public About_Us()
        {
            // Nothing in this code attaches the tap handlers below, so their names must match the
            // ones the XAML uses.
            InitializeComponent();
            

        }

        /// <summary>
        /// The handler is async void to fit the event-handler signature; the await keeps the UI
        /// thread free while the browser opens.
        /// </summary>
        async private void Instagram_Tapped(object sender, EventArgs e)
        {
            await Browser.OpenAsync("https://www.instagram.com/namistudio.my/", BrowserLaunchMode.SystemPreferred);
        }

        async private void Facebook_Tapped(object sender, EventArgs e)
        {
            await Browser.OpenAsync("https://www.facebook.com/namistudio", BrowserLaunchMode.SystemPreferred);
        }

        async private void LinkedIn_Tapped(object sender, EventArgs e)
        {
            await Browser.OpenAsync("https://www.linkedin.com/company/renlenix-studio/?viewAsMember=true", BrowserLaunchMode.SystemPreferred);
        }

        async private void PlayStore_Tapped(object sender, EventArgs e)
        {
            await Browser.OpenAsync("https://play.google.com/store/apps/developer?id=Renlenix+Apps", BrowserLaunchMode.SystemPreferred);
        }
    }
}
