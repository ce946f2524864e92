/*
 * Converts a server algorithm info message into a PluginInfo, taking most fields from the nested
 * AlgoInfo and NickName and UserId from the outer message. The settings memento is looked up by
 * algorithm id, which creates and stores default settings for an id seen for the first time.
 */
using Core.Container;
using Core.Protobuf.Social;

namespace Mobile.Domain.Plugin;

[Export(InstanceKind.Single, typeof(IPluginTranslator))]
public class PluginTranslator : IPluginTranslator
{
	public PluginTranslator(IPluginsPersistenceService pluginsPersistenceService)
	{
		_pluginsPersistenceService = pluginsPersistenceService;
	}

	#region Public methods and operators

	public IPluginInfo ToDomain(ProtoSLAlgoInfo protoObject)
	{
		return new PluginInfo(
			protoObject.AlgoInfo.AlgorithmId,
			protoObject.AlgoInfo.ProductTitle,
			protoObject.AlgoInfo.PictureUrl,
			protoObject.AlgoInfo.Description,
			protoObject.NickName,
			protoObject.UserId,
			protoObject.AlgoInfo.HashSum,
			_pluginsPersistenceService.GetMemento(protoObject.AlgoInfo.AlgorithmId));
	}

	#endregion

	private readonly IPluginsPersistenceService _pluginsPersistenceService;
}
