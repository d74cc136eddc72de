// Stand-in for Silverlight's System.Windows.Controls: panels, text, buttons, check boxes, lists
// with item templates. No layout or rendering: the shell prints what they show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using WindowsPhone;

namespace System.Windows.Controls
{
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList RemovedItems { get; private set; }

        public IList AddedItems { get; private set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>
    /// A list of child elements that become children of their owner.
    /// </summary>
    public class UIElementCollection : List<UIElement>
    {
    }

    public class Panel : FrameworkElement
    {
        private readonly UIElementCollection children = new UIElementCollection();

        public UIElementCollection Children
        {
            get { return children; }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return children.OfType<FrameworkElement>(); }
        }
    }

    public class StackPanel : Panel
    {
    }

    public class Grid : Panel
    {
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Content is FrameworkElement ? new[] { (FrameworkElement)Content } : new FrameworkElement[0]; }
        }
    }

    public class UserControl : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            var handler = Click;
            if (handler != null)
            {
                handler(this, new RoutedEventArgs { OriginalSource = this });
            }
        }
    }

    public class HyperlinkButton : Button
    {
        public Uri NavigateUri { get; set; }

        public string TargetName { get; set; }
    }

    public class CheckBox : ContentControl
    {
        public bool? IsChecked { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        private string text = "";

        /// <summary>
        /// Line breaks are kept as "\r", as the phone's text box keeps them.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = (value ?? "").Replace("\r\n", "\r").Replace('\n', '\r'); }
        }

        public bool AcceptsReturn { get; set; }

        public event KeyEventHandler KeyUp;
    }

    /// <summary>
    /// The XAML of an item template, made into one element tree per item.
    /// </summary>
    public class DataTemplate
    {
        internal XElement Content { get; set; }

        internal object Component { get; set; }
    }

    /// <summary>
    /// Shows ItemsSource through ItemTemplate (one container per item, DataContext = the item,
    /// Loaded raised when made) or its own Items.
    /// </summary>
    public class ItemsControl : FrameworkElement
    {
        private readonly List<object> items = new List<object>();
        internal List<KeyValuePair<object, FrameworkElement>> Containers = new List<KeyValuePair<object, FrameworkElement>>();

        public IEnumerable ItemsSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public List<object> Items
        {
            get { return items; }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return ItemsSource == null ? items.OfType<FrameworkElement>() : Containers.Select(c => c.Value); }
        }

        /// <summary>
        /// Makes the containers follow ItemsSource: kept for items still there, new for new items.
        /// </summary>
        internal IEnumerable<FrameworkElement> SyncContainers()
        {
            var made = new List<FrameworkElement>();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return made;
            }
            var current = XamlLoader.Snapshot(ItemsSource);
            var old = Containers;
            Containers = new List<KeyValuePair<object, FrameworkElement>>();
            foreach (var item in current)
            {
                var index = old.FindIndex(c => ReferenceEquals(c.Key, item));
                FrameworkElement container;
                if (index >= 0)
                {
                    container = old[index].Value;
                    old.RemoveAt(index);
                }
                else
                {
                    container = XamlLoader.Instantiate(ItemTemplate, this);
                    container.DataContext = item;
                    made.Add(container);
                }
                Containers.Add(new KeyValuePair<object, FrameworkElement>(item, container));
            }
            return made;
        }
    }

    public class ListBox : ItemsControl
    {
    }
}
