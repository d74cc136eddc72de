/*
 * Tracks idle time for a session. It stays valid while its last use is within 20 minutes, and each
 * UsingSession call restarts that window.
 */
using System;

namespace FileExplorerService
{
    internal class Session
    {
        private DateTime lastUse = DateTime.Now;
        private static TimeSpan validSessionTime = TimeSpan.FromMinutes(20);

        public bool IsValid
        {
            get
            {
                return (DateTime.Now - this.lastUse) <= validSessionTime;
            }

            // Assigning false backdates lastUse by 21 minutes so that IsValid reads false at once.
            // Assigning true has no effect.
            set
            {
                if (!value)
                {
                    this.lastUse = DateTime.Now - (validSessionTime + TimeSpan.FromMinutes(1));
                }
            }
        }

        protected void UsingSession()
        {
            if (!this.IsValid)
            {
                throw new InvalidOperationException("Session already invalid");
            }

            this.lastUse = DateTime.Now;
        }
    }
}
