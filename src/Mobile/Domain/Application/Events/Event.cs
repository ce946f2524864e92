using System;
using System.Collections.Generic;
using System.Linq;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;

namespace Mobile.Domain.Application.Events;

public class Event<TListener> : IEvent<TListener> where TListener : class
{
    private readonly List<object> _listeners = new();
    private readonly ThreadKind _threadKind;
    private readonly bool _assertThread;

    /// <param name="threadKind">The thread the listeners are added on and called on.</param>
    /// <param name="assertThread">Whether every call checks that it runs on that thread.</param>
    public Event(ThreadKind threadKind, bool assertThread)
    {
        _threadKind = threadKind;
        _assertThread = assertThread;
    }

    public void AddListener(TListener listener, bool keepStrongReference)
    {
        AssertThread();
        _listeners.Add(keepStrongReference ? listener : new WeakReference<TListener>(listener));
    }

    public void RemoveListener(TListener listener)
    {
        AssertThread();
        _listeners.RemoveAll(entry => ReferenceEquals(Resolve(entry), listener));
    }

    /// <summary>
    /// Calls every listener in the order added. Listeners may add or remove listeners meanwhile.
    /// </summary>
    public void ForEachListener(Action<TListener> action)
    {
        AssertThread();
        _listeners.RemoveAll(entry => Resolve(entry) is null);

        foreach (var listener in _listeners.Select(Resolve).ToArray())
        {
            if (listener is not null)
            {
                action(listener);
            }
        }
    }

    private static TListener Resolve(object entry)
    {
        return entry is WeakReference<TListener> weakReference
            ? weakReference.TryGetTarget(out var target) ? target : null
            : (TListener)entry;
    }

    private void AssertThread()
    {
        if (_assertThread)
        {
            ThreadAssert.AlwaysThreadIs(_threadKind);
        }
    }
}
