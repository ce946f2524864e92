/*
 * This card carries an optional plugin id beside the symbol context. A null id means the overview
 * was not opened for a plugin. The single factory passes both values through unchanged, and each
 * Create call builds a new card. The main tab view model receives the plugin id and this factory
 * together.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewPluginsCardViewModel : ISymbolOverviewCardViewModel
{
    /// <summary>
    /// The plugin the overview was opened for, if any.
    /// </summary>
    long? PluginId { get; }
}

public sealed class SymbolOverviewPluginsCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewPluginsCardViewModel
{
    public SymbolOverviewPluginsCardViewModel(ISymbolContext symbolContext, long? pluginId)
        : base(symbolContext)
    {
        PluginId = pluginId;
    }

    public long? PluginId { get; }
}

public interface ISymbolOverviewPluginsCardViewModelFactory
{
    ISymbolOverviewPluginsCardViewModel Create(ISymbolContext symbolContext, long? pluginId);
}

[Export(InstanceKind.Single, typeof(ISymbolOverviewPluginsCardViewModelFactory))]
public sealed class SymbolOverviewPluginsCardViewModelFactory : ISymbolOverviewPluginsCardViewModelFactory
{
    public ISymbolOverviewPluginsCardViewModel Create(ISymbolContext symbolContext, long? pluginId)
    {
        return new SymbolOverviewPluginsCardViewModel(symbolContext, pluginId);
    }
}
