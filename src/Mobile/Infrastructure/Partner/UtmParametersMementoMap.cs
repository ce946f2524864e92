/*
 * Tells the mapper how to read and write each of the five UtmParametersMemento properties, pairing
 * a getter with a setter, so the memento can become stored values and be rebuilt from them.
 */
using Core.Mapper.Configuration;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    public class UtmParametersMementoMap : ClassMap<UtmParametersMemento>
    {
        public UtmParametersMementoMap()
        {
            Map(t => t.Source, (t, value) => t.Source = value);
            Map(t => t.Medium, (t, value) => t.Medium = value);
            Map(t => t.Campaign, (t, value) => t.Campaign = value);
            Map(t => t.Term, (t, value) => t.Term = value);
            Map(t => t.Gclid, (t, value) => t.Gclid = value);
        }
    }
}
