using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using FileExplorerService;

namespace Tests
{
    static class TestFolder
    {
        public static string Make()
        {
            var path = Path.Combine(Path.GetTempPath(), "fe-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }

    static class ServiceHosting
    {
        /// <summary>
        /// A loopback URL on a port that is free at run time.
        /// </summary>
        public static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://localhost:" + port + "/FileExchangeService/";
        }

        public static ServiceHost Open(FileExchangeService service, string url)
        {
            var host = new ServiceHost(service, new Uri(url));
            host.AddServiceEndpoint(typeof(IFileExchangeService), new BasicHttpBinding(), "");
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().IncludeExceptionDetailInFaults = true;
            host.Open();
            return host;
        }
    }
}
