/*
 * Edits one registry value that was chosen elsewhere in the app. On each load the page wraps
 * App.ViewModel.CurrentValueEditing in a RegistryEntryEditViewModel and translates its application
 * bar once. The save, delete, load and delete-key handlers each read that view model back from
 * DataContext, work on the path built from KeyPath and ValueName, and report any exception in a
 * message box instead of letting it escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Obtano.Wp7.AdvancedExplorer.Resources;
using Obtano.Wp7.AdvancedExplorer.ViewModels;

namespace Obtano.Wp7.AdvancedExplorer
{
    public partial class SetRegistryKeyWindow : PhoneApplicationPage
    {
        public SetRegistryKeyWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded can fire again when the user navigates back to this page; a second pass would use
        /// the already translated texts as resource keys, so the bar is translated only once per
        /// page instance.
        /// </summary>
        bool translated = false;
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The edit view model is rebuilt on every load, so unsaved input is replaced by the
            // current value from the main view model.
            base.DataContext = new RegistryEntryEditViewModel(App.ViewModel.CurrentValueEditing);
            if (!translated)
            {
                // Translate AppBar
                AppMenuTranslatior.TranslateAppMenu(ApplicationBar, AppResources.ResourceManager);
                translated = true;
            }
        }

        private void saveClicked(object sender, EventArgs e)
        {
            var viewModel = this.DataContext as RegistryEntryEditViewModel;
            // A null Value stops the save before any registry access; the message suggests that
            // the text box may not yet have passed its text to the view model.
            if (viewModel.Value == null)
            {
                MessageBox.Show("Please enter a value or release the inputbox (make the keyboard disappear)");
                return;
            }
            // The value path joins KeyPath and ValueName with a backslash, for example KeyPath
            // "A\B" and ValueName "C" give "A\B\C".
            var regValue = new WP7.NativeAccess.Registry.RegistryValue(viewModel.KeyPath + "\\" + viewModel.ValueName);
            try
            {
                switch (viewModel.ValueType)
                {
                    case Obtano.WP7.NativeAccess.Registry.RegistryValueKind.DWord:
                        // int.Parse throws for non-numeric text and for numbers outside the Int32
                        // range, such as "4294967295"; the catch below shows the error.
                        regValue.Value = int.Parse(viewModel.Value);
                        break;
                    case Obtano.WP7.NativeAccess.Registry.RegistryValueKind.String:
                        regValue.Value = viewModel.Value;
                        break;
                    case Obtano.WP7.NativeAccess.Registry.RegistryValueKind.Binary:
                        // Binary data is entered as Base64, for example "AQI=" becomes the two
                        // bytes 1 and 2.
                        regValue.Value = Convert.FromBase64String(viewModel.Value);
                        break;
                    case Obtano.WP7.NativeAccess.Registry.RegistryValueKind.MultiString:
                        // Each line of the text becomes one string of the multi-string value; the
                        // text box ends its lines with "\r", the loaded value with "\n".
                        regValue.Value = viewModel.Value.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                        break;
                    default:
                        // Any kind other than the four above is reported through the same catch as
                        // a parse failure.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not set value: " + ex, "Error", MessageBoxButton.OK);
            }
        }

        private void deleteClicked(object sender, EventArgs e)
        {
            var viewModel = this.DataContext as RegistryEntryEditViewModel;
            var regValue = new WP7.NativeAccess.Registry.RegistryValue(viewModel.KeyPath + "\\" + viewModel.ValueName);
            try
            {
                // The value is deleted by assigning null to it.
                regValue.Value = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not set value: " + ex, "Error", MessageBoxButton.OK);
            }
        }

        private void loadClicked(object sender, EventArgs e)
        {
            var viewModel = this.DataContext as RegistryEntryEditViewModel;
            var regValue = new WP7.NativeAccess.Registry.RegistryValue(viewModel.KeyPath + "\\" + viewModel.ValueName);
            try
            {
                // The type is read before the value, so if reading the value throws, the view
                // model has the new type but keeps its old value.
                viewModel.ValueType = regValue.ValueType;
                viewModel.ValueObject = regValue.Value;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not load value: " + ex, "Error", MessageBoxButton.OK);
            }
        }

        private void DeleteEnteredClick(object sender, EventArgs e)
        {
            var viewModel = this.DataContext as RegistryEntryEditViewModel;
            try
            {
                // This removes the whole key named by KeyPath, not just the value shown on the
                // page.
                WP7.NativeAccess.Registry.Registry.DeleteKey(viewModel.KeyPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not delete key: " + ex, "Error", MessageBoxButton.OK);
            }
            // Navigation back runs after the try, so the page closes whether or not the delete
            // succeeded.
            NavigationService.GoBack();
        }
    }
}
