/*
 * Reads query parameters from an incoming deep link and hands them to storage. The "u" nickname
 * goes to the sponsor repository together with the full link, the five UTM values go to UTM
 * storage, and a non-blank token goes to OAuth token storage. The parsed parameters are also kept
 * in a field so TryGetNickname can answer later. Each new link replaces them, and a link that
 * fails to parse clears them.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;
using JetBrains.Annotations;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Social;
using Mobile.ViewModels.Services.Advertising;

namespace Mobile.Infrastructure.Partner
{
    [Export(InstanceKind.Single, typeof(IMiriNexDeepLinkIBParametersDetector))]
    public class MiriNexDeepLinkIBParametersDetector : IMiriNexDeepLinkIBParametersDetector
    {
        private const string NicknameParameterName = "u";
        private const string UtmTermParameterName = "utm_term";
        private const string UtmGclidParameterName = "utm_gclid";
        private const string UtmSourceParameterName = "utm_source";
        private const string UtmMediumParameterName = "utm_medium";
        private const string UtmCampaignParameterName = "utm_campaign";
        private const string TokenParameterName = "token";

        private static readonly ILogger _logger = LoggerFactory.GetClassLogger("MiriNexDeepLinkIBParametersDetector");

        private readonly IOAuthTokenStorage _oAuthTokenStorage;
        private readonly ISponsorInfoRepository _sponsorInfoRepository;
        private readonly IUtmParametersStorage _utmParametersStorage;

        /// <summary>
        /// Null until a link parses; each call to SaveIBParametersFromDeepLinkIfExist replaces it.
        /// </summary>
        [CanBeNull]
        private NameValueCollection _parameters;

        public MiriNexDeepLinkIBParametersDetector(
            [NotNull] ISponsorInfoRepository sponsorInfoRepository,
            [NotNull] IUtmParametersStorage utmParametersStorage,
            [NotNull] IOAuthTokenStorage oAuthTokenStorage)
        {
            _sponsorInfoRepository = sponsorInfoRepository;
            _utmParametersStorage = utmParametersStorage;
            _oAuthTokenStorage = oAuthTokenStorage;
        }

        public void SaveIBParametersFromDeepLinkIfExist([NotNull] string deepLink)
        {
            // The field is assigned before the null check, so an unparsable link also wipes
            // parameters kept from an earlier link.
            _parameters = GetAllParameters(deepLink);
            if (_parameters == null)
            {
                return;
            }

            SaveIBParameters(_parameters, deepLink);
        }

        public bool TryGetNickname(out string nickname)
        {
            if (_parameters == null)
            {
                nickname = string.Empty;
                return false;
            }

            // An empty "u" value counts as absent: "?u=" gives an empty nickname and returns
            // false.
            nickname = _parameters[NicknameParameterName] ?? string.Empty;
            return nickname.HasChars();
        }

        private void SaveIBParameters([NotNull] NameValueCollection parameters, [NotNull] string deepLink)
        {
            // A repeated key comes back comma-joined from NameValueCollection, so "?u=a&u=b"
            // yields "a,b".
            string nickname = parameters[NicknameParameterName];
            // An empty nickname is still passed on here; only a missing key skips the call.
            if (nickname != null)
            {
                _sponsorInfoRepository.AttributeWithLink(nickname, deepLink);
            }

            // Called for every parsed link. When none of the UTM keys are present, each argument
            // is null.
            _utmParametersStorage.SetParameters(
                parameters[UtmSourceParameterName],
                parameters[UtmMediumParameterName],
                parameters[UtmCampaignParameterName],
                parameters[UtmTermParameterName],
                parameters[UtmGclidParameterName]);

            string token = parameters[TokenParameterName];
            if (!string.IsNullOrWhiteSpace(token))
            {
                _oAuthTokenStorage.Set(token);
            }
        }

        [CanBeNull]
        private static NameValueCollection GetAllParameters([NotNull] string deepLink)
        {
            if (deepLink == null)
            {
                return null;
            }

            try
            {
                // Uri throws UriFormatException, a FormatException, for relative or malformed
                // strings, so those are logged and give null. Query keeps its leading '?', which
                // ParseQueryString skips.
                var deepLinkUri = new Uri(deepLink);
                return HttpUtility.ParseQueryString(deepLinkUri.Query);
            }
            catch (FormatException ex)
            {
                _logger.Info("Deep link is not a valid URI", ex.Message);
                return null;
            }
        }
    }
}
