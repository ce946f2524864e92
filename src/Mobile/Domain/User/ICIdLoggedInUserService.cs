using System;

namespace Mobile.Domain.User;

public interface ICIdLoggedInUserService
{
    /// <summary>
    /// Null while nobody is signed in.
    /// </summary>
    UserProfile LoggedInUser { get; }

    /// <summary>
    /// Raised on the UI thread each time the signed-in user's profile is read.
    /// </summary>
    event Action ProfileUpdated;
}
