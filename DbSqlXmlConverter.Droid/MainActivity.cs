/*
 * The launcher activity. OnCreate initialises the popup library, Xamarin.Essentials and Forms on
 * this activity before loading App, because pages may use all three as soon as they appear.
 * Permission answers go to Essentials first, which completes its pending requests.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace DbSqlXmlConverter.Droid
{
    [Activity(Label = "DbSqlXmlConverter", Theme = "@style/MainTheme", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Rg.Plugins.Popup.Popup.Init(this);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
