namespace Mobile.ViewModels.Services.Advertising;

/// <summary>
/// The campaign parameters the user came with; each change is saved.
/// </summary>
public interface IUtmParametersStorage
{
    string? Source { get; }
    string? Medium { get; }
    string? Campaign { get; }
    string? Term { get; }
    string? Gclid { get; }

    void SetParameters(string? source, string? medium, string? campaign, string? term, string? gclid);
}
