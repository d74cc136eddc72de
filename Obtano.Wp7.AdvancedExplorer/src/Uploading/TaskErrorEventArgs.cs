using System;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    /// <summary>
    /// The failure that ended a task; Error is fixed at construction.
    /// </summary>
    public class TaskErrorEventArgs : EventArgs
    {
        Exception error;
        public TaskErrorEventArgs(Exception error)
        {
            this.Error = error;
        }
        public Exception Error
        {
            get
            {
                return error;
            }
            private set
            {
                error = value;
            }
        }
    }
}
