/*
 * Hands out the entries of one directory in batches of at most 20, each marked as a file or not.
 * The entry list is read once, in the constructor. Every GetNext call resets the Session idle
 * timer and continues the same enumerator from where the last call stopped.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FileExplorerService
{
    internal class EnumerationSession : Session
    {
        private const int MaxFetch = 20;
        private IEnumerator<string> enumerator;
        private readonly string path;

        public EnumerationSession(string path)
        {
            this.path = path;
            this.enumerator = Directory.GetFileSystemEntries(path).Cast<string>().GetEnumerator();
        }

        public FileElements GetNext()
        {
            this.UsingSession();

            List<FileElement> content = new List<FileElement>(MaxFetch);
            for (int i = 0; i < MaxFetch; i++)
            {
                // When the enumerator runs out, the partial batch is returned with IsMore false.
                // For example, 45 entries give 20, 20, then 5 with false, while exactly 40 give
                // 20, 20, then an empty batch with false.
                if (!this.enumerator.MoveNext())
                {
                    return new FileElements() { Content = content, IsMore = false };
                }

                var entry = enumerator.Current;
                // File.Exists returns false for directories, so those get IsFile false.
                bool isFile = File.Exists(entry);
                content.Add(new FileElement() { IsFile = isFile, Name = Path.GetFileName(entry) });
            }

            return new FileElements() { Content = content, IsMore = true };
        }


    }
}
