using System;
using System.Collections.Generic;
using Core.Protobuf.Common;

namespace Core.Tools.Application.Configuration;

/// <summary>
/// Message types that come often: they are logged at trace level, and once in full with the test
/// tools on.
/// </summary>
public static class ProtoLogLevelHelper
{
    public static readonly ISet<Type> TraceLoggedProtoTypes = new HashSet<Type> { typeof(ProtoHeartbeatEvent) };

    /// <summary>
    /// The trace types not yet logged in full; a type leaves the set once it is.
    /// </summary>
    public static readonly ISet<Type> LogFirstReceiving = new HashSet<Type>(TraceLoggedProtoTypes);
}
