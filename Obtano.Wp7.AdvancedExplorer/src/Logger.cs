using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace Obtano.Wp7.AdvancedExplorer
{
    /// <summary>
    /// Appends lines to the log file in the isolated storage. The shared instance is made on
    /// first use and again after it has been cleared.
    /// </summary>
    public class Logger
    {
        private const string LogFile = "log.txt";
        private static Logger instance;
        private readonly object sync = new object();

        public static Logger Instance
        {
            get { return instance ?? (instance = new Logger()); }
            set { instance = value; }
        }

        /// <summary>
        /// Writes one line; the format is written as it stands when no arguments are given.
        /// </summary>
        public void WriteLine(string format, params object[] args)
        {
            var line = args.Length == 0 ? format : string.Format(format, args);
            lock (sync)
            {
                using (var writer = new StreamWriter(IsolatedStorageFile.GetUserStoreForApplication().OpenFile(LogFile, FileMode.Append, FileAccess.Write)))
                {
                    writer.WriteLine("{0:s} {1}", DateTime.Now, line);
                }
            }
        }
    }
}
