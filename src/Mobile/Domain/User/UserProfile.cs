namespace Mobile.Domain.User;

/// <summary>
/// The signed-in user as the account server describes them.
/// </summary>
public class UserProfile
{
    public UserProfile(long userId, string nickname)
    {
        UserId = userId;
        Nickname = nickname;
    }

    public long UserId { get; }
    public string Nickname { get; }
}
