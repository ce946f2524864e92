/*
 * Drives the plugin repository through a started, signed-in app. After login it holds the
 * non-draft plugins with their titles and icons. It follows the server's access-change and
 * has-changes events, caches plugins loaded by id, and reloads for a different user after a new
 * sign-in. Each test waits for ReadyAsync before reading, and reads the repository's collections
 * on the UI thread through OnUI.
 */
using Core.Protobuf.Social;
using Mobile.Domain.Analytic.Events.Plugins;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Extensions;
using Mobile.Domain.Persistence;
using Mobile.Domain.Plugin;
using Mobile.Infrastructure.Connection;
using Stubs;
using Xunit;

namespace Mobile.Tests.Plugins;

public class PluginRepositoryTests
{
    [Fact]
    public async Task AfterLogInTheRepositoryHoldsTheNonDraftPluginsWithMetadataAndIcons()
    {
        var settings = new TestContainer();
        // Plugin 102 is switched off in saved settings before the run starts. EnabledPlugins below
        // therefore holds only 101, while Plugins holds both.
        settings.Get<IPluginsPersistenceService>().GetMemento(102).IsEnabled = false;
        await settings.Get<IPersistenceService>().SaveMementoAsync<PluginsMemento>();
        using var run = new AppRun("token-alice", settings.DataFolder);

        await run.App.Start();
        var repository = run.App.Get<IPluginRepository>();
        await repository.ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        // Icons are filled in after the ready signal, so the test waits until every plugin has its
        // bytes.
        await run.WaitUntil(() => repository.Plugins.All(plugin => plugin.IconBytes != null));

        var plugins = await run.OnUI(() => repository.Plugins.ToArray());
        Assert.Equal(new long[] { 101, 102 }, plugins.Select(plugin => plugin.Id).Order());
        Assert.Equal("Trade Journal", plugins.Single(plugin => plugin.Id == 101).Title);
        Assert.Equal(Convert.FromBase64String("iVBORw0KGgoBAQ=="), plugins.Single(plugin => plugin.Id == 101).IconBytes);
        Assert.Equal(new long[] { 101 }, await run.OnUI(() => repository.EnabledPlugins.Select(plugin => plugin.Id).ToArray()));
    }

    [Fact]
    public async Task ServerEventsKeepTheRepositoryInStep()
    {
        using var run = new AppRun("token-alice");
        await run.App.Start();
        var repository = run.App.Get<IPluginRepository>();
        await repository.ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var kept = await run.OnUI(() => repository.Plugins.Single(plugin => plugin.Id == 101));
        var alice = run.Server.Seed.Users[0];

        // Plugin 105 is seeded and an access change is pushed, yet after 300 ms it is still
        // absent: the access event alone does not add it.
        alice.Plugins.Add(new SeedPlugin { AlgorithmId = 105, AlgorithmType = ProtoSLAlgoType.SlalgotypePlugin, Title = "Added", Icon = "AQ==" });
        run.Server.Push(ServerKind.CId, new ProtoSLAlgoAccessChangeEvent { Access = { new ProtoSLAlgoAccess { AlgorithmId = 105, AlgorithmType = ProtoSLAlgoType.SlalgotypePlugin } } });
        await Task.Delay(300);
        Assert.DoesNotContain(105L, await run.OnUI(() => repository.Plugins.Select(plugin => plugin.Id).ToArray()));

        alice.Plugins.Single(plugin => plugin.AlgorithmId == 101).Title = "Trade Journal 2";
        alice.Plugins.Single(plugin => plugin.AlgorithmId == 102).IsDraft = true;
        // One has-changes event per id: 105 gets added, 101 is updated in place with its new
        // title, and 102, now a draft, is removed.
        foreach (var id in new long[] { 105, 101, 102 })
        {
            run.Server.Push(ServerKind.CId, new ProtoSLAlgoHasChangesEvent { AlgorithmId = id });
        }

        await run.WaitUntil(() => repository.Plugins.Select(plugin => plugin.Id).Order().SequenceEqual(new long[] { 101, 105 }) && kept.Title == "Trade Journal 2");
        // The same instance still stands for id 101, so anyone holding it sees the new title.
        Assert.Same(kept, await run.OnUI(() => repository.Plugins.Single(plugin => plugin.Id == 101)));
    }

    [Fact]
    public async Task NewSignInClearsAndReloadsAndLoadedPluginsAreCached()
    {
        using var run = new AppRun("token-alice");
        await run.App.Start();
        var repository = run.App.Get<IPluginRepository>();
        await repository.ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));

        // GetOrLoadById returns a task and is called through OnUI, hence the double await. The
        // second call returns the same object, and the loaded plugin joins Plugins.
        var loaded = await await run.OnUI(() => repository.GetOrLoadById(104));
        Assert.Same(loaded, await await run.OnUI(() => repository.GetOrLoadById(104)));
        Assert.Contains(loaded, await run.OnUI(() => repository.Plugins.ToArray()));

        // Storing another token and logging in again replaces the list with that user's single
        // plugin, 201.
        run.App.Get<IOAuthTokenStorage>().Set("token-bob");
        await run.App.Get<CIdLoginService>().LogInAsync();
        await run.WaitUntil(() => repository.Plugins.Select(plugin => plugin.Id).SequenceEqual(new long[] { 201 }));

        // During the run a WebviewPluginsErrorEvent with an empty first argument and
        // InternalProtoError is tracked.
        Assert.Contains(new WebviewPluginsErrorEvent(string.Empty, "InternalProtoError"), run.Analytics.Tracked);
    }
}
