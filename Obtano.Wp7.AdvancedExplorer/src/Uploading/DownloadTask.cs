/*
 * Downloads a remote file into a stream supplied by the caller through one chain of asynchronous
 * service calls. Start opens the remote path with StartAsync(path, true). Each ReadData reply is
 * written to the stream and the next chunk is requested, and an empty chunk ends the read with
 * End. The End reply raises Finished and closes the client. A timer that restarts on every
 * ReadData reply aborts the client and raises Error if no reply comes within
 * ServiceConnection.TimeOut. ErrorOccured screens every reply, so that only one of Finished or
 * Error is reported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Threading;
using Obtano.Wp7.AdvancedExplorer.FileExchangeService;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    // Downloadtask
    public class DownloadTask : ITask
    {
        /// <summary>
        /// Created by getStream in Start rather than in the constructor, and disposed when the task
        /// finishes or fails.
        /// </summary>
        private Stream stream;
        private readonly Func<Stream> getStream;
        private readonly string path;
        private FileExchangeServiceClient client;
        /// <summary>
        /// Session id returned by Start and passed to ReadData and End. It is reset to an empty
        /// Guid once End has been requested.
        /// </summary>
        private Guid handle;
        private bool isStarted;
        /// <summary>
        /// Set by both InvokeFinished and InvokeError. TimeoutReached and ErrorOccured check it so
        /// that the end is reported once.
        /// </summary>
        private bool isFinished;
        private Timer timer;

        public DownloadTask(Func<Stream> stream, string path)
        {
            getStream = stream;
            this.path = path;
        }

        public void Start()
        {
            // A second call returns at once, so one task never opens two service sessions.
            if (isStarted)
            {
                return;
            }
            isStarted = true;

            stream = getStream();

            // First fires after TimeOut (60000 ms) and then every TimeOut. Only ReadData replies
            // push it back, so the Start reply must also arrive within that first 60 s.
            timer = new Timer(new TimerCallback(TimeoutReached), null,
                              ServiceConnection.TimeOut,
                              ServiceConnection.TimeOut);
            client = ServiceConnection.GetClient();
            // Subscribed before StartAsync, so the reply cannot come before a handler is attached.
            client.StartCompleted += client_StartCompleted;
            client.StartAsync(path, true);
        }

        private void TimeoutReached(object state)
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            if (!isFinished)
            {
                if (client != null)
                {
                    // Copied to a local so the lambda still aborts this client after the field is
                    // set to null below.
                    var clientLocal = client;
                    // Abort runs on its own thread and is waited for at most 1000 ms, so a slow
                    // Abort holds the timer callback no longer than that.
                    var thread = new Thread(() => clientLocal.Abort());
                    thread.Start();
                    thread.Join(1000);

                    client = null;
                }
                InvokeError(new TaskErrorEventArgs(new TimeoutException("Timeout reached!")));
            }
        }

        private void RefreshTimer()
        {
            if (timer != null)
            {
                timer.Change(ServiceConnection.TimeOut, ServiceConnection.TimeOut);
            }
        }

        private void client_StartCompleted(object sender, StartCompletedEventArgs e)
        {
            if (ErrorOccured(e))
            {
                return;
            }
            handle = e.Result;
            // Subscribed once for the whole transfer and removed in ReadFileChunk when the empty
            // chunk arrives.
            client.ReadDataCompleted += client_ReadDataCompleted;
            // Asks for ReceiveBufferSize bytes (12 * 1024 = 12288) per call.
            client.ReadDataAsync(handle, ServiceConnection.ReceiveBufferSize);
        }

        private void client_ReadDataCompleted(object sender, ReadDataCompletedEventArgs e)
        {
            // Any reply counts as activity, so the timer restarts even before the error check.
            RefreshTimer();
            if (ErrorOccured(e))
            {
                return;
            }
            ReadFileChunk(e.Result);
        }

        /// <summary>
        /// Returns true when the caller must stop. On a service error it disposes the timer, aborts
        /// the client and raises Error.
        /// </summary>
        private bool ErrorOccured(AsyncCompletedEventArgs e)
        {
            // A reply that comes after the task has ended (by a timeout, an error or End) is
            // dropped, so the task reports its end only once.
            if (isFinished)
            {
                return true;
            }
            if (e.Error != null)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                if (client != null)
                {
                    client.Abort();
                }
                InvokeError(new TaskErrorEventArgs(e.Error));
                return true;
            }
            return false;
        }

        /// <summary>
        /// With full chunks, a 30000-byte file arrives as 12288, 12288 and 5424 bytes followed by
        /// an empty reply. Only the empty reply leads to End.
        /// </summary>
        private void ReadFileChunk(byte[] received)
        {
            if (received.Length > 0)
            {
                stream.Write(received, 0, received.Length);
                client.ReadDataAsync(handle, ServiceConnection.ReceiveBufferSize);
                return;
            }
            // The stream is disposed before End is requested, so the written file is complete even
            // if End later fails.
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
            client.ReadDataCompleted -= client_ReadDataCompleted;
            client.EndCompleted += client_EndCompleted;
            client.EndAsync(handle);
            // Reset only after EndAsync has been given the handle.
            handle = new Guid();
        }

        /// <summary>
        /// Finished is raised before CloseAsync. CloseCompleted is never subscribed here, so the
        /// outcome of Close is not reported.
        /// </summary>
        void client_EndCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (ErrorOccured(e))
            {
                return;
            }
            client.EndCompleted -= client_EndCompleted;
            InvokeFinished(new TaskFinishedEventArgs(null));
            client.CloseAsync();
        }

        public bool IsStarted
        {
            get { return isStarted; }
        }

        public bool IsFinished
        {
            get { return isFinished; }
        }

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
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            if (stream != null)
            {
                stream.Dispose();
            }
            // Set before the handlers run, so a handler that reads IsFinished sees true.
            isFinished = true;

            EventHandler<TaskFinishedEventArgs> handler = finished;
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
        /// Does not dispose the timer itself. TimeoutReached and ErrorOccured dispose it before
        /// calling this.
        /// </summary>
        public void InvokeError(TaskErrorEventArgs e)
        {
            if (stream != null)
            {
                stream.Dispose();
            }
            isFinished = true;
            EventHandler<TaskErrorEventArgs> handler = error;
            if (null != handler)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
