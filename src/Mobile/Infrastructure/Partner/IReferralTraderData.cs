/*
 * Exposes a trader's numeric id together with a PlantId that may be null.
 */
#nullable enable
namespace Mobile.Infrastructure.Partner
{
    public interface IReferralTraderData
    {
        long TraderId { get; }
        string? PlantId { get; }
    }
}
