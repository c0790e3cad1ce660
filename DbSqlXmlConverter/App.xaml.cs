using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DbSqlXmlConverter
{
    public partial class App : Application
    {

        public App()
        {
            InitializeComponent();
            SplashPage();
        }

        private async void SplashPage()
        {
            // The splash page sits inside a NavigationPage so it can push the main page later with
            // Navigation.PushAsync.
            MainPage = new NavigationPage(new SplashPage());
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
