using System;
using System.Collections.ObjectModel;

namespace Core.Tools;

/// <summary>
/// Disposables disposed together, in the order added.
/// </summary>
public sealed class CompositeDisposable : Collection<IDisposable>, IDisposable
{
    public void Dispose()
    {
        foreach (var disposable in this)
        {
            disposable.Dispose();
        }

        Clear();
    }
}
