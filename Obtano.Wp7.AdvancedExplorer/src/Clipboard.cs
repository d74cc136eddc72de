/*
 * Holds one clipboard payload, either local file entries with a cut-or-copy flag or remote file
 * entries; whichever constructor runs, the other array stays null.
 */
using System;
using Obtano.Wp7.AdvancedExplorer.ViewModels;

namespace Obtano.Wp7.AdvancedExplorer
{
    class Clipboard
    {
        readonly FileEntryViewModel[] files;
        readonly bool cut;
        public Clipboard(FileEntryViewModel[] files, bool cut)
        {
            this.files = files;
            this.cut = cut;
        }
        RemoteFileEntryViewModel[] remoteFiles;
        /// <summary>
        /// Files stays null and Cut stays false for a remote payload.
        /// </summary>
        public Clipboard(RemoteFileEntryViewModel[] remoteFiles)
        {
            this.remoteFiles = remoteFiles;
        }
        public RemoteFileEntryViewModel[] RemoteFiles
        {
            get { return remoteFiles; }
        }
        public FileEntryViewModel[] Files
        {
            get { return files; }
        }
        public Boolean Cut { get { return cut; } }
    }
}
