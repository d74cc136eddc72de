using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Tests
{
    /// <summary>
    /// The phone app started in the stand-in shell as the README starts it, on a device folder;
    /// Send types one line and returns what the shell prints until the screen ends or a box asks.
    /// </summary>
    sealed class PhoneSession : IDisposable
    {
        readonly Process process;

        public PhoneSession(string phoneRoot)
        {
            PhoneRoot = phoneRoot;
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("mono", "WindowsPhone.exe Obtano.Wp7.AdvancedExplorer.dll")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["PHONE_ROOT"] = phoneRoot;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            process = Process.Start(start);
            First = Read();
        }

        public string PhoneRoot { get; private set; }

        /// <summary>
        /// The first screen, after the start.
        /// </summary>
        public string First { get; private set; }

        public string Store
        {
            get { return Path.Combine(PhoneRoot, "Applications", "Data", "{6d5c1c52-3a8e-4f0b-9b7e-2f4a1d8c9e31}", "Data", "IsolatedStore"); }
        }

        public string Send(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
            return Read();
        }

        string Read()
        {
            var text = new StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null)
            {
                text.AppendLine(line);
                if (line == "----" || line == "(closed)" || line.EndsWith("(ok)") || line.EndsWith("(ok/cancel)") || line.EndsWith("(text/cancel)"))
                {
                    break;
                }
            }
            return text.ToString();
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.Dispose();
        }
    }
}
