/*
 * Handles the main pivot page by routing gestures and application-bar clicks to the explorer,
 * registry, settings and remote-connection views held in App.ViewModel. Each pivot item's view
 * model names the application bar to show, and all four bars are translated once when the page
 * first loads. Copy, cut and save-remote fill one page-level clipboard from the entries selected
 * at that moment, and paste later applies it to whatever directory is current. In every list a tap
 * toggles selection and a double tap descends into a folder or key; files open directly, and
 * registry values are edited on a separate page that receives the value through
 * App.ViewModel.CurrentValueEditing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Obtano.WP7.NativeAccess.IO;
using Obtano.WP7.NativeAccess.Registry;
using System.IO;
using DirectoryInfo = Obtano.WP7.NativeAccess.IO.DirectoryInfo;
using FileInfo = Obtano.WP7.NativeAccess.IO.FileInfo;
using Obtano.Wp7.AdvancedExplorer.ViewModels;
using System.Linq;
using Microsoft.Phone.Shell;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


namespace Obtano.Wp7.AdvancedExplorer
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Null until copy, cut or save-remote runs; each of those replaces the previous contents,
        /// and paste leaves the field set, so the same contents can be pasted more than once.
        /// </summary>
        Clipboard clipboard;
        /// <summary>
        /// One instance serves the file, registry and remote tap handlers alike, so it sees taps
        /// from all three lists.
        /// </summary>
        private DoubleTabFix fix = new DoubleTabFix();
        /// <summary>
        /// Kept per page instance so the application bars are translated only on the first Loaded,
        /// even though Loaded can be raised again.
        /// </summary>
        private bool translated = false;
        // Konstruktor

        public MainPage()
        {
            InitializeComponent();
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The data context is assigned on every load, but the data is fetched only while
            // App.ViewModel reports it is not loaded yet.
            DataContext = App.ViewModel;
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
            if (!translated)
            {
                // The four resource keys here must match the names built in
                // pivotElement_SelectionChanged from each view's Header, or a switched-to bar
                // would stay untranslated.
                AppMenuTranslatior.TranslateAppMenu((IApplicationBar)Resources["explorerApplicationBar"], Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ResourceManager);
                AppMenuTranslatior.TranslateAppMenu((IApplicationBar)Resources["registryApplicationBar"], Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ResourceManager);
                AppMenuTranslatior.TranslateAppMenu((IApplicationBar)Resources["settingsApplicationBar"], Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ResourceManager);
                AppMenuTranslatior.TranslateAppMenu((IApplicationBar)Resources["remoteApplicationBar"], Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ResourceManager);
                translated = true;
            }
        }

        /// <summary>
        /// Gives a 50 ms buzz as the only feedback that copy, cut or save-remote has filled the
        /// clipboard.
        /// </summary>
        private void Vibrate()
        {
            Microsoft.Devices.VibrateController.Default.Start(TimeSpan.FromMilliseconds(50));
        }
        /// <summary>
        /// Every pivot item with a data context must hold an IPivotView, or the cast throws. The
        /// bar key is the Header plus "ApplicationBar"; for example, a Header of "registry" selects
        /// "registryApplicationBar". Items without a data context change neither the bar nor the
        /// active view.
        /// </summary>
        private void pivotElement_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var pivot = sender as Pivot;
            var selected = pivot.SelectedItem as PivotItem;
            var dataContext = selected.DataContext;
            if (dataContext != null)
            {
                var vm = (IPivotView)dataContext; 
                var barName = vm.Header + "ApplicationBar";
                ApplicationBar = (IApplicationBar)Resources[barName];
                App.ViewModel.SwitchView(dataContext);
            }
        }

        /// <summary>
        /// Asks only when the ExitQuestion setting is on; Cancel sets e.Cancel to keep the page,
        /// while OK lets the back navigation go ahead.
        /// </summary>
        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Settings.Current.ExitQuestion)
            {
                if (MessageBox.Show(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.MainpageExitQuestion, Obtano.Wp7.AdvancedExplorer.Resources.AppResources.MainpageExitQuestionTitle, MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        private void Input_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // Moves focus to the page itself, taking it from the input box that raised the
                // Enter key.
                Focus();
            }
        }

        /// <summary>
        /// Nothing is created on disk here. A placeholder for a folder named after the localized
        /// default is put at the top of the list in edit mode; for example, "\My Documents" becomes
        /// "\My Documents" joined with that name. Because that folder does not exist yet,
        /// FileUpdateFileNameClick later creates it instead of moving it once the name is
        /// confirmed.
        /// </summary>
        private void CreateFolderClick(object sender, System.EventArgs e)
        {
            var newDir = System.IO.Path.Combine(App.ViewModel.ExplorerView.CurrentDirectory.FullName, Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ExplorerNewFolder);
            var dir = new DirectoryInfo(newDir);
            var model = new FileEntryViewModel(dir);
            model.EditMode = true;
            App.ViewModel.ExplorerView.FileEntries.Insert(0, model);
        }

        private void ParentFolderClick(object sender, System.EventArgs e)
        {
            GoToParentFolder();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var gesture = GestureService.GetGestureListener(element);
            // Loaded comes again each time the page is shown, so the handlers are removed before
            // they are added, and each gesture runs them once.
            gesture.Tap -= fileElement_Tap;
            gesture.Tap += fileElement_Tap;
            gesture.DoubleTap -= fileElement_DoubleTap;
            gesture.DoubleTap += fileElement_DoubleTap;
        }

        /// <summary>
        /// A directory becomes the current directory and a file is opened through
        /// ExtensionInformation. If opening fails, the message shows the file name and the
        /// exception text. Entries that are neither type are ignored.
        /// </summary>
        private void fileElement_DoubleTap(object sender, GestureEventArgs e)
        {
            var element = sender as FrameworkElement;
            var model = element.DataContext as FileEntryViewModel;
            var dir = model.Element as DirectoryInfo;
            if (dir != null)
            {
                App.ViewModel.ExplorerView.CurrentDirectory = dir;
            }
            else
            {
                var file = model.Element as FileInfo;
                if (file != null)
                {
                    try
                    {
                        ExtensionInformation.OpenFile(file);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.CanNotOpenFile, file.Name) + " " + ex.Message);
                    }
                }
            }
        }

        private void fileElement_Tap(object sender, GestureEventArgs e)
        {
            // When the fix object says to ignore this tap, the selection is left untouched.
            if (fix.ShouldIgnoreTab(sender, e))
            {
                return;
            }
            var element = sender as FrameworkElement;
            var model = element.DataContext as FileEntryViewModel;
            model.IsSelected = !model.IsSelected;
        }

        /// <summary>
        /// At the root, Parent is null and the current directory stays as it is.
        /// </summary>
        private void GoToParentFolder()
        {
            var dir = App.ViewModel.ExplorerView.CurrentDirectory;
            var parent = dir.Parent;
            if (parent != null)
            {
                App.ViewModel.ExplorerView.CurrentDirectory = parent;
            }
        }
        private void RefreshClick(object sender, System.EventArgs e)
        {
            App.ViewModel.ExplorerView.RefreshEntries();
        }

        /// <summary>
        /// The selected sequence is a lazy query that is evaluated again by Any, ElementAtOrDefault
        /// and First. A non-null element at index 1 means at least two entries are selected.
        /// Exactly one selected entry that holds a FileInfo reaches View; a directory is rejected
        /// with a message.
        /// </summary>
        private void EditClick(object sender, System.EventArgs e)
        {
            var selected = App.ViewModel.ExplorerView.FileEntries.Where((model) => model.IsSelected);
            if (!selected.Any())
            {
                MessageBox.Show(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.SelectAnItemFirst);
                return;
            }
            if (selected.ElementAtOrDefault(1) != null)
            {
                MessageBox.Show(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.SelectOnlyOneItem);
                return;
            }
            var file = selected.First();
            var finfo = file.Element as FileInfo;
            if (finfo == null)
            {
                MessageBox.Show(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.SelectAFile);
                return;
            }
            finfo.View();
        }


        private void FileCopySelectedClick(object sender, System.EventArgs e)
        {
            Vibrate();
            // ToArray fixes the selection at this moment, so selecting other entries later does
            // not change what will be pasted. The false flag is what paste reads back as Cut,
            // which makes it copy.
            clipboard = new Clipboard(App.ViewModel.ExplorerView.FileEntries.Where((model) => model.IsSelected).ToArray(), false);
        }

        /// <summary>
        /// Each local entry is moved if it was cut and copied otherwise into the current directory.
        /// After success, the same view model object is appended to FileEntries. A failure shows
        /// the exception and the loop goes on with the next entry. Remote entries only start a
        /// download into the directory.
        /// </summary>
        private void FilePasteSelected(object sender, System.EventArgs e)
        {
            if (clipboard == null)
                return;
            var dir = App.ViewModel.ExplorerView.CurrentDirectory;
            if (clipboard.Files != null)
            {
                foreach (var file in clipboard.Files)
                {
                    try
                    {
                        if (clipboard.Cut)
                        {
                            file.Element.Move(dir, null, true);
                        }
                        else
                        {
                            file.Element.CopyTo(dir, null, false);
                        }
                        App.ViewModel.ExplorerView.FileEntries.Add(file);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.UnableToMoveOrCopyFile, ex));
                    }
                }
            }
            if (clipboard.RemoteFiles != null)
            {
                foreach (var file in clipboard.RemoteFiles)
                {
                    try
                    {
                        file.StartDownloadTo(dir);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.UnableToMoveOrCopyFile, ex));
                    }
                }
            }
        }

        private void FileDeleteSelectedClick(object sender, System.EventArgs e)
        {
            // Cancel stops the operation before any entry is touched.
            if (MessageBox.Show(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.DeleteSelectedFiles, Obtano.Wp7.AdvancedExplorer.Resources.AppResources.DeleteSelectedFilesTitle, MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
            {
                return;
            }

            // List entries are collected here and removed only after the loop, because removing
            // them from FileEntries while the lazy Where query is still running over it would
            // change the collection under that enumeration.
            var deleteList = new System.Collections.Generic.List<FileEntryViewModel>();
            var selected = App.ViewModel.ExplorerView.FileEntries.Where((model) => model.IsSelected);
            foreach (FileEntryViewModel file in selected)
            {
                bool deleteFailed = false;
                var dir = file.Element as DirectoryInfo;
                if (dir != null)
                {
                    try
                    {
                        // The true argument asks for recursive deletion, so a folder with contents
                        // can be deleted too.
                        dir.Delete(true);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(String.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ErrorDeleteDirectory, exc.Message), Obtano.Wp7.AdvancedExplorer.Resources.AppResources.Error, MessageBoxButton.OK);
                        deleteFailed = true;
                    }
                }
                else
                {
                    try
                    {
                        file.Element.Delete();
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(String.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ErrorDeleteFile, exc.Message), Obtano.Wp7.AdvancedExplorer.Resources.AppResources.Error, MessageBoxButton.OK);
                        deleteFailed = true;
                    }
                }
                // Remove file from list
                if (!deleteFailed)
                    deleteList.Add(file);
            }
            foreach (var file in deleteList)
            {
                App.ViewModel.ExplorerView.FileEntries.Remove(file);
            }

        }

        /// <summary>
        /// Works like FileCopySelectedClick, but the true flag makes the later paste move the
        /// entries instead of copying them.
        /// </summary>
        private void FileCutSelected(object sender, System.EventArgs e)
        {
            Vibrate();
            clipboard = new Clipboard(App.ViewModel.ExplorerView.FileEntries.Where((model) => model.IsSelected).ToArray(), true);
        }

        /// <summary>
        /// Only turns on edit mode for every selected entry; the rename itself happens when
        /// FileUpdateFileNameClick confirms the new name.
        /// </summary>
        private void FileRenameClick(object sender, System.EventArgs e)
        {
            var selected = App.ViewModel.ExplorerView.FileEntries.Where((model) => model.IsSelected);
            foreach (var file in selected)
            {
                file.EditMode = true;
            }
        }

        /// <summary>
        /// The button's DataContext is the TextBox, and the TextBox's DataContext is the entry.
        /// Edit mode ends first, so the entry leaves edit mode even if the rename fails. A
        /// directory that does not exist is treated as a placeholder from CreateFolderClick and is
        /// created. Any other entry is moved within the current directory under the typed name; for
        /// example, "a.txt" typed as "b.txt" calls Move(current, "b.txt", false).
        /// </summary>
        private void FileUpdateFileNameClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var button = sender as Button;
            var textbox = button.DataContext as TextBox;
            var changedElement = textbox.DataContext as FileEntryViewModel;

            changedElement.EditMode = false;
            var dir = changedElement.Element as DirectoryInfo;
            FileSystemEntry newElement;
            try
            {
                bool movedFile;
                try
                {
                    // This may throw an exception!
                    movedFile = dir != null && !dir.Exists;
                }
                catch (Exception)
                {
                    // If the existence check itself fails, the entry is dropped from the list
                    // before rethrowing, so the outer catch reports the error and no half-edited
                    // row stays behind.
                    var idxFailed = App.ViewModel.ExplorerView.FileEntries.IndexOf(changedElement);
                    App.ViewModel.ExplorerView.FileEntries.RemoveAt(idxFailed);
                    throw;
                }
                if (movedFile)
                {
                    // Folder got selected
                    if (string.IsNullOrEmpty(textbox.Text))
                    {
                        // Don't move but delete it
                        var idxCurr = App.ViewModel.ExplorerView.FileEntries.IndexOf(changedElement);
                        App.ViewModel.ExplorerView.FileEntries.RemoveAt(idxCurr);
                        return;
                    }
                    var newDir = Path.Combine(App.ViewModel.ExplorerView.CurrentDirectory.FullName, textbox.Text);

                    Obtano.WP7.NativeAccess.IO.Directory.Create(newDir);
                    newElement = new DirectoryInfo(newDir);
                    // Don't move, because not existing and create instead!
                }
                else
                {
                    // An unchanged name returns before any file-system call.
                    if (changedElement.ElementName == textbox.Text) // Don't do anything
                        return;
                    // Move instead of create
                    newElement = changedElement.Element.Move(App.ViewModel.ExplorerView.CurrentDirectory, textbox.Text, false);
                }
                // The old view model is replaced at the same index with one that wraps the
                // returned element, which keeps the row in its place in the list.
                var idx = App.ViewModel.ExplorerView.FileEntries.IndexOf(changedElement);
                App.ViewModel.ExplorerView.FileEntries.RemoveAt(idx);
                App.ViewModel.ExplorerView.FileEntries.Insert(idx, new FileEntryViewModel(newElement));
            }
            catch (Exception exc)
            {
                // Both creation and move errors end here, shown with the exception message.
                MessageBox.Show(String.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ErrorInvalidFileName, exc.Message));
            }
        }

        private void FileSendClick(object sender, System.EventArgs e)
        {
            var selected = App.ViewModel.ExplorerView.FileEntries.Where((model) => model.IsSelected);
            foreach (var file in selected)
            {
                // Upload is called separately for each selected entry.
                file.Upload();
            }
        }

        private void FileSearchClick(object sender, System.EventArgs e)
        {
            // Turning filtering off also clears CurrentFilter, so the full list is shown again.
            App.ViewModel.IsFiltering = !App.ViewModel.IsFiltering;
            if (!App.ViewModel.IsFiltering)
            {
                App.ViewModel.CurrentFilter = null;
            }
        }

        private void ProvisionClick(object sender, System.EventArgs e)
        {
            // One try block surrounds the whole loop, so the first entry that throws stops
            // provisioning for the rest and the exception is shown.
            try
            {
                var selected = App.ViewModel.ExplorerView.FileEntries.Where((model) => model.IsSelected);
                foreach (var file in selected)
                {
                    file.ProvisionIfPossible();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(string.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.ErrorProvisioning, exc));
            }
        }

        private void GoToFolderClick(object sender, System.EventArgs e)
        {
            var model = App.ViewModel.ExplorerView;
            // The input box is filled in advance with the current path. A null result returns
            // without changing anything; otherwise the typed text becomes the new directory as it
            // stands.
            var result = InputBoxHelper.ShowInputBox(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.MainpageGotoFolderTitle, Obtano.Wp7.AdvancedExplorer.Resources.AppResources.MainpageGotoFolder, model.CurrentDirectoryFullName);
            if (result == null)
                return;
            var dir = new DirectoryInfo(result);
            model.CurrentDirectory = dir;
        }


        private void GoToRegistryClick(object sender, System.EventArgs e)
        {
            var model = App.ViewModel.RegistryView;
            // Mirrors GoToFolderClick for the registry: the box starts with the current key's full
            // path, and null leaves the key unchanged.
            var result = InputBoxHelper.ShowInputBox(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.MainpageGotoRegistryTitle, Obtano.Wp7.AdvancedExplorer.Resources.AppResources.MainpageGotoRegistry, model.CurrentRegistryKey.FullPath);
            if (result == null)
                return;
            model.CurrentRegistryKey = new RegistryKey(result);
        }

        private void GridRegistry_Loaded(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var gesture = GestureService.GetGestureListener(element);
            // The handlers are detached before being attached, as in Grid_Loaded, so repeated
            // Loaded events do not stack them.
            gesture.Tap -= registryElement_Tap;
            gesture.Tap += registryElement_Tap;
            gesture.DoubleTap -= registryElement_DoubleTap;
            gesture.DoubleTap += registryElement_DoubleTap;
        }

        private void registryElement_DoubleTap(object sender, GestureEventArgs e)
        {
            var element = sender as FrameworkElement;
            RegistryEntryViewModel model = element.DataContext as RegistryEntryViewModel;
            // A non-null Element marks a subkey, which becomes the current key. Otherwise the row
            // is a value and opens the edit page.
            if (model.Element != null)
            {
                App.ViewModel.RegistryView.CurrentRegistryKey = model.Element;
            }
            else
            {
                GoToRegistryEditPage(model.Value);
            }
        }

        private void GoToRegistryEditPage(RegistryValue value)
        {
            // The value is passed through the shared view model because the relative Uri carries
            // no object.
            App.ViewModel.CurrentValueEditing = value;
            NavigationService.Navigate(new Uri("/SetRegistryKeyWindow.xaml", UriKind.Relative));
        }

        private void registryElement_Tap(object sender, GestureEventArgs e)
        {
            // The same tap filter as the file list, shared through the one fix instance.
            if (fix.ShouldIgnoreTab(sender, e))
            {
                return;
            }
            var element = sender as FrameworkElement;
            var model = element.DataContext as RegistryEntryViewModel;
            model.IsSelected = !model.IsSelected;
        }

        private void RegistryGoUpClick(object sender, System.EventArgs e)
        {
            var model = App.ViewModel.RegistryView;
            // At the top of the registry Parent is null and the key stays as it is.
            var parent = model.CurrentRegistryKey.Parent;
            if (parent != null)
            {
                model.CurrentRegistryKey = parent;
            }
        }

        private void EditRegistryManualClick(object sender, System.EventArgs e)
        {
            // Builds a value from the current key's path plus a trailing backslash; for example,
            // "HKLM\Software" becomes "HKLM\Software\".
            GoToRegistryEditPage(new RegistryValue(App.ViewModel.RegistryView.CurrentRegistryKey.FullPath + "\\"));
        }

        private void RegistrySearchClick(object sender, EventArgs e)
        {
            // Unlike FileSearchClick, only the flag is toggled; CurrentFilter is left as it is.
            App.ViewModel.IsFiltering = !App.ViewModel.IsFiltering;
        }

        private void SaveSettingsClick(object sender, EventArgs e)
        {
            var avm = App.ViewModel.Settings;
            // The view model is saved first and then copied into Settings.Current, so the live
            // settings match what was stored.
            avm.Save();
            Settings.Current.SetAll(avm);
        }


        private void GoToInfoClick(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/InfoPage.xaml", UriKind.Relative));
        }

        private void SaveRemoteClick(object sender, EventArgs e)
        {
            Vibrate();
            // Fills the clipboard from the remote list's selection, replacing any local copy or
            // cut held before.
            clipboard = new Clipboard(App.ViewModel.RemoteConnection.FileEntries.Where((model) => model.IsSelected).ToArray());
        }

        private void RefreshRemoteClick(object sender, EventArgs e)
        {
            // Refresh is delegated entirely to the remote connection view model.
            App.ViewModel.RemoteConnection.Refresh();
        }

        private void RemoteGrid_Loaded(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var gesture = GestureService.GetGestureListener(element);
            // The same detach-then-attach pattern as the other two lists, applied to the remote
            // rows.
            gesture.Tap -= remoteElement_Tap;
            gesture.Tap += remoteElement_Tap;
            gesture.DoubleTap -= remoteElement_DoubleTap;
            gesture.DoubleTap += remoteElement_DoubleTap;
        }

        private void remoteElement_DoubleTap(object sender, GestureEventArgs e)
        {
            var element = sender as FrameworkElement;
            RemoteFileEntryViewModel model = element.DataContext as RemoteFileEntryViewModel;
            // Only folders are entered; double-tapping a file does nothing. A backslash and the
            // name are appended, so "" with "Docs" gives "\Docs", and "Docs" with "Sub" gives
            // "Docs\Sub".
            if (!model.Element.IsFile)
            {
                App.ViewModel.RemoteConnection.CurrentPath = App.ViewModel.RemoteConnection.CurrentPath + "\\" + model.Element.Name;
            }
        }

        private void remoteElement_Tap(object sender, GestureEventArgs e)
        {
            // Taps the fix object flags are dropped before the remote selection is toggled.
            if (fix.ShouldIgnoreTab(sender, e))
            {
                return;
            }
            var element = sender as FrameworkElement;
            var model = element.DataContext as RemoteFileEntryViewModel;
            model.IsSelected = !model.IsSelected;
        }

        /// <summary>
        /// Cuts the path at its last backslash and trims the slashes left at either end. For
        /// example, "\Docs\Sub" finds index 5, gives "\Docs", and trims to "Docs". "Docs" has no
        /// backslash and becomes "". An empty path returns at once.
        /// </summary>
        private void ParentRemoteClick(object sender, EventArgs e)
        {
            var current = App.ViewModel.RemoteConnection.CurrentPath;
            if (string.IsNullOrEmpty(current))
            {
                return;
            }
            string newDir;
            var lastIdx = current.LastIndexOf("\\");
            if (lastIdx < 0)
            {
                newDir = "";
            }
            else
            {
                newDir = current.Substring(0, lastIdx);
            }
            App.ViewModel.RemoteConnection.CurrentPath = newDir.Trim('\\');
        }
    }
}
