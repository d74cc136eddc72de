using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Obtano.WP7.NativeAccess.Helper;

namespace Obtano.WP7.NativeAccess.IO.AllDevices
{
    /// <summary>
    /// This version of the file system implementation only grants access to paths inside the IsolatedStorage.
    /// </summary>
    public class LimitedFileSystemAccess : IFileSystemAccess
    {
        /// <summary>
        /// One store per instance, opened in the constructor and shared by every member.
        /// </summary>
        System.IO.IsolatedStorage.IsolatedStorageFile storage;

        public LimitedFileSystemAccess()
        {
            storage = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication();
        }

        /// <summary>
        /// Every path-taking member goes through GetIsolated first, so paths outside the isolated
        /// storage root throw before the store is touched.
        /// </summary>
        public virtual Stream OpenFile(string path, FileMode mode, FileAccess access)
        {
            string isolated = GetIsolated(path);
            return storage.OpenFile(isolated, mode, access);
        }

        public virtual bool ExistsFile(string path)
        {
            string isolated = GetIsolated(path);
            return storage.FileExists(isolated);
        }

        /// <summary>
        /// Turns a general path into a store-relative one and throws UnauthorizedAccessException
        /// for anything outside the isolated storage root.
        /// </summary>
        private string GetIsolated(string path)
        {
            if (!PathInfo.IsInIsolatedStorage(path))
                throw new UnauthorizedAccessException("this path is not accessible");
            return PathInfo.ToIsolatedStoragePath(path);
        }

        /// <summary>
        /// The overwrite flag is not passed to the store.
        /// </summary>
        public virtual void MoveFile(string path, string dest, bool overwrite)
        {
            string isolated = GetIsolated(path);
            // Both ends are checked before the move, so a destination outside the store fails
            // without touching the source.
            string destIsolated = GetIsolated(dest);
            storage.MoveFile(isolated, destIsolated);
        }

        public void DeleteFile(string path)
        {
            string isolated = GetIsolated(path);
            storage.DeleteFile(isolated);
        }

        /// <summary>
        /// The overwrite flag is not passed to the store.
        /// </summary>
        public virtual void CopyFile(string source, string dest, bool overwrite)
        {
            string isolated = GetIsolated(source);
            string destIsolated = GetIsolated(dest);
            storage.CopyFile(isolated, destIsolated);
        }

        /// <summary>
        /// A file that cannot be opened reports size 0 rather than throwing, but a path outside the
        /// store still throws from GetIsolated.
        /// </summary>
        public virtual long GetFileSize(string fullName)
        {
            var isolated = GetIsolated(fullName);
            try
            {
                using (var stream = storage.OpenFile(isolated, FileMode.Open, FileAccess.Read))
                {
                    return stream.Length;
                }
            }
            catch (System.IO.IsolatedStorage.IsolatedStorageException)
            {
                // This means that we don't have the file
                return 0;
            }
        }

        public virtual bool ExistsDirectory(string fullName)
        {
            // A path that is a prefix of the isolated root, such as "\", counts as an existing
            // directory, so the folders leading down to the store can be walked.
            if (PathInfo.RootIsolatedStorage.StartsWith(fullName))
                return true;
            var isolated = GetIsolated(fullName);
            return storage.DirectoryExists(isolated);
        }

        /// <summary>
        /// Ancestors of the isolated root report Directory so that browsing from the top reaches
        /// the store; any other outside path throws.
        /// </summary>
        public virtual PathInformation GetPathInformation(string path)
        {
            // Nothing should be denied here!
            if (PathInfo.RootIsolatedStorage.StartsWith(path))
                return PathInformation.Directory;
            var isolated = GetIsolated(path);
            if (storage.FileExists(isolated))
                return PathInformation.File;
            if (storage.DirectoryExists(isolated))
                return PathInformation.Directory;
            return PathInformation.NotExistent;
        }

