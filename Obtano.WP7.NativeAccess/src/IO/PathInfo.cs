using System;
using System.Xml.Linq;

namespace Obtano.WP7.NativeAccess.IO
{
    /// <summary>
    /// Converts between device paths ("\Applications\...") and paths relative to the app's
    /// isolated storage, which lies at \Applications\Data\{ProductID}\Data\IsolatedStore.
    /// </summary>
    public static class PathInfo
    {
        private static string rootIsolatedStorage;

        public static string RootIsolatedStorage
        {
            get
            {
                if (rootIsolatedStorage == null)
                {
                    var productId = XDocument.Load("WMAppManifest.xml").Root.Element("App").Attribute("ProductID").Value;
                    rootIsolatedStorage = "\\Applications\\Data\\" + productId + "\\Data\\IsolatedStore";
                }
                return rootIsolatedStorage;
            }
        }

        public static bool IsInIsolatedStorage(string path)
        {
            var general = (path ?? "").Replace('/', '\\').TrimEnd('\\');
            return general.Equals(RootIsolatedStorage, StringComparison.OrdinalIgnoreCase)
                || general.StartsWith(RootIsolatedStorage + "\\", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// "\Applications\Data\{ID}\Data\IsolatedStore\a\b.txt" gives "a\b.txt"; the root gives "".
        /// </summary>
        public static string ToIsolatedStoragePath(string path)
        {
            return path.Replace('/', '\\').Substring(RootIsolatedStorage.Length).Trim('\\');
        }

        /// <summary>
        /// "TEMPFILES" gives "\Applications\Data\{ID}\Data\IsolatedStore\TEMPFILES".
        /// </summary>
        public static string ToGeneral(string isolatedPath)
        {
            var relative = isolatedPath.Replace('/', '\\').Trim('\\');
            return relative.Length == 0 ? RootIsolatedStorage : RootIsolatedStorage + "\\" + relative;
        }
    }
}
