/*
 * Single shared chart repository that passes the symbol repository to ReadyStatusWrapper. It keeps
 * one local chart context for its whole lifetime.
 */
using Core.Container;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Symbols;

namespace Mobile.AlgoModel.Chart;

[Export(InstanceKind.Single, typeof(IChartRepository))]
public sealed class ChartRepository : ReadyStatusWrapper, IChartRepository
{
    public ChartRepository(ISymbolRepository symbolRepository)
        : base(symbolRepository)
    {
    }

    public IChartJsonContext LocalChartContext { get; } = new ChartJsonContext();
}
