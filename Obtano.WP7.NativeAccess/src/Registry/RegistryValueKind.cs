/*
 * Defines the registry root keys and value kinds that the registry access methods take as
 * arguments or return.
 */
using System;

namespace Obtano.WP7.NativeAccess.Registry
{
    public enum RootKey
    {
        E_HKEY_CLASSES_ROOT,
        E_HKEY_CURRENT_USER,
        E_HKEY_LOCAL_MACHINE,
        E_HKEY_USERS
    }

    public enum RegistryValueKind
    {
        DWord,
        String,
        Binary,
        MultiString,
        ExpandString,
        Long,
        Unknown
    }
}
