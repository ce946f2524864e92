/*
 * Wraps System.IO for the app's file access: existence checks, whole-file reads, replace-by-move
 * writes, directory creation and deletion. Directory creation and deletion log expected I/O
 * failures instead of throwing.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;

namespace Core.Tools.FileManagement;

[Export(InstanceKind.Single, typeof(IFileService))]
public sealed class FileService : IFileService
{
    private const string TemporarySuffix = ".tmp";

    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(FileService));

    public bool FileExists(string path)
    {
        return File.Exists(path);
    }

    public byte[] ReadAllBytesSafe(string path)
    {
        // Any read error, such as a missing file, reaches the caller.
        return File.ReadAllBytes(path);
    }

    /// <summary>
    /// The bytes go to a temporary file first, which then replaces the file in one step.
    /// </summary>
    public async Task WriteAllBytesSafeAsync(string path, byte[] bytes)
    {
        // The temporary file sits beside the target, for example data.bin.tmp for data.bin, so the
        // move stays in one directory. A leftover .tmp file from an earlier failed write is
        // overwritten.
        var temporaryPath = path + TemporarySuffix;
        await File.WriteAllBytesAsync(temporaryPath, bytes);
        // Passing true lets Move replace an existing target.
        File.Move(temporaryPath, path, true);
    }

    public bool CreateDirectoryIfNeeded(string path)
    {
        try
        {
            // Also returns true when the directory already exists, because CreateDirectory then
            // does nothing. Only IOException is caught, so errors such as
            // UnauthorizedAccessException reach the caller.
            Directory.CreateDirectory(path);
            return true;
        }
        catch (IOException ex)
        {
            _logger.Warn(ex, "Can not create directory " + path);
            return false;
        }
    }

    public void TryDeleteFile(string path)
    {
        try
        {
            // File.Delete does not throw for a missing file, so that case passes silently. A
            // missing directory raises DirectoryNotFoundException, an IOException, which is
            // logged.
            File.Delete(path);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            _logger.Warn(ex, "Can not delete " + path);
        }
    }
}
