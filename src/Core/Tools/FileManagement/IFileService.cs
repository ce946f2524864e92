using System.Threading.Tasks;

namespace Core.Tools.FileManagement;

public interface IFileService
{
    bool FileExists(string path);
    byte[] ReadAllBytesSafe(string path);

    /// <summary>
    /// Writes the whole file or, on failure, leaves the file as it was.
    /// </summary>
    Task WriteAllBytesSafeAsync(string path, byte[] bytes);

    /// <summary>
    /// False when the directory neither exists nor could be created.
    /// </summary>
    bool CreateDirectoryIfNeeded(string path);

    void TryDeleteFile(string path);
}
