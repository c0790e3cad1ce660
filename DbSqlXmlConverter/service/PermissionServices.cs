/*
 * Checks storage read or write permission and requests it only when needed, returning the final
 * PermissionStatus.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DbSqlXmlConverter.service
{
    public class PermissionServices
    {
        public async Task<PermissionStatus> CheckAndRequestReadStoragePermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            // An already granted permission returns at once, with no prompt.
            if (status == PermissionStatus.Granted)
            {
                return status;
            }
            // On iOS a denied status is returned as is, with no new request.
            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                return status;
            }
            Permissions.ShouldShowRationale<Permissions.StorageRead>();
            // In every other case, such as unknown or denied off iOS, the user is prompted and
            // that answer is returned.
            status = await Permissions.RequestAsync<Permissions.StorageRead>();
            return status;
        }


        /// <summary>
        /// Same flow as the read check, for StorageWrite.
        /// </summary>
        public async Task<PermissionStatus> CheckAndRequestWriteStoragePermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            if (status == PermissionStatus.Granted)
            {
                return status;
            }
            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                return status;
            }
            Permissions.ShouldShowRationale<Permissions.StorageWrite>();
            status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            return status;
        }
    }
}
