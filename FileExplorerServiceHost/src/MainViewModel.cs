using System;
using System.ComponentModel;
using System.Linq;
using FileExplorerService;
using System.ServiceModel;
using System.Windows;

namespace FileExplorerServiceHost
{
    /// <summary>
    /// Main view model. This allows the view to receive event notifications from the model.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged, IDisposable
    {

        #region Private Fields
        private ServiceHost _serviceHost;
        private FileExchangeService _fileService;
        private bool _isOpen = false;
        private string status;

        #endregion Private Fields

        #region Public Properties
        public string CurrentDownloadDirectory
        {
            get
            {
                return _fileService.CurrentDownloadDirectory;
            }
            set
            {
                _fileService.CurrentDownloadDirectory = value;
            }
        }
        public string CurrentUploadDirectory
        {
            get
            {
                return _fileService.CurrentUploadDirectory;
            }
            set
            {
                _fileService.CurrentUploadDirectory = value;
            }
        }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Create main window view model.
        /// </summary>
        public MainViewModel()
        {
            _fileService = new FileExplorerService.FileExchangeService();
            // The host is built around this one service instance, so every caller shares the same
            // object and its folder settings.
            _serviceHost = new ServiceHost(_fileService);
            Status = "OK";
            // Handlers are attached once here, and the instance is created only once through
            // App.ViewModel, so each event updates the status only once.
            _fileService.StartEvent += new EventHandler<StartedEventArgs>(_fileService_StartEvent);
            _fileService.EndEvent += new EventHandler<EventArgs>(_fileService_EndEvent);
            _fileService.ErrorEvent += new Action<Exception>(_fileService_ErrorEvent);
            _serviceHost.Faulted += new EventHandler(_serviceHost_Faulted);
        }

        #endregion Constructors

        #region Event Handlers
        /// <summary>
        /// Handle service error [Exception] event.
        /// </summary>
        /// <param name="obj">The Exception.</param>
        void _fileService_ErrorEvent(Exception obj)
        {
            // Queued to the dispatcher like the other handlers, so the box does not block the
            // service thread that raised the error.
            App.Current.Dispatcher.BeginInvoke(new Action(() => MessageBox.Show("Exception: " + obj)));
        }

        /// <summary>
        /// Handle service faulted event.
        /// </summary>
        /// <param name="sender">The originating object.</param>
        /// <param name="e">Event data.</param>
        void _serviceHost_Faulted(object sender, EventArgs e)
        {
            // Faulted can be raised off the UI thread, so the change to the bound Status is queued
            // to the dispatcher.
            App.Current.Dispatcher.BeginInvoke(new Action(() => { Status = "Error!"; }));
        }

        /// <summary>
        /// Handle service send or receive end event.
        /// </summary>
        /// <param name="sender">The originating object.</param>
        /// <param name="e">Event data.</param>
        void _fileService_EndEvent(object sender, EventArgs e)
        {
            App.Current.Dispatcher.BeginInvoke(new Action(() => { Status = "OK"; }));
        }

        /// <summary>
        /// Handle service send or receive start event.
        /// </summary>
        /// <param name="sender">originating object</param>
        /// <param name="e">event data</param>
        void _fileService_StartEvent(object sender, StartedEventArgs e)
        {
            // The event arguments are captured by the lambda and read later on the UI thread; Read
            // true means a file is being sent out.
            App.Current.Dispatcher.BeginInvoke(new Action(() => 
                {
                    if (e.Read) Status = "Start Sending: " + e.Path;
                    else Status = "Start Receiving: " + e.Path;
                }));
        }

        #endregion Event Handlers

        #region Public Methods
        /// <summary>
        /// Start service host.
        /// </summary>
        public void Start()
        {
            // Guards against opening twice, because a ServiceHost that is already open cannot be
            // opened again.
            if(!_isOpen){
                _serviceHost.Open();
                _isOpen = true;
            }
        }

        #endregion 

        #region PresentationModel members

        /// <summary>
        /// Service status property.
        /// </summary>
        public string Status
        {
            get { return status; }

            set
            {
                status = value;
                NotifyPropertyChanged("Status");
            }
        }

        /// <summary>
        /// For IDisposable pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// IDisposable implementation.
        /// </summary>
        /// <param name="disposing">disposing flag.</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
            }
        }

        /// <summary>
        /// Stop service host.
        /// </summary>
        public void Stop()
        {
            // Closing only when open makes repeated Stop or Dispose calls harmless.
            if (_isOpen)
            {
                // The flag is cleared only after Close returns; if Close throws, the host still
                // counts as open.
                _serviceHost.Close();
                _isOpen = false;
            }
        }

        /// <summary>
        /// Contained in an event that fires when a property in this class changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call this method to notify the consumer that a property has changed.
        /// </summary>
        public void NotifyPropertyChanged(string property)
        {
            // The handler is checked for null so that raising the event with no subscribers, such
            // as before the binding attaches, does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion PresentationModel members
    }
}
