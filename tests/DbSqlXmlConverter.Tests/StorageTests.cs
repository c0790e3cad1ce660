using System;
using System.IO;
using System.Linq;
using DbSqlXmlConverter.view;
using DbSqlXmlConverter.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace DbSqlXmlConverter.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// Expected file row: icon, name, size, two tabs, then the file's last access time as read
        /// when the row is built.
        /// </summary>
        static string FileRow(string path, string size, string icon) =>
            $"{icon} | {Path.GetFileName(path)} | {size}\t\t{new FileInfo(path).LastAccessTime}";

        static string Write(string path, int bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[bytes]);
            return path;
        }

        [Fact]
        public void InternalStorageListsFoldersWithItemCountsThenFilesWithSizeAndTime()
        {
            using var phone = new Phone();
            Directory.CreateDirectory(Path.Combine(phone.Storage, "Empty"));
            Write(Path.Combine(phone.Storage, "One", "a.txt"), 1);
            Write(Path.Combine(phone.Storage, "Three", "a.txt"), 1);
            Write(Path.Combine(phone.Storage, "Three", "b.txt"), 1);
            Directory.CreateDirectory(Path.Combine(phone.Storage, "Three", "c"));
            // An upper-case .DB extension still gets the database icon. 1536 bytes shows as
            // 1536/1024 = "1.5KB"; 600 bytes as 600/1024 ≈ "0.6KB".
            var db = Write(Path.Combine(phone.Storage, "app.DB"), 1536);
            var song = Write(Path.Combine(phone.Storage, "song.mp3"), 600);

            Phone.Tap(phone.WaitFor<MainPage>(), "Internal Storage");

            var page = phone.WaitFor<BrowseFilePage>();
            Assert.Equal("Internal Storage", page.Title);
            var rows = Phone.Rows(page).Select(Phone.Show).ToList();
            // Folders come before files, and the order within each group is not checked. Counts
            // include subfolders: Three holds two files and c, so "3 items", while 0 and 1 take
            // "item".
            Assert.Equal(new[]
            {
                "filefolder | Empty | 0 item | next_arrow",
                "filefolder | One | 1 item | next_arrow",
                "filefolder | Three | 3 items | next_arrow",
            }, rows.Take(3).OrderBy(r => r));
            Assert.Equal(new[] { FileRow(db, "1.5KB", "icon_database"), FileRow(song, "0.6KB", "icon_music") },
                rows.Skip(3).OrderBy(r => r));
        }

        [Fact]
        public void ExternalStorageAlertsWhenMissingElseListsTheVolume()
        {
            using var phone = new Phone();
            Directory.CreateDirectory(Path.Combine(phone.Storage, "Internal"));
            var main = phone.WaitFor<MainPage>();

            Phone.Tap(main, "External Storage");
            phone.WaitForLine("alert: \"Error\" \"External Storage not found\" [Ok]");
            // With no SECONDARY_STORAGE set, only the alert shows and no page is pushed.
            Assert.Same(main, phone.Top);

            var card = Directory.CreateTempSubdirectory("card").FullName;
            // The volume is found through this process-wide variable, which is read when the
            // button is tapped.
            Environment.SetEnvironmentVariable("SECONDARY_STORAGE", card);
            Directory.CreateDirectory(Path.Combine(card, "Photos"));
            Phone.Tap(main, "External Storage");

            var page = phone.WaitFor<BrowseFilePage>();
            Assert.Equal("External Storage", page.Title);
            Assert.Equal(new[] { "filefolder | Photos | 0 item | next_arrow" }, Phone.Rows(page).Select(Phone.Show));
            Directory.Delete(card, true);
        }

        [Fact]
        public void OpeningAnEntryBrowsesAFolderLaunchesXmlAndAlertsOtherFiles()
        {
            using var phone = new Phone();
            var xml = Write(Path.Combine(phone.Storage, "Docs", "data.xml"), 10);
            Write(Path.Combine(phone.Storage, "Docs", "notes.txt"), 10);
            Phone.Tap(phone.WaitFor<MainPage>(), "Internal Storage");

            Phone.TapRow(phone.WaitFor<BrowseFilePage>(), "Docs");
            var docs = phone.WaitFor<BrowseFilePage>();
            Assert.Equal("Docs", docs.Title);
            Assert.Equal(new[] { "data.xml", "notes.txt" }, Phone.Names(docs).OrderBy(n => n));

            // Only .xml goes to the launcher; other files raise "Not a db file" and the page stays
            // on top.
            Phone.TapRow(docs, "data.xml");
            phone.WaitForLine("launcher: " + xml);
            Phone.TapRow(docs, "notes.txt");
            phone.WaitForLine("alert: \"notes.txt\" \"Not a db file\" [OK]");
            Assert.Same(docs, phone.Top);
        }

        [Fact]
        public void SortReplacesTheListingAndLaterPagesKeepTheOrder()
        {
            using var phone = new Phone();
            foreach (var name in new[] { "b.txt", "Folder/x.txt", "c.txt", "Folder/y.txt", "a.txt" })
                Write(Path.Combine(phone.Storage, name), 1);
            Phone.Tap(phone.WaitFor<MainPage>(), "Internal Storage");

            foreach (var (button, order) in new[] {
                ("Sort in Ascending Order", new[] { "a.txt", "b.txt", "c.txt", "Folder" }),
                ("Sort in Descending Order", new[] { "Folder", "c.txt", "b.txt", "a.txt" }) })
            {
                var listing = phone.WaitFor<BrowseFilePage>();
                Phone.Click(NavigationPage.GetTitleView(listing), "icon_more_vertical");
                Phone.Click(PopupNavigation.Instance.PopupStack.Single(), button);
                // Sorting pushes a fresh page in place of the listing; the stack check below shows
                // the old one is removed, not kept beneath.
                Phone.Until(() => phone.Top != listing && PopupNavigation.Instance.PopupStack.Count == 0, "the sorted page");
                Assert.Equal("Internal Storage", phone.Top.Title);
                Assert.Equal(new[] { "SplashPage", "MainPage", "BrowseFilePage" }, phone.Top.Navigation.NavigationStack.Select(p => p.GetType().Name));
                Assert.Equal(order, Phone.Names(phone.Top));
            }
            Phone.TapRow(phone.Top, "Folder");
            // The last chosen order, descending, carries over to folders opened later.
            Assert.Equal(new[] { "y.txt", "x.txt" }, Phone.Names(phone.WaitFor<BrowseFilePage>()));
        }

        [Fact]
        public void SearchFindsEveryEntryBelowIgnoringCaseAndOpensResults()
        {
            using var phone = new Phone();
            Directory.CreateDirectory(Path.Combine(phone.Storage, "Notes"));
            var text = Write(Path.Combine(phone.Storage, "Docs", "notes.TXT"), 2048);
            // Two levels down, so the search must recurse.
            var xml = Write(Path.Combine(phone.Storage, "Docs", "Deep", "NOTES.xml"), 10);
            var db = Write(Path.Combine(phone.Storage, "Docs", "notebook.db"), 0);
            Write(Path.Combine(phone.Storage, "Docs", "other.txt"), 1);
            // Its name matches the query, yet the unreadable folder must not appear among the
            // results.
            File.SetUnixFileMode(Directory.CreateDirectory(Path.Combine(phone.Storage, "Docs", "Locked notes")).FullName, UnixFileMode.None);
            Phone.Tap(phone.WaitFor<MainPage>(), "Internal Storage");
            var listing = phone.WaitFor<BrowseFilePage>();
            SearchPage Search()
            {
                Phone.Click(NavigationPage.GetTitleView(phone.Top), "icon_search");
                // The storage is walked in the background while the indicator runs; what is typed meanwhile is
                // searched when the walk is done.
                var page = (SearchPage)phone.Top;
                Assert.True(page.FindByName<ActivityIndicator>("indicator").IsRunning);
                // Mixed case against Notes, notes.TXT, NOTES.xml and notebook.db checks
                // case-insensitive matching; other.txt and Docs do not match.
                page.FindByName<SearchBar>("searchBar").Text = "NoTe";
                Phone.Until(() => ((SearchViewModel)page.BindingContext).FileInPath.Count > 0, "the results");
                Assert.False(page.FindByName<ActivityIndicator>("indicator").IsRunning);
                return page;
            }

            // The folder that the app may not read is passed over, and the rest of the walk goes on.
            SearchPage search = null;
            phone.AsApp(() => search = Search());
            Assert.Equal(new[]
            {
                "filefolder | Notes | 0 item | next_arrow",
                FileRow(db, "0.0Bytes", "icon_database"),
                FileRow(text, "2.0KB", "icon_file_unknown"),
                FileRow(xml, "10.0Bytes", "icon_xml"),
            }, Phone.Rows(search).Select(Phone.Show).OrderBy(r => r));
            Phone.TapRow(search, "NOTES.xml");
            phone.WaitForLine("launcher: " + xml);
            Phone.TapRow(search, "notes.TXT");
            phone.WaitForLine("alert: \"notes.TXT\" \"Not a db file\" [OK]");

            Phone.Click(search, "Cancel");
            Assert.Same(listing, phone.WaitFor<BrowseFilePage>());
            phone.AsApp(() => search = Search());
            // A second search gives the same four rows, so results do not pile up across searches.
            Assert.Equal(4, Phone.Rows(search).Count);
            Phone.TapRow(search, "notebook.db");
            Assert.Equal(db, phone.WaitForConversion().FindByName<Label>("path").Text);
            Application.Current.MainPage.SendBackButtonPressed();
            Phone.TapRow(phone.WaitFor<SearchPage>(), "notebook.db");
            Assert.Equal(db, phone.WaitForConversion().FindByName<Label>("path").Text);
            Application.Current.MainPage.SendBackButtonPressed();
            Phone.TapRow(phone.WaitFor<SearchPage>(), "Notes");
            Assert.Equal("Notes", phone.WaitFor<BrowseFilePage>().Title);
        }
    }
}
