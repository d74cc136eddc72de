// Stand-in for Microsoft.Phone.Controls (the phone frame and page, the Pivot) and the toolkit's
// GestureService and ListPicker. Pages are made from the app's embedded XAML by the frame.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using WindowsPhone;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public IApplicationBar ApplicationBar { get; set; }

        public NavigationService NavigationService { get; internal set; }

        public event EventHandler<CancelEventArgs> BackKeyPress;

        internal bool RaiseBackKeyPress()
        {
            var args = new CancelEventArgs();
            var handler = BackKeyPress;
            if (handler != null)
            {
                handler(this, args);
            }
            return args.Cancel;
        }

        /// <summary>
        /// Stands for the code the phone SDK's build generates from the page's XAML.
        /// </summary>
        protected void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/" + GetType().Name + ".xaml", UriKind.Relative));
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationFrame()
        {
            Instance = this;
        }

        internal static PhoneApplicationFrame Instance { get; private set; }

        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        internal PhoneApplicationPage Page
        {
            get { return Content as PhoneApplicationPage; }
        }

        /// <summary>
        /// Makes the page whose embedded XAML the address names (its x:Class) and shows it.
        /// </summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                var assembly = Application.Current.GetType().Assembly;
                var type = assembly.GetType(XamlLoader.ClassOf(assembly, source.OriginalString.TrimStart('/')), true);
                page = (PhoneApplicationPage)Activator.CreateInstance(type);
            }
            catch (Exception e)
            {
                var handler = NavigationFailed;
                if (handler != null)
                {
                    handler(this, new NavigationFailedEventArgs(source, e is TargetInvocationException ? e.InnerException : e));
                }
                return false;
            }
            if (Page != null)
            {
                backStack.Push(Page);
            }
            Show(page, source);
            return true;
        }

        public void GoBack()
        {
            Show(backStack.Pop(), null);
        }

        private void Show(PhoneApplicationPage page, Uri source)
        {
            page.NavigationService = new NavigationService(this);
            page.Parent = this;
            Content = page;
            var handler = Navigated;
            if (handler != null)
            {
                handler(this, new NavigationEventArgs(page, source));
            }
            WindowsPhone.Shell.PageShown(page);
        }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class Pivot : ItemsControl
    {
        private int selectedIndex = -1;

        public object Title { get; set; }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                var removed = SelectedItem;
                selectedIndex = value;
                var handler = SelectionChanged;
                if (handler != null)
                {
                    handler(this, new SelectionChangedEventArgs(new[] { removed }, new[] { SelectedItem }));
                }
            }
        }

        public object SelectedItem
        {
            get { return selectedIndex >= 0 && selectedIndex < Items.Count ? Items[selectedIndex] : null; }
        }

        public event SelectionChangedEventHandler SelectionChanged;
    }

    /// <summary>
    /// Stand-in for the toolkit's ListPicker: its SelectedItem is one of ItemsSource.
    /// </summary>
    public class ListPicker : ItemsControl
    {
        public object SelectedItem { get; set; }
    }

    public class GestureEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }

        public bool Handled { get; set; }
    }

    public class GestureListener
    {
        public event EventHandler<GestureEventArgs> Tap;

        public event EventHandler<GestureEventArgs> DoubleTap;

        internal void Raise(object element, bool twice)
        {
            var handler = twice ? DoubleTap : Tap;
            if (handler != null)
            {
                handler(element, new GestureEventArgs { OriginalSource = element });
            }
        }
    }

    public static class GestureService
    {
        private static readonly Dictionary<DependencyObject, GestureListener> listeners = new Dictionary<DependencyObject, GestureListener>();

        public static GestureListener GetGestureListener(DependencyObject obj)
        {
            GestureListener listener;
            if (!listeners.TryGetValue(obj, out listener))
            {
                listeners[obj] = listener = new GestureListener();
            }
            return listener;
        }

        internal static GestureListener Find(DependencyObject obj)
        {
            GestureListener listener;
            return listeners.TryGetValue(obj, out listener) ? listener : null;
        }
    }
}
