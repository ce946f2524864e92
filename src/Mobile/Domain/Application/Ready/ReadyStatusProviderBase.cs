/*
 * Holds a readiness flag that a subclass sets through the protected IsReady setter. A real change
 * is checked against the thread kind given to the constructor, then IsReadyChanged is raised,
 * followed by Ready when the flag turns true.
 */
using System;
using Core.Tools.Extensions;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;

namespace Mobile.Domain.Application.Ready;

/// <summary>
/// Readiness set by the subclass on its own thread; the events are raised on that thread.
/// </summary>
public abstract class ReadyStatusProviderBase : IReadyStatusProviderExtended
{
    private readonly ThreadKind _threadKind;
    private bool _isReady;

    protected ReadyStatusProviderBase(ThreadKind threadKind)
    {
        _threadKind = threadKind;
    }

    public bool IsReady
    {
        get => _isReady;
        protected set
        {
            // An unchanged value returns before the thread check, so repeated sets raise nothing.
            if (_isReady == value)
            {
                return;
            }

            // A wrong thread is only logged and the change still goes on.
            ThreadAssert.AlwaysThreadIs(_threadKind);

            _isReady = value;
            // The field is set first, so handlers read the new value.
            IsReadyChanged.Raise();

            if (value)
            {
                Ready.Raise();
            }
        }
    }

    public event Action IsReadyChanged;
    public event Action Ready;
}
