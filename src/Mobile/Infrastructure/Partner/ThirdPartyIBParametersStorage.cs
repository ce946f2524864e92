/*
 * Keeps the referral trader id and plant id in a lazily created memento and exposes them as a
 * cached ReferralTraderData. SetParameters and Clear write the memento, refresh or drop the cache,
 * and raise Changed. The getter rebuilds the cache from the memento on demand, so values the
 * memento already holds are visible without a prior SetParameters call.
 */
using System;
using Core.Container;
using Core.Tools.Extensions;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    [Export(InstanceKind.Single, typeof(IThirdPartyIBParametersStorage))]
    public class ThirdPartyIBParametersStorage : IThirdPartyIBParametersStorage
    {
        private readonly Lazy<ReferralParametersMemento> _mementoLazy;
        /// <summary>
        /// Null until first built, and set back to null by Clear.
        /// </summary>
        private ReferralTraderData? _referralTraderData;

        public ThirdPartyIBParametersStorage(Lazy<ReferralParametersMemento> mementoLazy)
        {
            _mementoLazy = mementoLazy;
        }

        private ReferralParametersMemento Memento => _mementoLazy.Value;

        public void SetParameters(long traderId, string plantId)
        {
            Memento.ReferralTraderId = traderId;
            Memento.ReferralPlantId = plantId;

            // Must follow both writes, because the cache reads the trader id and plant id back
            // from the memento.
            UpdateCachedReferralTraderData();

            Changed.Raise();
        }

        public IReferralTraderData? ReferralTraderData => GetReferralTraderData();

        public event Action? Changed;

        public void Clear()
        {
            _referralTraderData = null;

            Memento.ReferralPlantId = null;
            Memento.ReferralTraderId = null;

            Changed.Raise();
        }

        private void UpdateCachedReferralTraderData()
        {
            _referralTraderData = new ReferralTraderData(Memento.ReferralTraderId!.Value, Memento.ReferralPlantId);
        }
        
        private IReferralTraderData? GetReferralTraderData()
        {
            // The memento is checked on every read. An empty or missing plant id yields null even
            // when a cached object exists, for example after SetParameters(7, "").
            if (!Memento.ReferralTraderId.HasValue || Memento.ReferralPlantId.IsNullOrEmpty())
            {
                return null;
            }
            
            // The cache is rebuilt only when empty, which happens after Clear or on the first
            // read.
            if (_referralTraderData == null)
            {
                UpdateCachedReferralTraderData();
            }
            
            return _referralTraderData;
        }
    }
}
