using System.Collections.ObjectModel;
using System.ComponentModel;
using Obtano.Wp7.AdvancedExplorer.Resources;
using Obtano.WP7.NativeAccess.Registry;
using Obtano.WP7.NativeAccess.Helper;
using System.Threading;
using System;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels {
    /// <summary>
    /// Lists the subkeys and values of the current key. With an active filter it searches the
    /// subtree on a thread pool thread instead.
    /// </summary>
    public class RegistryViewModel : INotifyPropertyChanged, IPivotView {
        private readonly MainViewModel mainViewModel;
        private readonly object workingSync = new object();

        public RegistryViewModel(MainViewModel mainViewModel) {
            this.mainViewModel = mainViewModel;
            RegistryEntries = new ObservableCollection<RegistryEntryViewModel>();
            currentRegistryKey = new RegistryKey("");
            currentRegistryKeyName = "/";

            // Filter changes reload the list only while this pivot is the current view.
            mainViewModel.PropertyChanged += new PropertyChangedEventHandler(mainViewModel_PropertyChanged);
        }

        void mainViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "CurrentFilter" && mainViewModel.CurrentView == this) {
                RefreshRegistry();
            }
        }

        #region RegistryEntries
        private ObservableCollection<RegistryEntryViewModel> registryEntries;
        public ObservableCollection<RegistryEntryViewModel> RegistryEntries {
            get {
                return registryEntries;
            }
            private set {
                registryEntries = value;
            }
        }

        #endregion

        #region CurrentRegistryKeyName
        private string currentRegistryKeyName;
        public string CurrentRegistryKeyName {
            get {
                return currentRegistryKeyName;
            }
            private set {
                currentRegistryKeyName = value;
                NotifyPropertyChanged("CurrentRegistryKeyName");
            }
        }

        #endregion

        #region CurrentRegistryKey
        private RegistryKey currentRegistryKey;
        public RegistryKey CurrentRegistryKey {
            get {

                return currentRegistryKey;
            }
            set {
                currentRegistryKey = value;
                // An empty key name is the root, shown as "/".
                CurrentRegistryKeyName = string.IsNullOrEmpty(currentRegistryKey.Name) ? "/" : currentRegistryKey.Name;

                try {
                    // The finally block raises the CurrentRegistryKey notification even when
                    // refreshing throws.
                    RefreshRegistry();
                } finally {
                    NotifyPropertyChanged("CurrentRegistryKey");
                }
            }
        }

        #endregion
        private void RefreshRegistry() {
            if (AccessManager<IRegistryAccess>.IsAvailable == false) {
                RegistryEntries.Clear();
                // The leading backslash makes RegistryEntryViewModel take the text after it, so
                // the message itself is shown as the name.
                RegistryEntries.Add(new RegistryEntryViewModel(new RegistryValue("\\" + AppResources.RegistryNotAvailable)));
                return;
            }
            if (isWorking) {
                // Asks a running search to stop. The search checks this flag after each entry,
                // then releases workingSync, which the lock below waits for.
                stopWorking = true;
            }
            try {
                lock (workingSync) {
                    // Once the lock is held, any running search has already cleared isWorking.
                    // Still set here, it belongs to a queued search that has not started; that
                    // search gives up when it starts (see SearchRegistry).
                    stopWorking = false;
                    isWorking = true;
                    // Posted like the additions of a search, so additions an earlier search
                    // has already posted run before the Clear and do not stay in the new list.
                    mainViewModel.Invoke(() => RegistryEntries.Clear());

                    // The filter is copied into a local so the queued search uses the value from
                    // this refresh.
                    var filter = mainViewModel.CurrentFilter;

                    if (mainViewModel.IsFiltering && !string.IsNullOrEmpty(filter)) {

                        // The search takes workingSync itself, so it starts only after this
                        // method leaves the lock. isWorking stays true until the search ends.
                        ThreadPool.QueueUserWorkItem(state => SearchRegistry(CurrentRegistryKey, filter));

                        return;
                    }
                    try {
                        foreach (var key in CurrentRegistryKey.Keys) {
                            var k = key;
                            mainViewModel.Invoke(() => RegistryEntries.Add(new RegistryEntryViewModel(k)));
                        }

                        foreach (var entry in CurrentRegistryKey.Values) {
                            var value = entry;
                            mainViewModel.Invoke(() => RegistryEntries.Add(new RegistryEntryViewModel(value)));
                        }
                    } finally {
                        isWorking = false;
                    }
                }
            } catch (UnauthorizedAccessException e) {
                // because of readonly or whatever
                Logger.Instance.WriteLine("Ignoring UnauthorizedAccessException: {0}", e);
            } finally {
                // Raised on every path, including the early return after queueing a search.
                NotifyPropertyChanged("IsWorking");
            }
        }

        /// <summary>
        /// Depth-first search. It first adds matching values, then each matching subkey followed by
        /// that subkey's subtree. The match is a case-sensitive substring test. Entries are added
        /// through mainViewModel.Invoke because this runs on a pool thread.
        /// </summary>
        private void SearchRegistryPrivate(RegistryKey registryKey, string filter) {

            try {
                foreach (var entry in registryKey.Values) {
                    if (entry.Name.Contains(filter)) {
                        // Copied so each lambda captures its own entry. In C# 4 the foreach
                        // variable is shared across iterations.
                        var value = entry;
                        mainViewModel.Invoke(() => RegistryEntries.Add(new RegistryEntryViewModel(value)));
                    }
                    if (stopWorking) {
                        isWorking = false;
                        return;
                    }
                }
            } catch (UnauthorizedAccessException e) {
                // An unreadable key is skipped, and the search continues with its subkeys and
                // siblings.
                Logger.Instance.WriteLine("Ignoring UnauthorizedAccessException: {0}", e);
            }

            try {
                foreach (var key in registryKey.Keys) {
                    if (key.Name.Contains(filter)) {
                        var k = key;
                        mainViewModel.Invoke(() => RegistryEntries.Add(new RegistryEntryViewModel(k)));
                    }
                    SearchRegistryPrivate(key, filter);
                    // When a nested call stops, every outer level stops here too, unwinding the
                    // whole recursion.
                    if (stopWorking) {
                        isWorking = false;
                        return;
                    }
                }
            } catch (UnauthorizedAccessException e) {
                Logger.Instance.WriteLine("Ignoring UnauthorizedAccessException: {0}", e);
            }
            
        }
        /// <summary>
        /// Holds workingSync for the whole search, so a new refresh blocks until the search returns
        /// or stops.
        /// </summary>
        private void SearchRegistry(RegistryKey registryKey, string filter) {
            lock (workingSync) {
                // A later refresh has overtaken this search: it listed the key itself, which
                // cleared isWorking, or it queued a search for another filter.
                if (!isWorking || filter != mainViewModel.CurrentFilter) {
                    return;
                }
                try {
                    SearchRegistryPrivate(registryKey, filter);
                } finally {
                    // Uses the property, not the field, so the notification goes through Invoke.
                    IsWorking = false;
                }
            }

        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private bool isWorking;
        private bool stopWorking;
        public bool IsWorking {
            get { return isWorking; }
            set {
                isWorking = value;
                // this will be called from a thread
                mainViewModel.Invoke(() => NotifyPropertyChanged("IsWorking"));
            }
        }

        private void NotifyPropertyChanged(string propertyName) {
            if (null != PropertyChanged) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IPivotView Members

        public void LoadData() {
            RefreshRegistry();
        }

        public string Header {
            get { return "registry"; }
        }

        #endregion
    }
}
