namespace Obtano.WP7.NativeAccess.IO
{
    public enum PathInformation
    {
        NotExistent,
        File,
        Directory
    }
}
