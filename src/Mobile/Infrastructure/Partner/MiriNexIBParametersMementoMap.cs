/*
 * Registers each property of MiriNexIBParametersMemento with the mapper as a property expression,
 * a getter and a setter. A property left out of this list has no mapping entry.
 */
using Core.Mapper.Configuration;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    public class MiriNexIBParametersMementoMap : ClassMap<MiriNexIBParametersMemento>
    {
        public MiriNexIBParametersMementoMap()
        {
            Map(t => t.Nickname, t => t.Nickname, (t, value) => t.Nickname = value);
            Map(t => t.InviteLink, t => t.InviteLink, (t, value) => t.InviteLink = value);
            Map(t => t.PartnerIdRequestTimestamp, t => t.PartnerIdRequestTimestamp, (t, value) => t.PartnerIdRequestTimestamp = value);
            Map(t => t.PartnerId, t => t.PartnerId, (t, value) => t.PartnerId = value);
        }
    }
}
