using System;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Obtano.Wp7.AdvancedExplorer.Resources;
using Obtano.Wp7.AdvancedExplorer.ViewModels;
using Obtano.WP7.NativeAccess.IO;

namespace Obtano.Wp7.AdvancedExplorer
{
    public partial class App : Application
    {
        /// <summary>
        /// Created on first access through ViewModel and shared by every page for the life of the
        /// process.
        /// </summary>
        private static MainViewModel viewModel = null;

        /// <summary>
        /// A static ViewModel used by the views to bind against.
        /// </summary>
        /// <returns>The MainViewModel object.</returns>
        public static MainViewModel ViewModel
        {
            get
            {
                // Delay creation of the view model until necessary
                if (viewModel == null)
                    viewModel = new ViewModels.MainViewModel();

                return viewModel;
            }
        }

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Current.Host.Settings.EnableFrameRateCounter = true;
            }

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            Logger.Instance.WriteLine("Application_Launching, Version: {0}", InfoViewModel.GetCurrentVersionNumber());
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            Logger.Instance.WriteLine("Application_Activated");
            // Only reactivation restores the folder; a fresh launch starts without loading the
            // saved path.
            LoadModel();
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            Logger.Instance.WriteLine("Application_Deactivated");
            // Clears the shared logger after the last write of the session, so any logging after
            // this point goes through whatever Logger.Instance yields once it is null.
            Logger.Instance = null;

            // Saves after the log line, so the current folder is stored before the app is
            // suspended and can be restored by LoadModel on activation.
            SaveModel();
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            Logger.Instance.WriteLine("Application_Closing");
            Logger.Instance = null;
        }

        /// <summary>
        /// Loads the view model
        /// </summary>
        public void LoadModel()
        {
            if (IsolatedStorageSettings.ApplicationSettings.Contains("CurrentDirectory"))
            {
                // Restores the folder saved on deactivation, so a resumed app reopens where the
                // user left it; nothing is restored if no folder was ever saved.
                ViewModel.ExplorerView.CurrentDirectory = new DirectoryInfo((string)IsolatedStorageSettings.ApplicationSettings["CurrentDirectory"]);
            }
        }

        /// <summary>
        /// Saves the view model
        /// </summary>
        public void SaveModel()
        {
            if (IsolatedStorageSettings.ApplicationSettings.Contains("CurrentDirectory"))
            {
                // Indexer assignment is used only when the key already exists, Add only when it
                // does not, so the stored path is always overwritten rather than duplicated.
                IsolatedStorageSettings.ApplicationSettings["CurrentDirectory"] = ViewModel.ExplorerView.CurrentDirectory.FullName;
            }
            else
            {
                IsolatedStorageSettings.ApplicationSettings.Add("CurrentDirectory", ViewModel.ExplorerView.CurrentDirectory.FullName);
            }
        }


        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Shows the full exception text, stack included, so navigation failures are visible
            // without a debugger.
            MessageBox.Show(e.Exception.ToString());
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            var exceptionData = e.ExceptionObject.ToString();
            var errorMessage = string.Format("Unhandled Exception!!! (Data: {0})", exceptionData);
            Logger.Instance.WriteLine(errorMessage);
            // WORKAROUND: For some reason the MessageBox.Show is not working
            var dispatcher = (Current as App).RootFrame.Dispatcher;
            // On the UI thread the message box can be shown directly; on any other thread it must
            // be marshalled to the dispatcher.
            if (dispatcher.CheckAccess())
            {
                var mbResult = MessageBox.Show(errorMessage + "\n Do you want to ignore that error?", "Ignore Exception?", MessageBoxButton.OKCancel);
                if (mbResult == MessageBoxResult.OK)
                {
                    // Choosing OK marks the exception handled, so the app keeps running instead of
                    // being torn down.
                    e.Handled = true;
                }
            }
            else
            {
                bool wait = true;
                // The lambda sets e.Handled from the UI thread, and the flag tells this thread
                // when the user has answered.
                var operation = dispatcher.BeginInvoke(() =>
                {
                    var mbResult = MessageBox.Show(errorMessage + "\n Do you want to ignore that error?", "Ignore Exception?", MessageBoxButton.OKCancel);
                    if (mbResult == MessageBoxResult.OK)
                    {
                        e.Handled = true;
                    }
                    wait = false;
                });
                // Blocks this thread in 500 ms steps until the dialog closes, so e.Handled is
                // decided before the handler returns.
                while (wait)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // The root visual is attached only on the first navigation, which keeps the splash
            // screen up until a page is ready.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
