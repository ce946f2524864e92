/*
 * A single shared factory wraps a parameters factory in a new button view model on each Create
 * call; nothing is cached. The button holds no command or state of its own, only the parameters
 * factory. Whatever handles the button reads the symbol context through that factory.
 */
using Mobile.ViewModels.Apps.TradeApp.Orders.CreateOrder.ParametersFactory;
using Mobile.ViewModels.Controls.ActionButton;

namespace Mobile.ViewModels.Apps.TradeApp.Orders;

public interface ICreateOrderActionButtonViewModelFactory
{
    /// <summary>
    /// The button that creates an order with the parameters the factory gives.
    /// </summary>
    IActionButtonViewModel Create(ICreateMarketOrderParametersFromSymbolContextFactory parametersFactory);
}

[Export(InstanceKind.Single, typeof(ICreateOrderActionButtonViewModelFactory))]
public sealed class CreateOrderActionButtonViewModelFactory : ICreateOrderActionButtonViewModelFactory
{
    public IActionButtonViewModel Create(ICreateMarketOrderParametersFromSymbolContextFactory parametersFactory)
    {
        return new CreateOrderActionButtonViewModel(parametersFactory);
    }
}

/// <summary>
/// ParametersFactory is set once in the constructor and never replaced.
/// </summary>
public sealed class CreateOrderActionButtonViewModel : ViewModel, IActionButtonViewModel
{
    public CreateOrderActionButtonViewModel(ICreateMarketOrderParametersFromSymbolContextFactory parametersFactory)
    {
        ParametersFactory = parametersFactory;
    }

    public ICreateMarketOrderParametersFromSymbolContextFactory ParametersFactory { get; }
}
