using Obtano.WP7.NativeAccess.IO;

namespace Obtano.Wp7.AdvancedExplorer
{
    public static class ExtensionInformation
    {
        /// <summary>
        /// Opens the file with the program the device has for its extension.
        /// </summary>
        public static void OpenFile(FileInfo file)
        {
            file.View();
        }
    }
}
