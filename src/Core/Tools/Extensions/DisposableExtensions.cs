using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Tools.Extensions;

public static class DisposableExtensions
{
    /// <summary>
    /// Hands the object to the collection, which disposes it with the others; returns the object.
    /// </summary>
    public static T AddTo<T>(this T disposable, ICollection<IDisposable> disposables) where T : IDisposable
    {
        disposables.Add(disposable);
        return disposable;
    }

    public static void DisposeIfDisposable(this object value)
    {
        (value as IDisposable)?.Dispose();
    }

    public static void DisposeAll<T>(this IEnumerable<T> disposables) where T : IDisposable
    {
        foreach (var disposable in disposables.ToArray())
        {
            disposable.Dispose();
        }
    }
}
