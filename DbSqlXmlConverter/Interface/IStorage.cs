/*
 * Abstracts file-system access: locating internal and external storage roots and listing files,
 * folders or query matches as NFile records.
 */
using System.Collections.Generic;
using DbSqlXmlConverter.model;

namespace DbSqlXmlConverter.Interface
{
    public interface  IStorage
    {
        string GetInternalStoragePath();
        string GetExternalStoragePath();
        List<NFile> ListOfFilesInRoot();
        List<NFile> ListOfFilesbyPath(string path);
        List<NFile> ListOfFolderbyPath(string path);
        List<NFile> GetAllFilesByQuery(string query);

        List<NFile> GetAllFilesInStorage(string storagePath);

    }
}
