/*
 * Contract for objects that report measurements as named key-value data.
 */
using System.Collections.Generic;

namespace Core.Tools.Application.Instrumentation.Performance.Trackers;

public interface ITechDataProvider
{
    IDictionary<string, object> ToDictionary();
    string ProviderType { get; }
}
