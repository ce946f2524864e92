using System;
using System.Linq;
using Core.Tools.Extensions;

namespace Mobile.Domain.Application.Ready;

/// <summary>
/// Ready when every wrapped provider is; raises its events when that combined state changes.
/// </summary>
public class ReadyStatusWrapper : IReadyStatusProviderExtended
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

    private void OnProviderIsReadyChanged()
    {
        var isReady = AllReady;

        if (isReady == IsReady)
        {
            return;
        }

        IsReady = isReady;
        IsReadyChanged.Raise();

        if (isReady)
        {
            Ready.Raise();
        }
    }
}
