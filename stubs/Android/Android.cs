// Stand-in for Mono.Android: the device's context, activity, main loop, storage volumes and permissions.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.Content.PM;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string StorageService = "storage";

        // What the user allowed; a fresh start of the app starts with nothing allowed.
        internal static readonly HashSet<string> Granted = new HashSet<string>();

        public Java.Lang.Object GetSystemService(string name) =>
            name == StorageService ? new OS.Storage.StorageManager() : null;

        public Permission CheckSelfPermission(string permission) =>
            Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.App
{
    public class Application : Content.Context
    {
        public static Content.Context Context { get; } = new Application();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Content.Context
    {
        protected internal virtual void OnCreate(OS.Bundle savedInstanceState) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        // The user answers "allow"; a permission the manifest does not declare is refused without asking.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => Manifest.Declares(p) ? Permission.Granted : Permission.Denied).ToArray();
            OS.Looper.MainLooper.Post(() =>
            {
                for (int i = 0; i < permissions.Length; i++)
                {
                    Console.WriteLine($"permission: {permissions[i]} {results[i]}");
                    if (results[i] == Permission.Granted)
                        Granted.Add(permissions[i]);
                }
                OnRequestPermissionsResult(requestCode, permissions, results);
            });
        }
    }

    public class Instrumentation
    {
        // Starts the app as the launcher does: a fresh process state, this thread as its main thread, then OnCreate.
        public static T StartActivitySync<T>() where T : Activity, new()
        {
            Content.Context.Granted.Clear();
            OS.Looper.PrepareMainLooper();
            var activity = new T();
            activity.OnCreate(null);
            return activity;
        }
    }

    // The app's AndroidManifest.xml, as the build copies it beside the program.
    static class Manifest
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly XDocument document = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));

        internal static string VersionName => (string)document.Root.Attribute(android + "versionName");

        internal static bool Declares(string permission) =>
            document.Root.Elements("uses-permission").Any(e => (string)e.Attribute(android + "name") == permission);
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory =>
            new Java.IO.File(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE"));
    }

    // The main thread's message loop; its SynchronizationContext lets awaits in handlers come back to it.
    public sealed class Looper
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        internal Thread Thread { get; } = Thread.CurrentThread;

        public static Looper MainLooper { get; private set; }

        public static void PrepareMainLooper()
        {
            MainLooper = new Looper();
            SynchronizationContext.SetSynchronizationContext(new MainContext());
        }

        public void Post(Action action) => queue.Add(action);

        public static void Loop()
        {
            while (true)
                MainLooper.queue.Take()();
        }

        // Runs the main loop until done() holds; false when the time runs out first.
        public static bool LoopUntil(Func<bool> done, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (!done())
            {
                var left = end - DateTime.UtcNow;
                if (left < TimeSpan.Zero || !MainLooper.queue.TryTake(out var action, left))
                    return false;
                action();
            }
            return true;
        }

        sealed class MainContext : SynchronizationContext
        {
            readonly Looper looper = MainLooper;

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Android.OS.Storage
{
    public class StorageManager : Java.Lang.Object
    {
        // The primary volume (emulated) from EXTERNAL_STORAGE, and a removable one from SECONDARY_STORAGE if it is there.
        public StorageVolume[] GetVolumeList()
        {
            var volumes = new List<StorageVolume> { new StorageVolume(Environment.ExternalStorageDirectory, true) };
            var secondary = System.Environment.GetEnvironmentVariable("SECONDARY_STORAGE");
            if (Directory.Exists(secondary))
                volumes.Add(new StorageVolume(new Java.IO.File(secondary), false));
            return volumes.ToArray();
        }
    }

    public class StorageVolume : Java.Lang.Object
    {
        readonly Java.IO.File directory;
        readonly bool emulated;

        internal StorageVolume(Java.IO.File directory, bool emulated)
        {
            this.directory = directory;
            this.emulated = emulated;
        }

        public Java.IO.File GetDirectory() => directory;

        public bool IsEmulated() => emulated;
    }
}
