/*
 * The chart card adds the chart JSON context to the base card. SymbolContext, which the interface
 * also requires, is supplied by the inherited SymbolOverviewCardViewModel.
 */
using Mobile.AlgoModel.Chart;
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewChartCardViewModel : IRaisePropertyChanged
{
    IChartJsonContext ChartJsonContext { get; }

    ISymbolContext SymbolContext { get; }
}

public sealed class SymbolOverviewChartCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewChartCardViewModel
{
    public SymbolOverviewChartCardViewModel(IChartJsonContext chartJsonContext, ISymbolContext symbolContext)
        : base(symbolContext)
    {
        ChartJsonContext = chartJsonContext;
    }

    public IChartJsonContext ChartJsonContext { get; }
}
