/*
 * Info page whose content binds to a fresh InfoViewModel once the page has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Obtano.Wp7.AdvancedExplorer
{
    public partial class InfoPage : PhoneApplicationPage
    {
        public InfoPage()
        {
            this.InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // A new view model is created on every Loaded event, including each return to the
            // page.
            this.DataContext = new InfoViewModel();
        }
    }
}
