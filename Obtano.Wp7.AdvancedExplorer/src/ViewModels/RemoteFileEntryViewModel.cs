/*
 * Wraps one remote entry for display and keeps the folder it was listed from beside it. It picks
 * an icon from the entry's kind and extension and raises change notices when the selection is set.
 * It starts a download by queuing the remote view model's AddTasks on a pool thread.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows.Media.Imaging;
using Obtano.Wp7.AdvancedExplorer.FileExchangeService;
using Obtano.WP7.NativeAccess.IO;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{
    public class RemoteFileEntryViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The entry holds only its own name, so this path is needed to build its full remote path
        /// for downloading.
        /// </summary>
        readonly string currentPath;
        readonly FileElement remoteFile;
        bool isSelected;

        public string ElementName { get { return remoteFile.Name; } }

        public RemoteFileEntryViewModel(string currentPath, FileElement remoteFile)
        {
            this.currentPath = currentPath;
            this.remoteFile = remoteFile;
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // The notice is raised on every set, even when the value is unchanged.
                isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
		
        public BitmapImage Icon
        {
            get
            {
                // Folders share one icon. Files are looked up by extension; for example, "a.txt"
                // gives ".txt".
                if (!remoteFile.IsFile)
                {
                    return IconStore.IconFolder;
                }
                return IconStore.GetImage(System.IO.Path.GetExtension(remoteFile.Name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public FileElement Element { get { return remoteFile; } }

        public void StartDownloadTo(DirectoryInfo currentDir)
        {
            // Queued on a pool thread because AddTasks lists remote folders synchronously. It goes
            // through App.ViewModel instead of a reference held here.
            ThreadPool.QueueUserWorkItem(s => App.ViewModel.RemoteConnection.AddTasks(currentPath, Element, currentDir));
        }
    }
}
