/*
 * Checks two settings services built on the app's persistence. The invite app name reads empty
 * until set and is reloaded by a new run on the same data folder. The plugin settings hand out one
 * cached memento per plugin id, with defaults, and keep sort orders a dense 1..N sequence as
 * plugins are moved, saved and reloaded.
 */
using Mobile.Domain.Persistence;
using Mobile.Domain.Plugin;
using Xunit;

namespace Mobile.Tests.Persistence;

public class SettingsPersistenceTests
{
    [Fact]
    public async Task InviteAppNameSurvivesARestartAndReadsEmptyWhenUnset()
    {
        using var first = new AppRun();
        var service = first.Get<IInviteAppNamePersistenceService>();
        Assert.Equal(string.Empty, service.InviteAppName);

        service.InviteAppName = "partner app";
        await first.WaitUntilStored("partner app");

        using var restarted = new AppRun(dataFolder: first.DataFolder);
        Assert.Equal("partner app", restarted.Get<IInviteAppNamePersistenceService>().InviteAppName);
    }

    [Fact]
    public void UnknownPluginGetsDefaultsAndTheNextSortOrder()
    {
        var service = new TestContainer().Get<IPluginsPersistenceService>();

        // Unknown ids get the next free sort order, in the order they are first requested: 10 gets
        // 1 and 20 gets 2.
        var first = service.GetMemento(10);
        var second = service.GetMemento(20);

        Assert.True(first.IsEnabled && first.ShowInTradeTabs && first.ShowInSymbolOverviewTabs && first.ShowInSymbolOverviewEmbedded);
        Assert.Equal((1, 2), (first.SortOrder, second.SortOrder));
        // Asking again returns the same instance, so edits made to it change the service's state.
        Assert.Same(first, service.GetMemento(10));
    }

    [Fact]
    public async Task MoveKeepsTheOrdersOneToNAndSaveKeepsThemForARestart()
    {
        using var first = new AppRun();
        var service = first.Get<IPluginsPersistenceService>();
        var ids = new long[] { 1, 2, 3, 4 };
        foreach (var id in ids) service.GetMemento(id);
        var sortingChanges = 0;
        service.SortingChanged += () => sortingChanges++;

        // Starting from orders 1, 2, 3, 4, moving id 4 to place 2 pushes ids 2 and 3 down to
        // places 3 and 4.
        service.Move(4, 2);
        Assert.Equal(new[] { 1, 3, 4, 2 }, ids.Select(id => service.GetMemento(id).SortOrder));
        // Moving id 1 from place 1 to place 3 lifts the ids at places 2 and 3 (ids 4 and 2) up by
        // one, which gives 3, 2, 4, 1.
        service.Move(1, 3);
        Assert.Equal(new[] { 3, 2, 4, 1 }, ids.Select(id => service.GetMemento(id).SortOrder));
        // Each Move raises exactly one SortingChanged.
        Assert.Equal(2, sortingChanges);

        service.Save();
        // The restart must wait until the PluginsMemento has reached storage.
        await first.WaitUntilStored(nameof(PluginsMemento));

        using var restarted = new AppRun(dataFolder: first.DataFolder);
        var reloaded = restarted.Get<IPluginsPersistenceService>();
        Assert.Equal(new[] { 3, 2, 4, 1 }, ids.Select(id => reloaded.GetMemento(id).SortOrder));
    }
}
