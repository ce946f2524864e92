/*
 * Registers both referral memento properties with the mapper, each as a property expression with a
 * getter and a setter.
 */
using Core.Mapper.Configuration;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    public class ReferralParametersMementoMap : ClassMap<ReferralParametersMemento>
    {
        public ReferralParametersMementoMap()
        {
            Map(t => t.ReferralPlantId, t => t.ReferralPlantId, (t, value) => t.ReferralPlantId = value);
            Map(t => t.ReferralTraderId, t => t.ReferralTraderId, (t, value) => t.ReferralTraderId = value);
        }
    }
}
