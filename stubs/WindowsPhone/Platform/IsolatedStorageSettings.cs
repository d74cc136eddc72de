// Stand-in for the phone's System.IO.IsolatedStorage.IsolatedStorageSettings: the app's settings,
// kept in a file of its isolated store. The shell saves them when the app is deactivated or closed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WindowsPhone;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly string file = Path.Combine(PhoneDevice.IsolatedStore, "__ApplicationSettings");

        private IsolatedStorageSettings()
        {
            if (File.Exists(file))
            {
                foreach (var setting in XElement.Load(file).Elements("setting"))
                {
                    values[(string)setting.Attribute("key")] = Convert.ChangeType(setting.Value, Type.GetType((string)setting.Attribute("type")));
                }
            }
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = new IsolatedStorageSettings()); }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public bool Remove(string key)
        {
            return values.Remove(key);
        }

        public void Save()
        {
            new XElement("settings", values.Where(v => v.Value != null).Select(v =>
                new XElement("setting", new XAttribute("key", v.Key), new XAttribute("type", v.Value.GetType().FullName), Convert.ToString(v.Value)))).Save(file);
        }
    }
}
