/*
 * Formatting helpers for the file browser: item counts for a folder, human-readable file sizes and
 * icon names by extension. It also holds static sort-order state that other pages read and write.
 */
using System;
using DbSqlXmlConverter.Interface;
using Xamarin.Forms;

using DbSqlXmlConverter.model;

namespace DbSqlXmlConverter.helper
{
    public class GeneralHelper
    {
        /// <summary>
        /// Static and shared by every caller, unlike the instance members below.
        /// </summary>
        public static string storagePath = "";
        public readonly string[] suffixes =
        { "Bytes", "KB", "MB", "GB", "TB", "PB" };

        public static string Ascending = "ASCENDING";
        public static string Descending = "DESCENDING";
        public static string None = "NONE";
        /// <summary>
        /// Holds one of the three order strings above; the settings popup overwrites it before it
        /// reopens the browse page.
        /// </summary>
        public static string CurrentOrder = "NONE";

        /// <summary>
        /// Counts direct subfolders plus files through the platform IStorage; counts of 0 and 1
        /// both get the singular "item".
        /// </summary>
        public string GetNumberOfItemInPath(string path) 
        {
            var folder = DependencyService.Get<IStorage>().ListOfFolderbyPath(path);
            var files = DependencyService.Get<IStorage>().ListOfFilesbyPath(path);

            int number = folder.Count + files.Count;

            if (number <= 1)
                return number.ToString() + " item";
            return number.ToString() + " items";
        }

        /// <summary>
        /// Divides by 1024 while the rounded quotient is at least 1, so 1536 gives 1.5 and counter
        /// 1, shown as "1.5KB". Because of the rounding, 600 bytes gives 600/1024 ≈ 0.59, which
        /// rounds to 1, so it is shown as "0.6KB".
        /// </summary>
        public string GetFileSize(Int64 bytes)
        {
            int counter = 0;
            decimal number = bytes;
            while (Math.Round(number / 1024) >= 1)
            {
                number = number / 1024;
                counter++;
            }
            return string.Format("{0:n1}{1}", number, suffixes[counter]);
        }

        /// <summary>
        /// Maps a dotted extension, compared case-insensitively, to an icon resource name; anything
        /// unlisted gets the unknown-file icon.
        /// </summary>
        public static string GetFileImage(string ext)
        {
            switch (ext.ToLower())
            {
                case ".db":
                    return "icon_database";
                case ".mp3":
                    return "icon_music";
                case ".doc":
                case ".pdf":
                case ".docx":
                    return "icon_doc";
                case ".zip":
                case ".rar":
                    return "icon_archive";
                case ".png":
                case ".jpeg":
                case ".jpg":
                    return "icon_image";
                case ".mp4":
                    return "icon_video";
                case ".xml":
                    return "icon_xml";
                default:
                    return "icon_file_unknown";

            }
       }


    }
}
