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

namespace Tests
{
    /// <summary>
    /// The device folder (PHONE_ROOT) shared by the tests of this process, with the app's store.
    /// </summary>
    static class Device
    {
        public static readonly string Root = Init();

        static string Init()
        {
            var root = TestFolder.Make();
            Environment.SetEnvironmentVariable("PHONE_ROOT", root);
            return root;
        }

        public static string Store
        {
            get { return Host(Obtano.WP7.NativeAccess.IO.PathInfo.RootIsolatedStorage); }
        }

        public static string Host(string devicePath)
        {
            return Path.Combine(Root, devicePath.Replace('\\', '/').Trim('/'));
        }
    }
}
