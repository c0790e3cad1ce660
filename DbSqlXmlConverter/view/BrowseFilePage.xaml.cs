/*
 * Shows one storage folder as a browsable list and routes taps by item type: XML files open
 * externally, .db files go to the converter, and folders open a nested page of the same kind. The
 * constructor fills the view model's FileInPath list, folders first and then files, and sorts it
 * by name when an order is given. The page binds to the model only after that. Each nested page,
 * search and the settings popup is built from the path, root flag, title and order held here.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using System.Linq;
using DbSqlXmlConverter.ViewModel;
using DbSqlXmlConverter.helper;
using DbSqlXmlConverter.popupview;

namespace DbSqlXmlConverter.view
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrowseFilePage : ContentPage
    {
        /// <summary>
        /// Holds the item list and title that the page binds to; it is filled before it is set as
        /// BindingContext.
        /// </summary>
        private BrowseFileViewModel model = new BrowseFileViewModel();
        private string Path;
        private bool IsFromRoot = false;
        private string orderType = "";
        public BrowseFilePage(string path,bool isFromRoot, string title,string orderType)
        {
            this.Path = path;
            this.IsFromRoot = isFromRoot;
            this.model.Title = title;
            this.orderType = orderType;
            InitializeComponent();
            // GetStorage has no await, so it runs to completion here and the list, including its
            // sorted replacement, exists before binding.
            GetStorage();
            BindingContext = model;
        }

        /// <summary>
        /// In root mode only non-file entries from the root listing are added; otherwise the
        /// folders under Path are added. Files under Path are appended in both modes.
        /// </summary>
        private async void GetStorage() {
            if (IsFromRoot)
            {
                try
                {
                    // Exceptions from the root listing itself are swallowed, so a failing listing
                    // shows no folders.
                    foreach (var item in DependencyService.Get<Interface.IStorage>().ListOfFilesInRoot())
                    {
                        if (!item.IsFile)
                        {
                            // A folder whose items cannot be counted is left out; the others
                            // are still listed.
                            try
                            {
                                model.FileInPath.Add(new FileInPath()
                                {
                                    Name = item.Name,
                                    FileInfo = new GeneralHelper().GetNumberOfItemInPath(Path + "/"+ item.Name),
                                    IsDirectory = item.IsDirectory,
                                    IsFile = item.IsFile,
                                    Image = item.IsFile ? GeneralHelper.GetFileImage(item.Extension) : "filefolder"
                                });
                            }
                            catch (Exception) { }
                        }
                    }
                }
                catch (Exception) { }
            }
            else {
                try
                {
                    var itemsInPath = DependencyService.Get<Interface.IStorage>().ListOfFolderbyPath(Path);
                    // A null listing leaves the folder part empty. Exceptions from the listing are
                    // swallowed, so a failing listing shows no folders.
                    if (itemsInPath != null)
                    {
                        foreach (var item in itemsInPath)
                        {
                            // As from root, a folder whose items cannot be counted is left out.
                            try
                            {
                                model.FileInPath.Add(new FileInPath()
                                {
                                    Name = item.Name,
                                    FileInfo = new GeneralHelper().GetNumberOfItemInPath(Path + "/"+item.Name),
                                    IsDirectory = item.IsDirectory,
                                    IsFile = item.IsFile,
                                    Image = item.IsFile ? GeneralHelper.GetFileImage(item.Extension) : "filefolder"
                                });
                            }
                            catch (Exception) { }
                        }
                    }
                }
                catch (Exception) { }
            }
            // This part is outside any try, so an error while listing or reading a file is not
            // caught here.
            var files = DependencyService.Get<Interface.IStorage>().ListOfFilesbyPath(Path);
            if (files != null){
            foreach (var item in files)
            {
               
                model.FileInPath.Add(new FileInPath()
                {
                    Name = item.Name,
                    IsDirectory = item.IsDirectory,
                    IsFile = item.IsFile,
                    FileInfo = new GeneralHelper().GetFileSize(new FileInfo(Path + "/" + item.Name).Length)+"\t\t"+ new FileInfo(Path + "/" + item.Name).LastAccessTime.ToString(),
                        Extension = item.Extension,
                        Path = Path,
                      Image = item.IsFile ? GeneralHelper.GetFileImage(item.Extension) : "filefolder"
                    });
            }
            }
            // With any other orderType the list stays in insertion order: folders, then files.
            // Sorting builds a new list and reassigns FileInPath rather than sorting in place.
            if (orderType == GeneralHelper.Ascending)
            {
                model.FileInPath = model.FileInPath.OrderBy(i => i.Name).ToList();
            }
            else if (orderType == GeneralHelper.Descending)
            {
                model.FileInPath = model.FileInPath.OrderByDescending(i => i.Name).ToList();
            }
        }

        private async void OnItem_Tapped(object sender, EventArgs e)
        {
            // The tapped item comes from the CommandParameter of the first gesture recognizer on
            // the sending Frame. This cast runs outside the try below.
            var tappedItem = ((TapGestureRecognizer)(((Frame)sender).GestureRecognizers[0])).CommandParameter as FileInPath;
            try
            {
                // Extension checks are exact, case-sensitive matches, so ".DB" counts as "Not a db
                // file".
                if (tappedItem.IsFile && tappedItem.Extension.Equals(".xml"))
                {
                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(tappedItem.Path + "/" + tappedItem.Name)
                    });
                }
                else if (tappedItem.IsFile && !tappedItem.Extension.Equals(".db"))
                {
                    await DisplayAlert(tappedItem.Name, "Not a db file", "OK");
                }
                else if (tappedItem.IsDirectory)
                {
                    // A nested page is never in root mode and takes the current global order, not
                    // this page's orderType.
                    await Navigation.PushAsync(new BrowseFilePage(Path + "/" + tappedItem.Name, false, tappedItem.Name, GeneralHelper.CurrentOrder));
                }
                else
                {
                    // Reached by .db files and by entries that are neither file nor directory.
                    await Navigation.PushAsync(new ConverterPage(tappedItem));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }
    
        async void OnSearch_Clicked(object sender, EventArgs e)
        {
            // Search always starts from the fixed storage path, not from the folder being shown.
            await Navigation.PushAsync(new SearchPage(GeneralHelper.storagePath));
        }

        async void More_Clicked(object sender, EventArgs e)
        {
            // The popup gets this page's own arguments. Title here is the page's Title property,
            // not the model's.
            SettingPopupView settingPopupView = new SettingPopupView(Path,IsFromRoot,Title,orderType);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(settingPopupView, true);
        }
    }
}
