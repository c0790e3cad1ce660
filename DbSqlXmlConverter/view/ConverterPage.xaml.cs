/*
 * Shows the text an IXML service produces from a chosen file, then lets the user write it beside
 * that file and open the copy. The constructor starts the read on a background task and stores
 * result and file. Save_Clicked uses both to build finalPath and writes result there. Open_Clicked
 * only launches finalPath, so it does nothing until a save has set it.
 */
using DbSqlXmlConverter.Interface;
using DbSqlXmlConverter.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DbSqlXmlConverter.view{


    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConverterPage : ContentPage
	{
		private String finalPath;
		private FileInPath file;
		private String result;

		private String XML_FILE_NAME = "XML_";
		private String XML_EXT = ".xml";

		public ConverterPage (FileInPath file)
		{
			InitializeComponent();
            indicator.IsRunning = true;
            Task.Run(() =>
            {
                // ReadFile runs on the background task; the page is filled and the indicator
                // cleared on the main thread once the read is done.
                result = DependencyService.Get<IXML>().ReadFile(Android.App.Application.Context, file.Path + "/" + file.Name);
                Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        resultxml.Text = result;
                        this.file = file;
                        path.Text = file.Path + "/" + file.Name;
                        indicator.IsRunning = false;
                    });
            });
		}
        
        private async void Save_Clicked(object sender, EventArgs e)
        {
            try
            {
                String name = file.Name.Substring(0, file.Name.Length - 3);

                finalPath = file.Path + "/" + XML_FILE_NAME + name + XML_EXT;

                System.IO.File.WriteAllText(finalPath, result);

                await DisplayAlert(name, "Save in the location: " + finalPath, "OK");
            }
            catch (Exception ex)
            {
                // Nothing was saved, so Open has nothing to open.
                finalPath = null;
                await DisplayAlert("Error", ex.Message, "OK");
            }

        }

        private async void Open_Clicked(object sender, EventArgs e)
        {
            // A null or empty finalPath means no save has succeeded, so there is no file to hand
            // to the launcher.
            if(finalPath == null || finalPath == "")
            {
                return;
            }
            await Launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(finalPath)
                
            });
            
        }
    }
}
