// Stand-in for Microsoft.Phone.Shell: the application bar and the phone application service
// whose lifetime events the shell raises.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        IList Buttons { get; }

        IList MenuItems { get; }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        internal void RaiseClick()
        {
            var handler = Click;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }

    public class ApplicationBar : IApplicationBar
    {
        private readonly IList buttons = new List<object>();
        private readonly IList menuItems = new List<object>();

        public IList Buttons
        {
            get { return buttons; }
        }

        public IList MenuItems
        {
            get { return menuItems; }
        }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        internal void Raise(string lifetimeEvent)
        {
            switch (lifetimeEvent)
            {
                case "Launching":
                    if (Launching != null) Launching(this, new LaunchingEventArgs());
                    break;
                case "Activated":
                    if (Activated != null) Activated(this, new ActivatedEventArgs());
                    break;
                case "Deactivated":
                    if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs());
                    break;
                default:
                    if (Closing != null) Closing(this, new ClosingEventArgs());
                    break;
            }
        }
    }
}
