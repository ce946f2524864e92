using System;

namespace Core.Tools.Application.Instrumentation.Log;

public interface ILogger
{
    void Trace(string message, params object[] args);
    void Info(string message, params object[] args);
    void Info(Exception exception, string message = null);
    void Warn(Exception exception, string message);
    void Error(string message, bool log = true);

    /// <summary>
    /// A state that only a programming error leads to; written as an error entry.
    /// </summary>
    void DevError(string message);
}
