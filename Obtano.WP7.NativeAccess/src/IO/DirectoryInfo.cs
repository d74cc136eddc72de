using System.Collections.Generic;
using System.Linq;

namespace Obtano.WP7.NativeAccess.IO
{
    public class DirectoryInfo : FileSystemEntry
    {
        public DirectoryInfo(string fullName)
            : base(fullName)
        {
        }

        /// <summary>
        /// The folder above, the root ("") for a top folder, and null for the root.
        /// </summary>
        public DirectoryInfo Parent
        {
            get
            {
                if (FullName.Length == 0)
                {
                    return null;
                }
                return new DirectoryInfo(FullName.Substring(0, FullName.LastIndexOf('\\') + 1));
            }
        }

        public override bool Exists
        {
            get { return Access.ExistsDirectory(FullName); }
        }

        public IEnumerable<FileSystemEntry> Entries
        {
            get { return FilterEntries(null); }
        }

        /// <summary>
        /// The entries whose names contain the filter; all entries for a null or empty filter.
        /// </summary>
        public IEnumerable<FileSystemEntry> FilterEntries(string filter)
        {
            var search = string.IsNullOrEmpty(filter) ? null : "*" + filter + "*";
            var path = FullName.Length == 0 ? "\\" : FullName;
            return Access.EnumerateFileSystemEntries(path, true, true, search, true)
                .Select(e => e.IsFile == true ? (FileSystemEntry)new FileInfo(e.Path) : new DirectoryInfo(e.Path));
        }

        public void Create()
        {
            Access.CreateDirectory(FullName);
        }

        public override void Delete()
        {
            Delete(false);
        }

        public void Delete(bool recursive)
        {
            Access.DeleteDirectory(FullName, recursive);
        }

        /// <summary>
        /// Moves the folder by creating the target, moving every entry into it and deleting this
        /// folder.
        /// </summary>
        public override FileSystemEntry Move(DirectoryInfo dir, string newName, bool overwrite)
        {
            var target = new DirectoryInfo(TargetPath(dir, newName));
            target.Create();
            foreach (var entry in Entries.ToList())
            {
                entry.Move(target, null, overwrite);
            }
            Delete(false);
            return target;
        }

        public override FileSystemEntry CopyTo(DirectoryInfo dir, string newName, bool overwrite)
        {
            var target = new DirectoryInfo(TargetPath(dir, newName));
            target.Create();
            foreach (var entry in Entries.ToList())
            {
                entry.CopyTo(target, null, overwrite);
            }
            return target;
        }
    }
}
