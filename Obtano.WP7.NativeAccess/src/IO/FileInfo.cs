using System.IO;

namespace Obtano.WP7.NativeAccess.IO
{
    public class FileInfo : FileSystemEntry
    {
        public FileInfo(string fullName)
            : base(fullName)
        {
        }

        public override bool Exists
        {
            get { return Access.ExistsFile(FullName); }
        }

        public long Size
        {
            get { return Access.GetFileSize(FullName); }
        }

        public Stream Open(FileMode mode, FileAccess access)
        {
            return Access.OpenFile(FullName, mode, access);
        }

        /// <summary>
        /// Shows the file with the program the device has for it.
        /// </summary>
        public void View()
        {
            Access.ExecuteFile(FullName);
        }

        public override void Delete()
        {
            Access.DeleteFile(FullName);
        }

        public override FileSystemEntry Move(DirectoryInfo dir, string newName, bool overwrite)
        {
            var target = TargetPath(dir, newName);
            Access.MoveFile(FullName, target, overwrite);
            return new FileInfo(target);
        }

        public override FileSystemEntry CopyTo(DirectoryInfo dir, string newName, bool overwrite)
        {
            var target = TargetPath(dir, newName);
            Access.CopyFile(FullName, target, overwrite);
            return new FileInfo(target);
        }
    }
}
