using Android.OS;
using Android.OS.Storage;
using System;
using System.Collections.Generic;

using System.IO;
using Java.Lang;
using DbSqlXmlConverter.model;
using Android.App;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(DbSqlXmlConverter.Droid.Custom.InternalStorage))]
namespace DbSqlXmlConverter.Droid.Custom
{
    class InternalStorage : Interface.IStorage
    {
        public List<NFile> GetAllFilesByQuery(string query)
        {
            throw new NotImplementedException();
        }
        //since Environment.ExternalStorageDirectory is depricated
        //else call android > OS > Environment.ExternalStorageDirectory.AbsolutePath
        [Obsolete]
        public string GetInternalStoragePath() =>
            Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
        public string GetExternalStoragePath()
        {
            string storagePath = "";
            try
            {
                Context context = Android.App.Application.Context;
                //getSystemService().getVolumes() doesn't work so use reflection
                StorageManager storageManager = (StorageManager)context.GetSystemService(Context.StorageService);
                // getVolumeList is reached by reflection, so a missing method or a non-array
                // result throws and is swallowed below, leaving an empty path.
                var storageVolumes = (Java.Lang.Object[])storageManager.Class.GetDeclaredMethod("getVolumeList").Invoke(storageManager);
                var availableStorages = new List<Java.IO.File>();
                foreach (var storageVolume in storageVolumes)
                {
                    Java.IO.File path = (Java.IO.File)storageVolume.Class.GetDeclaredMethod("getDirectory").Invoke(storageVolume);
                    var isEmulated = storageVolume.Class.GetDeclaredMethod("isEmulated").Invoke(storageVolume);
                    // Keeps only non-emulated volumes with a nonzero size; a volume whose
                    // directory is null throws here.
                    if ((bool)isEmulated == false && path.TotalSpace > 0)
                    {
                        Console.WriteLine(path.Path);
                        // Later matches overwrite earlier ones, so with several such volumes the
                        // last one in the list is returned.
                        storagePath = path.Path;
                    }
                }

            }
            catch (System.Exception)
            {
            }
            // An empty string means no volume qualified or the lookup failed.
            return storagePath;
        }
        //Get List of Files in root dir
        public List<NFile> ListOfFilesInRoot()
        {
            List<NFile> currentList = new List<NFile>();
            // ListFiles returns null when the directory is unreadable, which lists nothing.
            var files = Android.OS.Environment.ExternalStorageDirectory.ListFiles();
            foreach (var file in files ?? new Java.IO.File[0])
            {
                currentList.Add(new NFile
                {
                    Name = file.Name,
                    AbsolutePath = file.AbsolutePath,
                    FreeSpace = file.FreeSpace.ToString(),
                    IsDirectory = file.IsDirectory,
                    IsFile = file.IsFile,
                    TotalSpace = file.TotalSpace.ToString(),
                    UsableSpace = file.UsableSpace.ToString()
                });
            }
            return currentList;
        }
        public List<NFile> ListOfFilesbyPath(string path)
        {
            List<NFile> currentList = new List<NFile>();
            // Only names and extensions are filled in here; AbsolutePath and the space fields stay
            // unset.
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                currentList.Add(new NFile
                {
                    Name = System.IO.Path.GetFileName(file),
                    Extension = System.IO.Path.GetExtension(file),
                    IsDirectory = false,
                    IsFile = true,
                });
            }
            return currentList;
        }

        public List<NFile> ListOfFolderbyPath(string path)
        {
            List<NFile> currentList = new List<NFile>();
            string[] directories = Directory.GetDirectories(path);

            foreach (string file in directories)
            {
                currentList.Add(new NFile
                {
                    Name = System.IO.Path.GetFileName(file),
                    Extension = System.IO.Path.GetExtension(file),
                    IsDirectory = true,
                    IsFile = false,
                });
            }
            return currentList;
        }

        /// <summary>
        /// Each call gathers into a list of its own, and a folder's contents are added after it.
        /// </summary>
        public List<NFile> GetAllFilesInStorage(string storagePath)
        {
            List<NFile> listOfNFiles = new List<NFile>();
            // This call sits outside the try, so an unreadable starting folder throws to the
            // caller, while an unreadable subfolder is passed over below.
            var directories = Directory.GetDirectories(storagePath);
            try
            {
                foreach (var s in directories)
                {
                    // Each folder is added before its own contents, giving a depth-first,
                    // parent-first order.
                    listOfNFiles.Add(new NFile
                    {
                        Name = Path.GetFileName(s),
                        Extension = Path.GetExtension(s),
                        IsDirectory = true,
                        IsFile = false,
                        AbsolutePath = storagePath + "/" + Path.GetFileName(s)
                    });
                    // The child path is rebuilt with "/" from the name rather than using s
                    // directly. A subfolder that cannot be read is left out again, as the browse
                    // page leaves it out, and the walk goes on with its siblings and this folder's
                    // files.
                    try
                    {
                        listOfNFiles.AddRange(GetAllFilesInStorage(storagePath + "/" + Path.GetFileName(s)));
                    }
                    catch (System.Exception)
                    {
                        listOfNFiles.RemoveAt(listOfNFiles.Count - 1);
                    }
                }
                var files = Directory.GetFiles(storagePath);
                foreach (var f in files)
                {
                    listOfNFiles.Add(new NFile
                    {
                        Name = Path.GetFileName(f),
                        Extension = Path.GetExtension(f),
                        IsDirectory = false,
                        IsFile = true,
                        AbsolutePath = storagePath + "/" + Path.GetFileName(f)
                    });
                }
                return listOfNFiles;
            }
            catch (System.Exception)
            {
                // Whatever was collected before the failure is still returned, so a partial list
                // is possible.
                return listOfNFiles;
            }

        }
    }
}
