using System.IO.IsolatedStorage;
using Obtano.Wp7.AdvancedExplorer.ViewModels;

namespace Obtano.Wp7.AdvancedExplorer
{
    /// <summary>
    /// The app's settings, kept in the isolated storage settings. Current is what the app uses;
    /// the settings page edits a copy, which is saved and then applied with SetAll.
    /// </summary>
    public class Settings : IPivotView
    {
        private const string ExitQuestionKey = "ExitQuestion";
        private const string RemoteServerKey = "RemoteServer";
        private static Settings current;

        public string Header { get { return "settings"; } }

        public bool ExitQuestion { get; set; }

        public string RemoteServer { get; set; }

        public Settings()
        {
            RemoteServer = "http://localhost:8732/FileExchangeService/";
        }

        /// <summary>
        /// Loaded from the stored settings on first access.
        /// </summary>
        public static Settings Current
        {
            get
            {
                if (current == null)
                {
                    current = new Settings();
                    var stored = IsolatedStorageSettings.ApplicationSettings;
                    if (stored.Contains(ExitQuestionKey))
                    {
                        current.ExitQuestion = (bool)stored[ExitQuestionKey];
                    }
                    if (stored.Contains(RemoteServerKey))
                    {
                        current.RemoteServer = (string)stored[RemoteServerKey];
                    }
                }
                return current;
            }
        }

        public Settings Copy()
        {
            var copy = new Settings();
            copy.SetAll(this);
            return copy;
        }

        public void SetAll(Settings settings)
        {
            ExitQuestion = settings.ExitQuestion;
            RemoteServer = settings.RemoteServer;
        }

        public void Save()
        {
            var stored = IsolatedStorageSettings.ApplicationSettings;
            stored[ExitQuestionKey] = ExitQuestion;
            stored[RemoteServerKey] = RemoteServer;
            stored.Save();
        }
    }
}
