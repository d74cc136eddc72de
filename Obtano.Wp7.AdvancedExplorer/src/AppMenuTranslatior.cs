/*
 * Replaces the text of each application bar menu item and icon button with the resource string
 * named by that text, so the page markup holds resource keys rather than display text.
 */
using System.Resources;
using Microsoft.Phone.Shell;

namespace Obtano.Wp7.AdvancedExplorer
{
    public static class AppMenuTranslatior
    {
        public static void TranslateAppMenu(IApplicationBar applicationBar, ResourceManager resourceManager)
        {
            for (int i = 0; i < applicationBar.MenuItems.Count; i++)
            {
                // The casts throw InvalidCastException for any entry that is not an
                // ApplicationBarMenuItem or an ApplicationBarIconButton.
                var item = (ApplicationBarMenuItem)applicationBar.MenuItems[i];
                item.Text = resourceManager.GetString(item.Text);
            }
            for (int i = 0; i < applicationBar.Buttons.Count; i++)
            {
                var item = (ApplicationBarIconButton)applicationBar.Buttons[i];
                item.Text = resourceManager.GetString(item.Text);
            }
        }
    }
}
