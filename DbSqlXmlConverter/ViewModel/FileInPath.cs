namespace DbSqlXmlConverter.ViewModel
{
    /// <summary>
    /// One row of a file listing, as the browse and search pages bind it.
    /// </summary>
    public class FileInPath
    {
        public string Name { get; set; }
        public string FileInfo { get; set; }
        public string Image { get; set; }
        public bool IsDirectory { get; set; }
        public bool IsFile { get; set; }
        public string Extension { get; set; }
        public string Path { get; set; }
    }
}
