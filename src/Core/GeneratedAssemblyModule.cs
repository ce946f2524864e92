/*
 * Registers the core service implementations with StrongInject, each as one shared instance behind
 * its interface, so every consumer of an interface gets the same object. Services that need a
 * dispatcher receive the one the app hands in.
 */
using StrongInject;

namespace Core
{
    /// <summary>
    /// The dispatchers are not here: the app creates and starts them and hands them in.
    /// </summary>
    [Register(typeof(Tools.Time.StopwatchFactory), Scope.SingleInstance, typeof(Tools.Time.IStopwatchFactory))]
    [Register(typeof(Tools.Cancellation.PrivateCancellationTokenFactory), Scope.SingleInstance, typeof(Tools.Cancellation.IPrivateCancellationTokenFactory))]
    [Register(typeof(Tools.Cancellation.CancellationTokenSourceFactory), Scope.SingleInstance, typeof(Tools.Cancellation.ICancellationTokenSourceFactory))]
    [Register(typeof(Tools.Timers.PowerConsumingTimer.PowerConsumingMainThreadTimerFactory), Scope.SingleInstance, typeof(Tools.Timers.PowerConsumingTimer.IPowerConsumingMainThreadTimerFactory))]
    [Register(typeof(Mapper.ClassMapper), Scope.SingleInstance, typeof(Mapper.IClassMapper))]
    [Register(typeof(Tools.FileManagement.FileService), Scope.SingleInstance, typeof(Tools.FileManagement.IFileService))]
    public sealed class GeneratedAssemblyModule
    {
        /// <summary>
        /// Lets the container satisfy any Lazy&lt;T&gt; by wrapping its own factory, so the
        /// dependency is built only when Value is first read. A Lazy made with this constructor is
        /// thread-safe, so concurrent first reads still run the factory once.
        /// </summary>
        [Factory]
        public static System.Lazy<T> CreateLazy<T>(System.Func<T> factory) => new(factory);
    }
}
