/*
 * Builds the plugin catalogue over the CId connection in stages. It fetches the access list and
 * keeps only plugin-type algorithms, searches their descriptions in one request, fetches metadata
 * for each plugin in parallel, then downloads icons. Each stage waits for the previous one. An
 * unsuccessful response is tracked as an analytics event and yields an empty result instead of
 * stopping the caller. Loaded fires after metadata is applied but before icons arrive, so
 * listeners may still see IconBytes unset.
 */
using Core.Container;
using Core.Protobuf;
using Core.Protobuf.Social;
using Core.Tools.Cancellation;
using Core.Tools.Extensions;
using Mobile.Domain.Analytic;
using Mobile.Domain.Analytic.Events.Plugins;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection.Tasks;
using Mobile.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Mobile.Domain.Plugin;

[Export(InstanceKind.Single, typeof(IPluginLoader))]
public class PluginLoader : IPluginLoader
{
    private readonly IAnalyticService _analyticService;
    private readonly ICIdCommunicator _cIdCommunicator;
    private readonly IPluginIconRepository _pluginIconRepository;
    private readonly IPluginMetaDataParser _pluginMetaDataParser;
    private readonly IPluginTranslator _pluginTranslator;
    /// <summary>
    /// Created once per loader instance; every readiness wait and request passes its PublicToken,
    /// and each stage checks it before using a response.
    /// </summary>
    private readonly IPrivateCancellationToken _privateCancellationToken;

    public PluginLoader(
        ICIdCommunicator cIdCommunicator,
        IPluginTranslator pluginTranslator,
        IPluginMetaDataParser pluginMetaDataParser,
        IPrivateCancellationTokenFactory privateCancellationTokenFactory,
        IPluginIconRepository pluginIconRepository,
        IAnalyticService analyticService)
    {
        _cIdCommunicator = cIdCommunicator;
        _pluginTranslator = pluginTranslator;
        _pluginMetaDataParser = pluginMetaDataParser;
        _pluginIconRepository = pluginIconRepository;
        _analyticService = analyticService;
        _privateCancellationToken = privateCancellationTokenFactory.Create();
    }

    /// <summary>
    /// Starts as an empty list so callers reading it before Load finishes never see null. Load
    /// replaces it as a whole and fills it in place with metadata and icons afterwards.
    /// </summary>
    public IReadOnlyList<IPluginInfo> PluginInfos { get; private set; } = Array.Empty<IPluginInfo>();

    public async Task Load()
    {
        await _cIdCommunicator.ReadyAsync(_privateCancellationToken.PublicToken);
        var pluginIds = await LoadPluginIds();
        PluginInfos = await LoadPluginData(pluginIds);
        await Task.WhenAll(PluginInfos.Select(LoadMetaData));
        // Raised between the metadata and icon stages, so subscribers get names and metadata
        // without waiting on image downloads.
        Loaded.Raise();
        await Task.WhenAll(PluginInfos.Select(LoadPluginIconAsync));
    }

    /// <summary>
    /// Reuses the batch path with a one-element array; for example, id 42 becomes [42]. It leaves
    /// PluginInfos untouched and does not raise Loaded. SingleOrDefault returns null when the
    /// search gave nothing back and throws if it returned more than one entry.
    /// </summary>
    public async Task<IPluginInfo?> LoadById(long id)
    {
        await _cIdCommunicator.ReadyAsync(_privateCancellationToken.PublicToken);
        var pluginInfos = await LoadPluginData(id.AsArray());
        await Task.WhenAll(pluginInfos.Select(LoadMetaData));
        var plugin = pluginInfos.SingleOrDefault();
        if (plugin is not null) await LoadPluginIconAsync(plugin);
        return plugin;
    }

    public event Action? Loaded;

    private async Task LoadPluginIconAsync(IPluginInfo plugin)
    {
        // Missing, relative or malformed URLs are skipped, leaving IconBytes as it was.
        if (string.IsNullOrEmpty(plugin.IconUrl) || !Uri.IsWellFormedUriString(plugin.IconUrl, UriKind.Absolute)) return;
        plugin.IconBytes = await _pluginIconRepository.GetImageAsync(plugin.IconUrl, _privateCancellationToken.PublicToken);
    }

    private async Task<long[]> LoadPluginIds()
    {
        var accessListResult = await _cIdCommunicator.SendRequestAsTask<ProtoSLAlgoAccessListRes>(new ProtoSLAlgoAccessListReq(), _privateCancellationToken.PublicToken);

        if (!accessListResult.Succeed) _analyticService.Track(new WebviewPluginsErrorEvent(string.Empty, "InternalProtoError"));
        // Returns an empty array on cancellation, failure or an empty access list, which lets
        // LoadPluginData return early without sending a request.
        if (_privateCancellationToken.PublicToken.IsCanceled || !accessListResult.Succeed || !accessListResult.Response.Access.Any()) return Array.Empty<long>();
        // Distinct ensures that an algorithm listed more than once in the access list is searched
        // only once.
        return accessListResult.Response.Access.Where(IsPlugin).Select(x => x.AlgorithmId).Distinct().ToArray();
    }

    private async Task<IReadOnlyList<IPluginInfo>> LoadPluginData(long[] pluginIds)
    {
        // Skips the search round trip entirely when there are no ids.
        if (pluginIds.IsEmpty()) return Array.Empty<IPluginInfo>();
        var request = new ProtoSLAlgoSearchReq
        {
            AlgorithmId = pluginIds
        };
        await _cIdCommunicator.ReadyAsync(_privateCancellationToken.PublicToken);
        var pluginInfoResult = await _cIdCommunicator.SendRequestAsTask<ProtoSLAlgoSearchRes>(request, _privateCancellationToken.PublicToken);

        if (!pluginInfoResult.Succeed) _analyticService.Track(new WebviewPluginsErrorEvent(string.Empty, "InternalProtoError"));
        if (_privateCancellationToken.PublicToken.IsCanceled || !pluginInfoResult.Succeed) return Array.Empty<IPluginInfo>();
        return pluginInfoResult.Response.AlgoInfo.Select(_pluginTranslator.ToDomain).ToArray();
    }

    private async Task LoadMetaData(IPluginInfo pluginInfo)
    {
        var metaDataRequest = CreateMetaDataRequest(pluginInfo);
        var metaDataResult = await _cIdCommunicator.SendRequestAsTask<ProtoSLAlgoDataRes>(metaDataRequest, _privateCancellationToken.PublicToken);

        if (!metaDataResult.Succeed) _analyticService.Track(new WebviewPluginsErrorEvent(string.Empty, "InternalProtoError"));
        if (_privateCancellationToken.PublicToken.IsCanceled || !metaDataResult.Succeed) return;
        // If parsing fails, the existing metadata is kept and no analytics event is recorded.
        if (_pluginMetaDataParser.TryParse(metaDataResult.Response.Metadata, out var pluginMetaData))
        {
            pluginInfo.UpdateMetaData(pluginMetaData);
        }
    }

    private static ProtoSLAlgoDataReq CreateMetaDataRequest(IPluginInfo pluginInfo)
    {
        // Asks only for the metadata part; the algorithm file and default parameters are not
        // requested.
        return new ProtoSLAlgoDataReq
        {
            AlgorithmId = pluginInfo.Id,
            AlgoFile = false,
            Metadata = true,
            DefaultParameters = false
        };
    }

    private static bool IsPlugin(ProtoSLAlgoAccess algo)
    {
        return algo.AlgorithmType == ProtoSLAlgoType.SlalgotypePlugin;
    }
}
