// Stand-in for the Java side of Mono.Android: objects, their reflection and files, on this machine's folders.
using System.IO;
using System.Linq;

namespace Java.Lang
{
    public class Object
    {
        // The .NET value a Java object returned by reflection holds (a boxed bool, an array).
        readonly object value;

        public Object() { }

        internal Object(object value) => this.value = value;

        public Class Class => new Class(GetType());

        public static explicit operator bool(Object o) => (bool)o.value;

        public static explicit operator Object[](Object o) => (Object[])o.value;
    }

    public sealed class Class : Object
    {
        readonly System.Type type;

        internal Class(System.Type type) => this.type = type;

        // Java's getVolumeList is the stand-in's GetVolumeList, and so on.
        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes) =>
            new Reflect.Method(type.GetMethod(char.ToUpperInvariant(name[0]) + name.Substring(1))
                ?? throw new System.MissingMethodException(type.Name, name));
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Object
    {
        readonly System.Reflection.MethodInfo method;

        internal Method(System.Reflection.MethodInfo method) => this.method = method;

        public Object Invoke(Object obj, params Object[] args)
        {
            var result = method.Invoke(obj, args);
            return result as Object ?? new Object(result);
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) => Path = path;

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool IsDirectory => Directory.Exists(Path);
        public bool IsFile => System.IO.File.Exists(Path);
        public long TotalSpace => System.IO.Path.Exists(Path) ? new DriveInfo(AbsolutePath).TotalSize : 0;
        public long FreeSpace => System.IO.Path.Exists(Path) ? new DriveInfo(AbsolutePath).TotalFreeSpace : 0;
        public long UsableSpace => System.IO.Path.Exists(Path) ? new DriveInfo(AbsolutePath).AvailableFreeSpace : 0;

        // Null when this is not a readable folder, as in Java.
        public File[] ListFiles()
        {
            try
            {
                return Directory.GetFileSystemEntries(Path).Select(entry => new File(entry)).ToArray();
            }
            catch (IOException) { return null; }
            catch (System.UnauthorizedAccessException) { return null; }
        }
    }
}
