/*
 * Provides file upload, download and directory listing as a single-instance WCF service, and
 * tracks each transfer or listing by a Guid handle. Start opens a FileSession and StartEnumeration
 * opens an EnumerationSession, each with a path resolved inside a configured directory. Later
 * calls pass the handle back and are checked against the two dictionaries, and any session idle
 * past its lifetime is dropped. Because there is one instance, every client shares both
 * dictionaries. Start, StartEnumeration, SendData and End report failures through ErrorEvent and
 * then rethrow them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;

namespace FileExplorerService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class FileExchangeService : IFileExchangeService
    {
        /// <summary>
        /// Sessions stay here until End, until GetNext finishes a listing, or until a lookup finds
        /// them expired. Start may also replace an expired entry whose Guid it draws again.
        /// </summary>
        private SortedDictionary<Guid, FileSession> fileSessions = new SortedDictionary<Guid, FileSession>();
        private SortedDictionary<Guid, EnumerationSession> enumerationSessions = new SortedDictionary<Guid, EnumerationSession>();

        /// <summary>
        /// A null or empty directory falls back to the process working directory, which is then
        /// used for both reading and writing.
        /// </summary>
        public FileExchangeService(string currentDirectory = null)
        {
            if (string.IsNullOrEmpty(currentDirectory))
            {
                currentDirectory = Environment.CurrentDirectory;
            }

            CurrentDownloadDirectory = currentDirectory;
            CurrentUploadDirectory = currentDirectory;
        }

        public string CurrentDownloadDirectory { get; set; }
        public string CurrentUploadDirectory { get; set; }

        public event EventHandler<StartedEventArgs> StartEvent;
        public event EventHandler<EventArgs> EndEvent;
        public event Action<Exception> ErrorEvent;
        /// <summary>
        /// Each Invoke helper copies the delegate to a local first. A handler removed between the
        /// null check and the call therefore cannot cause a NullReferenceException.
        /// </summary>
        public void InvokeErrorEvent(Exception error)
        {
            var handler = ErrorEvent;
            if (handler != null)
            {
                handler(error);
            }
        }
        public void InvokeEndEvent(EventArgs e)
        {
            var handler = EndEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<SendDataEventArgs> SendDataEvent;
        public event EventHandler<SendDataEventArgs> ReadDataEvent;
        public void InvokeReadDataEvent(SendDataEventArgs e)
        {
            var handler = ReadDataEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void InvokeSendDataEvent(SendDataEventArgs e)
        {
            var handler = SendDataEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void InvokeStartEvent(StartedEventArgs e)
        {
            var handler = StartEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public Guid Start(string path, bool read)
        {
            // A leading backslash would make Path.Combine treat the path as rooted and discard the
            // base, so one is stripped. For example, "\docs\a.txt" becomes "docs\a.txt".
            if (path.StartsWith("\\"))
            {
                path = path.Substring(1);
            }

            try
            {
                Guid handle;
                // New Guids are drawn until one is not held by a live session. An expired holder
                // is removed just below so that Add does not throw on the duplicate key.
                do
                {
                    handle = Guid.NewGuid();
                }
                while (fileSessions.ContainsKey(handle) && fileSessions[handle].IsValid);

                if (fileSessions.ContainsKey(handle))
                {
                    fileSessions.Remove(handle);
                }

                // Reads resolve under CurrentUploadDirectory and writes under
                // CurrentDownloadDirectory.
                string currentDirectory = read ? CurrentUploadDirectory : CurrentDownloadDirectory;
                fileSessions.Add(handle, new FileSession(CombineWithinDirectory(currentDirectory, path), read));

                // The event carries the caller's path after the backslash strip, not the resolved
                // full path.
                InvokeStartEvent(new StartedEventArgs(path, read));

                return handle;
            }
            catch (Exception ex)
            {
                InvokeErrorEvent(ex);
                throw;
            }
        }

        public Guid StartEnumeration(string path)
        {
            if (path.StartsWith("\\"))
            {
                path = path.Substring(1);
            }

            try
            {
                Guid handle;
                do
                {
                    handle = Guid.NewGuid();
                }
                while (enumerationSessions.ContainsKey(handle) && enumerationSessions[handle].IsValid);

                if (enumerationSessions.ContainsKey(handle))
                {
                    enumerationSessions.Remove(handle);
                }

                // Only the base directory is created here. A missing subdirectory still makes
                // GetFileSystemEntries throw inside the constructor.
                Directory.CreateDirectory(CurrentUploadDirectory);

                enumerationSessions.Add(handle, new EnumerationSession(CombineWithinDirectory(CurrentUploadDirectory, path)));

                return handle;
            }
            catch (Exception ex)
            {
                InvokeErrorEvent(ex);
                throw;
            }
        }

        /// <summary>
        /// Resolves the path to an absolute form and rejects anything outside the base, compared
        /// case-insensitively. For example, with base C:\data, "..\x" resolves to C:\x and throws.
        /// The trailing separator on the prefix stops C:\database from passing as a child of
        /// C:\data.
        /// </summary>
        private static string CombineWithinDirectory(string baseDirectory, string path)
        {
            string fullBase = string.IsNullOrEmpty(baseDirectory) ? Environment.CurrentDirectory : Path.GetFullPath(baseDirectory);
            string fullPath = Path.GetFullPath(Path.Combine(fullBase, path));
            string prefix = fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) ? fullBase : fullBase + Path.DirectorySeparatorChar;
            if (!fullPath.Equals(fullBase, StringComparison.OrdinalIgnoreCase) && !fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid path");
            }

            return fullPath;
        }

        public void SendData(Guid handle, byte[] bytes, int offset, int count)
        {
            try
            {
                var session = CheckFileSession(handle);
                session.SendData(bytes, offset, count);

                InvokeSendDataEvent(new SendDataEventArgs(count));
            }
            catch (Exception ex)
            {
                InvokeErrorEvent(ex);
                throw;
            }
        }

        /// <summary>
        /// An unknown handle throws "Invalid Session". An expired session has its stream closed and
        /// is removed before "Outdated Session" is thrown. The idle timer is refreshed by the
        /// FileSession methods, not here.
        /// </summary>
        private FileSession CheckFileSession(Guid handle)
        {
            if (!fileSessions.ContainsKey(handle))
            {
                throw new ArgumentException("Invalid Session");
            }

            var session = fileSessions[handle];
            if (!session.IsValid)
            {
                session.Close();
                fileSessions.Remove(handle);
                throw new ArgumentException("Outdated Session");
            }

            return session;

        }

        /// <summary>
        /// A maxBuffersize array is filled, and only the bytes actually read are returned. For
        /// example, requesting 4096 with 1000 left returns 1000 bytes, and the next call returns an
        /// empty array at end of file.
        /// </summary>
        public byte[] ReadData(Guid handle, int maxBuffersize)
        {
            var session = CheckFileSession(handle);
            byte[] returnValue = new byte[maxBuffersize];
            int bytesread = session.ReadData(returnValue, 0, maxBuffersize);

            byte[] reducedArray = new byte[bytesread];
            Array.Copy(returnValue, reducedArray, bytesread);

            InvokeReadDataEvent(new SendDataEventArgs(bytesread));

            return reducedArray;
        }

        /// <summary>
        /// The batch that reports IsMore false also invalidates and removes the session. Any
        /// further call with that handle gets "Invalid Session".
        /// </summary>
        public FileElements GetNext(Guid handle)
        {
            var session = CheckEnumerateSession(handle);
            var returnValue = session.GetNext();

            if (!returnValue.IsMore)
            {
                session.IsValid = false;
                enumerationSessions.Remove(handle);
            }

            return returnValue;
        }

        private EnumerationSession CheckEnumerateSession(Guid handle)
        {
            if (!enumerationSessions.ContainsKey(handle))
            {
                throw new ArgumentException("Invalid Session");
            }

            var session = enumerationSessions[handle];
            if (!session.IsValid)
            {
                session.IsValid = false;
                enumerationSessions.Remove(handle);
                throw new ArgumentException("Outdated Session");
            }

            return session;
        }

        /// <summary>
        /// A successful End closes the stream and forgets the handle. An expired handle is closed
        /// inside CheckFileSession, which then throws.
        /// </summary>
        public void End(Guid handle)
        {
            try
            {
                var session = CheckFileSession(handle);

                session.Close();
                fileSessions.Remove(handle);

                InvokeEndEvent(EventArgs.Empty);
            }
            catch (Exception ex)
            {

                InvokeErrorEvent(ex);
                throw;
            }

        }
    }
}
