namespace Mobile.Domain.Social;

/// <summary>
/// The partner who brought the user to the app.
/// </summary>
public interface ISponsorInfoRepository
{
    /// <summary>
    /// Attributes the user to the partner of the nickname on the account server, with the link
    /// they came by.
    /// </summary>
    void AttributeWithLink(string nickname, string link);
}
