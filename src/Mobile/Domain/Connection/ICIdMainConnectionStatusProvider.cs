using System;
using Mobile.Domain.User;

namespace Mobile.Domain.Connection;

/// <summary>
/// The sign-in state on the account server. The events are raised on the UI thread.
/// </summary>
public interface ICIdMainConnectionStatusProvider
{
    /// <summary>
    /// Null while nobody is signed in.
    /// </summary>
    UserProfile LoggedInUser { get; }

    event Action<CIdLoggedInEventArgs> LoggedIn;
    event Action SignedOut;
}
