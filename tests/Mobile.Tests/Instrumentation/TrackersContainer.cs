using Core.Tools.Application.Instrumentation.Performance.Trackers;
using StrongInject;

namespace Mobile.Tests.Instrumentation;

[RegisterModule(typeof(Core.GeneratedAssemblyModule))]
[RegisterModule(typeof(GeneratedAssemblyModule))]
public partial class TrackersContainer
    : IContainer<IServerConnectionTimeMeasurementTracker>, IContainer<IServerAuthTimeMeasurementTracker>
{
}
