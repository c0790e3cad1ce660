using DbSqlXmlConverter.helper;
using DbSqlXmlConverter.Interface;
using DbSqlXmlConverter.model;
using DbSqlXmlConverter.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DbSqlXmlConverter.view
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchPage : ContentPage
	{
		SearchViewModel model = new SearchViewModel();
		string storagePath;

		public SearchPage(string storagePath)
		{
			InitializeComponent();

			indicator.IsRunning = true;
			Task.Run(() =>
			{
				// The storage listing is loaded once here, on the background task; each search
				// filters this list in memory.
				var list = DependencyService.Get<IStorage>().GetAllFilesInStorage(storagePath);
				Device.BeginInvokeOnMainThread(() =>
				{
					this.storagePath = storagePath;
					model.NFileList = list;
					// Replaces the view model declared in XAML, so bindings and searches all use
					// this instance with the loaded list.
					BindingContext = model;
					indicator.IsRunning = false;
					// Text typed while the listing was loading is searched in it now.
					if (!string.IsNullOrEmpty(searchBar.Text))
						SearchBar_TextChanged(searchBar, new TextChangedEventArgs(searchBar.Text, searchBar.Text));
				});
			});
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			searchBar.Focus();
		}

		void SearchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				//search 

				var list = model.NFileList.Where(x => x.Name.ToLower().Contains(e.NewTextValue.ToLower())).
				Select(x => new FileInPath
				{
					Name = x.Name,
					IsDirectory = x.IsDirectory,
					IsFile = x.IsFile,
					Path = x.AbsolutePath,
					FileInfo = x.IsDirectory ? new GeneralHelper().GetNumberOfItemInPath(x.AbsolutePath) : new GeneralHelper().GetFileSize(new System.IO.FileInfo(x.AbsolutePath).Length) + "\t\t" + new System.IO.FileInfo(x.AbsolutePath).LastAccessTime.ToString(),
					Extension = x.Extension,
					Image = x.IsFile ? GeneralHelper.GetFileImage(x.Extension) : "filefolder"
				});
				// A new collection replaces the old one on every keystroke instead of editing it
				// in place.
				model.FileInPath = new System.Collections.ObjectModel.ObservableCollection<FileInPath>(list);
			});
		}

		void Cancel_Clicked(System.Object sender, System.EventArgs e)
		{
			Navigation.PopAsync();
		}

		async void OnItem_Tapped(System.Object sender, System.EventArgs e)
		{
			// The tapped item is the bound FileInPath, passed as CommandParameter of the frame's
			// first recognizer.
			var recognizer = (sender as Frame).GestureRecognizers[0] as TapGestureRecognizer;
			var selected = recognizer.CommandParameter as FileInPath;

			try
			{
				if (selected.IsFile && selected.Extension.Equals(".xml")) // open xml
				{
					await Launcher.OpenAsync(new OpenFileRequest
					{
						File = new ReadOnlyFile(selected.Path)
					});
				}
				else if (selected.IsFile && !selected.Extension.Equals(".db")) // open not a db file
				{
					await DisplayAlert(selected.Name, "Not a db file", "OK");
				}
				else
				{
					// Reached only for directories and files ending in ".db".
					if (selected.IsDirectory) // if file is directory
					{
						await Navigation.PushAsync(new BrowseFilePage(selected.Path, false, selected.Name, GeneralHelper.CurrentOrder));
					}
					else
					{
						// Drops "/" plus the file name to leave the containing folder, e.g.
						// "/storage/data/app.db" with name "app.db" (6) loses 7 chars, giving
						// "/storage/data". The bound result keeps its own path for the next tap.
						var file = new FileInPath { Name = selected.Name, Path = selected.Path.Substring(0, selected.Path.Length - (selected.Name.Length + 1)) };
						await Navigation.PushAsync(new ConverterPage(file));
					}
				}
			}
			catch (Exception ex)
			{
				// Failures from opening or navigating are shown to the user, since this async void
				// handler has no caller to rethrow to.
				await DisplayAlert("Error", ex.Message, "OK");
			}
		}
	}
}
