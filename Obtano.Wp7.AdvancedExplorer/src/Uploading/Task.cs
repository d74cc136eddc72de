/*
 * Base for tasks that run synchronously on a thread-pool thread. Start queues DoWork once, and
 * DoWork runs the subclass's DoTask and turns any exception into the Error event. Subclasses
 * report success through InvokeFinished and progress through InvokeUpdate. DefaultTask wraps an
 * Action and raises Finished after the Action returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    public abstract class Task : ITask
    {
        private bool isStarted;

        /// <summary>
        /// Returns before the work runs. Repeated calls are ignored.
        /// </summary>
        public void Start()
        {
            if (IsStarted)
            {
                return;
            }
            isStarted = true;
            ThreadPool.QueueUserWorkItem(DoWork);
        }

        /// <summary>
        /// InvokeFinished is called inside DoTask, so an exception from a Finished handler is
        /// caught here too and also raises Error.
        /// </summary>
        private void DoWork(object state)
        {
            try
            {
                DoTask();
            }
            catch (Exception e)
            {
                // This path does not set isFinished, so IsFinished stays false after a failure.
                InvokeError(new TaskErrorEventArgs(e));
            }
        }

        public bool IsStarted
        {
            get { return isStarted; }
        }

        private bool isFinished;
        public bool IsFinished
        {
            get { return isFinished; }
        }

        public abstract void DoTask();

         #region Finished
        private EventHandler<TaskFinishedEventArgs> finished;
        /// <summary>
        /// Finished
        /// </summary>
        public event EventHandler<TaskFinishedEventArgs> Finished
        {
            add
            { finished = (EventHandler<TaskFinishedEventArgs>)Delegate.Combine(finished, value); }
            remove
            { finished = (EventHandler<TaskFinishedEventArgs>)Delegate.Remove(finished, value); }
        }

        /// <summary>
        /// Peform any cleanup and fire the event
        /// </summary>
        protected void InvokeFinished(TaskFinishedEventArgs e)
        {
            // Set before the handlers run, so they see IsFinished as true.
            isFinished = true;

            // The delegate is copied into a local, so the null check and the call use the same
            // value.
            EventHandler<TaskFinishedEventArgs> handler = finished;
            if (null != handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Error
        private EventHandler<TaskErrorEventArgs> error;
        /// <summary>
        /// Error
        /// </summary>
        public event EventHandler<TaskErrorEventArgs> Error
        {
            add { error = (EventHandler<TaskErrorEventArgs>)Delegate.Combine(error, value); }
            remove { error = (EventHandler<TaskErrorEventArgs>)Delegate.Remove(error, value); }
        }

        /// <summary>
        /// Error
        /// </summary>
        protected void InvokeError(TaskErrorEventArgs e)
        {
            EventHandler<TaskErrorEventArgs> handler = error;
            if (null != handler)
            {
                handler(this, e);
            }
        }
        #endregion
        #region Update
        private EventHandler<TaskUpdateEventArgs> update;
        /// <summary>
        /// Update
        /// </summary>
        public event EventHandler<TaskUpdateEventArgs> Update
        {
            add
            { update = (EventHandler<TaskUpdateEventArgs>)Delegate.Combine(update, value); }
            remove
            { update = (EventHandler<TaskUpdateEventArgs>)Delegate.Remove(update, value); }
        }

        /// <summary>
        /// Handlers run on the thread-pool thread that runs DoTask.
        /// </summary>
        protected void InvokeUpdate(TaskUpdateEventArgs e)
        {
            EventHandler<TaskUpdateEventArgs> handler = update;
            if (null != handler)
            {
                handler(this, e);
            }
        }
        #endregion
    }

    public class DefaultTask : Task
    {
        private readonly Action workItem;

        public DefaultTask(Action workItem)
        {
            this.workItem = workItem;
        }

        public override void DoTask()
        {
            // If workItem throws, this line is skipped and DoWork raises Error instead of
            // Finished.
            workItem();
            InvokeFinished(new TaskFinishedEventArgs(null));
        }
    }
}
