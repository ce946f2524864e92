/*
 * Registers this assembly's connection types with StrongInject. The socket and TLS stream
 * factories and the proto logger are single instances. The inbound handlers and ServerConnection
 * are created per dependency, so each ServerConnection gets its own handler instances.
 */
using StrongInject;

namespace Mobile.Connection
{
    [Register(typeof(Connection.Factories.SocketFactory), Scope.SingleInstance, typeof(Connection.Factories.ISocketFactory))]
    [Register(typeof(Connection.Factories.SslStreamFactory), Scope.SingleInstance, typeof(Connection.Factories.ISslStreamFactory))]
    [Register(typeof(Log.ProtoObjectLogger), Scope.SingleInstance, typeof(Log.IProtoObjectLogger))]
    [Register(typeof(Handlers.Inbound.ReceivedMessageLogHandler), Scope.InstancePerDependency)]
    [Register(typeof(Handlers.Inbound.DispatchToMainThreadHandler), Scope.InstancePerDependency)]
    [Register(typeof(Handlers.Inbound.FinalInboundHandler), Scope.InstancePerDependency, typeof(Handlers.Inbound.IFinalInboundHandler))]
    [Register(typeof(Connection.ServerConnection), Scope.InstancePerDependency)]
    public sealed class GeneratedAssemblyModule
    {
    }
}
