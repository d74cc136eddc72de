using System;
using System.Windows.Media.Imaging;
using Obtano.WP7.NativeAccess.IO;

namespace Obtano.Wp7.AdvancedExplorer
{
    /// <summary>
    /// Icons of the lists; the images are blank placeholders.
    /// </summary>
    public static class IconStore
    {
        private static readonly BitmapImage iconFolder = new BitmapImage(new Uri("/Images/folder.png", UriKind.Relative));
        private static readonly BitmapImage iconFile = new BitmapImage(new Uri("/Images/file.png", UriKind.Relative));

        public static BitmapImage IconFolder
        {
            get { return iconFolder; }
        }

        public static BitmapImage IconFile
        {
            get { return iconFile; }
        }

        public static BitmapImage GetImage(FileSystemEntry entry)
        {
            return entry is DirectoryInfo ? IconFolder : IconFile;
        }

        /// <summary>
        /// One icon serves every extension.
        /// </summary>
        public static BitmapImage GetImage(string extension)
        {
            return IconFile;
        }
    }
}
