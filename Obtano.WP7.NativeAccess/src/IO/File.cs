using System.IO;

namespace Obtano.WP7.NativeAccess.IO
{
    public static class File
    {
        public static Stream Open(string path, FileMode mode, FileAccess access)
        {
            return new FileInfo(path).Open(mode, access);
        }
    }
}
