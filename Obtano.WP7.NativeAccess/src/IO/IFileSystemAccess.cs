using System.Collections.Generic;
using System.IO;

namespace Obtano.WP7.NativeAccess.IO
{
    /// <summary>
    /// File system access on device paths ("\" is the device root).
    /// </summary>
    public interface IFileSystemAccess
    {
        Stream OpenFile(string path, FileMode mode, FileAccess access);
        bool ExistsFile(string path);
        void MoveFile(string path, string dest, bool overwrite);
        void DeleteFile(string path);
        void CopyFile(string source, string dest, bool overwrite);
        long GetFileSize(string fullName);
        bool ExistsDirectory(string fullName);
        PathInformation GetPathInformation(string path);
        IEnumerable<FileSystemEntryStruct> EnumerateFileSystemEntries(string path, bool includeFiles, bool includeDirectories, string search, bool fullPath);
        void CreateDirectory(string fullName);
        void DeleteDirectory(string fullName, bool recursive);
        void ExecuteFile(string fullName);
    }
}
