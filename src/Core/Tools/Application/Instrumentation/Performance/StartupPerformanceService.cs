using System;
using System.Diagnostics;
using Core.Tools.Application.Instrumentation.Log;

namespace Core.Tools.Application.Instrumentation.Performance;

/// <summary>
/// Logs how long the steps of the app's start take.
/// </summary>
public sealed class StartupPerformanceService
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(StartupPerformanceService));

    public static StartupPerformanceService Instance { get; } = new();

    private StartupPerformanceService()
    {
    }

    /// <summary>
    /// The step lasts until the returned object is disposed.
    /// </summary>
    public IDisposable Measure(string name)
    {
        return new Measurement(name);
    }

    private sealed class Measurement(string name) : IDisposable
    {
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public void Dispose()
        {
            _logger.Info("{0} took {1} ms", name, _stopwatch.ElapsedMilliseconds);
        }
    }
}
