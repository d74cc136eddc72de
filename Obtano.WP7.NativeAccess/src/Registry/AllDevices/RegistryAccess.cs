using System;
using System.Collections.Generic;
using Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO;

namespace Obtano.WP7.NativeAccess.Registry.AllDevices
{
    /// <summary>
    /// Registry access through the native layer.
    /// </summary>
    public class RegistryAccess : IRegistryAccess
    {
        public RegistryAccess()
        {
            NativeIODllInterop.Initialize();
        }

        /// <summary>
        /// Unknown values are converted to the kind of their type; other kinds are refused.
        /// </summary>
        public void SetValue(RootKey root, string subKey, string valueName, object value, RegistryValueKind valueKind)
        {
            if (valueKind == RegistryValueKind.Unknown)
            {
                valueKind = value is int ? RegistryValueKind.DWord
                    : value is byte[] ? RegistryValueKind.Binary
                    : value is string[] ? RegistryValueKind.MultiString : RegistryValueKind.String;
                value = valueKind == RegistryValueKind.String ? Convert.ToString(value) : value;
            }
            if (valueKind > RegistryValueKind.MultiString)
            {
                throw new NotSupportedException("Values of kind " + valueKind + " cannot be set");
            }
            NativeIODllInterop.RegSetValue((int)root, subKey, valueName, value, (int)valueKind);
        }

        public void DeleteKey(RootKey root, string subKey)
        {
            NativeIODllInterop.RegDeleteKey((int)root, subKey);
        }

        public void DeleteValue(RootKey root, string subKey, string valueName)
        {
            NativeIODllInterop.RegDeleteValue((int)root, subKey, valueName);
        }

        public RegistryValueKind GetValueType(RootKey root, string subKey, string valueName)
        {
            return (RegistryValueKind)NativeIODllInterop.RegGetValueKind((int)root, subKey, valueName);
        }

        public object GetValue(RootKey root, string subKey, string valueName)
        {
            return NativeIODllInterop.RegGetValue((int)root, subKey, valueName);
        }

        public IEnumerable<string> GetSubKeyNames(RootKey root, string subKey)
        {
            return NativeIODllInterop.RegGetSubKeyNames((int)root, subKey);
        }

        public IEnumerable<string> GetValuesNames(RootKey root, string subKey)
        {
            return NativeIODllInterop.RegGetValueNames((int)root, subKey);
        }
    }
}
