/*
 * Plain data record for one file or folder entry, with its size and space values kept as strings.
 */
namespace DbSqlXmlConverter.model
{
    public class NFile
    {
        public string Name;
        public string AbsolutePath;
        public string FreeSpace;
        public bool IsDirectory;
        public bool IsFile;
        public string TotalSpace;
        public string UsableSpace;

        public string Extension;
    }
}
