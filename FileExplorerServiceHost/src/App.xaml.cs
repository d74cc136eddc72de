using System.Windows;
using System.Windows.Markup;

namespace FileExplorerServiceHost
{
    /// <summary>
    /// Provides static access to the main view model. 
    /// Could also be achieved via singleton pattern implemented on MainViewModel.
    /// </summary>
    public partial class App : Application
    {
        #region Static members
       
        /// <summary>
        /// Main view model accessor.
        /// </summary>
        static MainViewModel viewModel = null;
        public static MainViewModel ViewModel
        {
            get
            {
                // The instance is created lazily on first access, with no locking, so the first
                // access should come from the UI thread; the window's Loaded handler is that first
                // access.
                if (viewModel == null)
                    viewModel = new MainViewModel();

                return viewModel;
            }
        }
        #endregion 
    }
}
