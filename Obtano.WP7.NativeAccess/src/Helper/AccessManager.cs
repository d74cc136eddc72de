namespace Obtano.WP7.NativeAccess.Helper
{
    /// <summary>
    /// Holds the one registered implementation of an access interface (file system, registry or
    /// provisioning); nothing is available until an Initialize call registers one.
    /// </summary>
    public static class AccessManager<T> where T : class
    {
        public static T Instance { get; private set; }

        public static bool IsAvailable
        {
            get { return Instance != null; }
        }

        public static void Register(T access)
        {
            Instance = access;
        }
    }
}
