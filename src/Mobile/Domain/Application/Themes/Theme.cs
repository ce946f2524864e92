namespace Mobile.Domain.Application.Themes;

/// <summary>
/// Stored by member name, so a member is not to be renamed.
/// </summary>
public enum Theme
{
    Light,
    Dark
}
