/*
 * Event data that carries one untyped object with a task update; the constructor sets it once and
 * handlers can only read it.
 */
using System;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    public class TaskUpdateEventArgs : EventArgs
    {
        object data;
        public TaskUpdateEventArgs(object data)
        {
            this.Data = data;
        }
        public object Data
        {
            get
            {
                return data;
            }
            private set
            {
                data = value;
            }
        }
    }
}
