using StrongInject;

namespace Core
{
    [Register(typeof(Tools.Time.StopwatchFactory), Scope.SingleInstance, typeof(Tools.Time.IStopwatchFactory))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
