using Obtano.WP7.NativeAccess.Helper;

namespace Obtano.WP7.NativeAccess.IO
{
    /// <summary>
    /// A file or folder on the device, by its device path; "" is the root. Every call goes to the
    /// registered IFileSystemAccess.
    /// </summary>
    public abstract class FileSystemEntry
    {
        protected FileSystemEntry(string fullName)
        {
            FullName = (fullName ?? "").Replace('/', '\\').TrimEnd('\\');
        }

        public string FullName { get; private set; }

        public string Name
        {
            get { return FullName.Substring(FullName.LastIndexOf('\\') + 1); }
        }

        public abstract bool Exists { get; }

        public abstract void Delete();

        /// <summary>
        /// Moves the entry into dir, under newName or, when that is null, its own name.
        /// </summary>
        public abstract FileSystemEntry Move(DirectoryInfo dir, string newName, bool overwrite);

        public abstract FileSystemEntry CopyTo(DirectoryInfo dir, string newName, bool overwrite);

        protected static IFileSystemAccess Access
        {
            get { return AccessManager<IFileSystemAccess>.Instance; }
        }

        protected string TargetPath(DirectoryInfo dir, string newName)
        {
            return dir.FullName + "\\" + (newName ?? Name);
        }
    }
}
