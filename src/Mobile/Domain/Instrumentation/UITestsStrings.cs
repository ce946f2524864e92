using System;
using System.Collections.Generic;

namespace Mobile.Domain.Instrumentation;

/// <summary>
/// What UI test runs ask the app to log: the received messages of the listed types, serialized.
/// </summary>
public static class UITestsStrings
{
    public static bool SpecificUITestsDtoSerializationOn { get; set; }

    public static readonly ISet<Type> LoggedProtoTypes = new HashSet<Type>();
}
