/*
 * Persisted state that holds the OAuth token string, mapped by OAuthTokenMementoMap.
 */
using Mobile.Domain.Persistence;

namespace Mobile.Domain.CId.Authentication;

public class OAuthTokenMemento : IRootMemento
{
    public string Token { get; set; }
}
