/*
 * Supplies plugin buttons, an add-plugin button and successive dummy plugin buttons.
 */
namespace Mobile.ViewModels.Controls.AddPlugin;

public interface IPluginElementsCollectionFactory
{
    IPluginButtonViewModel[] Create();
    IAddPluginButtonViewModel CreateAddPluginButton();
    IPluginButtonViewModel GetNextDummyPluginButton();
}
