#nullable enable
namespace Mobile.Domain.Partner
{
    /// <summary>
    /// The partner parameters a deep link brought; each change is saved.
    /// </summary>
    public interface IMiriNexIBParametersStorage
    {
        string? Nickname { get; }
        string? InviteLink { get; }
        ulong? PartnerIdRequestTimestamp { get; }
        string? PartnerId { get; }

        void SetNicknameParameter(string? nickname);
        void SetInviteLink(string? inviteLink);
        void SetPartnerIdRequestTimestamp(ulong? timestamp);
        void SetPartnerId(string? partnerId);
        void Clear();
    }
}
