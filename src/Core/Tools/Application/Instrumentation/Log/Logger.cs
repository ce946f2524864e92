/*
 * Each logging method builds its text and passes it, with a level word, to one writer. That writer
 * prefixes local time as hours, minutes, seconds and milliseconds, followed by the level and the
 * logger's bracketed name. Exception overloads append the exception's ToString to the message.
 */
using System;

namespace Core.Tools.Application.Instrumentation.Log;

/// <summary>
/// Writes one line per entry to standard error: time, level, logger name and text.
/// </summary>
internal sealed class Logger : ILogger
{
    private readonly string _name;

    public Logger(string name)
    {
        _name = name;
    }

    public void Trace(string message, params object[] args)
    {
        Write("TRACE", Format(message, args));
    }

    public void Info(string message, params object[] args)
    {
        Write("INFO", Format(message, args));
    }

    public void Info(Exception exception, string message = null)
    {
        Write("INFO", WithException(message, exception));
    }

    public void Warn(Exception exception, string message)
    {
        Write("WARN", WithException(message, exception));
    }

    public void Error(string message, bool log = true)
    {
        Write("ERROR", message);
    }

    public void DevError(string message)
    {
        Write("ERROR", "DevError: " + message);
    }

    private static string Format(string message, object[] args)
    {
        // Without args the message is written unchanged, so braces in it are not parsed. With
        // args, string.Format throws on a malformed placeholder.
        return args == null || args.Length == 0 ? message : string.Format(message, args);
    }

    private static string WithException(string message, Exception exception)
    {
        // Without a message the text is just the exception's ToString, or empty when the exception
        // is null as well.
        return string.IsNullOrEmpty(message) ? exception?.ToString() : message + " " + exception;
    }

    private void Write(string level, string text)
    {
        // DateTime.Now gives local time, so times shift with the device's time zone.
        Console.Error.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} [{_name}] {text}");
    }
}
