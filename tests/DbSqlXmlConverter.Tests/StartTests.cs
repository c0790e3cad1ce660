/*
 * Starts the app on a fresh phone and checks the startup from the splash page, through the storage
 * permissions, to the main page.
 */
using DbSqlXmlConverter.view;
using Xamarin.Forms;
using Xunit;

namespace DbSqlXmlConverter.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsSplashWithVersionAsksStorageThenMainPage()
        {
            using var phone = new Phone();
            // Read right after start, while the splash page is still on top.
            Assert.Equal("v1.0", phone.Top.FindByName<Label>("version").Text);
            phone.WaitFor<MainPage>();
            // The whole log, in order; no other line may appear.
            Assert.Equal(new[]
            {
                "page: SplashPage \"\"",
                "permission: android.permission.READ_EXTERNAL_STORAGE Granted",
                "permission: android.permission.WRITE_EXTERNAL_STORAGE Granted",
                "page: MainPage \"\"",
            }, phone.Lines);
        }
    }
}
