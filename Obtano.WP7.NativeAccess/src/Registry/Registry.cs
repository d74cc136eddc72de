using System;
using Obtano.WP7.NativeAccess.Helper;

namespace Obtano.WP7.NativeAccess.Registry
{
    /// <summary>
    /// Entry point of the registry: registers the access and splits key paths such as
    /// "HKEY_LOCAL_MACHINE\Software\X" into their root and subkey.
    /// </summary>
    public static class Registry
    {
        /// <summary>
        /// Registers the native registry access; it stays unavailable when the native layer does
        /// not start.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                AccessManager<IRegistryAccess>.Register(new AllDevices.RegistryAccess());
            }
            catch (Exception)
            {
            }
        }

        public static void DeleteKey(string keyPath)
        {
            RootKey root;
            string subKey;
            Access(keyPath, out root, out subKey).DeleteKey(root, subKey);
        }

        /// <summary>
        /// Splits the key path into its root and subkey and gives the registered access.
        /// </summary>
        internal static IRegistryAccess Access(string keyPath, out RootKey root, out string subKey)
        {
            var parts = keyPath.Trim('\\').Split(new[] { '\\' }, 2);
            if (!Enum.TryParse("E_" + parts[0], out root) || parts[0].Length == 0)
            {
                throw new ArgumentException("Unknown registry root: " + parts[0]);
            }
            subKey = parts.Length > 1 ? parts[1] : "";
            return AccessManager<IRegistryAccess>.Instance;
        }
    }
}
