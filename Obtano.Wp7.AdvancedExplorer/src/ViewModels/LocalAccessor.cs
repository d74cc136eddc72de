/*
 * Exposes one static AppResources instance through an instance property, so every LocalAccessor
 * returns that same object.
 */
using Obtano.Wp7.AdvancedExplorer.Resources;

namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{
  public class LocalAccessor
  {
    public LocalAccessor()
    {
    }

    /// <summary>
    /// Public and settable, so reassigning it changes what every accessor's Resources returns.
    /// </summary>
    public static AppResources resources = new AppResources(); 

    public AppResources Resources
    {
      get
      {
        return resources;
      }
    }
  }
}
