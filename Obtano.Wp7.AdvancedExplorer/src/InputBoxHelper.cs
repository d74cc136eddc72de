/*
 * Shows the XNA Guide keyboard input dialog and blocks the calling thread, checking every 300 ms,
 * until the callback stores the entered text.
 */
namespace Obtano.Wp7.AdvancedExplorer {
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework;

	public class InputBoxHelper
	{
        public static string ShowInputBox(string title, string description, string defaultText)
        {
            var done = false;
            string input = null;
            Guide.BeginShowKeyboardInput(PlayerIndex.One, title, description, defaultText,
            (res) =>
            {
                // If the user cancels, EndShowKeyboardInput returns null, so the caller gets null.
                input = Guide.EndShowKeyboardInput(res);
                done = true;
            }, null);
            while(!done)
            {
                // wait for asynchronous text input UI
                System.Threading.Thread.Sleep(300);
            }
            return input;
        }
	}
}
