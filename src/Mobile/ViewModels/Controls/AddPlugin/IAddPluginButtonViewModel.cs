/*
 * Add-plugin button that raises Tapped, passing itself to subscribers.
 */
namespace Mobile.ViewModels.Controls.AddPlugin;

public interface IAddPluginButtonViewModel : IPluginSystemButtonViewModel
{
    event Action<IAddPluginButtonViewModel> Tapped;
}
