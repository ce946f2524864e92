using System.Threading.Tasks;
using Core.Tools.Cancellation;

namespace Mobile.Domain.Plugin;

public interface IPluginIconRepository
{
	/// <summary>
	/// The image's bytes; null when it can not be fetched.
	/// </summary>
	Task<byte[]?> GetImageAsync(string url, IPublicCancellationToken cancellationToken);
}
