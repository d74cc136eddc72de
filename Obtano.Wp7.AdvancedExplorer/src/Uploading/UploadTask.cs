/*
 * Uploads a stream supplied by the caller to a remote path using the same call chain as the
 * download, in the other direction. Start opens the path with StartAsync(path, false). Each
 * successful reply leads to reading up to SendBufferSize bytes and sending them, and a zero-length
 * read ends the upload with End. The End reply raises Finished and requests Close. A timer
 * restarted on every Start and SendData reply aborts the client and raises Error after TimeOut
 * without one. ErrorOccured screens each reply, so only one of Finished or Error is reported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Obtano.Wp7.AdvancedExplorer.FileExchangeService;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    public class UploadTask : ITask
    {
        private readonly Func<Stream> getStream;
        private readonly string path;
        private FileExchangeServiceClient client;
        /// <summary>
        /// Allocated once with 12288 bytes and reused for every chunk.
        /// </summary>
        private byte[] buffer = new byte[ServiceConnection.SendBufferSize];
        private Guid handle;
        private bool isStarted;
        private bool isFinished;
        /// <summary>
        /// Obtained from getStream in Start and disposed on finish or error.
        /// </summary>
        private Stream stream;
        private Timer timer;

        public UploadTask(Func<Stream> getStream, string path)
        {
            this.getStream = getStream;
            this.path = path;
        }

        public void Start()
        {
            if (isStarted)
            {
                return;
            }
            isStarted = true;
            stream = getStream();

            client = ServiceConnection.GetClient();
            // First fires after 60000 ms and then periodically. The Start and SendData replies
            // restart it.
            timer = new Timer(new TimerCallback(TimeoutReached), null, ServiceConnection.TimeOut, ServiceConnection.TimeOut);
            // Close is only requested after End, so this reply always arrives after Finished has
            // been raised.
            client.CloseCompleted += client_CloseCompleted;
            client.StartCompleted += client_StartCompleted;
            client.StartAsync(path, false);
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
                    var thread = new Thread(() => client.Abort());
                    thread.Start();
                    // Waits at most 1000 ms for Abort. If the thread has not ended by then, it is
                    // aborted.
                    if (!thread.Join(1000))
                    {
                        thread.Abort();
                    }
                    client = null;
                }
                InvokeError(new TaskErrorEventArgs(new TimeoutException("Timeout reached!")));
            }
        }

        private void client_CloseCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // ErrorOccured drops the reply when End has already raised Finished, so Close does not
            // report completion twice.
            if (ErrorOccured(e))
            {
                return;
            }
            InvokeFinished(new TaskFinishedEventArgs(null));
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
            // The timer restarts on the Start reply as well, which the download task does not do.
            RefreshTimer();
            if (ErrorOccured(e))
            {
                return;
            }
            handle = e.Result;
            // Subscribed once and kept for every chunk of the upload.
            client.SendDataCompleted += client_SendDataCompleted;
            SendFileChunk();
        }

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
        
        private void client_SendDataCompleted(object sender, AsyncCompletedEventArgs e)
        {
            RefreshTimer();
            if (ErrorOccured(e))
            {
                return;
            }
            // The next chunk is sent only from the previous chunk's reply, so one SendData call is
            // outstanding at a time. Only then is the shared buffer reused.
            SendFileChunk();
        }

        /// <summary>
        /// If each Read fills the buffer, a 30000-byte stream goes out as 12288, 12288 and 5424
        /// bytes. The next Read returns 0, which requests End.
        /// </summary>
        void SendFileChunk()
        {
            int length = stream.Read(buffer, 0, buffer.Length);
            if (length > 0)
            {
                client.SendDataAsync(handle, buffer, 0 , length);
                return;
            }
            client.EndCompleted += client_EndCompleted;
            client.EndAsync(handle);
            // Cleared only after EndAsync has been given the handle.
            handle = new Guid();
        }

        void client_EndCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (ErrorOccured(e))
            {
                return;
            }
            // Completion is reported before Close is requested, so a failed Close afterwards is
            // not reported.
            InvokeFinished(new TaskFinishedEventArgs(null));
            // close the connection
            if (client != null)
            {
                // client is null after a timeout has aborted it.
                client.CloseAsync();
            }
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
            // The timer is disposed first, so it cannot fire a timeout once the task has finished.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            if (stream != null)
            {
                stream.Dispose();
            }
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
        /// Does not dispose the timer. TimeoutReached and ErrorOccured dispose it before calling
        /// this.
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
