// Stand-in for the phone's System.IO.IsolatedStorage.IsolatedStorageFile (Mono's always throws):
// compiled into the app and its native-access library, rooted at the app's isolated store on the
// device stand-in (\Applications\Data\{ProductID}\Data\IsolatedStore under PHONE_ROOT).
using System;
using System.IO;
using System.Linq;
using WindowsPhone;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageFile : IDisposable
    {
        private readonly string root;

        private IsolatedStorageFile(string root)
        {
            this.root = root;
        }

        public static IsolatedStorageFile GetUserStoreForApplication()
        {
            return new IsolatedStorageFile(PhoneDevice.IsolatedStore);
        }

        private string ToHost(string path)
        {
            var relative = (path ?? "").Replace('\\', '/').Trim('/');
            return relative.Length == 0 ? root : Path.Combine(root, relative);
        }

        /// <summary>
        /// Runs a file system call, reporting its failures as the store does.
        /// </summary>
        private static T Store<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (IOException e)
            {
                throw new IsolatedStorageException(e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new IsolatedStorageException(e.Message);
            }
        }

        public Stream OpenFile(string path, FileMode mode, FileAccess access)
        {
            return Store(() => new FileStream(ToHost(path), mode, access, FileShare.Read));
        }

        public bool FileExists(string path)
        {
            return File.Exists(ToHost(path));
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(ToHost(path));
        }

        public void CreateDirectory(string dir)
        {
            Store(() => Directory.CreateDirectory(ToHost(dir)));
        }

        public void DeleteDirectory(string dir)
        {
            Store(() => { Directory.Delete(ToHost(dir), false); return 0; });
        }

        public void DeleteFile(string file)
        {
            if (!FileExists(file))
            {
                throw new IsolatedStorageException("Unable to delete file.");
            }
            File.Delete(ToHost(file));
        }

        public void MoveFile(string sourceFileName, string destinationFileName)
        {
            Store(() => { File.Move(ToHost(sourceFileName), ToHost(destinationFileName)); return 0; });
        }

        public void CopyFile(string sourceFileName, string destinationFileName)
        {
            Store(() => { File.Copy(ToHost(sourceFileName), ToHost(destinationFileName)); return 0; });
        }

        /// <summary>
        /// Names of the folders that match a pattern such as "TEMPFILES\*".
        /// </summary>
        public string[] GetDirectoryNames(string searchPattern)
        {
            return Find(searchPattern, (dir, pattern) => Directory.GetDirectories(dir, pattern));
        }

        public string[] GetFileNames(string searchPattern)
        {
            return Find(searchPattern, (dir, pattern) => Directory.GetFiles(dir, pattern));
        }

        private string[] Find(string searchPattern, Func<string, string, string[]> search)
        {
            var host = ToHost(searchPattern);
            var dir = Path.GetDirectoryName(host);
            if (!Directory.Exists(dir))
            {
                return new string[0];
            }
            return search(dir, Path.GetFileName(host)).Select(Path.GetFileName).ToArray();
        }

        public void Dispose()
        {
        }
    }
}
