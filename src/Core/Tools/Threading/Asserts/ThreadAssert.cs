using System;
using Core.Tools.Application.Instrumentation.Log;

namespace Core.Tools.Threading.Asserts;

/// <summary>
/// Checks that code runs on the thread it belongs to. A wrong thread is logged as a DevError; the
/// caller goes on.
/// </summary>
public static class ThreadAssert
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(ThreadAssert));

    [ThreadStatic]
    private static ThreadKind? _currentThreadKind;

    /// <summary>
    /// The kind of the calling thread; null on a thread that no dispatcher owns.
    /// </summary>
    public static ThreadKind? CurrentThreadKind
    {
        get => _currentThreadKind;
        internal set => _currentThreadKind = value;
    }

    public static void IsMain()
    {
        AlwaysThreadIs(ThreadKind.Main);
    }

    public static void IsUI()
    {
        AlwaysThreadIs(ThreadKind.UserInterface);
    }

    public static void AlwaysThreadIs(ThreadKind threadKind)
    {
        if (_currentThreadKind != threadKind)
        {
            _logger.DevError($"Expected the {threadKind} thread, but running on "
                             + (_currentThreadKind?.ToString() ?? "thread #" + Environment.CurrentManagedThreadId));
        }
    }
}
