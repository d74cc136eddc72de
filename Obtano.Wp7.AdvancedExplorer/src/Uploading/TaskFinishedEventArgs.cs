/*
 * Event data that carries one untyped object when a task finishes; the constructor sets it once
 * and handlers can only read it.
 */
using System;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    public class TaskFinishedEventArgs : EventArgs
    {
        object data;
        public TaskFinishedEventArgs(object data)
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
