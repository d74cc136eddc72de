/*
 * Once loaded, the host window binds to the shared view model from App, picks the download and
 * upload directories from saved settings or falls back to folders beside the executing assembly,
 * and then opens the service host. When the window closes, the download directory in use is
 * written back to settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using FileExplorerService;

namespace FileExplorerServiceHost
{
    /// <summary>
    /// The main Host window
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Constructors
        /// <summary>
        /// Main Host window
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Closed += new EventHandler(MainWindow_Closed);
        }
        #endregion Constructors

        #region Events and Handlers

        /// <summary>
        /// Handle Host window closed event.
        /// </summary>
        /// <param name="sender">originating object</param>
        /// <param name="e">event data</param>
        void MainWindow_Closed(object sender, EventArgs e)
        {
            // Saved so the next Window_Loaded uses it instead of the default folder.
            FileExplorerServiceHost.Properties.Settings.Default["DownloadDirectory"] = App.ViewModel.CurrentDownloadDirectory;
            FileExplorerServiceHost.Properties.Settings.Default.Save();

        }

        /// <summary>
        /// Get default download directory and start web service.
        /// </summary>
        /// <param name="sender">Originating object.</param>
        /// <param name="e">Event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // App.ViewModel creates the view model on first access, so the bindings and the calls
            // below all use that one instance.
            this.DataContext = App.ViewModel;
            string downloadDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location), "DowloadRoot");
            string uploadDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location), "UploadRoot");

            // A null or empty setting falls back to the default; for an assembly in folder X, that
            // is X plus "DowloadRoot".
            App.ViewModel.CurrentDownloadDirectory = 
                string.IsNullOrEmpty(FileExplorerServiceHost.Properties.Settings.Default.DownloadDirectory) ? 
                    downloadDir : FileExplorerServiceHost.Properties.Settings.Default.DownloadDirectory;

            App.ViewModel.CurrentUploadDirectory =
                string.IsNullOrEmpty(FileExplorerServiceHost.Properties.Settings.Default.UploadDirectory) ?
                    uploadDir : FileExplorerServiceHost.Properties.Settings.Default.UploadDirectory;

            // Called after both directories are set; a repeat call does nothing because Start
            // checks the open flag.
            App.ViewModel.Start();
        }

        #endregion Events and Handlers
    }
}
