using System;
using ProtoBuf;

namespace Core.Protobuf.Common;

/// <summary>
/// Bit flags of a list property; several can be set at once.
/// </summary>
[Flags]
[ProtoContract]
public enum ListPropertyOptions
{
    None = 0,
    Sortable = 1,
    Filterable = 2
}
