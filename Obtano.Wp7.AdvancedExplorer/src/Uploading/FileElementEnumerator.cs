/*
 * Presents a remote directory listing as a blocking IEnumerator, while the listing is fetched page
 * by page through asynchronous service calls. The constructor starts the enumeration at once. The
 * completion handlers queue each page's elements and request the next page while IsMore is set,
 * then close the client. MoveNext polls every 200 ms until an element, an error or the end is
 * available. The elements queue, error and the flags are shared between those handlers and
 * MoveNext, mostly under workingSync.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Obtano.Wp7.AdvancedExplorer.FileExchangeService;

namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
    public class FileElementEnumerator : IEnumerator<FileElement>
    {
        private readonly string path;
        private FileExchangeServiceClient client;
        
        private bool isStarted;
        private bool isFinished;
        private bool isDisposed;
        
        private FileElement current;
        /// <summary>
        /// Filled by GetNextCompleted and drained by MoveNext, so elements from early pages can be
        /// read before later pages arrive.
        /// </summary>
        private Queue<FileElement> elements = new Queue<FileElement>();
        /// <summary>
        /// Once set, it is rethrown on every later MoveNext call.
        /// </summary>
        private Exception error;
        private object workingSync = new object();
        private Guid handle;

        public FileElementEnumerator(string path, FileExchangeServiceClient client)
        {
            this.path = path;
            this.client = client;
            // Subscribed before the call so the reply cannot be missed.
            this.client.StartEnumerationCompleted += client_StartEnumerationCompleted;
            this.client.StartEnumerationAsync(path);
        }

        public void Dispose()
        {
            // A page still on its way ends the enumeration and closes the client when it comes.
            isDisposed = true;
        }

        public bool MoveNext()
        {
            // Blocks the calling thread until the Start reply arrives. isStarted is also set when
            // Start fails, so the error is thrown below.
            while (!isStarted)
            {
                Thread.Sleep(200);
            }
            while (true)
            {
                lock (workingSync)
                {
                    // The error is checked before the queue, so elements already queued are not
                    // returned after a failure.
                    if (error != null)
                    {
                        throw error;
                    }
                    if (elements.Count > 0)
                    {
                        current = elements.Dequeue();
                        return true;
                    }
                    if (isFinished)
                    {
                        // Cleared so that Current throws once the enumeration has ended.
                        current = null;
                        return false;
                    }
                }
                Thread.Sleep(200);
            }
        }

        private void client_StartEnumerationCompleted(object sender, StartEnumerationCompletedEventArgs e)
        {
            lock (workingSync)
            {
                error = e.Error;
                if (error == null)
                {
                    handle = e.Result;
                }
                isStarted = true;
            }
            client.StartEnumerationCompleted -= client_StartEnumerationCompleted;
            if (e.Error != null)
            {
                return;
            }
            client.GetNextCompleted += client_GetNextCompleted;
            client.GetNextAsync(handle);
        }

        private void client_GetNextCompleted(object sender, GetNextCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                error = e.Error;
                return;
            }

            foreach (var item in  e.Result.Content)
            {
                lock (workingSync)
                {
                    elements.Enqueue(item);
                }
            }

            // A Dispose call stops paging after the page in progress. The client is then closed as
            // on a normal end.
            if (e.Result.IsMore && !isDisposed)
            {
                client.GetNextAsync(handle);
                return;
            }
            // The enumeration handle is cleared after the last page, before the client is closed.
            handle = new Guid();
            client.GetNextCompleted -= client_GetNextCompleted;
            client.CloseCompleted += client_CloseCompleted;
            client.CloseAsync();
        }

        private void client_CloseCompleted(object sender, AsyncCompletedEventArgs e)
        {
            lock (workingSync)
            {
                if (e.Error != null)
                {
                    error = e.Error;
                    return;
                }
                // isFinished is set only after Close succeeds. MoveNext therefore returns false
                // only once the client is closed, and a failed Close surfaces as the thrown error.
                isFinished = true;
            }
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public FileElement Current
        {
            get
            {
                // Throws before the first MoveNext and after the end.
                if (current == null)
                {
                    throw new InvalidOperationException();
                }
                return current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
