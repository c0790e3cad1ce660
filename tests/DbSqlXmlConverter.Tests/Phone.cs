// Test helper: starts the app through MainActivity on a temporary storage folder, runs its main loop and
// drives the pages' own XAML as a user would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DbSqlXmlConverter.Droid;
using DbSqlXmlConverter.helper;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DbSqlXmlConverter.Tests
{
    public sealed class Phone : IDisposable
    {
        readonly StringWriter output = new StringWriter();

        public string Storage { get; } = Directory.CreateTempSubdirectory("storage").FullName;

        public Phone()
        {
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Storage);
            Environment.SetEnvironmentVariable("SECONDARY_STORAGE", null);
            // A start on a phone is a new process: the sort order starts unset.
            GeneralHelper.CurrentOrder = GeneralHelper.None;
            Console.SetOut(TextWriter.Synchronized(output));
            Android.App.Instrumentation.StartActivitySync<MainActivity>();
        }

        public string[] Lines => output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

        public Page Top => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        // Runs the main loop until done() holds, for ten seconds at most.
        public static void Until(Func<bool> done, string what) =>
            Assert.True(Android.OS.Looper.LoopUntil(done, TimeSpan.FromSeconds(10)), "timed out waiting for " + what);

        public T WaitFor<T>() where T : Page
        {
            Until(() => Top is T, typeof(T).Name + " on top");
            return (T)Top;
        }

        // The converter page on top, once it shows its result.
        public view.ConverterPage WaitForConversion()
        {
            var page = WaitFor<view.ConverterPage>();
            Until(() => page.FindByName<Label>("resultxml").Text != "", "the XML");
            return page;
        }

        [DllImport("libc")]
        static extern int seteuid(uint euid);

        // Runs a step as an ordinary user, as the app runs on a phone: the tests may run as root, which reads
        // and writes every folder, so only this way is a folder that the app may not read or write refused.
        public void AsApp(Action step)
        {
            File.SetUnixFileMode(Storage, (UnixFileMode)0b111_101_101);
            seteuid(65534);
            try { step(); }
            finally { seteuid(0); }
        }

        public void WaitForLine(string line) => Until(() => Lines.Contains(line), line);

        public static IEnumerable<Element> All(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(All));

        // Taps the element that carries the tap gesture around the label with this text.
        public static void Tap(Element root, string text)
        {
            Element view = All(root).OfType<Label>().First(label => label.Text == text);
            while (!(view is View tapped && tapped.GestureRecognizers.Count > 0))
                view = view.Parent;
            ((TapGestureRecognizer)((View)view).GestureRecognizers[0]).SendTapped((View)view);
        }

        // Clicks the button with this text, or the image button with this image.
        public static void Click(Element root, string text) =>
            All(root).OfType<IButtonController>().First(button => button is Button b ? b.Text == text
                : ((FileImageSource)((ImageButton)button).Source).File == text).SendClicked();

        // The list's rows, each made from the CollectionView's own ItemTemplate and bound to its item.
        public static List<View> Rows(Page page)
        {
            var list = All(page).OfType<CollectionView>().Single();
            return list.ItemsSource.Cast<object>().Select(item =>
            {
                var row = (View)list.ItemTemplate.CreateContent();
                row.BindingContext = item;
                return row;
            }).ToList();
        }

        // A row's texts and image names, in the order the template shows them.
        public static string Show(View row) => string.Join(" | ", All(row).Select(e =>
            e is Label label ? label.Text : e is Image image && image.IsVisible ? ((FileImageSource)image.Source).File : null).Where(s => s != null));

        public static string[] Names(Page page) => Rows(page).Select(row => ((ViewModel.FileInPath)row.BindingContext).Name).ToArray();

        public static void TapRow(Page page, string name) => Tap(Rows(page).First(row => All(row).OfType<Label>().Any(l => l.Text == name)), name);

        public void Dispose()
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Directory.Delete(Storage, true);
        }
    }
}
