/*
 * One-way binding converter that shows an element when the bound value is true and collapses it
 * when it is false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boolean; null or any other type throws on this cast.
            bool boolValue = (bool)value;
            if (boolValue)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Two-way bindings through this converter fail when they write back.
            throw new NotSupportedException();
        }
    }
}
