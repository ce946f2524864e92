using System;
using System.Linq;
using Core.Tools.Extensions;

namespace Mobile.Domain.Application.Ready;

/// <summary>
/// Ready when every wrapped provider is; raises its events when that combined state changes.
/// Dispose stops following the providers.
/// </summary>
public class ReadyStatusWrapper : IReadyStatusProviderExtended, IDisposable
{
    private readonly IReadyStatusProvider[] _providers;

    public ReadyStatusWrapper(params IReadyStatusProvider[] providers)
    {
        _providers = providers;
        IsReady = AllReady;

        foreach (var provider in _providers)
        {
            provider.IsReadyChanged += OnProviderIsReadyChanged;
        }
    }

    public bool IsReady { get; private set; }

    public event Action IsReadyChanged;
    public event Action Ready;

    private bool AllReady => _providers.All(provider => provider.IsReady);

    public virtual void Dispose()
    {
        foreach (var provider in _providers)
        {
            provider.IsReadyChanged -= OnProviderIsReadyChanged;
        }
    }

    /// <summary>
    /// Runs when the combined state has changed, before IsReadyChanged is raised.
    /// </summary>
    protected virtual void OnBeforeIsReadyChangedRaised()
    {
    }

    private void OnProviderIsReadyChanged()
    {
        var isReady = AllReady;

        if (isReady == IsReady)
        {
            return;
        }

        IsReady = isReady;
        OnBeforeIsReadyChangedRaised();
        IsReadyChanged.Raise();

        if (isReady)
        {
            Ready.Raise();
        }
    }
}
