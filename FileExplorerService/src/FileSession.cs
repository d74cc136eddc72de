/*
 * Holds one open FileStream for a transfer, creating any missing parent directories first.
 * SendData and ReadData refresh the Session idle timer and then pass straight through to the
 * stream. Close must be called by the owner to release the file.
 */
using System.IO;
using System.ServiceModel;

namespace FileExplorerService
{
    internal class FileSession : Session
    {
        private readonly string path;
        private FileStream stream;

        public FileSession(string path, bool read)
        {
            this.path = path;
            var directoryname = Path.GetDirectoryName(path);
            if (!Directory.Exists(directoryname))
            {
                Directory.CreateDirectory(directoryname);
            }

            // For reading, the file must already exist (FileMode.Open throws otherwise). For
            // writing, any existing file is truncated.
            this.stream = File.Open(path, read ? FileMode.Open : FileMode.Create, read ? FileAccess.Read : FileAccess.Write);

        }

        public void SendData(byte[] bytes, int offset, int count)
        {
            this.UsingSession();

            stream.Write(bytes, offset, count);
        }

        public int ReadData(byte[] bytes, int offset, int count)
        {
            this.UsingSession();


            return stream.Read(bytes, offset, count);
        }

        public void Close()
        {
            this.stream.Close();
            this.stream.Dispose();
        }
    }
}
