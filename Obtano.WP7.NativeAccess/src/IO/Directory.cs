namespace Obtano.WP7.NativeAccess.IO
{
    public static class Directory
    {
        public static void Create(string path)
        {
            new DirectoryInfo(path).Create();
        }

        public static void Delete(string path, bool recursive)
        {
            new DirectoryInfo(path).Delete(recursive);
        }
    }
}
