/*
 * Wraps one file system entry for display in a list, copying its name and, for files, its size
 * when the view model is created. The icon comes from IconStore for the wrapped entry, and the
 * size text is formatted on each read of SizeString. IsSelected and EditMode raise PropertyChanged
 * so bound views update. Upload hands the entry to the explorer view's task list, and
 * ProvisionIfPossible reads a file as text and passes it to ProvisionXml.Provision.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using Obtano.Wp7.AdvancedExplorer.Resources;
using Obtano.WP7.NativeAccess.IO;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels {
    public class FileEntryViewModel : INotifyPropertyChanged {
        /// <summary>
        /// Only a FileInfo gets a size; any other entry, such as a folder, keeps Size at 0.
        /// </summary>
        public FileEntryViewModel (FileSystemEntry fileSystemEntry) {
            this.fileSystemEntry = fileSystemEntry;
            elementName = fileSystemEntry.Name;
            var elem = fileSystemEntry as FileInfo;
            if (elem != null) {
                Size = elem.Size;
            }
        }

        /// <summary>
        /// Leaves fileSystemEntry null, so SizeString returns an empty string and Icon passes null
        /// to IconStore.
        /// </summary>
        public FileEntryViewModel() { }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName) {
            if (null != PropertyChanged) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region ImageSource
        public BitmapImage Icon {
            get {
                return IconStore.GetImage(fileSystemEntry);
            }
        }
        #endregion

        #region Size

        public long Size { get; private set; }

        /// <summary>
        /// Divides by 1024 at most twice. For example, 1536 bytes becomes 1.5 with the kilobyte
        /// suffix, and 3145728 bytes becomes 3072 and then 3 with the megabyte suffix. Larger
        /// values stay in megabytes, so 2 GB shows as 2048.
        /// </summary>
        private string GetSizeInternal() {
            double tmpSize = Size;
            const int BREAK_SIZE = 1024;
            if (tmpSize < BREAK_SIZE) {
                // Below 1024 the exact byte count is shown without rounding.
                return tmpSize + " " + AppResources.BytesShort;
            }

            tmpSize /= BREAK_SIZE;
            if (tmpSize < BREAK_SIZE) {
                return Math.Round(tmpSize, 2) + " " + AppResources.KilobytesShort;
            }

            tmpSize /= BREAK_SIZE;
            //not more than that
            return Math.Round(tmpSize, 2) + " " + AppResources.MegabytesShort;
        }

        /// <summary>
        /// Returns an empty string for anything that is not a file, and wraps a file's size in
        /// parentheses.
        /// </summary>
        public string SizeString {
            get {
                var elem = fileSystemEntry as FileInfo;
                if (elem == null) {
                    return string.Empty;
                }

                return "(" + GetSizeInternal() + ")";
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

        #region ElementName
        private string elementName;
        public string ElementName {
            get {
                return elementName;
            }
            // Unlike IsSelected, this setter raises no PropertyChanged, so bound views are not
            // told about the new name.
            set {
                elementName = value;
            }
        }
        #endregion
        private readonly FileSystemEntry fileSystemEntry;
        public FileSystemEntry Element { get { return fileSystemEntry; } }

        private bool editMode;

        public bool EditMode {
            get {
                return editMode;
            }
            set {
                editMode = value;
                NotifyPropertyChanged("EditMode");
                // NEditMode is derived from EditMode, so its bindings are told about the change as
                // well.
                NotifyPropertyChanged("NEditMode");
            }
        }

        public bool NEditMode {
            get { return !EditMode; }
            // Routes through EditMode, so both notifications fire.
            set { EditMode = !value; }
        }

        #endregion

        #region Additional Actions
        public void Upload() {
            App.ViewModel.ExplorerView.AddTasks(Element);
        }

        public void ProvisionIfPossible() {
            var file = Element as FileInfo;
            if (file == null) {
                return;
            }

            // Reads the whole file as text. The using block closes the reader and its stream even
            // if Provision throws.
            using (var reader = new System.IO.StreamReader(file.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read))) {
                var str = reader.ReadToEnd();
                Obtano.WP7.NativeAccess.Provision.ProvisionXml.Provision(str);
            }
        }
        #endregion
    }


}
