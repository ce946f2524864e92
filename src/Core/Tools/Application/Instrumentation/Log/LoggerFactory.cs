using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Core.Tools.Application.Instrumentation.Log;

public class LoggerFactory
{
    public static ILogger GetClassLogger(string name)
    {
        return new Logger(name);
    }

    /// <summary>
    /// Names the logger after the class whose code calls this, e.g. from its static field.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ILogger GetClassLogger()
    {
        return new Logger(new StackFrame(1, false).GetMethod()?.DeclaringType?.Name ?? string.Empty);
    }

    public ILogger GetLogger<T>()
    {
        return new Logger(typeof(T).Name);
    }
}
