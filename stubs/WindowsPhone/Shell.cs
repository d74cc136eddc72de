// The phone stand-in's shell, not part of the Windows Phone API: starts an app assembly the way
// the phone does, then reads commands (one a line) and prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public static class Shell
    {
        private static TextReader input;
        private static TextWriter output;
        private static Application app;

        private class Closed : Exception
        {
        }

        /// <summary>
        /// A command that names nothing on the screen.
        /// </summary>
        private class NotOnScreen : Exception
        {
        }

        private static T Find<T>(IEnumerable<T> candidates, Func<T, bool> match)
        {
            foreach (var candidate in candidates.Where(match))
            {
                return candidate;
            }
            throw new NotOnScreen();
        }

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: WindowsPhone.exe <app assembly>");
                return 2;
            }
            Run(args[0], Console.In, Console.Out);
            // the app's own threads must not keep the phone running
            Environment.Exit(0);
            return 0;
        }

        /// <summary>
        /// Runs the app in a domain of its own, installed in the app assembly's folder with its
        /// ServiceReferences.ClientConfig as configuration.
        /// </summary>
        public static void Run(string appAssembly, TextReader reader, TextWriter writer)
        {
            var path = Path.GetFullPath(appAssembly);
            var folder = Path.GetDirectoryName(path);
            var setup = new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = Path.Combine(folder, "ServiceReferences.ClientConfig") };
            var domain = AppDomain.CreateDomain("phone", null, setup);
            var runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
            runner.Start(path, reader, writer);
        }

        public class Runner : MarshalByRefObject
        {
            public void Start(string path, TextReader reader, TextWriter writer)
            {
                Launch(path, reader, writer);
            }
        }

        /// <summary>
        /// Starts the app (App, Launching, the manifest's DefaultTask page) and runs the commands
        /// read from the reader until "quit", a closing back key or the end of the input.
        /// </summary>
        private static void Launch(string path, TextReader reader, TextWriter writer)
        {
            input = reader;
            output = writer;
            Dispatcher.Current = new Dispatcher(Thread.CurrentThread);
            Environment.CurrentDirectory = Path.GetDirectoryName(path);
            try
            {
                var assembly = Assembly.LoadFrom(path);
                var appType = assembly.GetTypes().First(t => typeof(Application).IsAssignableFrom(t));
                try
                {
                    app = (Application)Activator.CreateInstance(appType);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
                Guard(() => PhoneApplicationService.Current.Raise("Launching"));
                var task = XElement.Load("WMAppManifest.xml").Descendants("DefaultTask").First();
                Guard(() => PhoneApplicationFrame.Instance.Navigate(new Uri("/" + (string)task.Attribute("NavigationPage"), UriKind.Relative)));
                Screen();
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    var command = line.Trim();
                    if (command.Length > 0)
                    {
                        Guard(() => Execute(command));
                        Screen();
                    }
                }
            }
            catch (Closed)
            {
            }
            output.Flush();
        }

        private static void Execute(string command)
        {
            var parts = command.Split(new[] { ' ' }, 3);
            var page = PhoneApplicationFrame.Instance.Page;
            var argument = parts.Length > 1 ? parts[1] : "";
            var rest = command.Length > parts[0].Length ? command.Substring(parts[0].Length + 1) : "";
            switch (parts[0])
            {
                case "show":
                    break;
                case "pivot":
                    Find(Visible(page).OfType<Pivot>(), p => int.Parse(argument) <= p.Items.Count).SelectedIndex = int.Parse(argument) - 1;
                    break;
                case "tap":
                case "doubletap":
                    var container = Item(page, argument);
                    var element = Find(Visible(container), e => GestureService.Find(e) != null);
                    GestureService.Find(element).Raise(element, parts[0] == "doubletap");
                    break;
                case "bar":
                    var bar = page.ApplicationBar;
                    Find(bar.Buttons.Cast<ApplicationBarMenuItem>().Concat(bar.MenuItems.Cast<ApplicationBarMenuItem>()),
                        i => string.Equals(i.Text, rest, StringComparison.OrdinalIgnoreCase)).RaiseClick();
                    break;
                case "type":
                    int index;
                    var box = int.TryParse(argument, out index) ? Find(Visible(Item(page, argument)).OfType<TextBox>(), b => true) : Named<TextBox>(page, argument);
                    box.Text = parts.Length > 2 ? parts[2].Replace("\\n", "\n") : "";
                    WriteBack(box, "Text");
                    break;
                case "click":
                    Find(Visible(Item(page, argument)).OfType<Button>(), b => true).RaiseClick();
                    break;
                case "check":
                    var check = Named<CheckBox>(page, argument);
                    check.IsChecked = check.IsChecked != true;
                    WriteBack(check, "IsChecked");
                    break;
                case "pick":
                    var picker = Named<ListPicker>(page, argument);
                    picker.SelectedItem = Find(XamlLoader.Snapshot(picker.ItemsSource), i => i.ToString() == rest.Substring(argument.Length).Trim());
                    WriteBack(picker, "SelectedItem");
                    break;
                case "back":
                    if (!page.RaiseBackKeyPress())
                    {
                        if (!PhoneApplicationFrame.Instance.CanGoBack)
                        {
                            Close("Closing");
                        }
                        PhoneApplicationFrame.Instance.GoBack();
                    }
                    break;
                case "deactivate":
                    PhoneApplicationService.Current.Raise("Deactivated");
                    IsolatedStorageSettings.ApplicationSettings.Save();
                    break;
                case "activate":
                    PhoneApplicationService.Current.Raise("Activated");
                    break;
                case "quit":
                    Close("Closing");
                    break;
                default:
                    output.WriteLine("unknown command: " + command);
                    break;
            }
        }

        private static void Close(string lifetimeEvent)
        {
            PhoneApplicationService.Current.Raise(lifetimeEvent);
            IsolatedStorageSettings.ApplicationSettings.Save();
            output.WriteLine("(closed)");
            throw new Closed();
        }

        private static void WriteBack(FrameworkElement element, string property)
        {
            foreach (var binding in element.Bindings.Where(b => b.Property.Name == property))
            {
                binding.UpdateSource(element);
            }
        }

        private static T Named<T>(FrameworkElement page, string name) where T : FrameworkElement
        {
            return Find(Visible(page).OfType<T>(), e => e.Name == name);
        }

        private static FrameworkElement Item(FrameworkElement page, string number)
        {
            int index;
            var containers = Find(Visible(page).OfType<ListBox>(), l => true).Containers;
            return Find(containers, c => int.TryParse(number, out index) && containers.IndexOf(c) == index - 1).Value;
        }

        /// <summary>
        /// The element and what it shows, in order: not what is collapsed, only the selected pivot item.
        /// </summary>
        private static IEnumerable<FrameworkElement> Visible(FrameworkElement element)
        {
            if (element == null || element.Visibility == Visibility.Collapsed)
            {
                yield break;
            }
            yield return element;
            var pivot = element as Pivot;
            var children = pivot != null ? new[] { pivot.SelectedItem as FrameworkElement } : element.LogicalChildren;
            foreach (var child in children.ToList())
            {
                foreach (var shown in Visible(child))
                {
                    yield return shown;
                }
            }
        }

        /// <summary>
        /// Runs an app action; an exception goes to the app's UnhandledException and, when the app
        /// does not handle it, ends the app.
        /// </summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Closed)
            {
                throw;
            }
            catch (NotOnScreen)
            {
                output.WriteLine("not on the screen");
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                if (!app.RaiseUnhandledException(e))
                {
                    output.WriteLine("Unhandled exception: " + e);
                    Close("Closing");
                }
            }
        }

        /// <summary>
        /// Each showing raises Loaded again on the elements the page already holds, as the phone
        /// does when a page comes back; elements made by the refresh get theirs when made.
        /// </summary>
        internal static void PageShown(PhoneApplicationPage page)
        {
            var held = Descendants(page).ToList();
            Refresh(page);
            held.ForEach(e => e.RaiseLoaded());
            Refresh(page);
            foreach (var pivot in Visible(page).OfType<Pivot>().Where(p => p.SelectedIndex < 0 && p.Items.Count > 0))
            {
                pivot.SelectedIndex = 0;
            }
            Refresh(page);
        }

        /// <summary>
        /// Brings bound properties and list items up to date; new item elements get Loaded.
        /// </summary>
        private static void Refresh(FrameworkElement element)
        {
            foreach (var binding in element.Bindings.OrderBy(b => b.Property.Name != "DataContext"))
            {
                binding.Update(element);
            }
            var list = element as ItemsControl;
            if (list != null)
            {
                foreach (var made in list.SyncContainers())
                {
                    Refresh(made);
                    Descendants(made).ToList().ForEach(e => e.RaiseLoaded());
                }
            }
            foreach (var child in element.LogicalChildren.ToList())
            {
                Refresh(child);
            }
        }

        private static IEnumerable<FrameworkElement> Descendants(FrameworkElement element)
        {
            return new[] { element }.Concat(element.LogicalChildren.SelectMany(Descendants));
        }

        /// <summary>
        /// Runs posted actions until the app is idle: nothing posted and no pool thread busy for a
        /// moment (15 s at most).
        /// </summary>
        private static void WaitIdle()
        {
            var start = DateTime.Now;
            var quiet = DateTime.Now;
            while (DateTime.Now - start < TimeSpan.FromSeconds(15))
            {
                var next = Dispatcher.Current.Next();
                if (next != null)
                {
                    Guard(next);
                    quiet = DateTime.Now;
                    continue;
                }
                int workers, ports, maxWorkers, maxPorts;
                ThreadPool.GetAvailableThreads(out workers, out ports);
                ThreadPool.GetMaxThreads(out maxWorkers, out maxPorts);
                if (workers < maxWorkers)
                {
                    quiet = DateTime.Now;
                }
                else if (DateTime.Now - quiet > TimeSpan.FromMilliseconds(400))
                {
                    break;
                }
                Thread.Sleep(10);
            }
        }

        private static void Screen()
        {
            var frame = PhoneApplicationFrame.Instance;
            Guard(WaitIdle);
            Guard(() => Refresh(frame));
            var page = frame.Page;
            output.WriteLine("== " + page.GetType().Name);
            Print(page);
            if (page.ApplicationBar != null)
            {
                output.WriteLine("buttons: " + string.Join(" | ", page.ApplicationBar.Buttons.Cast<ApplicationBarMenuItem>().Select(b => b.Text)));
                output.WriteLine("menu: " + string.Join(" | ", page.ApplicationBar.MenuItems.Cast<ApplicationBarMenuItem>().Select(b => b.Text)));
            }
            output.WriteLine("----");
            output.Flush();
        }

        private static void Print(FrameworkElement element)
        {
            if (element.Visibility == Visibility.Collapsed)
            {
                return;
            }
            var pivot = element as Pivot;
            var list = element as ItemsControl;
            if (pivot != null)
            {
                output.WriteLine(pivot.Title);
                output.WriteLine(string.Join(" | ", pivot.Items.Cast<PivotItem>().Select(i => i == pivot.SelectedItem ? "[" + i.Header + "]" : i.Header)));
                Print((FrameworkElement)pivot.SelectedItem);
            }
            else if (element is ListPicker)
            {
                output.WriteLine(element.Name + ": " + ((ListPicker)element).SelectedItem + " (" + string.Join(", ", XamlLoader.Snapshot(list.ItemsSource)) + ")");
            }
            else if (list != null && list.ItemsSource != null)
            {
                for (int i = 0; i < list.Containers.Count; i++)
                {
                    var texts = Visible(list.Containers[i].Value).Select(Text).Where(t => !string.IsNullOrEmpty(t));
                    output.WriteLine((i + 1) + ". " + string.Join(" ", texts));
                }
            }
            else if (element is TextBox)
            {
                output.WriteLine(element.Name + ": " + Text(element));
            }
            else
            {
                var text = Text(element);
                if (!string.IsNullOrEmpty(text))
                {
                    output.WriteLine(text);
                }
                foreach (var child in element.LogicalChildren.ToList())
                {
                    Print(child);
                }
            }
        }

        private static string Text(FrameworkElement element)
        {
            if (element is TextBlock)
            {
                return ((TextBlock)element).Text;
            }
            if (element is TextBox)
            {
                return "[" + ((TextBox)element).Text + "]";
            }
            if (element is CheckBox)
            {
                var check = (CheckBox)element;
                return (check.IsChecked == true ? "[x]" : "[ ]") + (check.Content == null ? "" : " " + check.Content);
            }
            if (element is HyperlinkButton)
            {
                return ((HyperlinkButton)element).Content + " <" + ((HyperlinkButton)element).NavigateUri + ">";
            }
            if (element is Button)
            {
                return "(" + ((Button)element).Content + ")";
            }
            return null;
        }

        internal static MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton button)
        {
            output.WriteLine("[message] " + (string.IsNullOrEmpty(caption) ? "" : caption + ": ") + text + (button == MessageBoxButton.OKCancel ? " (ok/cancel)" : " (ok)"));
            output.Flush();
            var answer = input.ReadLine();
            return answer != null && answer.Trim() == "cancel" && button == MessageBoxButton.OKCancel ? MessageBoxResult.Cancel : MessageBoxResult.OK;
        }

        internal static string ShowInputBox(string title, string description, string defaultText)
        {
            output.WriteLine("[input] " + title + ": " + description + " [" + defaultText + "] (text/cancel)");
            output.Flush();
            var answer = input.ReadLine();
            return answer == null || answer.Trim() == "cancel" ? null : answer.Trim();
        }
    }
}
