/*
 * Exposes the stored partner parameters and updates them one at a time. Each getter reads the
 * lazily created memento. Each setter logs the new value, writes it into the memento and asks the
 * persistence service to save that memento type. Clear resets all four fields to null in memory.
 * The memento instance is resolved on first access, not in the constructor.
 */
using System;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using JetBrains.Annotations;
using Mobile.Domain.Partner;
using Mobile.Domain.Persistence;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    [Export(InstanceKind.Single, typeof(IMiriNexIBParametersStorage))]
    public class MiriNexIBParametersStorage : IMiriNexIBParametersStorage
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger("MiriNexIBParametersStorage");
        private readonly Lazy<MiriNexIBParametersMemento> _mementoLazy;

        private readonly IPersistenceService _persistenceService;

        public MiriNexIBParametersStorage([NotNull] Lazy<MiriNexIBParametersMemento> mementoLazy, [NotNull] IPersistenceService persistenceService)
        {
            _mementoLazy = mementoLazy;
            _persistenceService = persistenceService;
        }

        public string? Nickname => _mementoLazy.Value.Nickname;

        public string? InviteLink => _mementoLazy.Value.InviteLink;

        public ulong? PartnerIdRequestTimestamp => _mementoLazy.Value.PartnerIdRequestTimestamp;

        public string? PartnerId => _mementoLazy.Value.PartnerId;

        public void SetNicknameParameter(string? nickname)
        {
            _logger.Info("nickname: {0}", nickname);
            _mementoLazy.Value.Nickname = nickname;
            // The save is started without being awaited, so the setter may return while it is
            // still running.
            _persistenceService.SaveMementoByTypeAsync(typeof(MiriNexIBParametersMemento));
        }

        public void SetInviteLink(string? inviteLink)
        {
            _logger.Info("invite link: {0}", inviteLink);
            _mementoLazy.Value.InviteLink = inviteLink;
            _persistenceService.SaveMementoByTypeAsync(typeof(MiriNexIBParametersMemento));
        }

        public void SetPartnerIdRequestTimestamp(ulong? timestamp)
        {
            // The timestamp is logged as a TimeSpan of that many milliseconds, so 90000 shows as
            // 00:01:30; null logs as an empty string.
            _logger.Info("timestamp: {0}", timestamp.HasValue ? TimeSpan.FromMilliseconds(timestamp.Value) : (object)string.Empty);
            _mementoLazy.Value.PartnerIdRequestTimestamp = timestamp;
            _persistenceService.SaveMementoByTypeAsync(typeof(MiriNexIBParametersMemento));
        }

        public void SetPartnerId(string? partnerId)
        {
            _logger.Info("partner id: {0}", partnerId ?? string.Empty);
            _mementoLazy.Value.PartnerId = partnerId;
            _persistenceService.SaveMementoByTypeAsync(typeof(MiriNexIBParametersMemento));
        }

        public void Clear()
        {
            _mementoLazy.Value.Nickname = null;
            _mementoLazy.Value.InviteLink = null;
            _mementoLazy.Value.PartnerIdRequestTimestamp = null;
            _mementoLazy.Value.PartnerId = null;
        }
    }
}
