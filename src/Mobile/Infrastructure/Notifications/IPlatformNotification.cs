/*
 * Describes a phone notification's texts, grouping, default link, up to two titled action links,
 * image, and sound or vibration flags. Subtitle and ImageUrl are declared non-nullable; the other
 * strings may be null.
 */
#nullable enable
namespace Mobile.Infrastructure.Notifications
{
    /// <summary>
    /// A notification for the phone's notification area.
    /// </summary>
    public interface IPlatformNotification
    {
        string? Title { get; }
        string Subtitle { get; }
        string? Body { get; }
        string? NotificationGroup { get; }
        string? DefaultLink { get; }
        string? FirstActionLink { get; }
        string? FirstActionTitle { get; }
        string? SecondActionLink { get; }
        string? SecondActionTitle { get; }
        string ImageUrl { get; }
        bool IsSoundRequired { get; }
        bool IsVibrationRequired { get; }
    }
}
