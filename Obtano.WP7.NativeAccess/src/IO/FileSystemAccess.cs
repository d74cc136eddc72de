using System;
using Obtano.WP7.NativeAccess.Helper;

namespace Obtano.WP7.NativeAccess.IO
{
    public static class FileSystemAccess
    {
        /// <summary>
        /// Registers full access when the native layer starts, else access limited to the
        /// isolated storage.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                AccessManager<IFileSystemAccess>.Register(new AllDevices.FileSystemAccess());
            }
            catch (Exception)
            {
                AccessManager<IFileSystemAccess>.Register(new AllDevices.LimitedFileSystemAccess());
            }
        }
    }
}
