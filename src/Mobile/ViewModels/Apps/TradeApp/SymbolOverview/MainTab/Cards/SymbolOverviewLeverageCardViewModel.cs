/*
 * A leverage card with no members of its own, plus a single factory. The main tab view model
 * receives the factory interface, and each Create call builds a new card for the given symbol
 * context.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewLeverageCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewLeverageCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewLeverageCardViewModel
{
    public SymbolOverviewLeverageCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}

public interface ISymbolOverviewLeverageCardViewModelFactory
{
    ISymbolOverviewLeverageCardViewModel Create(ISymbolContext symbolContext);
}

[Export(InstanceKind.Single, typeof(ISymbolOverviewLeverageCardViewModelFactory))]
public sealed class SymbolOverviewLeverageCardViewModelFactory : ISymbolOverviewLeverageCardViewModelFactory
{
    public ISymbolOverviewLeverageCardViewModel Create(ISymbolContext symbolContext)
    {
        return new SymbolOverviewLeverageCardViewModel(symbolContext);
    }
}
