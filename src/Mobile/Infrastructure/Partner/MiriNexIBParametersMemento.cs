/*
 * Persisted record of partner parameters: a nickname, an invite link, and a partner id with the
 * timestamp of its request. MiriNexIBParametersStorage reads and writes it.
 */
using Mobile.Domain.Persistence;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    /// <remarks>
    /// All properties are nullable to simplify serialization/deserialization — so any new added properties don't break previous app versions.
    /// </remarks>
    public class MiriNexIBParametersMemento : IRootMemento
    {
        public string? Nickname { get; set; }

        public string? InviteLink { get; set; }

        public ulong? PartnerIdRequestTimestamp { get; set; }

        public string? PartnerId { get; set; }
    }
}
