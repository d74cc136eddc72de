/*
 * Lazily lists the file elements under one path from the remote file exchange service. Each
 * enumeration creates a new service client, pointed at the server address in the current settings,
 * and passes it with the path to a FileElementEnumerator.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Obtano.Wp7.AdvancedExplorer.FileExchangeService;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    public class FileElementEnumerable : IEnumerable<FileElement>, System.Collections.IEnumerable
    {
        private readonly string currentPath;
        public FileElementEnumerable(string currentPath)
        {
            this.currentPath = currentPath;
        }

        public IEnumerator<FileElement> GetEnumerator()
        {
            // The server address is read when enumeration starts, not at construction, so a
            // changed setting takes effect on the next loop.
            var address = new EndpointAddress(Settings.Current.RemoteServer);
            var client = new FileExchangeServiceClient("BasicHttpBinding_IFileExchangeService", address);
            return new FileElementEnumerator(currentPath, client);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
