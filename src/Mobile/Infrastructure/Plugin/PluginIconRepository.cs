/*
 * All downloads use a single HttpClient, which lives as long as the instance and is released by
 * Dispose.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Cancellation;
using Mobile.Domain.Plugin;

namespace Mobile.Infrastructure.Plugin
{
    /// <summary>
    /// Downloads plugin icons over HTTP.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IPluginIconRepository))]
    public sealed class PluginIconRepository : IPluginIconRepository, IDisposable
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(PluginIconRepository));

        private readonly HttpClient _httpClient = new();

        public async Task<byte[]> GetImageAsync(string url, IPublicCancellationToken cancellationToken)
        {
            try
            {
                return await _httpClient.GetByteArrayAsync(url, cancellationToken.SystemThreadingToken);
            }
            catch (HttpRequestException ex)
            {
                // Network failures and non-success status codes are logged and yield null;
                // cancellation and other exceptions reach the caller.
                _logger.Info(ex, "Can not load the icon " + url);
                return null;
            }
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }
}
