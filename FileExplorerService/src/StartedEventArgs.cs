/*
 * Event data for StartEvent: the requested path before resolution, and whether the file is opened
 * for reading.
 */
using System;
using System.IO;

namespace FileExplorerService
{
    public class StartedEventArgs : EventArgs
    {
        public StartedEventArgs(string path, bool read)
        {
            this.Path = path;
            this.Read = read;
        }

        public string Path { get; private set; }

        public bool Read { get; private set; }

    }
}
