using System.IO;

namespace Core.Tools.Exceptions;

/// <summary>
/// A write failed where the likely cause is a full disk.
/// </summary>
public class ProbablyDiskFullIOException : IOException
{
    public ProbablyDiskFullIOException() : base("The storage could not be written; the disk is probably full")
    {
    }
}
