using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.IsolatedStorage;
using Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO;
using COM_NativeIO = Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO;
using FileAccess = System.IO.FileAccess;

namespace Obtano.WP7.NativeAccess.IO.AllDevices
{
    using File = Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO.File;
    using FileShare = Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO.FileShare;
    using Directory = Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO.Directory;

    /// <summary>
    /// Reads anywhere on the device through the native layer; writes go to a copy in the private
    /// TEMPFILES folder, which is wrapped together with the target path.
    /// </summary>
    public class FileSystemAccess : LimitedFileSystemAccess
    {
        private const string TMP_DIR = "TEMPFILES";

        public FileSystemAccess()
        {
            // The native layer is set up once here, before any member calls into it.
            NativeIODllInterop.Initialize();
        }

        public override Stream OpenFile(string path, FileMode mode, FileAccess access)
        {
            // A read-only open goes straight to the native file, with no sharing.
            if (access == FileAccess.Read)
            {
                var createDisp = GetCreationDispositionFromFileMode(mode);
                return File.Open(path, COM_NativeIO.FileAccess.Read, FileShare.None, createDisp);
            }
            // We have to use the isolated storage
            var storage = IsolatedStorageFile.GetUserStoreForApplication();
            // Creating the folder each time keeps it present; the call does not fail if the folder
            // already exists.
            storage.CreateDirectory(TMP_DIR);
            var tempDir = PathInfo.ToGeneral(TMP_DIR);
            var fileName = Path.GetFileName(path);
            var combined = Path.Combine(tempDir, fileName);
            // Only the file name is kept, so two targets with the same name share one staging
            // file.
            var isolatedCombined = Path.Combine(TMP_DIR, fileName);
            var pathInfo = GetPathInformation(path);
            if (pathInfo == PathInformation.File)
            {
                // copy over the file
                CopyFile(path, combined, true);
            }
            else
            {
                // A stale staging copy from an earlier call is removed, so a new file starts
                // empty.
                if (storage.FileExists(isolatedCombined))
                    storage.DeleteFile(isolatedCombined);
            }
            var stream = storage.OpenFile(isolatedCombined, mode, access);

            // The wrapper receives both the target path and the staging path.
            return new StreamWrapper(stream, path, combined);
        }

        /// <summary>
        /// Maps each FileMode to the matching native disposition; Append has no case and throws.
        /// </summary>
        CreationDisposition GetCreationDispositionFromFileMode(FileMode mode)
        {
            switch (mode)
            {
                case FileMode.CreateNew:
                    return CreationDisposition.New;
                case FileMode.Create:
                    return CreationDisposition.CreateAlways;
                case FileMode.Open:
                    return CreationDisposition.OpenExisting;
                case FileMode.OpenOrCreate:
                    return CreationDisposition.OpenAlways;
                case FileMode.Truncate:
                    return CreationDisposition.TruncateExisting;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        public override void CopyFile(string source, string dest, bool overwrite)
        {
            // The native call receives the negation of overwrite.
            File.Copy(source, dest, !overwrite);
        }

        /// <summary>
        /// Opened natively, so a file missing here throws instead of reporting 0 as the base class
        /// does.
        /// </summary>
        public override long GetFileSize(string fullName)
        {
            using (var stream = File.Open(fullName, COM_NativeIO.FileAccess.Read, FileShare.None, CreationDisposition.OpenExisting))
                return stream.Length;
        }

        /// <summary>
        /// No isolated storage check here: any device path is listed.
        /// </summary>
        public override IEnumerable<FileSystemEntryStruct> EnumerateFileSystemEntries(string path, bool includeFiles, bool includeDirectories, string search, bool fullPath)
        {
            if (string.IsNullOrEmpty(search))
            {
                search = "*";
            }
            var list = Directory.EnumerateDirectory(path, search);

            Func<WIN32_FIND_DATA, FileSystemEntryStruct> selector;
            if (fullPath)
            {
                // Entries whose attributes lack the Directory bit count as files.
                selector = d => new FileSystemEntryStruct(Path.Combine(path, d.cFileName), (d.dwFileAttributes & COM_NativeIO.FileAttributes.Directory) != COM_NativeIO.FileAttributes.Directory);
            }
            else
            {
                selector = d => new FileSystemEntryStruct(d.cFileName, (d.dwFileAttributes & COM_NativeIO.FileAttributes.Directory) != COM_NativeIO.FileAttributes.Directory);
            }
            // Filtering happens after selection, on IsFile.
            if (includeDirectories && includeFiles)
                return list.Select(selector);
            if (includeDirectories)
                return list.Select(selector).Where(f => !f.IsFile.Value);
            if (includeFiles)
                return list.Select(selector).Where(f => f.IsFile.Value);
            return new FileSystemEntryStruct[] { };
        }
    }
}
