/*
 * Carries the UserProfile passed at construction to login event handlers.
 */
using Mobile.Domain.User;

namespace Mobile.Domain.Connection;

public class CIdLoggedInEventArgs
{
    public CIdLoggedInEventArgs(UserProfile userProfile)
    {
        UserProfile = userProfile;
    }

    public UserProfile UserProfile { get; }
}
