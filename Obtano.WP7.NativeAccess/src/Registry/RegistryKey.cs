using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtano.WP7.NativeAccess.Registry
{
    /// <summary>
    /// A key by its full path ("HKEY_LOCAL_MACHINE\Software"); "" is the top, whose keys are the
    /// roots.
    /// </summary>
    public class RegistryKey
    {
        public RegistryKey(string fullPath)
        {
            FullPath = (fullPath ?? "").Trim('\\');
        }

        public string FullPath { get; private set; }

        public string Name
        {
            get { return FullPath; }
        }

        public RegistryKey Parent
        {
            get
            {
                if (FullPath.Length == 0)
                {
                    return null;
                }
                return new RegistryKey(FullPath.Substring(0, Math.Max(0, FullPath.LastIndexOf('\\'))));
            }
        }

        public IEnumerable<RegistryKey> Keys
        {
            get
            {
                if (FullPath.Length == 0)
                {
                    return Enum.GetNames(typeof(RootKey)).Select(n => new RegistryKey(n.Substring(2)));
                }
                RootKey root;
                string subKey;
                return Registry.Access(FullPath, out root, out subKey).GetSubKeyNames(root, subKey).Select(n => new RegistryKey(FullPath + "\\" + n));
            }
        }

        public IEnumerable<RegistryValue> Values
        {
            get
            {
                if (FullPath.Length == 0)
                {
                    return new RegistryValue[0];
                }
                RootKey root;
                string subKey;
                return Registry.Access(FullPath, out root, out subKey).GetValuesNames(root, subKey).Select(n => new RegistryValue(FullPath + "\\" + n));
            }
        }
    }
}
