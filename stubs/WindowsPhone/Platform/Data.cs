// Stand-in for Silverlight's System.Windows.Data: value converters and the parts of a binding
// that the XAML sets.
using System;
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public enum BindingMode
    {
        OneWay,
        TwoWay
    }

    public class Binding
    {
        public string Path { get; set; }

        public string ElementName { get; set; }

        public BindingMode Mode { get; set; }

        public IValueConverter Converter { get; set; }

        public object Source { get; set; }
    }
}
