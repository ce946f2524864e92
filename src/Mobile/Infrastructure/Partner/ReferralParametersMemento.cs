/*
 * Persisted record of the referring trader id and plant id, read and written by
 * ThirdPartyIBParametersStorage.
 */
using Mobile.Domain.Persistence;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    /// <remarks>
    /// All properties are nullable to simplify serialization/deserialization — so any new added properties don't break previous app versions.
    /// </remarks>
    public class ReferralParametersMemento : IRootMemento
    {
        public long? ReferralTraderId { get; set; }

        public string? ReferralPlantId { get; set; }
    }
}
