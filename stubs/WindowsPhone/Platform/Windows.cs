// Stand-in for Silverlight's System.Windows core types: the application, the element tree with
// DataContext, resources and Loaded, and the message box (answered through the shell).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Interop;
using WindowsPhone;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel
    }

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        private bool hasDataContext;
        private ResourceDictionary resources;

        public string Name { get; set; }

        public FrameworkElement Parent { get; internal set; }

        /// <summary>
        /// The element's own data context, else its parent's.
        /// </summary>
        public object DataContext
        {
            get { return hasDataContext ? dataContext : Parent == null ? null : Parent.DataContext; }
            set
            {
                dataContext = value;
                hasDataContext = true;
            }
        }

        public ResourceDictionary Resources
        {
            get { return resources ?? (resources = new ResourceDictionary()); }
        }

        public event RoutedEventHandler Loaded;

        internal readonly List<BindingEntry> Bindings = new List<BindingEntry>();

        /// <summary>
        /// The root of the page or template instance that x:Name lookups search.
        /// </summary>
        internal FrameworkElement NameScope { get; set; }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { yield break; }
        }

        internal void RaiseLoaded()
        {
            var handler = Loaded;
            if (handler != null)
            {
                handler(this, new RoutedEventArgs { OriginalSource = this });
            }
        }

        public bool Focus()
        {
            return true;
        }

        public object FindName(string name)
        {
            if (Name == name)
            {
                return this;
            }
            foreach (var child in LogicalChildren)
            {
                var found = child.FindName(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Application
    {
        private readonly ResourceDictionary resources = new ResourceDictionary();
        private readonly IList lifetimeObjects = new List<object>();
        private readonly SilverlightHost host = new SilverlightHost();

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public ResourceDictionary Resources
        {
            get { return resources; }
        }

        public IList ApplicationLifetimeObjects
        {
            get { return lifetimeObjects; }
        }

        public SilverlightHost Host
        {
            get { return host; }
        }

        public UIElement RootVisual { get; set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal bool RaiseUnhandledException(Exception e)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(e, false);
            var handler = UnhandledException;
            if (handler != null)
            {
                handler(this, args);
            }
            return args.Handled;
        }

        /// <summary>
        /// Stands for the code the phone SDK's build generates from the component's XAML.
        /// </summary>
        protected void InitializeComponent()
        {
            LoadComponent(this, new Uri("/" + GetType().Name + ".xaml", UriKind.Relative));
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator.OriginalString.TrimStart('/'));
        }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Shell.ShowMessageBox(messageBoxText, caption, button);
        }
    }
}

namespace System.Windows.Interop
{
    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        private readonly Settings settings = new Settings();

        public Settings Settings
        {
            get { return settings; }
        }
    }
}