        /// <summary>
        /// Lists the entries of a directory; search defaults to "*", and fullPath decides whether
        /// names are joined onto path.
        /// </summary>
        public virtual IEnumerable<FileSystemEntryStruct> EnumerateFileSystemEntries(string path, bool includeFiles, bool includeDirectories, string search, bool fullPath)
        {
            // Null or empty means the device root.
            if (string.IsNullOrEmpty(path))
            {
                path = "\\";
            }
            //this ain't perfect, but at least it should work
            if (PathInfo.RootIsolatedStorage.StartsWith(path) && PathInfo.RootIsolatedStorage.Length > path.Length)
            {
                if (includeDirectories)
                {
                    var dirRelPath = PathInfo.RootIsolatedStorage.Substring(path.Length);
                    var split = dirRelPath.Trim('\\').Split('\\');
                    var dir = split[0];
                    if (string.IsNullOrEmpty(search) || search == "*")
                    {
                        if (fullPath)
                        {
                            var dirPath = Path.Combine(path, dir);
                            return new[] { new FileSystemEntryStruct(dirPath, false) };
                        }
                        return new[] { new FileSystemEntryStruct(dir, false) };
                    }
                    else
                        throw new NotImplementedException("search is not supported jet!");
                }
                // Ancestors of the root never list files.
                return new FileSystemEntryStruct[] { };
            }
            var isolated = GetIsolated(path);
            //Combine path and search
            if (!string.IsNullOrEmpty(isolated) && !isolated.EndsWith("\\"))
            {
                isolated += "\\";
            }
            if (string.IsNullOrEmpty(search))
            {
                isolated += "*";
            }
            else
            {
                isolated += search;
            }

            var list = new List<FileSystemEntryStruct>();
            Func<string, bool, FileSystemEntryStruct> selector;
            if (fullPath)
            {               
                // Names are joined onto the caller's path, not the store-relative one, so results
                // stay in the caller's path form.
                selector = (s, isFile) => new FileSystemEntryStruct(Path.Combine(path, s), isFile);
            }
            else
            {
                selector = (s, isFile) => new FileSystemEntryStruct(s, isFile);
            }
            // Directories come first in the list, then files.
            if (includeDirectories)
            {
                list.AddRange(storage.GetDirectoryNames(isolated).Select(s => selector.Invoke(s, false)));
            }
            if (includeFiles)
            {
                list.AddRange(storage.GetFileNames(isolated).Select(s => selector.Invoke(s, true)));
            }
            return list;
        }
        public virtual void CreateDirectory(string fullName)
        {
            var isolated = GetIsolated(fullName);
            storage.CreateDirectory(isolated);
        }

        public virtual void DeleteDirectory(string fullName, bool recursive)
        {
            var isolated = GetIsolated(fullName);
            if (!recursive)
                // Simple
                storage.DeleteDirectory(isolated);
            else
                //Recursive
                DeleteDirectoryRecursive(isolated);
        }

        /// <summary>
        /// Takes a store-relative path; null or empty stands for the store root. Files are removed
        /// first, then subfolders depth first, and the folder itself last, because only an empty
        /// folder can be deleted.
        /// </summary>
        private void DeleteDirectoryRecursive(string isolated)
        {
            if (isolated == null)
                isolated = "";
            string isolatedDir = isolated;
            if (!isolated.EndsWith("\\"))
            {
                if (!string.IsNullOrEmpty(isolated))
                    isolated += "\\";
            }
            else
                isolatedDir = isolated.Substring(0, isolated.Length - 1);
            string all = isolated + "*";
            var allFiles = storage.GetFileNames(all);
            foreach (var file in allFiles)
            {
                storage.DeleteFile(isolated + file);
            }
            var allDirectories = storage.GetDirectoryNames(all);
            foreach (var dir in allDirectories)
            {
                DeleteDirectoryRecursive(isolated + dir);
            }
            storage.DeleteDirectory(isolatedDir);
        }

        public virtual void ExecuteFile(string fullName)
        {
            throw new UnauthorizedAccessException("execution of files is not allowed!");
        }
    }
}
