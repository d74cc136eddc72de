// Stand-in for Silverlight's System.Windows.Input key events.
namespace System.Windows.Input
{
    public enum Key
    {
        None,
        Enter
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
