/*
 * Orders file entry view models so directories sort before files, and entries of the same kind by
 * their full path name.
 */
using System;
using System.Collections.Generic;
using Obtano.WP7.NativeAccess.IO;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{
    class EntryComparer : IComparer<FileEntryViewModel>
    {
        #region IComparer<FileEntryViewModel> Members

        public int Compare(FileEntryViewModel x, FileEntryViewModel y)
        {
            // Both directories or both files: the full names decide, e.g. "\\a" before "\\b".
            if ((x.Element is DirectoryInfo) == (y.Element is DirectoryInfo))
            {
                return x.Element.FullName.CompareTo(y.Element.FullName);
            }
            if (!(x.Element is DirectoryInfo))
                return 1;
            return -1;
        }

        #endregion
    }
}
