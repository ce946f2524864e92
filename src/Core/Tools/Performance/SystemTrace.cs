using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Core.Tools.Performance;

/// <summary>
/// Marks a traced section: the returned scope is an Activity of the app's ActivitySource, seen by
/// any listener that profiles the app, and ends on Dispose.
/// </summary>
public static class SystemTrace
{
    private static readonly ActivitySource _source = new("Mobile");

    public static IDisposable Measure([CallerMemberName] string name = "")
    {
        return _source.StartActivity(name) ?? (IDisposable)NoScope.Instance;
    }

    public static IDisposable Measure(Func<string> nameFactory)
    {
        return _source.HasListeners() ? Measure(nameFactory()) : NoScope.Instance;
    }

    private sealed class NoScope : IDisposable
    {
        public static readonly NoScope Instance = new();

        public void Dispose()
        {
        }
    }
}
