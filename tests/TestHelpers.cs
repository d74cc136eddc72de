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

namespace Tests
{
    /// <summary>
    /// A device folder for one phone test: \Docs\a.txt outside the store, and in the app's store a
    /// folder "work" holding one.txt, two.log and the folder "sub".
    /// </summary>
    static class PhoneDevice
    {
        public const string Store = "\\Applications\\Data\\{6d5c1c52-3a8e-4f0b-9b7e-2f4a1d8c9e31}\\Data\\IsolatedStore";

        public static PhoneSession Start()
        {
            var root = TestFolder.Make();
            Directory.CreateDirectory(Path.Combine(root, "Docs"));
            File.WriteAllText(Path.Combine(root, "Docs", "a.txt"), "outside");
            var work = HostPath(root, Store + "\\work");
            Directory.CreateDirectory(Path.Combine(work, "sub"));
            File.WriteAllText(Path.Combine(work, "one.txt"), "one");
            File.WriteAllText(Path.Combine(work, "two.log"), "two");
            return new PhoneSession(root);
        }

        public static string HostPath(string root, string devicePath)
        {
            return Path.Combine(root, devicePath.Replace('\\', '/').Trim('/'));
        }

        /// <summary>
        /// Provisions one registry parm from an XML file in "work" through the explorer, then
        /// opens the key on the registry pivot.
        /// </summary>
        public static string ProvisionAndOpen(this PhoneSession phone, string subKey, string parm)
        {
            File.WriteAllText(HostPath(phone.PhoneRoot, Store + "\\work\\apply.xml"),
                "<wap-provisioningdoc><characteristic type=\"Registry\"><characteristic type=\"HKLM\\" + subKey + "\">" +
                parm + "</characteristic></characteristic></wap-provisioningdoc>");
            phone.OpenWork();
            phone.Send("tap 2");
            phone.Send("bar Provision.xml");
            phone.Send("pivot 2");
            phone.Send("bar Go To ...");
            return phone.Send("HKEY_LOCAL_MACHINE\\" + subKey);
        }

        /// <summary>
        /// Opens the store's "work" folder through "Go To ...".
        /// </summary>
        public static string OpenWork(this PhoneSession phone)
        {
            phone.Send("bar Go To ...");
            return phone.Send(Store + "\\work");
        }
    }
}
