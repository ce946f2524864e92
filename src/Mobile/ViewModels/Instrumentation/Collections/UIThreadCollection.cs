using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Core.Tools.Threading.Asserts;

namespace Mobile.ViewModels.Instrumentation.Collections;

/// <summary>
/// A read-only view of an observable list for the UI thread, which every read checks. Disposing
/// it disposes the list when that is disposable.
/// </summary>
public sealed class UIThreadCollection<T> : IReadOnlyList<T>, INotifyCollectionChanged, IDisposable
{
    private readonly ObservableCollection<T> _source;

    public UIThreadCollection(ObservableCollection<T> source)
    {
        _source = source;
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged
    {
        add => _source.CollectionChanged += value;
        remove => _source.CollectionChanged -= value;
    }

    public int Count
    {
        get
        {
            ThreadAssert.IsUI();
            return _source.Count;
        }
    }

    public T this[int index]
    {
        get
        {
            ThreadAssert.IsUI();
            return _source[index];
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        ThreadAssert.IsUI();
        return _source.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Dispose()
    {
        (_source as IDisposable)?.Dispose();
    }
}
