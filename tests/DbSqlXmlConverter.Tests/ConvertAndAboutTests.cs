/*
 * End-to-end tests that drive the app on a simulated phone. Each test creates files under
 * phone.Storage, taps through the main page and the browse page, and checks the resulting pages,
 * alerts and the lines the phone prints. One test converts a real database, saves the XML beside
 * it and opens it. One test opens a file that is not a database and checks that the app still
 * works. One test taps every link on the about page.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DbSqlXmlConverter.view;
using Microsoft.Data.Sqlite;
using Xamarin.Forms;
using Xunit;

namespace DbSqlXmlConverter.Tests
{
    public class ConvertAndAboutTests
    {
        /// <summary>
        /// The folder and the file must already exist under phone.Storage, since each step waits
        /// for the browse page and then taps the row with that name.
        /// </summary>
        static ConverterPage OpenConverter(Phone phone, string folder, string file)
        {
            Phone.Tap(phone.WaitFor<MainPage>(), "Internal Storage");
            Phone.TapRow(phone.WaitFor<BrowseFilePage>(), folder);
            Phone.TapRow(phone.WaitFor<BrowseFilePage>(), file);
            // The file is read in the background while the indicator runs.
            Assert.True(phone.Top.FindByName<ActivityIndicator>("indicator").IsRunning);
            var page = phone.WaitForConversion();
            Assert.False(page.FindByName<ActivityIndicator>("indicator").IsRunning);
            return page;
        }

        [Fact]
        public void DbFileShowsAsXmlThenSavesNextToItAndOpens()
        {
            using var phone = new Phone();
            var path = Path.Combine(phone.Storage, "Data", "shop.db");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Pooling=False closes the file when the connection is disposed, so no pooled
            // connection from the test still holds it when the app opens it.
            using (var connection = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // In a verbatim string "" is one quote, so the SQL reads "odd ""table""", and the
                // table is named odd "table".
                command.CommandText = @"CREATE TABLE people (id INTEGER, name TEXT, note TEXT);
                    INSERT INTO people VALUES (1, 'Ann & <Bo>', NULL), (2, 'Cy', 'tall');
                    CREATE TABLE ""odd """"table"""""" (price REAL); INSERT INTO ""odd """"table"""""" VALUES (1.5);";
                command.ExecuteNonQuery();
            }

            var page = OpenConverter(phone, "Data", "shop.db");
            Assert.Equal(path, page.FindByName<Label>("path").Text);
            var xml = XDocument.Parse(page.FindByName<Label>("resultxml").Text);
            // Tables come in name order, so odd "table" comes first. Ann & <Bo> comes back
            // unchanged because the writer escapes it and XDocument unescapes it. NULL is
            // recognised by the null attribute, not by the empty text.
            Assert.Equal(new[]
            {
                "odd \"table\": price=1.5",
                "people: id=1 name=Ann & <Bo> note=NULL",
                "people: id=2 name=Cy note=tall",
            }, xml.Root.Elements("table").SelectMany(table => table.Elements("row").Select(row =>
                (string)table.Attribute("name") + ": " + string.Join(" ", row.Elements("column").Select(column =>
                    column.Attribute("name").Value + "=" + ((string)column.Attribute("null") == "true" ? "NULL" : column.Value))))));

            Phone.Click(page, "Open");
            var saved = Path.Combine(phone.Storage, "Data", "XML_shop.xml");
            // Under phone.AsApp the write is expected to be refused, and the error reaches the
            // user as an alert carrying the exception message. The saved name is XML_ plus the
            // file name without its extension plus .xml, so shop.db gives XML_shop.xml.
            phone.AsApp(() => Phone.Click(page, "icon_save"));
            phone.WaitForLine($"alert: \"Error\" \"Access to the path '{saved}' is denied.\" [OK]");
            Phone.Click(page, "Open");
            Phone.Click(page, "icon_save");
            phone.WaitForLine($"alert: \"shop\" \"Save in the location: {saved}\" [OK]");
            // The saved file must match the displayed XML character for character.
            Assert.Equal(page.FindByName<Label>("resultxml").Text, File.ReadAllText(saved));
            Phone.Click(page, "Open");
            phone.WaitForLine("launcher: " + saved);
            // Of the three clicks on Open, exactly one may reach the launcher, the one after the
            // file is saved.
            Assert.Single(phone.Lines, line => line.StartsWith("launcher: "));
        }

        [Fact]
        public void FileThatIsNotADatabaseShowsTheErrorAndTheAppGoesOn()
        {
            using var phone = new Phone();
            Directory.CreateDirectory(Path.Combine(phone.Storage, "Data"));
            File.WriteAllText(Path.Combine(phone.Storage, "Data", "notes.db"), "plain text, not a database at all");

            var page = OpenConverter(phone, "Data", "notes.db");
            // The label shows the SqliteException message verbatim where the XML would be.
            Assert.Equal("SQLite Error 26: 'file is not a database'.", page.FindByName<Label>("resultxml").Text);
            // Going back and tapping the same file again checks that a failed conversion leaves
            // the browse page usable.
            Application.Current.MainPage.SendBackButtonPressed();
            Phone.TapRow(phone.WaitFor<BrowseFilePage>(), "notes.db");
            phone.WaitFor<ConverterPage>();
        }

        [Fact]
        public void AboutLinksEachOpenTheirOwnAddress()
        {
            using var phone = new Phone();
            Phone.Click(phone.WaitFor<MainPage>(), "icon_setting.png");
            var about = phone.WaitFor<About_Us>();
            // Each view with a gesture recognizer counts as a link, and only its first recognizer
            // is tapped.
            foreach (var link in Phone.All(about).OfType<View>().Where(view => view.GestureRecognizers.Count > 0))
                ((TapGestureRecognizer)link.GestureRecognizers[0]).SendTapped(link);
            // The links open asynchronously, so the test waits for four browser lines before
            // comparing them in the order the views were found.
            Phone.Until(() => phone.Lines.Count(line => line.StartsWith("browser: ")) == 4, "four addresses");
            Assert.Equal(new[]
            {
                "browser: https://www.instagram.com/namistudio.my/",
                "browser: https://www.facebook.com/namistudio",
                "browser: https://www.linkedin.com/company/renlenix-studio/?viewAsMember=true",
                "browser: https://play.google.com/store/apps/developer?id=Renlenix+Apps",
            }, phone.Lines.Where(line => line.StartsWith("browser: ")));
        }
    }
}
