/*
 * Exercises the partner and web view paths through full app runs. A deep link is split into UTM,
 * token and nickname storages and reported to the server. Partner parameters come back after a
 * restart on the same data folder. Referral data from two listeners is stored on the main thread,
 * and web view messages are sorted by the prefix of their type. Symbol filtering and quote key
 * equality are checked directly. Each test builds its own AppRun, so no storage carries over
 * between tests.
 */
using System.Collections.Concurrent;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Partner;
using Mobile.Domain.Symbols;
using Mobile.Infrastructure.Conversion;
using Mobile.Infrastructure.Partner;
using Mobile.Infrastructure.Server.Symbol;
using Mobile.Infrastructure.WebView;
using Mobile.ViewModels.Services.Advertising;
using Xunit;

namespace Mobile.Tests.Infrastructure;

public class PartnerAndWebViewTests
{
    [Fact]
    public async Task DeepLinkSavesSponsorUtmParametersAndToken()
    {
        using var run = new AppRun();
        await run.App.Start();
        var detector = run.Get<IMiriNexDeepLinkIBParametersDetector>();
        // The query carries u for the nickname, five utm_ keys and token; each is checked below
        // against the storage it should land in.
        const string link = "https://app.example/open?u=partner1&utm_source=src&utm_medium=med&utm_campaign=camp&utm_term=term&utm_gclid=g1&token=token-bob";

        detector.SaveIBParametersFromDeepLinkIfExist(link);

        var utm = run.Get<IUtmParametersStorage>();
        Assert.Equal(("src", "med", "camp", "term", "g1"), (utm.Source, utm.Medium, utm.Campaign, utm.Term, utm.Gclid));
        Assert.Equal("token-bob", run.Get<IOAuthTokenStorage>().Token);
        Assert.True(detector.TryGetNickname(out var nickname));
        Assert.Equal("partner1", nickname);
        // Attribution reaches the server asynchronously, so the test polls. The recorded pair is
        // the nickname together with the whole original link.
        await run.WaitUntil(() => run.Server.Attributions.Contains(("partner1", link)));

        // A second run, never started, shows that a link without a query and a string that is not
        // a URL leave every storage empty and throw nothing.
        using var other = new AppRun();
        var otherDetector = other.Get<IMiriNexDeepLinkIBParametersDetector>();
        otherDetector.SaveIBParametersFromDeepLinkIfExist("https://app.example/open");
        otherDetector.SaveIBParametersFromDeepLinkIfExist("not a link");
        Assert.Equal((null, null), (other.Get<IUtmParametersStorage>().Source, other.Get<IOAuthTokenStorage>().Token));
        Assert.False(otherDetector.TryGetNickname(out _));
    }

    [Fact]
    public async Task PartnerParametersSurviveARestart()
    {
        using var first = new AppRun();
        var storage = first.Get<IMiriNexIBParametersStorage>();
        storage.SetNicknameParameter("partner1");
        storage.SetInviteLink("https://app.example/invite/p-9");
        // The restart below reads the same folder, so the test must wait until the invite link has
        // been stored.
        await first.WaitUntilStored("https://app.example/invite/p-9");

        using var restarted = new AppRun(dataFolder: first.DataFolder);
        var restored = restarted.Get<IMiriNexIBParametersStorage>();
        Assert.Equal(("partner1", "https://app.example/invite/p-9"), (restored.Nickname, restored.InviteLink));
        // Clear is checked on the restored instance, through InviteLink only.
        restored.Clear();
        Assert.Null(restored.InviteLink);
    }

    [Fact]
    public async Task ReferralParametersAreStoredOnTheMainThread()
    {
        using var run = new AppRun();
        await run.App.Start();
        var storage = run.Get<IThirdPartyIBParametersStorage>();
        var changes = new ConcurrentQueue<ThreadKind?>();
        // Each Changed notification records the thread that raised it, so the final assert can
        // show that both listener paths end on Main.
        storage.Changed += () => changes.Enqueue(ThreadAssert.CurrentThreadKind);

        // The Branch callback is delivered on the UI thread. af_sub4 carries the trader id as a
        // long and af_sub3 carries the plant id.
        await run.OnUI(() => run.Get<IBranchParametersListener>().OnBranchParametersReceived(
            new Dictionary<string, object> { ["af_sub4"] = 12345L, ["af_sub3"] = "plant-x" }));
        await run.WaitUntil(() => storage.ReferralTraderData?.TraderId == 12345);
        Assert.Equal("plant-x", storage.ReferralTraderData.PlantId);

        var firebase = run.Get<IFirebaseDynamicLinkParametersListener>();
        // The first payload's referralId is not numeric and produces no change; only the second,
        // 777, is awaited. The two recorded changes are therefore the Branch one and this one.
        firebase.OnFirebaseDynamicLinkParametersReceived(new Dictionary<string, string> { ["referralId"] = "abc", ["referralPlantId"] = "p7" });
        firebase.OnFirebaseDynamicLinkParametersReceived(new Dictionary<string, string> { ["referralId"] = "777", ["referralPlantId"] = "p7" });
        await run.WaitUntil(() => storage.ReferralTraderData?.TraderId == 777);
        Assert.Equal(new ThreadKind?[] { ThreadKind.Main, ThreadKind.Main }, changes);

        storage.Clear();
        Assert.Null(storage.ReferralTraderData);
    }

    [Fact]
    public void WebViewMessagesAreRoutedByType()
    {
        using var run = new AppRun();
        var parser = run.Get<IWebViewMessageTypeParser>();

        // Routing goes by the exact prefix before the slash in the type field. A lookalike prefix,
        // a missing type field and malformed JSON all fall to Unknown rather than throwing.
        Assert.Equal(
            new[] { WebViewPostMessageRoute.Algo, WebViewPostMessageRoute.Invite, WebViewPostMessageRoute.MobileWeb, WebViewPostMessageRoute.Unknown, WebViewPostMessageRoute.Unknown, WebViewPostMessageRoute.Unknown },
            new[] { "{\"type\":\"Automate/run\"}", "{\"type\":\"Invite/friend\"}", "{\"type\":\"MobileWeb/open\"}", "{\"type\":\"XAutomate/run\"}", "{\"kind\":\"x\"}", "{not json" }
                .Select(parser.Parse));
    }

    [Fact]
    public void EnabledSymbolsPassTheFilterAndQuoteKeysCompareBothParts()
    {
        var filter = new EnabledLightSymbolsFilter();
        // The first symbol, with true as its third argument, passes the filter; the second, with
        // false, is rejected.
        Assert.True(filter.MatchesTheFilter(new Symbol(1, "EURUSD", true, new DigitsInfo(5, 4), null, null)));
        Assert.False(filter.MatchesTheFilter(new Symbol(3, "XAUUSD", false, new DigitsInfo(2, 1), null, null)));

        // Equality and hashing use both numbers, so (1, 42) differs from (2, 42). The logger form
        // shows only the second number, 42.
        var key = new QuoteTimestampSubscriptionKey(1, 42);
        Assert.Equal(key, new QuoteTimestampSubscriptionKey(1, 42));
        Assert.Equal(key.GetHashCode(), new QuoteTimestampSubscriptionKey(1, 42).GetHashCode());
        Assert.NotEqual(key, new QuoteTimestampSubscriptionKey(2, 42));
        Assert.Equal("42", key.GetStringRepresentationForLogger());
    }
}
