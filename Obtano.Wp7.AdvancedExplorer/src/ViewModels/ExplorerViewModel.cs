/*
 * Lists the entries of the current directory into an observable collection for the explorer pivot,
 * and queues uploads for files or whole folder trees. When file-system access is available,
 * RefreshEntries clears the collection and queues RefreshEntriesPrivate on the thread pool;
 * LoadData, a new CurrentDirectory and a filter change while this is the current view all call it.
 * The worker enumerates the directory under workingSync and posts each row to the UI through
 * MainViewModel.Invoke, where the row is inserted in sorted place. The isListing and stopListing
 * flags are shared by the UI thread and the worker.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using Obtano.WP7.NativeAccess.IO;
using System.IO.IsolatedStorage;

using FileInfo = Obtano.WP7.NativeAccess.IO.FileInfo;
using Obtano.Wp7.AdvancedExplorer.Uploading;
using System.Windows.Threading;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{
    public class ExplorerViewModel : INotifyPropertyChanged, IPivotView
    {
        public string Header { get { return "explorer"; } }
        private readonly MainViewModel mainViewModel;
        private ObservableCollection<FileEntryViewModel> fileEntries;
        private Obtano.WP7.NativeAccess.IO.DirectoryInfo currentDirectory;
        private string fullName;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// True from the moment a refresh queues a worker until that worker's finally block; while
        /// true, another refresh only asks the worker to stop.
        /// </summary>
        private bool isListing;
        /// <summary>
        /// Stays null until LoadData or a refresh finds the root visual; until then the collection
        /// is cleared synchronously.
        /// </summary>
        private Dispatcher dispatcher;

        public ObservableCollection<FileEntryViewModel> FileEntries
        {
            get { return fileEntries; }
            private set { fileEntries = value; }
        }

        public string CurrentDirectoryFullName
        {
            get { return fullName; }
            private set { fullName = value; NotifyPropertyChanged("CurrentDirectoryFullName"); }
        }
        /// <summary>
        /// Starts at the directory with an empty path; nothing is listed until LoadData or a
        /// refresh.
        /// </summary>
        public ExplorerViewModel(MainViewModel mainViewModel)
        {
            this.mainViewModel = mainViewModel;
            this.currentDirectory = new DirectoryInfo("");
            this.fullName = string.IsNullOrEmpty(currentDirectory.FullName) ? "\\" : currentDirectory.FullName;
            FileEntries = new ObservableCollection<FileEntryViewModel>();
            mainViewModel.PropertyChanged += new PropertyChangedEventHandler(mainViewModel_PropertyChanged);
        }

        /// <summary>
        /// SwitchView sets CurrentView before resetting the filter, so switching to the explorer
        /// with an active filter relists it here.
        /// </summary>
        void mainViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentFilter" && mainViewModel.CurrentView == this)
            {
                RefreshEntries();
            }
        }

        public Obtano.WP7.NativeAccess.IO.DirectoryInfo CurrentDirectory
        {
            get { return currentDirectory; }
            set
            {
                currentDirectory = value;
                CurrentDirectoryFullName = string.IsNullOrEmpty(currentDirectory.FullName) ? "\\" : currentDirectory.FullName;
                RefreshEntries();
                NotifyPropertyChanged("CurrentDirectory");
            }
        }
        public bool IsListing
        {
            get { return isListing; }
        }

        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Clears TEMPFILES first through the native Directory.Delete, and on an access or I/O
        /// error through a manual isolated-storage walk; only if both fail is the first error's
        /// message shown.
        /// </summary>
        public void LoadData()
        {
            // Delete temporary Files... can lead to exceptions when file was not yet freed
            var fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (fileStorage.DirectoryExists("TEMPFILES"))
            {
                try
                {
                    Directory.Delete(PathInfo.ToGeneral("TEMPFILES"), true);
                }
                catch (UnauthorizedAccessException e)
                {
                    try
                    {
                        DeleteIsolatedDirectory(fileStorage, "TEMPFILES");
                    }
                    catch (IsolatedStorageException)
                    {
                        MessageBox.Show(string.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ErrorCannotDeleteTempDir, e.Message));
                    }
                }
                catch (System.IO.IOException e)
                {
                    try
                    {
                        DeleteIsolatedDirectory(fileStorage, "TEMPFILES");
                    }
                    catch (IsolatedStorageException)
                    {
                        MessageBox.Show(string.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ErrorCannotDeleteTempDir, e.Message));
                    }
                }
            }
            // MainViewModel.LoadData sets its own dispatcher before calling here, so the worker's
            // posts are already marshalled; this one is used for clearing the collection.
            if (Application.Current != null && Application.Current.RootVisual != null)
            {
                dispatcher = Application.Current.RootVisual.Dispatcher;
            }
            RefreshEntries();
        }

        /// <summary>
        /// Example: a refresh while a worker lists sets stopListing, waits on workingSync until
        /// that worker breaks and clears isListing, then clears the rows and queues a fresh worker.
        /// </summary>
        public void RefreshEntries()
        {
            // Refresh should only apply when there is filesystem Access.
            if (!Obtano.WP7.NativeAccess.Helper.AccessManager<IFileSystemAccess>.IsAvailable)
            {
                FileEntries.Clear();
                // A single row carrying the error text replaces the list and no worker is queued.
                FileEntries.Add(new FileEntryViewModel() { ElementName = Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ErrorNoFileSystemAccess });
                isListing = true;
            }
            else
            {
                if (isListing)
                {
                    // Asks the running worker to break after its current entry, so the lock below
                    // is released soon.
                    stopListing = true;
                }
                lock (workingSync)
                {
                    // The worker clears isListing in its finally block before releasing the lock.
                    // Still set here, it belongs to a queued worker that has not taken the lock
                    // yet; that worker reads the folder and filter when it runs and lists them.
                    if (isListing)
                    {
                        stopListing = false;
                        return;
                    }
                    isListing = true;

                    if (Application.Current != null && Application.Current.RootVisual != null)
                    {
                        dispatcher = Application.Current.RootVisual.Dispatcher;
                    }

                    if (dispatcher != null)
                    {
                        // Posting the clear queues it behind any rows the stopped worker already
                        // posted, so those are removed as well.
                        dispatcher.BeginInvoke(() => FileEntries.Clear());
                    }
                    else
                    {
                        FileEntries.Clear();
                    }
                    // Reset before queueing so the new worker is not stopped by the request made
                    // above.
                    stopListing = false;
                    ThreadPool.QueueUserWorkItem(RefreshEntriesPrivate, dispatcher);
                }
                // MainViewModel turns this into an IsWorking change.
                NotifyPropertyChanged("IsListing");
            }
        }

        bool stopListing = false;
        /// <summary>
        /// Held by a worker for its whole enumeration, so at most one listing runs at a time.
        /// </summary>
        readonly object workingSync = new object();
        /// <summary>
        /// A write that changes the main view model's filter raises CurrentFilter there, which
        /// relists here while this is the current view.
        /// </summary>
        public string CurrentFilter
        {
            get
            {
                return mainViewModel.CurrentFilter;
            }
            set
            {
                mainViewModel.CurrentFilter = value;
            }
        }
        /// <summary>
        /// Runs on the thread pool and reads the filter when it starts, not when queued. Any
        /// exception is logged and ends the listing with the rows posted so far; isListing is
        /// cleared inside the lock, so a waiting RefreshEntries sees it false.
        /// </summary>
        private void RefreshEntriesPrivate(object state)
        {
            try
            {
                lock (workingSync)
                {
                    try
                    {
                        foreach (var entry in currentDirectory.FilterEntries(CurrentFilter))
                        {
                            var model = new FileEntryViewModel(entry);
                            mainViewModel.Invoke(() =>
                            {
                                FileEntries.Add(model);
                                // Directories first, then by ElementName; e.g. directory "zip"
                                // before file "a.txt", file "a.txt" before file "b.txt".
                                FileEntries.SortOne((x, y) =>
                                {
                                    var xIsDirectory = x.Element is DirectoryInfo;
                                    var yIsDirectory = y.Element is DirectoryInfo;
                                    if (xIsDirectory && !yIsDirectory)
                                    {
                                        return -1;
                                    }
                                    if (!xIsDirectory && yIsDirectory)
                                    {
                                        return 1;
                                    }
                                    return x.ElementName.CompareTo(y.ElementName);
                                });
                            });
                            if (stopListing)
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.WriteLine("Ignoring Exception in RefreshEntriesPrivate: {0}", e);
                    }
                    finally
                    {
                        isListing = false;
                    }
                }
            }
            finally
            {
                // Posted even when listing failed, so IsWorking bindings update once it ends.
                mainViewModel.Invoke(() =>
                NotifyPropertyChanged("IsListing")
                );
            }
        }
        /// <summary>
        /// Queues one upload task per existing file, descending into every subfolder through
        /// dir.Entries; a file whose existence cannot be queried is skipped with a log line.
        /// </summary>
        internal void AddTasks(FileSystemEntry entry)
        {
            var file = entry as FileInfo;
            if (file != null)
            {
                bool exists;
                try
                {
                    exists = file.Exists;
                }
                catch (UnauthorizedAccessException e)
                {
                    Logger.Instance.WriteLine("Ignoring Task due Access Restriction: " + e);
                    return;
                }
                if (exists)
                {
                    // The file is opened only when the task invokes this delegate, not here.
                    ITask task = ServiceConnection.UploadTask(() => file.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read), file.FullName);
                    mainViewModel.AddTasks(task);
                }
            }
            var dir = entry as DirectoryInfo;
            if (dir != null)
            {
                foreach (var el in dir.Entries)
                {
                    AddTasks(el);
                }
            }
        }

        /// <summary>
        /// Deletes depth-first because IsolatedStorageFile.DeleteDirectory needs an empty
        /// directory; e.g. TEMPFILES\a\x.tmp is deleted, then TEMPFILES\a, then the files of
        /// TEMPFILES, then TEMPFILES itself.
        /// </summary>
        private void DeleteIsolatedDirectory(IsolatedStorageFile storage, string path)
        {
            foreach (var dir in storage.GetDirectoryNames(path + "\\*"))
            {
                DeleteIsolatedDirectory(storage, path + "\\" + dir);
            }
            foreach (var file in storage.GetFileNames(path + "\\*"))
            {
                storage.DeleteFile(path + "\\" + file);
            }
            storage.DeleteDirectory(path);
        }

    }
}
