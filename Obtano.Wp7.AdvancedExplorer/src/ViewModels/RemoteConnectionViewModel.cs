/*
 * Lists a remote folder's entries into a bound collection and queues downloads of remote files and
 * folder trees. Setting CurrentPath, Refresh or LoadData queues StartRefreshing on a pool thread.
 * It raises a stop flag for any listing already running, then takes workingSync so listings run
 * one at a time, and adds each entry through mainViewModel.Invoke. AddTasks walks a remote tree
 * depth first and hands one download task per file to mainViewModel. Errors are shown in a message
 * box, also through Invoke.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using Obtano.Wp7.AdvancedExplorer.Uploading;
using Obtano.Wp7.AdvancedExplorer.Resources;
using Obtano.Wp7.AdvancedExplorer.FileExchangeService;
using Obtano.WP7.NativeAccess.IO;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{
    /// <summary>
    /// Backs the "remote" pivot page. Listing runs on a pool thread, and the bound collection is
    /// only changed through mainViewModel.Invoke.
    /// </summary>
    public class RemoteConnectionViewModel : IPivotView
    {
        readonly MainViewModel mainViewModel;
        string currentPath;

        public string Header { get { return "remote"; } }

        public string CurrentPath
        {
            get
            {
                return currentPath;
            }
            set
            {
                if (currentPath != value)
                {
                    currentPath = value;
                    // Each change queues its own listing, which stops the one already running
                    // before it begins.
                    ThreadPool.QueueUserWorkItem(StartRefreshing);
                    NotifyPropertyChanged("CurrentPath");
                }
            }
        }

        ObservableCollection<RemoteFileEntryViewModel> fileEntries;
        bool isListing = false;
        /// <summary>
        /// A second StartRefreshing blocks on this lock until the running listing leaves it.
        /// </summary>
        readonly object workingSync = new object();

        public ObservableCollection<RemoteFileEntryViewModel> FileEntries
        {
            get { return fileEntries; }
            private set { fileEntries = value; }
        }

        public RemoteConnectionViewModel(MainViewModel mainViewModel)
        {
            FileEntries = new ObservableCollection<RemoteFileEntryViewModel>();
            this.mainViewModel = mainViewModel;
            // The field is set directly, so no listing is queued here; LoadData starts the first
            // one.
            currentPath = "";
        }

        /// <summary>
        /// Read without the lock; changes are announced through Invoke when a listing starts and
        /// when it ends.
        /// </summary>
        public bool IsListing { get { return isListing; } }

        public void LoadData()
        {
            Refresh();
        }

        public void Refresh()
        {
            ThreadPool.QueueUserWorkItem(StartRefreshing);
        }

        bool stopListing = false;

        void StartRefreshing(object state)
        {
            // This check sits outside the lock, so a new request can flag the listing that
            // currently holds the lock.
            if (isListing)
            {
                // Asks the running listing to stop before its next entry.
                stopListing = true;
            }
            lock (workingSync)
            {
                if (isListing)
                {
                    // isListing is cleared on every way out of the locked block, through the stop
                    // branch or the finally, so it is false here unless that rule is broken.
                    throw new InvalidOperationException ("Should not happen!");
                }
                isListing = true;
                // Reset only once the previous listing has stopped, so this one runs in full.
                stopListing = false;
                // The path is read once, so the entries are tagged with the folder they come from.
                var path = CurrentPath;
                // Clearing goes through Invoke like every other change to the bound collection.
                mainViewModel.Invoke(() => { NotifyPropertyChanged("IsListing");  FileEntries.Clear();});
                try
                {
                    foreach (var e in ServiceConnection.EnumerateEntries(path))
                    {
                        // Checked once per entry, so a stop only takes effect between two entries.
                        if (stopListing)
                        {
                            isListing = false;
                            // The finally still runs, but returning skips the IsListing notice
                            // after the lock. The listing that asked for the stop raises its own.
                            return;
                        }
                        // Declared inside the loop, so each queued lambda adds its own entry.
                        var remoteView = new RemoteFileEntryViewModel(path, e);
                        mainViewModel.Invoke(() => FileEntries.Add(remoteView));
                    }
                }
                catch (System.ServiceModel.EndpointNotFoundException)
                {
                    // An unreachable service replaces the list with a single placeholder entry
                    // whose name is the resource message, and no dialog is shown.
                    mainViewModel.Invoke(() =>
                        {
                            FileEntries.Clear();
                            FileEntries.Add(new RemoteFileEntryViewModel("", 
                                new FileElement() { IsFile = true, Name = AppResources.RemoteEndpointNotFound }));
                        });
                }
                catch (Exception e)
                {
                    // Entries added before the failure stay in the list, and the full exception
                    // text is shown.
                    mainViewModel.Invoke(() => MessageBox.Show(string.Format("{0}{1}", AppResources.Error2, e), AppResources.Error, MessageBoxButton.OK));
                }
                finally
                {
                    isListing = false;
                }
            }
            // Announced after the lock is released, so the next waiting listing can already start.
            mainViewModel.Invoke(() => { NotifyPropertyChanged("IsListing");});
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


        /// <summary>
        /// Downloads the specified element and all of it's childs
        /// </summary>
        public void AddTasks(string currentPath, FileElement element, DirectoryInfo targetDir)
        {
            // The name becomes part of both the remote and the local path, so it is checked before
            // either is built.
            if (!IsPlainEntryName(element.Name))
            {
                return;
            }
            // For example, currentPath "Docs" with name "a.txt" gives "Docs\a.txt".
            string myPath = currentPath + "\\" + element.Name;
            try
            {
                if (element.IsFile)
                {
                    // The local folder is created only when a file in it is reached, so an empty
                    // remote folder produces no local folder.
                    targetDir.Create();
                    // The open call is passed as a lambda, so the local file is only opened when
                    // the task calls it.
                    mainViewModel.AddTasks(Uploading.ServiceConnection.DownloadTask(() => File.Open(targetDir.FullName + "\\" + element.Name,
                                                                                System.IO.FileMode.Create, System.IO.FileAccess.Write), myPath));
                    return;
                }
                // Listing happens synchronously within this call, so the recursion goes as deep as
                // the remote tree.
                foreach (var e in Uploading.ServiceConnection.EnumerateEntries(myPath))
                {
                    // The child target folder mirrors myPath, one level under targetDir.
                    AddTasks(myPath, e, new DirectoryInfo(targetDir.FullName + "\\" + element.Name));
                }
            }
            catch (Exception e)
            {
                // If a folder cannot be listed, the rest of that folder is skipped. If a file's
                // local folder cannot be created (outside the store), that file is skipped. The
                // entries after it still get queued.
                mainViewModel.Invoke(() => MessageBox.Show(string.Format("{0}{1}", AppResources.Error2, e), AppResources.Error, MessageBoxButton.OK));
            }
        }

        private static bool IsPlainEntryName(string name)
        {
            // For example, ".." trims to an empty string and "a/b" contains a separator, so both
            // are rejected. "notes.txt" passes.
            return !string.IsNullOrEmpty(name)
                && name.Trim('.', ' ').Length != 0
                && name.IndexOfAny(new[] { '\\', '/', ':' }) < 0;
        }
    }
}
