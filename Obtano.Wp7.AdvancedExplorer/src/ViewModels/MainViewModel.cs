/*
 * Root view model: it initializes the native Registry, FileSystemAccess and ProvisionXml layers,
 * builds the explorer, registry and remote-connection child view models, and holds the filter and
 * current view they share. IsWorking combines the explorer's listing, the upload queue and the
 * registry view, and child IsListing or IsWorking changes are raised again as IsWorking. LoadData,
 * which needs the root visual, captures the UI dispatcher, loads the children and starts a thread
 * that runs queued upload tasks one at a time. Invoke marshals work from other threads onto that
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Obtano.Wp7.AdvancedExplorer.Uploading;
using Obtano.WP7.NativeAccess.IO;
using Obtano.WP7.NativeAccess.Registry;
using Obtano.WP7.NativeAccess.Provision;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{
    public class MainViewModel : INotifyPropertyChanged
    {
        private string currentFilter;
        private bool isFiltering;
        private ExplorerViewModel explorerView;

        private Dispatcher dispatcher;
        private bool isWorking;
        private ITask currentWork;

        public bool IsWorking { get { return explorerView.IsListing || isWorking || registryView.IsWorking; } }
        /// <summary>
        /// Raises only on a real change; the explorer relists on this event while it is the current
        /// view.
        /// </summary>
        public string CurrentFilter
        {
            get
            {
                return currentFilter;
            }
            set
            {
                if (currentFilter != value)
                {
                    currentFilter = value;
                    NotifyPropertyChanged("CurrentFilter");
                }
            }
        }
        public bool IsFiltering
        {
            get
            {
                return isFiltering;
            }
            // Turning filtering off clears the filter to null, so CurrentFilter is raised before
            // IsFiltering.
            set
            {
                if (isFiltering != value)
                {
                    isFiltering = value;
                    if (!value)
                    {
                        CurrentFilter = null;
                    }
                    NotifyPropertyChanged("IsFiltering");
                }
            }
        }
        public ExplorerViewModel ExplorerView
        {
            get { return explorerView; }
            // Unsubscribing with a new delegate works because delegates for the same method and
            // target compare equal.
            set
            {
                if (explorerView != null)
                {
                    explorerView.PropertyChanged -= new PropertyChangedEventHandler(explorerView_PropertyChanged);
                }
                explorerView = value; 
                explorerView.PropertyChanged += new PropertyChangedEventHandler(explorerView_PropertyChanged);
            
            }
        }

        /// <summary>
        /// Every listing start or end of the explorer is re-raised as IsWorking, which depends on
        /// it.
        /// </summary>
        void explorerView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsListing")
            {
                NotifyPropertyChanged("IsWorking");
            }
        }

        private RegistryViewModel registryView;
        public RegistryViewModel RegistryView
        {
            get { return registryView; }
            set
            {
                if (registryView != null)
                {
                    registryView.PropertyChanged -= new PropertyChangedEventHandler(registryView_PropertyChanged);
                }
                registryView = value;
                registryView.PropertyChanged += new PropertyChangedEventHandler(registryView_PropertyChanged);

            }
        }

        void registryView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsWorking")
            {
                NotifyPropertyChanged("IsWorking");
            }
        }

        /// <summary>
        /// Upload tasks waiting to run; enqueue and dequeue happen under workingSync.
        /// </summary>
        Queue<ITask> workItems = new Queue<ITask>();
        readonly object workingSync = new object();
        /// <summary>
        /// The native layers are initialized before any child view model uses them. The filter
        /// field is set without notification, so SwitchView then finds no change and triggers no
        /// listing. Settings holds what Settings.Current.Copy returns.
        /// </summary>
        public MainViewModel()
        {
            Registry.Initialize();
            FileSystemAccess.Initialize();
            ProvisionXml.Initialize();

            ExplorerView = new ExplorerViewModel(this);
            
            RegistryView = new RegistryViewModel(this);
            currentFilter = "";
            RemoteConnection = new RemoteConnectionViewModel(this);
            this.Settings = Settings.Current.Copy();
            SwitchView(ExplorerView);
        }
        #region RemoteConnectionProperty
        private RemoteConnectionViewModel remoteConnection;
        public RemoteConnectionViewModel RemoteConnection
        {
            get { return remoteConnection; }
            private set { remoteConnection = value; }
        }
        #endregion

        #region IsDataLoadedProperty
        private bool isDataLoaded;
        public bool IsDataLoaded
        {
            get { return isDataLoaded; }
            private set { isDataLoaded = value; }
        }
        #endregion

        /// <summary>
        /// CurrentView is set first so the explorer's filter handler already sees itself as
        /// current; e.g. switching to the explorer while filtering clears the filter to null, then
        /// to "", relisting on each change.
        /// </summary>
        public void SwitchView(object newView)
        {
            CurrentView = newView;
            IsFiltering = false;
            CurrentFilter = "";
        }

        #region CurrentValueEditingProperty
        private RegistryValue currentValueEditing;
        public RegistryValue CurrentValueEditing
        {
            get { return currentValueEditing; }
            set { currentValueEditing = value; }
        }
        #endregion
        

        /// <summary>
        /// The dispatcher is captured before the children load so the explorer's first listing
        /// already posts its rows through Invoke. The upload thread's loop never returns.
        /// </summary>
        public void LoadData()
        {
            if (Application.Current != null && Application.Current.RootVisual != null)
            {
                dispatcher = Application.Current.RootVisual.Dispatcher;
            }
            ExplorerView.LoadData();
            RemoteConnection.LoadData();
            RegistryView.LoadData();
            var uploadThread = new Thread(DoUploadWork);
            uploadThread.Start();
            IsDataLoaded = true;
        }

        /// <summary>
        /// Polls every 200 ms; a new task is taken only when currentWork is null, and currentWork
        /// is cleared by current_Finished, current_Error or a failed Start, so tasks run one after
        /// another.
        /// </summary>
        private void DoUploadWork()
        {
            while (true)
            {
                if (currentWork == null)
                {
                    if (workItems.Count > 0)
                    {
                        lock (workingSync)
                        {
                            currentWork = workItems.Dequeue();
                        }

                        // Attached before Start so a completion or error raised inside Start still
                        // reaches the handlers.
                        currentWork.Finished += new EventHandler<TaskFinishedEventArgs>(current_Finished);
                        currentWork.Error += new EventHandler<TaskErrorEventArgs>(current_Error);

                        try
                        {
                            // Set before Start, so a task that ends during Start leaves it
                            // cleared by its handler.
                            isWorking = true;
                            currentWork.Start();
                            // The dispatcher is used directly here, so LoadData sets it before
                            // this thread starts.
                            dispatcher.BeginInvoke(() => NotifyPropertyChanged("IsWorking"));
                        }
                        catch (ThreadAbortException)
                        {
                            // A thread abort frees the slot and is rethrown, ending the loop.
                            lock (workingSync)
                            {
                                currentWork = null;
                            }
                            throw;
                        }
                        catch (UnauthorizedAccessException e)
                        {
                            // Access and I/O errors on Start drop the task and only write a
                            // console line; the loop goes on with the next task.
                            lock (workingSync)
                            {
                                currentWork = null;
                                isWorking = false;
                            }
                            Console.WriteLine(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.MainViewModel_DoUploadWork_Ignore_Error + e.Message);
                        }
                        catch (System.IO.IOException e)
                        {
                            lock (workingSync)
                            {
                                currentWork = null;
                                isWorking = false;
                            }
                            Console.WriteLine(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.MainViewModel_DoUploadWork_Ignore_Error + e.Message);
                        }
                        catch (Exception e)
                        {
                            lock (workingSync)
                            {
                                currentWork = null;
                                isWorking = false;
                            }
                            // Any other error is rethrown on the UI thread, so it surfaces there
                            // instead of ending the upload thread.
                            dispatcher.BeginInvoke(() => { throw e; });
                        }
                    }
                    else
                    {
                        Thread.Sleep(200);
                    }
                }
                else
                {
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// Called from ExplorerViewModel.AddTasks; an idle upload thread picks the task up within
        /// about 200 ms.
        /// </summary>
        internal void AddTasks(ITask task)
        {
            lock (workingSync)
            {
                workItems.Enqueue(task);
            }
        }
        /// <summary>
        /// Before LoadData finds a dispatcher the action runs inline on the calling thread; after
        /// that it is posted asynchronously, so callers cannot rely on it having run on return.
        /// </summary>
        internal void Invoke(Action action)
        {
            if (dispatcher != null)
            {
                dispatcher.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
        /// <summary>
        /// Clears the slot so the loop can take the next task, then shows the error text in a
        /// message box on the UI thread.
        /// </summary>
        void current_Error(object sender, TaskErrorEventArgs e)
        {
            currentWork = null;
            isWorking = false;
            Invoke(() =>
                    {
                        NotifyPropertyChanged("IsWorking");
                        MessageBox.Show(e.Error.ToString(), "Error", MessageBoxButton.OK);
                    });
        }

        /// <summary>
        /// Frees the slot for the next task and refreshes IsWorking bindings.
        /// </summary>
        void current_Finished(object sender, TaskFinishedEventArgs e)
        {
            isWorking = false;
            currentWork = null;
            Invoke(() => NotifyPropertyChanged("IsWorking"));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region SettingsProp
        private Settings settings;
        public Settings Settings
        {
            get { return settings; }
            private set { settings = value; }
        }
        #endregion

        /// <summary>
        /// Plain field without notification; set by SwitchView and compared by the explorer to
        /// decide whether a filter change relists.
        /// </summary>
        private object currentView;
        public object CurrentView
        {
            get { return currentView; }
            set { currentView = value; }
        }
    }
}
