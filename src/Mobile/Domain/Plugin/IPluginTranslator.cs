/*
 * Contract for turning a ProtoSLAlgoInfo protobuf message into a domain IPluginInfo.
 */
using Core.Protobuf.Social;

namespace Mobile.Domain.Plugin;

public interface IPluginTranslator
{
	IPluginInfo ToDomain(ProtoSLAlgoInfo protoObject);
}
