namespace Obtano.WP7.NativeAccess.Registry
{
    /// <summary>
    /// A value by its key path and name ("HKEY_LOCAL_MACHINE\Software\Name"). Setting Value
    /// writes it with the kind of its type (int, string, byte[], string[]), as the access converts
    /// values of unknown kind; null deletes it.
    /// </summary>
    public class RegistryValue
    {
        public RegistryValue(string fullPath)
        {
            var index = fullPath.LastIndexOf('\\');
            KeyPath = index < 0 ? "" : fullPath.Substring(0, index);
            Name = fullPath.Substring(index + 1);
        }

        public string KeyPath { get; private set; }

        public string Name { get; private set; }

        public string FullPath
        {
            get { return KeyPath + "\\" + Name; }
        }

        public RegistryValueKind ValueType
        {
            get
            {
                RootKey root;
                string subKey;
                return Registry.Access(KeyPath, out root, out subKey).GetValueType(root, subKey, Name);
            }
        }

        public object Value
        {
            get
            {
                RootKey root;
                string subKey;
                return Registry.Access(KeyPath, out root, out subKey).GetValue(root, subKey, Name);
            }
            set
            {
                RootKey root;
                string subKey;
                var access = Registry.Access(KeyPath, out root, out subKey);
                if (value == null)
                {
                    access.DeleteValue(root, subKey, Name);
                }
                else
                {
                    access.SetValue(root, subKey, Name, value, RegistryValueKind.Unknown);
                }
            }
        }
    }
}
