/*
 * Maps the memento's Token property for persistence, with a getter and a setter.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.CId.Authentication;

public class OAuthTokenMementoMap : ClassMap<OAuthTokenMemento>
{
    public OAuthTokenMementoMap()
    {
        Map(m => m.Token, (m, value) => m.Token = value);
    }
}
