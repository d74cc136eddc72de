namespace Obtano.WP7.NativeAccess.IO
{
    /// <summary>
    /// One listed entry: its name or full path, and whether it is a file (null when unknown).
    /// </summary>
    public struct FileSystemEntryStruct
    {
        public FileSystemEntryStruct(string path, bool? isFile)
            : this()
        {
            Path = path;
            IsFile = isFile;
        }

        public string Path { get; private set; }

        public bool? IsFile { get; private set; }
    }
}
