/*
 * Wraps either a registry key or a registry value for display in a list. The constructor that is
 * called decides which one is set, and the other field stays null. The shown name is the part
 * after the last backslash. Icon and FullPath both check whether subKey is null to tell the two
 * cases apart.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using Obtano.WP7.NativeAccess.Registry;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels {
    public class RegistryEntryViewModel : INotifyPropertyChanged {
        public RegistryEntryViewModel(RegistryKey subKey) {
            this.subKey = subKey;
            // For example, "Software\Foo" gives "Foo", and a name with no backslash is kept whole.
            var pos = subKey.Name.LastIndexOf('\\');
            string name;
            if (pos < 0) {
                name = subKey.Name;
            } else {
                name = subKey.Name.Substring(pos + 1);
            }

            elementName = name;
        }

        public RegistryEntryViewModel(RegistryValue regValue) {
            this.regValue = regValue;
            var fullName = regValue.FullPath;
            // If there is no backslash, LastIndexOf returns -1, so Substring(0) keeps the whole
            // path.
            elementName = fullName.Substring(fullName.LastIndexOf('\\') + 1);
        }

        #region ImageSource
        public BitmapImage Icon {
            get {
                // A null subKey means this instance was built from a value.
                if (subKey != null) {
                    return IconStore.IconFolder;
                } else {
                    return IconStore.IconFile;
                }
            }
        }
        #endregion

        #region ElementName
        private string elementName;
        public string ElementName {
            get {
                return elementName;
            }
            set {
                elementName = value;
            }
        }
        #endregion

        #region IsSelected
        private bool isSelected;
        public bool IsSelected {
            get {
                return isSelected;
            }
            set {
                isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        #endregion

        private readonly RegistryKey subKey;
        public RegistryKey Element {
            get { return subKey; }
        }

        private readonly RegistryValue regValue;
        public RegistryValue Value {
            get { return regValue; }
        }

        /// <summary>
        /// A key reports its own name, and a value reports its FullPath.
        /// </summary>
        public string FullPath {
            get {
                if (subKey != null) {
                    return subKey.Name;
                } else {
                    return regValue.FullPath;
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is public, so code outside the class can raise notifications for this entry.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) {
            if (null != PropertyChanged) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
