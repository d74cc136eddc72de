// Stand-in for Microsoft.Devices (the vibration motor) and XNA's keyboard input box, which the
// shell answers with the next input line.
using System;
using System.Threading;
using WindowsPhone;

namespace Microsoft.Devices
{
    public class VibrateController
    {
        private static readonly VibrateController defaultController = new VibrateController();

        public static VibrateController Default
        {
            get { return defaultController; }
        }

        public void Start(TimeSpan duration)
        {
        }

        public void Stop()
        {
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private class KeyboardResult : IAsyncResult
        {
            public string Text;
            public object AsyncState { get; set; }
            public WaitHandle AsyncWaitHandle { get { return null; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get; set; }
        }

        /// <summary>
        /// Shows the input box on a thread of its own (the caller may wait for it) and calls back
        /// with the text, or null when it is cancelled.
        /// </summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            var result = new KeyboardResult { AsyncState = state };
            new Thread(() =>
            {
                result.Text = Shell.ShowInputBox(title, description, defaultText);
                result.IsCompleted = true;
                callback(result);
            }).Start();
            return result;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((KeyboardResult)result).Text;
        }
    }
}
