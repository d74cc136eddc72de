using System;
using System.ServiceModel;
using FileExplorerService;

namespace FileExplorerServiceExample
{
    /// <summary>
    /// Hosts the file exchange service at a URL until Enter is pressed.
    /// Usage: FileExplorerServiceExample.exe URL DOWNLOAD_FOLDER UPLOAD_FOLDER
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "http://localhost:8732/FileExchangeService/";
            var service = new FileExchangeService(args.Length > 1 ? args[1] : null);
            if (args.Length > 2)
            {
                service.CurrentUploadDirectory = args[2];
            }

            using (var host = new ServiceHost(service, new Uri(url)))
            {
                host.AddServiceEndpoint(typeof(IFileExchangeService), new BasicHttpBinding(), "");
                host.Open();
                Console.WriteLine("Service open at {0} (download: {1}, upload: {2}); press Enter to stop.", url, service.CurrentDownloadDirectory, service.CurrentUploadDirectory);
                Console.ReadLine();
            }
        }
    }
}
