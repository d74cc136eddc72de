// Part of the phone stand-in, not of the Windows Phone API: reads a XAML view as XML and builds
// stand-in objects (element to type, attribute to property or the root object's handler,
// property elements, content, x:Key resources, x:Name, {Binding} and {StaticResource}).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] PresentationNamespaces = { "System.Windows.Controls", "System.Windows", "System.Windows.Data", "System.Windows.Media.Imaging" };

        private static XElement Read(Assembly assembly, string name)
        {
            using (var stream = assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("No XAML resource " + name, name);
                }
                return XElement.Load(stream);
            }
        }

        public static string ClassOf(Assembly assembly, string name)
        {
            return (string)Read(assembly, name).Attribute(X + "Class");
        }

        public static void Load(object component, string name)
        {
            var element = component as FrameworkElement;
            if (element != null)
            {
                element.NameScope = element;
            }
            Apply(component, Read(component.GetType().Assembly, name), component, element);
        }

        /// <summary>
        /// Makes the element tree of one item from an item template.
        /// </summary>
        public static FrameworkElement Instantiate(DataTemplate template, FrameworkElement owner)
        {
            var root = (FrameworkElement)Create(template.Content);
            root.Parent = owner;
            root.NameScope = root;
            Apply(root, template.Content, template.Component, root);
            return root;
        }

        public static List<object> Snapshot(IEnumerable items)
        {
            while (true)
            {
                try
                {
                    return items.Cast<object>().ToList();
                }
                catch (InvalidOperationException)
                {
                    // changed by another thread while copied; copy again
                }
            }
        }

        private static object Create(XElement xml)
        {
            var ns = xml.Name.NamespaceName;
            Type type = null;
            if (ns.StartsWith("clr-namespace:"))
            {
                var clrNamespace = ns.Substring(14).Split(';')[0];
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(clrNamespace + "." + xml.Name.LocalName)).FirstOrDefault(t => t != null);
            }
            else
            {
                type = PresentationNamespaces.Select(n => typeof(XamlLoader).Assembly.GetType(n + "." + xml.Name.LocalName)).FirstOrDefault(t => t != null);
            }
            if (type == null)
            {
                throw new InvalidOperationException("Unknown XAML element " + xml.Name);
            }
            return Activator.CreateInstance(type);
        }

        private static FrameworkElement Apply(object target, XElement xml, object component, FrameworkElement scope)
        {
            var element = target as FrameworkElement;
            if (element != null && element.NameScope == null)
            {
                element.NameScope = scope;
            }
            foreach (var attribute in xml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    element.Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None && !attribute.Name.LocalName.Contains('.'))
                {
                    SetMember(target, attribute.Name.LocalName, attribute.Value, component, element ?? scope);
                }
            }
            foreach (var child in xml.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot >= 0)
                {
                    var property = target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                    var current = property.GetValue(target, null);
                    foreach (var item in child.Elements())
                    {
                        if (item.Name.LocalName == "DataTemplate")
                        {
                            property.SetValue(target, new DataTemplate { Content = item.Elements().Single(), Component = component }, null);
                        }
                        else if (current is IDictionary)
                        {
                            ((IDictionary)current)[(string)item.Attribute(X + "Key")] = Build(item, component, element ?? scope, scope);
                        }
                        else if (current is IList)
                        {
                            ((IList)current).Add(Build(item, component, element ?? scope, scope));
                        }
                        else
                        {
                            property.SetValue(target, Build(item, component, element ?? scope, scope), null);
                        }
                    }
                }
                else
                {
                    AddContent(target, Build(child, component, element ?? scope, scope));
                }
            }
            return element;
        }

        private static object Build(XElement xml, object component, FrameworkElement parent, FrameworkElement scope)
        {
            var built = Create(xml);
            var element = built as FrameworkElement;
            if (element != null)
            {
                element.Parent = parent;
            }
            Apply(built, xml, component, scope);
            return built;
        }

        private static void AddContent(object target, object content)
        {
            if (target is Panel)
            {
                ((Panel)target).Children.Add((UIElement)content);
            }
            else if (target is ItemsControl)
            {
                ((ItemsControl)target).Items.Add(content);
            }
            else if (target is ApplicationBar)
            {
                ((ApplicationBar)target).Buttons.Add(content);
            }
            else
            {
                ((ContentControl)target).Content = content;
            }
        }

        private static void SetMember(object target, string name, string text, object component, FrameworkElement context)
        {
            var eventInfo = target.GetType().GetEvent(name);
            if (eventInfo != null)
            {
                var handler = component.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, handler));
                return;
            }
            var property = target.GetType().GetProperty(name);
            if (property == null)
            {
                return;
            }
            if (text.StartsWith("{Binding"))
            {
                ((FrameworkElement)target).Bindings.Add(new BindingEntry(property, ParseBinding(text, context)));
            }
            else if (text.StartsWith("{StaticResource"))
            {
                property.SetValue(target, FindResource(context, text.Substring(15).Trim(' ', '}')), null);
            }
            else
            {
                property.SetValue(target, ConvertText(text, property.PropertyType), null);
            }
        }

        private static Binding ParseBinding(string text, FrameworkElement context)
        {
            var binding = new Binding();
            var body = text.Substring(1, text.Length - 2).Substring(7).Trim();
            foreach (var part in body.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                var equals = part.IndexOf('=');
                if (equals < 0)
                {
                    binding.Path = part;
                    continue;
                }
                var key = part.Substring(0, equals).Trim();
                var value = part.Substring(equals + 1).Trim();
                var resource = value.StartsWith("{StaticResource") ? FindResource(context, value.Substring(15).Trim(' ', '}')) : null;
                switch (key)
                {
                    case "Path": binding.Path = value; break;
                    case "ElementName": binding.ElementName = value; break;
                    case "Mode": binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), value); break;
                    case "Converter": binding.Converter = (IValueConverter)resource; break;
                    case "Source": binding.Source = resource; break;
                }
            }
            return binding;
        }

        private static object FindResource(FrameworkElement context, string key)
        {
            for (var element = context; element != null; element = element.Parent)
            {
                if (element.Resources.ContainsKey(key))
                {
                    return element.Resources[key];
                }
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Text of XAML or of a text box in the type of the property it goes to.
        /// </summary>
        public static object ConvertText(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string) || type == typeof(object))
            {
                return value.ToString();
            }
            if (type == typeof(Uri))
            {
                return new Uri(value.ToString(), UriKind.RelativeOrAbsolute);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.ToString());
            }
            return Convert.ChangeType(value, type);
        }
    }

    /// <summary>
    /// A binding of one element property; the target is set when the source value changes, and
    /// a two-way binding writes the target back to the source.
    /// </summary>
    internal class BindingEntry
    {
        private readonly PropertyInfo property;
        private readonly Binding binding;
        private object lastValue;
        private bool evaluated;

        public BindingEntry(PropertyInfo property, Binding binding)
        {
            this.property = property;
            this.binding = binding;
        }

        public PropertyInfo Property
        {
            get { return property; }
        }

        private object Source(FrameworkElement element)
        {
            if (binding.Source != null)
            {
                return binding.Source;
            }
            if (binding.ElementName != null)
            {
                for (var scope = element.NameScope; scope != null; scope = scope.Parent == null ? null : scope.Parent.NameScope)
                {
                    var found = scope.FindName(binding.ElementName);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
            // a DataContext binding reads the parent's data context
            return property.Name == "DataContext" ? (element.Parent == null ? null : element.Parent.DataContext) : element.DataContext;
        }

        private static PropertyInfo Step(object source, string name)
        {
            return source.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
        }

        public void Update(FrameworkElement element)
        {
            object value = Source(element);
            var path = string.IsNullOrEmpty(binding.Path) || binding.Path == "." ? new string[0] : binding.Path.Split('.');
            foreach (var name in path)
            {
                var step = value == null ? null : Step(value, name);
                if (step == null)
                {
                    // the path does not resolve (yet): the target keeps its value
                    return;
                }
                value = step.GetValue(value, null);
            }
            if (evaluated && Equals(value, lastValue))
            {
                return;
            }
            evaluated = true;
            lastValue = value;
            if (binding.Converter != null)
            {
                value = binding.Converter.Convert(value, property.PropertyType, null, System.Globalization.CultureInfo.CurrentCulture);
            }
            if (value != null || !property.PropertyType.IsValueType)
            {
                property.SetValue(element, XamlLoader.ConvertText(value, property.PropertyType), null);
            }
        }

        /// <summary>
        /// Writes the element's value back to the source property of a two-way binding.
        /// </summary>
        public void UpdateSource(FrameworkElement element)
        {
            if (binding.Mode != BindingMode.TwoWay)
            {
                return;
            }
            object source = Source(element);
            var path = binding.Path.Split('.');
            foreach (var name in path.Take(path.Length - 1))
            {
                source = Step(source, name).GetValue(source, null);
            }
            var target = Step(source, path.Last());
            var value = XamlLoader.ConvertText(property.GetValue(element, null), target.PropertyType);
            target.SetValue(source, value, null);
            lastValue = value;
        }
    }
}
