/*
 * A root memento holding five optional string parameters; the persistence service stores it under
 * its type's full name.
 */
using Mobile.Domain.Persistence;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    public class UtmParametersMemento : IRootMemento
    {
        public string? Source { get; set; }
        public string? Medium { get; set; }
        public string? Campaign { get; set; }
        public string? Term { get; set; }
        public string? Gclid { get; set; }
    }
}
