using System.Collections.Generic;
using System.Linq;

namespace Obtano.WP7.NativeAccess.Registry
{
    /// <summary>
    /// Each member addresses a key as a RootKey plus a subkey path beneath it. GetValue returns
    /// object, so a caller must cast the result, and GetValueType reports the kind to cast against.
    /// SetValue and GetValue take the same root, subKey and valueName triple for the same value.
    /// </summary>
    public interface IRegistryAccess
    {
        /// <summary>
        /// Sets the value of a key. If the key does not exist it is created.
        /// </summary>
        /// <param name="root">The root key to use (don't combine 
        /// this parameter with the subKey parameter)</param>
        /// <param name="subKey">The sub key to use (don't combine with the root)</param>
        /// <param name="valueName">Name of the value to set</param>
        /// <param name="value">The value to set.</param>
        /// <param name="valueKind">Kind of the value to set. With the unknown type (which is not suggested 
        /// since not understood the types will be tried to convert)</param>
        void SetValue(RootKey root, string subKey, string valueName, object value, RegistryValueKind valueKind);

        /// <summary>
        /// Deletes a key and all of its values
        /// </summary>
        /// <param name="root">The root key to use (don't combine 
        /// this parameter with the subKey parameter)</param>
        /// <param name="subKey">The key to delete</param>
        void DeleteKey(RootKey root, string subKey);

        /// <summary>
        /// Deletes the value of a key (does not delete the key). If the value does not exist and error is logged.
        /// </summary>
        /// <param name="root">The root key to use (don't combine 
        /// this parameter with the subKey parameter)</param>
        /// <param name="subKey">The key that holds the value</param>
        /// <param name="valueName">Name of the value to delete</param>
        void DeleteValue(RootKey root, string subKey, string valueName);


        /// <summary>
        /// Gets the kind of the value
        /// </summary>
        /// <param name="root">The root key to use (don't combine 
        /// this parameter with the subKey parameter)</param>
        /// <param name="subKey">The key that holds the value</param>
        /// <param name="valueName">Name of the value</param>
        RegistryValueKind GetValueType(RootKey root, string subKey, string valueName);

        /// <summary>
        /// Gets a value from the specified key
        /// </summary>
        /// <param name="root">The root key to use (don't combine 
        /// this parameter with the subKey parameter)</param>
        /// <param name="subKey">The key that holds the value</param>
        /// <param name="valueName">Name of the value</param>
        object GetValue(RootKey root, string subKey, string valueName);

        // Subkey/Value names

        IEnumerable<string> GetSubKeyNames(RootKey root, string subKey);
        /// <summary>
        /// Yields names only, not data. Pass each name to GetValue or GetValueType with the same
        /// root and subKey.
        /// </summary>
        IEnumerable<string> GetValuesNames(RootKey root, string subKey);
    }
}
