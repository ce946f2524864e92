using System;
using System.Threading.Tasks;

namespace Core.Tools.Extensions;

public static class TaskExtensions
{
    /// <summary>
    /// Marks a failure of the task as observed, so that it is not raised as unobserved; returns
    /// the task itself for further continuations.
    /// </summary>
    public static Task HandleException(this Task task)
    {
        task.ContinueWith(failed => _ = failed.Exception, TaskContinuationOptions.OnlyOnFaulted);
        return task;
    }

    /// <summary>
    /// Ignores the cancellation of the task; other failures still surface.
    /// </summary>
    public static async Task HandleCancellation(this Task task)
    {
        try
        {
            await task;
        }
        catch (OperationCanceledException)
        {
        }
    }
}
