// Stand-in for the device's native component COM_NativeIO (file system part): device paths are
// mapped into the PHONE_ROOT folder and the work is done there with System.IO.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WindowsPhone;

namespace Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO
{
    [Flags]
    public enum FileAttributes : uint
    {
        ReadOnly = 0x1,
        Hidden = 0x2,
        System = 0x4,
        Directory = 0x10,
        Archive = 0x20,
        Normal = 0x80
    }

    [Flags]
    public enum FileAccess : uint
    {
        Read = 0x80000000,
        Write = 0x40000000
    }

    [Flags]
    public enum FileShare : uint
    {
        None = 0,
        Read = 1,
        Write = 2,
        Delete = 4
    }

    public enum CreationDisposition : uint
    {
        New = 1,
        CreateAlways = 2,
        OpenExisting = 3,
        OpenAlways = 4,
        TruncateExisting = 5
    }

    public struct WIN32_FIND_DATA
    {
        public FileAttributes dwFileAttributes;
        public string cFileName;
    }

    public static class File
    {
        public static Stream Open(string path, FileAccess access, FileShare share, CreationDisposition disposition)
        {
            var mode = new[] { FileMode.CreateNew, FileMode.Create, FileMode.Open, FileMode.OpenOrCreate, FileMode.Truncate }[(int)disposition - 1];
            var hostAccess = access == FileAccess.Read ? System.IO.FileAccess.Read
                : access == FileAccess.Write ? System.IO.FileAccess.Write : System.IO.FileAccess.ReadWrite;
            return new FileStream(PhoneDevice.ToHostPath(path), mode, hostAccess, (System.IO.FileShare)share);
        }

        public static void Copy(string source, string dest, bool failIfExists)
        {
            System.IO.File.Copy(PhoneDevice.ToHostPath(source), PhoneDevice.ToHostPath(dest), !failIfExists);
        }
    }

    public static class Directory
    {
        /// <summary>
        /// Entries of a device folder that match the search pattern (like FindFirstFile/FindNextFile).
        /// </summary>
        public static IEnumerable<WIN32_FIND_DATA> EnumerateDirectory(string path, string search)
        {
            var host = new DirectoryInfo(PhoneDevice.ToHostPath(path));
            return host.GetFileSystemInfos(search).Select(info => new WIN32_FIND_DATA
            {
                cFileName = info.Name,
                dwFileAttributes = (info.Attributes & System.IO.FileAttributes.Directory) != 0 ? FileAttributes.Directory : FileAttributes.Normal
            }).ToList();
        }
    }
}
