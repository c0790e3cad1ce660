/*
 * Start page that opens device storage or the About_Us page. Each storage handler gets a root path
 * from the platform IStorage service, saves it in the shared GeneralHelper.storagePath and pushes
 * a BrowseFilePage with that path, a storage flag, a title and the shared CurrentOrder.
 */
using System;
using DbSqlXmlConverter.Interface;
using DbSqlXmlConverter.view;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DbSqlXmlConverter.view
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
        private async void InternalStorage_Tapped(object sender, EventArgs e)
        {
            string path = DependencyService.Get<IStorage>().GetInternalStoragePath();
            // Saved before the push, so the shared path names the storage being browsed.
            helper.GeneralHelper.storagePath = path;
            await Navigation.PushAsync(new BrowseFilePage(path, true, "Internal Storage", helper.GeneralHelper.CurrentOrder));
        }

        private async void ExternalStorage_Tapped(object sender, EventArgs e)
        {
            string path = DependencyService.Get<IStorage>().GetExternalStoragePath();
            // An empty path only shows an alert: storagePath keeps its old value and no page is
            // pushed.
            if (path == "")
            {
                await DisplayAlert("Error", "External Storage not found", "Ok");
            }
            else
            {
                helper.GeneralHelper.storagePath = path;
                await Navigation.PushAsync(new BrowseFilePage(path, false, "External Storage", helper.GeneralHelper.CurrentOrder));
            }  
        }

        private async void Setting_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new About_Us());
        }
    }
}
