/*
 * Entry point to the file exchange service. It builds upload and download tasks, creates clients
 * for the configured server and wraps directory enumeration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using Obtano.Wp7.AdvancedExplorer.FileExchangeService;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    public static class ServiceConnection
    {
        /// <summary>
        /// Milliseconds, used by both transfer tasks as the timer's due time and period.
        /// </summary>
        public const long TimeOut = 60000; // 1min
        /// <summary>
        /// Size of each ReadData request and of the upload buffer: 12 * 1024 = 12288 bytes.
        /// </summary>
        internal const int ReceiveBufferSize = 12 * 1024; // 12KB
        internal const int SendBufferSize = 12 * 1024; // 12KB

        public static ITask UploadTask(Func<Stream> stream, string path)
        {
            return new UploadTask(stream, path);
        }

        public static ITask DownloadTask(Func<Stream> writeTo, string path)
        {
            return new DownloadTask(writeTo, path);
        }

        public static FileExchangeServiceClient GetClient()
        {
            // Settings.Current.RemoteServer is read on each call, so a changed server applies to
            // the next client created.
            var address = new EndpointAddress(Settings.Current.RemoteServer);
            var client = new FileExchangeServiceClient("BasicHttpBinding_IFileExchangeService", address);
            return client;
        }

        public static IEnumerable<FileElement> EnumerateEntries(string currentPath)
        {
            return new FileElementEnumerable(currentPath);
        }
    }
}
