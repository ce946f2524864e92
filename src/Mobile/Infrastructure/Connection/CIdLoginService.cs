/*
 * Signs the user in on the account server and publishes the result. LogInAsync waits for the
 * connection, sends the stored OAuth token, then reads the profile. On success it stores the
 * profile and raises ProfileUpdated and LoggedIn on the UI thread; the account and agreement
 * repositories fetch their data from that event. A refused token is logged, and an expired or
 * unauthorized token is cleared and SignedOut is raised, which empties those repositories.
 */
using System;
using System.Threading.Tasks;
using Core.Container;
using Core.Protobuf.Server.Common;
using Core.Protobuf.Social;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Cancellation;
using Core.Tools.Threading.Dispatcher;
using Mobile.Connection.Extensions;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Domain.Connection.Tasks;
using Mobile.Domain.User;

namespace Mobile.Infrastructure.Connection
{
    /// <summary>
    /// Signs in on the account server with the stored token and reads the user's profile. A token
    /// the server calls expired or revoked is dropped and the user signed out.
    /// </summary>
    [Export(InstanceKind.Single, typeof(ICIdMainConnectionStatusProvider), typeof(ICIdLoggedInUserService), typeof(CIdLoginService))]
    public sealed class CIdLoginService : ICIdMainConnectionStatusProvider, ICIdLoggedInUserService
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(CIdLoginService));

        private readonly ICIdCommunicator _cIdCommunicator;
        private readonly IOAuthTokenStorage _oAuthTokenStorage;
        private readonly IUIThreadDispatcher _uiThreadDispatcher;

        public CIdLoginService(ICIdCommunicator cIdCommunicator, IOAuthTokenStorage oAuthTokenStorage,
            IUIThreadDispatcher uiThreadDispatcher)
        {
            _cIdCommunicator = cIdCommunicator;
            _oAuthTokenStorage = oAuthTokenStorage;
            _uiThreadDispatcher = uiThreadDispatcher;
        }

        public UserProfile LoggedInUser { get; private set; }

        public event Action<CIdLoggedInEventArgs> LoggedIn;
        public event Action SignedOut;
        public event Action ProfileUpdated;

        /// <summary>
        /// Signs in with the stored token once the account server is connected; null when signed
        /// in, else why the server refused.
        /// </summary>
        public async Task<AuthenticationError?> LogInAsync()
        {
            // The wait has no cancellation, so if the server never connects this call stays
            // pending.
            await _cIdCommunicator.ReadyAsync(PublicCancellationToken.None);
            var token = _oAuthTokenStorage.Token;
            var authentication = await _cIdCommunicator.SendRequestAsTask<ProtoSLAuthTokenRes>(
                new ProtoSLAuthTokenReq { Token = token }, PublicCancellationToken.None);

            if (!authentication.Succeed)
            {
                // A null Error means the server answered with an error response, whose code
                // becomes an AuthenticationError. A non-null Error means no answer came, for
                // example because the connection closed, and is reported as ServerUnavailable.
                return await OnAuthenticationFailedAsync(authentication.Error == null
                    ? ((IErrorResponse)((Domain.Connection.Promises.PromiseResultWithResponse)authentication).Response).ToAuthenticationResult()
                    : AuthenticationError.ServerUnavailable);
            }

            var profile = await _cIdCommunicator.SendRequestAsTask<ProtoSLProfileRes>(new ProtoSLProfileReq(),
                PublicCancellationToken.None);

            // A failed profile read returns ServerUnavailable without raising any event, and the
            // token stays stored.
            if (!profile.Succeed)
            {
                return AuthenticationError.ServerUnavailable;
            }

            var user = new UserProfile(profile.Response.UserId, profile.Response.Nickname);
            // The profile and events are set on the UI thread, and this call waits for that, so by
            // the time LogInAsync returns null the LoggedIn handlers have already been invoked.
            await _uiThreadDispatcher.ExecuteAsync(() =>
            {
                LoggedInUser = user;
                _logger.Info("Logged in as user {0}", user.UserId);
                ProfileUpdated?.Invoke();
                // ProfileUpdated fires first, and LoggedInUser is already set when either event
                // fires.
                LoggedIn?.Invoke(new CIdLoggedInEventArgs(user));
            }, nameof(CIdLoginService) + ".LoggedIn");
            return null;
        }

        private async Task<AuthenticationError?> OnAuthenticationFailedAsync(AuthenticationError error)
        {
            _logger.Info("Log-in refused: {0}", error);

            // Only these two errors end the session. Others, such as ServerUnavailable, keep the
            // token so that a later LogInAsync can try it again.
            if (error is AuthenticationError.AuthenticationTokenExpired or AuthenticationError.Unauthorized)
            {
                // The token storage is cleared before SignedOut fires, so SignedOut handlers
                // already see it empty.
                _oAuthTokenStorage.Clear();
                await _uiThreadDispatcher.ExecuteAsync(() =>
                {
                    LoggedInUser = null;
                    SignedOut?.Invoke();
                }, nameof(CIdLoginService) + ".SignedOut");
            }

            return error;
        }
    }
}
