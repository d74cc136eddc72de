// Stand-in for the phone device: the folder named by PHONE_ROOT is the device's root "\".
// Not part of the Windows Phone API; the other stand-ins map device paths through it.
using System;
using System.IO;
using System.Xml.Linq;

namespace WindowsPhone
{
    public static class PhoneDevice
    {
        private static string productId;

        /// <summary>
        /// Host folder of the device root; PHONE_ROOT must name an existing folder.
        /// </summary>
        public static string Root
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("PHONE_ROOT");
                if (string.IsNullOrEmpty(root) || !System.IO.Directory.Exists(root))
                {
                    throw new InvalidOperationException("PHONE_ROOT does not name the device folder");
                }
                return Path.GetFullPath(root);
            }
        }

        /// <summary>
        /// Host path of a device path such as "\Windows\a.txt" (either separator).
        /// </summary>
        public static string ToHostPath(string devicePath)
        {
            var relative = (devicePath ?? "").Replace('\\', '/').Trim('/');
            return relative.Length == 0 ? Root : Path.Combine(Root, relative);
        }

        /// <summary>
        /// Host folder of the running app's isolated store, named after the ProductID of the
        /// app's WMAppManifest.xml in the current (install) folder.
        /// </summary>
        public static string IsolatedStore
        {
            get
            {
                if (productId == null)
                {
                    productId = XDocument.Load("WMAppManifest.xml").Root.Element("App").Attribute("ProductID").Value;
                }
                var store = ToHostPath("\\Applications\\Data\\" + productId + "\\Data\\IsolatedStore");
                System.IO.Directory.CreateDirectory(store);
                return store;
            }
        }
    }
}
