/*
 * Supplies the marker type the C# compiler requires for init accessors.
 */
using System.ComponentModel;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Keeps this marker out of editor completion lists.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IsExternalInit
    {
    }
}
