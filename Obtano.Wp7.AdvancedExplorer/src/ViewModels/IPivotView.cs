/*
 * Requires a view to expose a read-only Header string.
 */
namespace Obtano.Wp7.AdvancedExplorer.ViewModels
{

    interface IPivotView
    {
        string Header { get; }
    }
}
