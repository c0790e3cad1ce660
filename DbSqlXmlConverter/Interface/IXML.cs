/*
 * Reads, saves and opens XML files through a platform implementation.
 */
using Android.Content;

namespace DbSqlXmlConverter.Interface
{
    public interface IXML
    {
        string ReadFile(Context context, string path);
        string SaveFile(string fileName);
        void OpenFile(string fileName);
    }
}
