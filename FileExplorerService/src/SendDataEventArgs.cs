/*
 * Event data for SendDataEvent and ReadDataEvent: the number of bytes moved in one call.
 */
using System;

namespace FileExplorerService
{
    public class SendDataEventArgs : EventArgs
    {
        public SendDataEventArgs(int byteCount)
        {
            this.ByteCount = byteCount;
        }

        public int ByteCount { get; private set; }
    }
}
