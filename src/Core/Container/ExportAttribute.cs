using System;

#nullable enable

namespace Core.Container;

/// <summary>
/// Indicates that a class should be exported from the assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ExportAttribute : Attribute
{
    /// <summary>
    /// Indicates that a class should be exported from the assembly.
    /// </summary>
    /// <param name="instanceKind">The kind of instance to export.</param>
    /// <param name="services">The services to export.</param>
    public ExportAttribute(InstanceKind instanceKind, params Type[] services) : this(instanceKind, null, services)
    {
    }

    /// <summary>
    /// Indicates that a class should be exported from the assembly.
    /// </summary>
    /// <param name="instanceKind">The kind of instance to export.</param>
    /// <param name="featureKey">The feature key to export.</param>
    /// <param name="services">The services to export.</param>
    private ExportAttribute(InstanceKind instanceKind, string? featureKey, params Type[] services)
    {
        // The public constructor always passes a null feature key, so FeatureKey stays null unless
        // the private overload is reached some other way.
        InstanceKind = instanceKind;
        FeatureKey = featureKey;
        // The params array is stored as given; an attribute with no service types leaves Services
        // empty, not null.
        Services = services;
    }

    /// <summary>
    /// Gets the kind of instance to export.
    /// </summary>
    public InstanceKind InstanceKind { get; }
    
    /// <summary>
    /// Gets the feature key to export.
    /// </summary>
    public string? FeatureKey { get; }
    
    /// <summary>
    /// Gets the services to export.
    /// </summary>
    public Type[] Services { get; }
}
