using System;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    /// <summary>
    /// The referring trader an install came with.
    /// </summary>
    public interface IThirdPartyIBParametersStorage
    {
        /// <summary>
        /// Null until both the trader id and the plant id are known.
        /// </summary>
        IReferralTraderData? ReferralTraderData { get; }

        event Action? Changed;

        void SetParameters(long traderId, string plantId);
        void Clear();
    }
}
