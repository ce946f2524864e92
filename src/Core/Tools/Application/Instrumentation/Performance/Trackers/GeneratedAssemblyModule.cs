/*
 * Registers the two connection-timing trackers as shared single instances behind their interfaces,
 * and LoggerFactory as a single instance under its own type.
 */
using StrongInject;

namespace Core.Tools.Application.Instrumentation.Performance.Trackers
{
    [Register(typeof(ServerConnectionTimeMeasurementTracker), Scope.SingleInstance, typeof(IServerConnectionTimeMeasurementTracker))]
    [Register(typeof(ServerAuthTimeMeasurementTracker), Scope.SingleInstance, typeof(IServerAuthTimeMeasurementTracker))]
    [Register(typeof(Log.LoggerFactory), Scope.SingleInstance)]
    public sealed class GeneratedAssemblyModule
    {
    }
}
