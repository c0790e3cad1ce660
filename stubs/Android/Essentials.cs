// Stand-in for the Xamarin.Essentials members the app calls: what the phone does for them, printed or answered here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static readonly Dictionary<int, TaskCompletionSource<PermissionStatus>> requests = new Dictionary<int, TaskCompletionSource<PermissionStatus>>();

        static int lastCode;

        internal static Activity Activity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => Activity = activity;

        internal static Task<PermissionStatus> RequestPermission(string permission)
        {
            var request = new TaskCompletionSource<PermissionStatus>();
            int code = ++lastCode;
            requests[code] = request;
            Activity.RequestPermissions(new[] { permission }, code);
            return request.Task;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requests.Remove(requestCode, out var request))
                request.SetResult(grantResults[0] == Permission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied);
        }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            internal abstract string AndroidPermission { get; }
        }

        public class StorageRead : BasePermission
        {
            internal override string AndroidPermission => "android.permission.READ_EXTERNAL_STORAGE";
        }

        public class StorageWrite : BasePermission
        {
            internal override string AndroidPermission => "android.permission.WRITE_EXTERNAL_STORAGE";
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(Platform.Activity.CheckSelfPermission(new TPermission().AndroidPermission) == Permission.Granted
                ? PermissionStatus.Granted : PermissionStatus.Denied);

        // Android shows no rationale before the first request.
        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new() => false;

        public static async Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            var status = await CheckStatusAsync<TPermission>();
            return status == PermissionStatus.Granted ? status : await Platform.RequestPermission(new TPermission().AndroidPermission);
        }
    }

    public sealed class DevicePlatform
    {
        public static readonly DevicePlatform Android = new DevicePlatform();
        public static readonly DevicePlatform iOS = new DevicePlatform();
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Always Android in this stub, where Xamarin.Essentials reports the device's actual
        /// platform.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => Manifest.VersionName;
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        /// <summary>
        /// Prints the path and completes at once instead of handing the file to another app as
        /// Xamarin.Essentials does.
        /// </summary>
        public static Task OpenAsync(OpenFileRequest request)
        {
            Console.WriteLine("launcher: " + request.File.FullPath);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        /// <summary>
        /// Prints the address and returns true without opening any browser, unlike
        /// Xamarin.Essentials.
        /// </summary>
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("browser: " + uri);
            return Task.FromResult(true);
        }
    }
}
