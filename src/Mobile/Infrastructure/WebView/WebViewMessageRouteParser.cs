/*
 * Maps a JSON message posted from a web view to a route value. It parses the text, reads the
 * string property "type", and tests it against three generated regexes in a fixed order. It
 * returns the first matching route, or Unknown when no pattern matches. Malformed JSON or a
 * missing type is logged and also yields Unknown.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;

namespace Mobile.Infrastructure.WebView
{
    [Export(InstanceKind.Single, typeof(IWebViewMessageTypeParser))]
    public partial class WebViewMessageRouteParser : IWebViewMessageTypeParser
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(WebViewMessageRouteParser));
        private static readonly Regex _algoRegex = AlgoRegex();
        private static readonly Regex _inviteRegex = InviteRegex();
        private static readonly Regex _mobileWebRegex = MobileWebRegex();

        /// <summary>
        /// List order decides priority, since Parse returns the first pattern that matches.
        /// </summary>
        private readonly List<(Regex Pattern, WebViewPostMessageRoute Route)> _patternTypePairs;

        public WebViewMessageRouteParser()
        {
            _patternTypePairs = new List<(Regex Pattern, WebViewPostMessageRoute Route)>
            {
                (_algoRegex, WebViewPostMessageRoute.Algo),
                (_inviteRegex, WebViewPostMessageRoute.Invite),
                (_mobileWebRegex, WebViewPostMessageRoute.MobileWeb),
            };
        }

        public WebViewPostMessageRoute Parse(string message)
        {
            JsonNode node;

            try
            {
                node = JsonNode.Parse(message);
            }
            catch (JsonException ex)
            {
                _logger.DevError("Failed to parse json message from webview. Reason: " + ex.Message);
                return WebViewPostMessageRoute.Unknown;
            }

            // The null-conditional yields null when the object has no "type" property, which is
            // handled just below.
            var postMessageType = node["type"]?.GetValue<string>();
            
            if (postMessageType == null)
            {
                _logger.DevError("Failed to parse json message from webview. Reason: type is null");
                return WebViewPostMessageRoute.Unknown;
            }

            // Example: type "Invite/accept" fails Algo, matches Invite, so Invite is returned;
            // "Chart/open" matches none, so DefaultIfEmpty supplies Unknown.
            return _patternTypePairs
                .Where(pair => pair.Pattern.IsMatch(postMessageType))
                .Select(pair => pair.Route)
                .DefaultIfEmpty(WebViewPostMessageRoute.Unknown)
                .FirstOrDefault();
        }

        /// <summary>
        /// The lookbehind requires the prefix at the start or right after whitespace, so
        /// "Automate/run" and "x Automate/run" match but "xAutomate/run" does not; matching stops
        /// with a timeout after 1000 ms.
        /// </summary>
        [GeneratedRegex("(?<!\\S)Automate\\/", options: RegexOptions.CultureInvariant | RegexOptions.Singleline | RegexOptions.Compiled, matchTimeoutMilliseconds: 1000)]
        private static partial Regex AlgoRegex();

        [GeneratedRegex("(?<!\\S)Invite\\/", options: RegexOptions.CultureInvariant | RegexOptions.Singleline | RegexOptions.Compiled, matchTimeoutMilliseconds: 1000)]
        private static partial Regex InviteRegex();

        [GeneratedRegex("(?<!\\S)MobileWeb\\/", options: RegexOptions.CultureInvariant | RegexOptions.Singleline | RegexOptions.Compiled, matchTimeoutMilliseconds: 1000)]
        private static partial Regex MobileWebRegex();
    }
}
