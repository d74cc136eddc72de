// Stand-in for the device's native component COM_NativeIO (start-up, registry and provisioning):
// the registry lives in PHONE_ROOT\Registry, a folder per key with the key's values in ".values".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WindowsPhone;

namespace Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO
{
    public static class NativeIODllInterop
    {
        private const string ValuesFile = ".values";
        // Indexed by the root number the access classes pass (HKCR, HKCU, HKLM, HKU).
        private static readonly string[] Roots = { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS" };
        private static readonly string[] ShortRoots = { "HKCR", "HKCU", "HKLM", "HKU" };

        /// <summary>
        /// Starts the native layer; fails when there is no device folder.
        /// </summary>
        public static void Initialize()
        {
            PhoneDevice.ToHostPath("\\");
        }

        private static string KeyFolder(int root, string subKey)
        {
            return PhoneDevice.ToHostPath("\\Registry\\" + Roots[root] + "\\" + subKey);
        }

        private static XElement LoadValues(int root, string subKey)
        {
            var file = Path.Combine(KeyFolder(root, subKey), ValuesFile);
            return System.IO.File.Exists(file) ? XElement.Load(file) : new XElement("values");
        }

        private static XElement FindValue(XElement values, string valueName)
        {
            return values.Elements("value").FirstOrDefault(v => (string)v.Attribute("name") == valueName);
        }

        private static XElement ExistingValue(XElement values, string valueName)
        {
            var element = FindValue(values, valueName);
            if (element == null)
            {
                throw new KeyNotFoundException("The value '" + valueName + "' does not exist");
            }
            return element;
        }

        /// <summary>
        /// Kinds: 0 DWord (int), 1 String, 2 Binary (byte[]), 3 MultiString (string[]).
        /// </summary>
        public static void RegSetValue(int root, string subKey, string valueName, object value, int kind)
        {
            var folder = KeyFolder(root, subKey);
            System.IO.Directory.CreateDirectory(folder);
            var values = LoadValues(root, subKey);
            var old = FindValue(values, valueName);
            if (old != null)
            {
                old.Remove();
            }
            var element = new XElement("value", new XAttribute("name", valueName), new XAttribute("kind", kind));
            if (kind == 2)
            {
                element.Value = Convert.ToBase64String((byte[])value);
            }
            else if (kind == 3)
            {
                element.Add(((string[])value).Select(s => new XElement("s", s)));
            }
            else
            {
                element.Value = Convert.ToString(kind == 0 ? Convert.ToInt32(value) : value);
            }
            values.Add(element);
            values.Save(Path.Combine(folder, ValuesFile));
        }

        public static object RegGetValue(int root, string subKey, string valueName)
        {
            var element = ExistingValue(LoadValues(root, subKey), valueName);
            switch ((int)element.Attribute("kind"))
            {
                case 0: return int.Parse(element.Value);
                case 2: return Convert.FromBase64String(element.Value);
                case 3: return element.Elements("s").Select(s => s.Value).ToArray();
                default: return element.Value;
            }
        }

        public static int RegGetValueKind(int root, string subKey, string valueName)
        {
            var element = ExistingValue(LoadValues(root, subKey), valueName);
            return (int)element.Attribute("kind");
        }

        public static void RegDeleteValue(int root, string subKey, string valueName)
        {
            var values = LoadValues(root, subKey);
            var element = ExistingValue(values, valueName);
            element.Remove();
            values.Save(Path.Combine(KeyFolder(root, subKey), ValuesFile));
        }

        public static void RegDeleteKey(int root, string subKey)
        {
            var folder = KeyFolder(root, subKey);
            if (string.IsNullOrEmpty(subKey) || !System.IO.Directory.Exists(folder))
            {
                throw new ArgumentException("The key '" + subKey + "' does not exist");
            }
            System.IO.Directory.Delete(folder, true);
        }

        public static string[] RegGetSubKeyNames(int root, string subKey)
        {
            var folder = KeyFolder(root, subKey);
            return System.IO.Directory.Exists(folder) ? System.IO.Directory.GetDirectories(folder).Select(Path.GetFileName).ToArray() : new string[0];
        }

        public static string[] RegGetValueNames(int root, string subKey)
        {
            return LoadValues(root, subKey).Elements("value").Select(v => (string)v.Attribute("name")).ToArray();
        }

        /// <summary>
        /// Applies the Registry characteristics of a wap-provisioningdoc: each nested
        /// characteristic names a key ("HKLM\Software\X"), each parm a value of it.
        /// </summary>
        public static void Provision(string xml)
        {
            var document = XElement.Parse(xml);
            foreach (var registry in document.Elements("characteristic").Where(c => (string)c.Attribute("type") == "Registry"))
            {
                foreach (var key in registry.Elements("characteristic"))
                {
                    var path = ((string)key.Attribute("type")).Split(new[] { '\\' }, 2);
                    var root = Array.IndexOf(ShortRoots, path[0]);
                    root = root < 0 ? Array.IndexOf(Roots, path[0]) : root;
                    if (root < 0)
                    {
                        throw new ArgumentException("Unknown registry root: " + path[0]);
                    }
                    var subKey = path.Length > 1 ? path[1] : "";
                    foreach (var parm in key.Elements("parm"))
                    {
                        var name = (string)parm.Attribute("name");
                        var value = (string)parm.Attribute("value") ?? "";
                        var datatype = (string)parm.Attribute("datatype");
                        if (datatype == "integer")
                        {
                            RegSetValue(root, subKey, name, int.Parse(value), 0);
                        }
                        else if (datatype == "binary")
                        {
                            RegSetValue(root, subKey, name, Convert.FromBase64String(value), 2);
                        }
                        else
                        {
                            RegSetValue(root, subKey, name, value, 1);
                        }
                    }
                }
            }
        }
    }
}
