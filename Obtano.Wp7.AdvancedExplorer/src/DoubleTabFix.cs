using System;
using Microsoft.Phone.Controls;

namespace Obtano.Wp7.AdvancedExplorer
{
    /// <summary>
    /// HACK: avoids the tab called twice behaviour, which happens if you tab once a list entry with a gesture listener attached.
    /// </summary>
    class DoubleTabFix
    {
        /// <summary>
        /// Start a minute in the past so the very first tap is never within the 100 ms window and
        /// is always handled.
        /// </summary>
        DateTime lastTab = DateTime.Now - TimeSpan.FromMinutes(1);
        object lastSender;
        object lastOriginalSource;
        public bool ShouldIgnoreTab(object sender, GestureEventArgs e)
        {
            bool ignore = false;
            var tab = DateTime.Now;
            // A tap is a duplicate only if it comes within 100 ms from the same sender and the
            // same original source; a tap on another entry always passes.
            if (tab - this.lastTab < TimeSpan.FromMilliseconds(100) && lastSender == sender && e.OriginalSource == lastOriginalSource)
            {
                ignore = true;
            }
            // Recorded even for an ignored tap, so each repeat restarts the window.
            lastTab = tab;
            lastOriginalSource = e.OriginalSource;
            lastSender = sender;
            return ignore;
        }
    }
}
