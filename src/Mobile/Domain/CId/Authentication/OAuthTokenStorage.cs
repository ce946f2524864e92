/*
 * Keeps the OAuth token in a lazily created memento and saves the memento after every change.
 */
using System;
using Core.Container;
using Mobile.Domain.Persistence;

namespace Mobile.Domain.CId.Authentication;

[Export(InstanceKind.Single, typeof(IOAuthTokenStorage))]
public class OAuthTokenStorage : IOAuthTokenStorage
{
    private readonly Lazy<OAuthTokenMemento> _mementoLazy;
    private readonly IPersistenceService _persistenceService;

    public OAuthTokenStorage(Lazy<OAuthTokenMemento> mementoLazy, IPersistenceService persistenceService)
    {
        _mementoLazy = mementoLazy;
        _persistenceService = persistenceService;
    }

    /// <summary>
    /// Reading the token for the first time creates the memento through the Lazy.
    /// </summary>
    public string Token => _mementoLazy.Value.Token;

    public void Set(string token)
    {
        _mementoLazy.Value.Token = token;
        // The in-memory value is already changed at this point, so Token returns the new value
        // even before the save call is made.
        _persistenceService.SaveMementoAsync<OAuthTokenMemento>();
    }

    public void Clear()
    {
        Set(null);
    }
}
